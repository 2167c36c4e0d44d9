/*
 * An enemy action that shifts its object by a fixed offset at start, in parent or world space,
 * then waits the data's time on a coroutine before calling the finish callback; resetting stops
 * that pending coroutine.
 */
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Enemies.EnemyActions.Data;
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.Enemies.Actions
{
	public class EnemyDisplaceTo : EnemyAction {

		private Coroutine coroutine;


		public EnemyDisplaceTo(DisplaceToActionData _data)
		{ 
	        data = _data; 
	    }
		
		public override void ActionStart()
		{
			// The cast relies on the constructor having stored a DisplaceToActionData.
			DisplaceToActionData actionData = data as DisplaceToActionData;
			if (actionData.isLocal)
	        {
				ActionObject.transform.localPosition += new Vector3(actionData.x, actionData.y, actionData.z);
			}
			else
	        {
	            ActionObject.transform.position += new Vector3(actionData.x, actionData.y, actionData.z);
	        }
				

			coroutine = GameLogic.Instance.StartCoroutine (new Timer (data.time, false, OnActionFinish).Start ());
		}

		void OnActionFinish()
		{
	        OnFinish();
		}

		public override void ActionReset ()
		{
			if (coroutine == null)
				return;
			
			GameLogic.Instance.StopCoroutine (coroutine);
			coroutine = null;
		}

	}
}
