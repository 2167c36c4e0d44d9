/*
 * Serializable base holding the step type, step number and time of an enemy action step.
 */
using System;

namespace DimensionDrive.Enemies.EnemyActions.Data
{
	[Serializable] 
	public abstract class GenericActionData{
		public string stepType;
		public int stepNum;
		public float time;
	}
}
