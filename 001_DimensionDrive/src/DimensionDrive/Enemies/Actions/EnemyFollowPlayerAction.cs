/*
 * An enemy action that turns its object toward the nearest player's aim point at start and flies
 * forward, accelerating from the start speed toward the maximum speed. It ends on whichever comes
 * first: the timer, or coming within 20 units of that captured point.
 */
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.Enemies.EnemyActions.Data;
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.Enemies.Actions
{
	public class EnemyFollowPlayerAction : EnemyAction, IUpdatableObject {
		Timer timer;
	    FollowPlayerData fpData;
	    /// <summary>
	    /// Captured once at start, so the object homes on where the player was, not where the
	    /// player moves.
	    /// </summary>
	    Vector3 playerInitPos;
	    private float distance;
	    private float currentSpeed;


	    public EnemyFollowPlayerAction(FollowPlayerData _data) 
		{ 
	        data = _data;
	        fpData = _data; 
		}

		public void OnUpdate(float dt)
		{
			// Movement and acceleration use Time.deltaTime rather than the dt passed in.
			Vector3 movement = Vector3.forward * Time.deltaTime * currentSpeed;
			ActionObject.transform.Translate(movement, Space.Self);
			if (currentSpeed < fpData.maxSpeed) currentSpeed += Time.deltaTime * fpData.acceleration;
	        distance = Vector3.Distance(ActionObject.transform.position, playerInitPos);
	        if (distance < 20f) OnActionFinished();
	    }
		
		public override void ActionStart()
		{
	        timer = new Timer(data.time, false, OnActionFinished);
	        currentSpeed = fpData.speed;
	        playerInitPos = EnemyManager.Instance.GetClosestPlayerAim(ActionObject);
	        ActionObject.transform.LookAt(playerInitPos);
	        GameLogic.Instance.StartCoroutine(timer.Start());
			GameLogic.Instance.RegisterFixedUpdatableObject(this);
		}

		public void OnActionFinished()
		{
	        if (timer != null) timer.Stop();
			GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
	        OnFinish();
	    }

	    public override void ActionReset()
	    {
	        if (timer != null) timer.Stop();
	        GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
	        timer = null;
	    }
	}
}
