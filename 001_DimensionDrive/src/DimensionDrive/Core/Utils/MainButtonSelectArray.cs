/*
 * Serializable holder for a MainButtonSelect array, usable as a field in other serialized classes.
 */
using System;
using DimensionDrive.Secenes.MainMenu;

namespace DimensionDrive.Core.Utils
{
    [Serializable]
    public class MainButtonSelectArray
    {
        public MainButtonSelect[] mainButtonSelectArray;
    }
}
