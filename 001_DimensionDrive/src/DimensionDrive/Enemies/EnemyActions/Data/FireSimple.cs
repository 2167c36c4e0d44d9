/*
 * Data for FireSimple steps, where cannonName is comma-separated, and for FireSlow steps, where it
 * names one cannon.
 */
using UnityEngine;
using System;

namespace DimensionDrive.Enemies.EnemyActions.Data
{
	[Serializable]
	public class FireSimple : GenericActionData {
		public float fireRatio;
		public string cannonName;
		public bool isAiming;
		public int firingAngle;
		public string weaponType;

	}
}
