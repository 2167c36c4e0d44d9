/*
 * Data for MoveTo steps: target coordinates, ease, and objName choosing the mover.
 */
namespace DimensionDrive.Enemies.EnemyActions.Data
{
	public class MoveToActionData : GenericActionData {
		public float x;
		public float y;
		public float z;
		public string ease;
		public string objName;
	}
}
