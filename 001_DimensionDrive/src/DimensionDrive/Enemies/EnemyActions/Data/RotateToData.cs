/*
 * Data for steps containing Rot_To; objName chooses the object turned, with empty meaning root.
 */
using System;

namespace DimensionDrive.Enemies.EnemyActions.Data
{
	[Serializable] 
	public class RotateToData : GenericActionData {
		public float angle;
		public string ease;
		public bool aim;
		public string objName;
        public int direction;
    }
}
