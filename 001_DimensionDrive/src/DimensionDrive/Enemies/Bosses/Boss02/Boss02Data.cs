/*
 * Serializable group of four floats for a boss: shield, firstTransform, secondTransform and
 * currentShield.
 */
using System;
using UnityEngine;

namespace DimensionDrive.Enemies.Bosses.Boss02
{
	[System.Serializable]
	public struct Boss02Data
	{
	    public float shield;
	    public float firstTransform;
	    public float secondTransform;
        public float currentShield;
    }
}
