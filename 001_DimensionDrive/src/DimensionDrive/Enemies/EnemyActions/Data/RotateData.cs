/*
 * Data for Rotate steps: x, y, z values, speed, and objName choosing the rotated object.
 */
using System;

namespace DimensionDrive.Enemies.EnemyActions.Data
{
	[Serializable] 
	public class RotateData : GenericActionData {
		public float x;
		public float y;
		public float z;
		public float speed;
		public string objName;

	}
}
