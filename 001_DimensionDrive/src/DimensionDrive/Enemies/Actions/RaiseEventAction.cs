/*
 * Raises a game event built from the data's name and payload, then finishes either at once or
 * after data.time seconds through a timer coroutine on GameLogic.
 */
using UnityEngine;
using DimensionDrive.Core.GameLogic;
using ObdaRex;

namespace DimensionDrive.Enemies.Actions
{
	public class RaiseEventAction : EnemyAction
	{
		DimensionDrive.Enemies.EnemyActions.Data.RaiseEventData eventData;
		Coroutine _coroutine;

		public RaiseEventAction(DimensionDrive.Enemies.EnemyActions.Data.RaiseEventData _data)
		{
			data = _data;
			eventData = _data;		
		}

		public override void ActionStart()
		{
			EventManager.Instance.RaiseEvent (new ObdaRex.EventType (eventData.eventName, eventData.eventData));
			_coroutine = null;
			// A time of 0 or less finishes in the same call, so OnFinish runs before ActionStart
			// returns.
			if (data.time > 0)
			{
				_coroutine = GameLogic.Instance.StartCoroutine (new Timer (data.time, false, OnActionFinished).Start ());
			}
			else
			{
				OnActionFinished();	
			}
		}

		public void OnActionFinished()
		{
			OnFinish();		
		}
			
		public override void ActionReset ()
		{
			// Stopping a pending timer keeps OnFinish from firing after a reset. With no timer,
			// this does nothing.
			if (_coroutine != null)
			{
				GameLogic.Instance.StopCoroutine (_coroutine);
			}
		}
	}
}
