using UnityEngine;
using ObdaRex;
using DimensionDrive.Enemy;
using DimensionDrive.Level.LayoutDescriptor;
using DimensionDrive.Level;
using DimensionDrive.Level.Layout;
using DimensionDrive.Level.Loader;
using DimensionDrive.Level.EventManager;

using Rewired;
using ObdaRex.Utils.Optmization;
using DimensionDrive.Core.MapLocator;
using DimensionDrive.Weapons.Player;
using DimensionDrive.Core.Configuration;

namespace DimensionDrive.Secenes.MainMenu
{
    /// <summary>
    /// Shows a disabled label over a weapon slot while the player has fewer slot data cubes than
    /// the weapon needs.
    /// </summary>
    public class MMWeaponSlotControl : TAGameObject
    {

        [SerializeField]
        private PlayerWeaponManager.PlayerWeaponsTypes _slotWeaponType;

        [SerializeField]
        private GameObject _disabledText;

        /// <summary>
        /// Must be called again after data cubes change; the label is not updated on its own.
        /// </summary>
        public void OnInitialize()
        {
            // Equal counts count as unlocked.
            if(PlayerSettings.Instance.GetSlotDataCubes() >= PlayerSettings.Instance.GetWeaponDC(_slotWeaponType))
            {
                _disabledText.SetActive(false);
            }
            else
            {
                _disabledText.SetActive(true);
            }
        }

    }

}
