/*
 * Data for MoveLTCurve steps; speed, orientedToPath and objName are copied onto the curve action.
 */
namespace DimensionDrive.Enemies.EnemyActions.Data
{
	public class MoveToLTActionData : GenericActionData {
		public float speed;
		public string pathName;
		public string pathObject;
		public string ease;
		public string objName;
		public bool orientedToPath;
	}
}
