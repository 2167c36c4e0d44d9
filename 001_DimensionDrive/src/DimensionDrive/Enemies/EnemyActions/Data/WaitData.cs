/*
 * Data for Wait steps; it adds no fields to GenericActionData.
 */
using System;

namespace DimensionDrive.Enemies.EnemyActions.Data
{
	[Serializable] 
	public class WaitData : GenericActionData {
	}
}
