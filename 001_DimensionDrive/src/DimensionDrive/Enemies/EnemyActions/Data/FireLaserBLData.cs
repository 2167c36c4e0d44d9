/*
 * Data for FireBL steps; cannonName picks the cannon child, with empty meaning root.
 */
using UnityEngine;
using System;

namespace DimensionDrive.Enemies.EnemyActions.Data
{
	[Serializable]
	public class FireLaserBLData : GenericActionData {
		public string cannonName;
	}
}
