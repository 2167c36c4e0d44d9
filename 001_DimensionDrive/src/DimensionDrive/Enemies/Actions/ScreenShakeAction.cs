/*
 * Triggers one of three camera explosion shakes, chosen by the data's screenShake string, and
 * finishes in the same call.
 */
using DimensionDrive.Core.GameLogic;
using UnityEngine;
using DimensionDrive.Cameras;

namespace DimensionDrive.Enemies.Actions
{
	public class ScreenShakeAction : EnemyAction
	{
		DimensionDrive.Enemies.EnemyActions.Data.ScreenShakeData shakeData;

		public ScreenShakeAction(DimensionDrive.Enemies.EnemyActions.Data.ScreenShakeData _data)
		{
			data = _data;
			shakeData = _data;		
		}
		
		public override void ActionStart()
		{
			// The strings "0", "1" and "2" select the S, M and B enemy explosion shakes. Any other
			// string shakes nothing, but the action still finishes. The comparison is exact, so "
			// 1" matches nothing.
			if (shakeData.screenShake.Equals("0"))
			{
				DimensionDrive.Cameras.CameraManager.Instance.AddSEnemyExplosionShake();
			}
			else if (shakeData.screenShake.Equals("1"))
			{
				DimensionDrive.Cameras.CameraManager.Instance.AddMEnemyExplosionShake();
			}
			else if (shakeData.screenShake.Equals("2"))
			{
				DimensionDrive.Cameras.CameraManager.Instance.AddBEnemyExplosionShake();
			}
			OnActionFinished();
		}
		
		public void OnActionFinished()
		{
			OnFinish();		
		}
		
		/// <summary>
		/// Left empty because nothing is pending: the shake is handed to CameraManager and OnFinish
		/// has already been called in ActionStart.
		/// </summary>
		public override void ActionReset ()
		{

		}
	}
}
