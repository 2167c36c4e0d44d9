/*
 * Data for Die steps; it adds no fields to GenericActionData.
 */
using UnityEngine;

namespace DimensionDrive.Enemies.EnemyActions.Data
{
	[System.Serializable] 
	public class EnemyDieData : GenericActionData {
	}
}
