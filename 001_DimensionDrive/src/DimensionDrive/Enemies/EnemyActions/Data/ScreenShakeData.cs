/*
 * Data for ScreenShake steps, holding one screenShake string.
 */
using UnityEngine;
using System;

namespace DimensionDrive.Enemies.EnemyActions.Data
{
	[Serializable]
	public class ScreenShakeData : GenericActionData {
		public string screenShake;

	}
}
