/*
 * Unity PropertyAttribute carrying a System.Type, stored in propType by its constructor for a
 * property drawer to read.
 */
using UnityEngine;
using System;

namespace DimensionDrive.Core
{
    //Custom Attribute class
    public class BitMaskAttribute : PropertyAttribute
    {
        public System.Type propType;
        public BitMaskAttribute(System.Type aType)
        {
            propType = aType;
        }
    }
}
