/*
 * Serializable holder for a TextLocalizer array, usable as a field in other serialized classes.
 */
using System;

namespace DimensionDrive.Core.TextUtils
{
    [Serializable]
    public class TextLocalizersArray
    {
        public TextLocalizer[] textLocalizersArray;
    }
}
