/*
 * Serializable data for one boss transformation: text asset files for the appearance, the left and
 * right attacks and the super attack, with shield and current shield values.
 */
using System;
using UnityEngine;

namespace DimensionDrive.Enemies.Bosses.Boss02
{
	[System.Serializable]
	public struct Boss03TransformationData
	{
	    public TextAsset    _appearFile;
	    public TextAsset[]  _attacksLeftFiles;
        public TextAsset[]  _attacksRightFiles;
	    public TextAsset    _supperAttackFile;

        public float        _shield;
        public float        _currentShield;
	}
}
