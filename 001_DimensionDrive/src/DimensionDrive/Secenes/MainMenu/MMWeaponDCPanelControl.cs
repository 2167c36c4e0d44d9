/*
 * Shows two data cube counts as text: the current count and the needed count. Both are reset to 0
 * when the component wakes, and the two setters later write them as plain decimal numbers.
 */
using UnityEngine;
using UnityEngine.UI;
using ObdaRex;
using DimensionDrive.Level;

using Rewired;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Secenes.MainMenu;
using Opencoding.Console;

namespace DimensionDrive.Secenes.MainMenu
{
    public class MMWeaponDCPanelControl : TAGameObject
    {
        [SerializeField]
        private Text _currentDataCubes;

        [SerializeField]
        private Text _neededDataCubes;

        private void Awake()
        {
            // Both counts read 0 until a setter is called.
            _currentDataCubes.text = "0";
            _neededDataCubes.text = "0";
        }

        public void SetCurrentDataCubes(int current)
        {
            _currentDataCubes.text = current.ToString();
        }

        public void SetNeededDataCubes(int needed)
        {
            _neededDataCubes.text = needed.ToString();
        }
    }

}
