/*
 * Spins the action's object at a constant rate for a fixed time. A GameLogic timer coroutine ends
 * the action after rotateData.time seconds, while fixed-update callbacks rotate the object at each
 * step.
 */
using UnityEngine;
using DimensionDrive.Enemies.EnemyActions.Data;
using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.Core.GameLogic;

public class EnemyRotateTimeAction : EnemyAction, IUpdatableObject
{
	private RotateData rotateData;
	Coroutine timerCoroutine;
	public RotateData RotateData{
		get { return rotateData;}
		set { 
			rotateData = value;
			// Keeps the base data in step; the as-cast yields null when the value is not a
			// GenericActionData.
			data = value as GenericActionData ;
		}
	}

	public EnemyRotateTimeAction ()
	{
		ActionObject = null;
		RotateData = null;
	}

	public void OnUpdate (float dt)
	{
		// Each step rotates by axis * dt * speed degrees. For example, y=1, speed=90 and dt=0.02
		// give 1.8 degrees per step, or 90 per second.
		ActionObject.transform.Rotate (RotateData.x * dt *RotateData.speed, RotateData.y * dt * RotateData.speed, RotateData.z * dt * RotateData.speed);
	}

	public override void ActionStart ()
	{
		timerCoroutine = GameLogic.Instance.StartCoroutine (new ObdaRex.Timer (rotateData.time, false, OnActionFinished).Start ());
		GameLogic.Instance.RegisterFixedUpdatableObject(this);
	}

	private void OnActionFinished()
	{
		// Resetting first stops the rotation and clears the timer handle before OnFinish runs.
		ActionReset ();
		OnFinish ();
	}

	public override void ActionReset ()
	{
		GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
		// The null check lets reset run before ActionStart has ever been called.
		if (timerCoroutine != null)
		{
			GameLogic.Instance.StopCoroutine(timerCoroutine);
		}
		timerCoroutine = null;
	}
}
