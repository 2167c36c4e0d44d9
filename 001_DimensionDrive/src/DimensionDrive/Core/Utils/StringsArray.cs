/*
 * Wraps a string array in a serializable class, so Unity can store it as a field.
 */
using System;

namespace DimensionDrive.Core.Utils
{
    [Serializable]
    public class StringsArray
    {
        public string[] stringsArray;
    }
}
