/*
 * When OnInitialize is called, shows or hides a slot's disabled label by comparing the player's
 * slot data cubes with the cube cost that PlayerSettings gives for the slot's weapon type.
 */
using UnityEngine;
using ObdaRex;
using DimensionDrive.Level;

using Rewired;
using DimensionDrive.Weapons.Player;
using DimensionDrive.Core.Configuration;

namespace DimensionDrive.Secenes.MainMenu
{
    public class MMWeaponSlotControl : TAGameObject
    {

        [SerializeField]
        private PlayerWeaponManager.PlayerWeaponsTypes _slotWeaponType;

        [SerializeField]
        private GameObject _disabledText;

        public void OnInitialize()
        {
            // Equal counts enable the slot: 5 cubes against a cost of 5 hides the label.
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
