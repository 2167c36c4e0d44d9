/*
 * Plays a named Animator state on the action's object and reports completion through OnFinish. A
 * time at or below 0.01 makes the action poll every fixed update until the state ends. A longer
 * time instead schedules a timer coroutine on GameLogic that ends the action after that many
 * seconds, whatever the clip length. Ending and resetting share the same teardown: undo whichever
 * wait was chosen, play Idle when a legacy Animation component has such a state, and disable the
 * Animator.
 */
using UnityEngine;
using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.Core.GameLogic;

namespace DimensionDrive.Enemies.Actions
{
	public class EnemyPlayAnim : EnemyAction, IUpdatableObject
	{
		private string animName;
		private float animTime;
		private Animator animator;
		Coroutine coroutine;

		public EnemyPlayAnim(System.Action _onFinish, string _animName, float _time)
		{
			OnFinish = _onFinish;
			animName = _animName;
			animator = null;
			animTime = _time;
			OnStopCoroutine();
		}

		public EnemyPlayAnim(DimensionDrive.Enemies.EnemyActions.Data.PlayAnimData _data)
		{
			data = _data;
			animName = _data.animationName;
			animator = null;
			animTime = _data.time;
			OnStopCoroutine();
		}

		public override void ActionStart ()
		{
			// The 0.01 threshold picks the completion mode. For example, a time of 0 polls the
			// Animator state, while 2.5 simply waits 2.5 seconds.
			if (animTime <= 0.01f)
			{
				GameLogic.Instance.RegisterFixedUpdatableObject(this);
			}
			else
			{
				// The handle is kept so that OnStopCoroutine can stop the timer on reset or an
				// early end.
				coroutine = GameLogic.Instance.StartCoroutine(new ObdaRex.Timer (animTime, false, new System.Action(OnEndAnimation)).Start());
			}

			animator = ActionObject.GetComponentInChildren<Animator>();
			// With no Animator nothing plays. In polling mode the next OnUpdate ends the action at
			// once; in timer mode the timer still ends it.
			if (animator == null)
				return;
			animator.enabled = true;
			OnStartAnimation ();
		}

		public override void ActionReset ()
		{
			if (animator != null)
			{
                Animation anim = animator.gameObject.GetComponent<Animation>();
                if (anim != null)
                {
                    foreach (AnimationState state in anim)
                    {
                        if (state.name == "Idle")
                        {
                            animator.Play("Idle");
                        }
                    }
                }

				animator.enabled = false;
			}

			if (animTime <= 0.01)
			{
				GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
			}
			else
			{
				OnStopCoroutine();
			}

		}

		private void OnStartAnimation()
		{
			// A layer index of -1 plays the state on the first layer that has it.
			animator.Play (animName, -1);	
		}

		public void OnUpdate (float dt)
		{
			// Finishes when there is no Animator, when layer 0 is no longer in animName (it has
			// left the state or never entered it), or when normalizedTime has passed 1, meaning
			// one full pass of the clip.
			if (animator == null || !animator.GetCurrentAnimatorStateInfo (0).IsName (animName) || animator.GetCurrentAnimatorStateInfo (0).normalizedTime>1)
			{
				OnEndAnimation();
			}
		}

		private void OnEndAnimation()
		{
			if (animTime <= 0.01)
			{
				GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
			}
			else
			{
				OnStopCoroutine();
			}

			if (animator != null)
			{
                Animation anim = animator.gameObject.GetComponent<Animation>();
                if (anim != null)
                {
                    foreach (AnimationState state in anim)
                    {
                        if (state.name == "Idle")
                        {
                            animator.Play("Idle");
                        }
                    }
                }

				animator.enabled = false;
			}

			// OnFinish stays null for data-built actions unless the caller assigns it afterwards.
			if (OnFinish != null)
			{
                OnFinish();
			}
		}

		private void OnStopCoroutine()
		{
			// Makes repeated calls harmless; the constructors rely on this because no timer exists
			// yet when they call it.
			if (coroutine == null)
				return;

			GameLogic.Instance.StopCoroutine(coroutine);
			coroutine = null;
		}
	}
}
