/*
 * Data for both PlayAnim and PlayGivenAnim steps; objName picks the animated object.
 */
using System;

namespace DimensionDrive.Enemies.EnemyActions.Data
{
	[Serializable] 
	public class PlayAnimData : GenericActionData {
		public string animationName;
		public string objName;
	}
}
