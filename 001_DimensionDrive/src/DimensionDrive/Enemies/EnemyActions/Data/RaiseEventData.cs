/*
 * Data for RaiseEvent steps: an event name and its payload string.
 */
using System;

namespace DimensionDrive.Enemies.EnemyActions.Data
{
	[Serializable] 
	public class RaiseEventData : GenericActionData {
		public string eventName;
		public string eventData;
	}
}
