/*
 * Shows one icon and effect per collected data cube. The display is hidden on Awake and on reset,
 * cleared on level entry, and lit by count on each pickup.
 */
using DimensionDrive.Core.Configuration;
using DimensionDrive.Core.Score;
using ObdaRex;
using UnityEngine;
using UnityEngine.UI;

namespace DimensionDrive.UI.HUD
{
    public class HUDDataCubesController : TAGameObject
    {
        [SerializeField]
        private GameObject DataCubesContainer;

        [SerializeField]
        private GameObject[] IconsGO;

        [SerializeField]
        private GameObject[] fxGO;

        private void Awake()
        {
            OnInitialize();
        }

        public void OnInitialize()
        {
            DataCubesContainer.SetActive(false);
        }

        public void OnResetDatacubesMenu()
        {
            DataCubesContainer.SetActive(true);
            for (int j = 0; j < IconsGO.Length; j++)
            {
                IconsGO[j].SetActive(false);
                // fxGO is indexed within IconsGO's bounds, so it needs at least as many entries.
                fxGO[j].SetActive(false);
            }
        }

        public void OnPickUpdDataCube()
        {
            int currentDataCubes = DDScoreManager.Instance.GetCurrentDataCubes();
            // Lights the slot for the current count, so 3 cubes lights index 2; a count of 0, or
            // one above the number of icons, changes nothing.
            if (currentDataCubes > 0 && IconsGO.Length >= currentDataCubes)
            {
                IconsGO[currentDataCubes - 1].SetActive(true);
                fxGO[currentDataCubes - 1].SetActive(true);
            }
        }
    }
}
