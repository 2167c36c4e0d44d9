/*
 * Data for GoTo steps, passed whole to the go-to action.
 */
using System;

namespace DimensionDrive.Enemies.EnemyActions.Data
{
	[Serializable] 
	public class GoToData : GenericActionData {
		public string actionNum;
		public int repeatNum;
	}
}
