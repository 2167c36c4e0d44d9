/*
 * Plays a named state on a given Animator and polls it every fixed update. When the state ends, it
 * plays the end state, disables the Animator, unregisters itself and calls OnFinish.
 */
using UnityEngine;
using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.Core.GameLogic;

public class EnemyPlayGivenAnim : EnemyAction, IUpdatableObject
{
	private string animName;
	private string endAnimName;
	Animator animator;
	float elapsedTime;

	public EnemyPlayGivenAnim(System.Action _onFinish, string _animName, string _endAnimName, Animator _animator)
	{
		OnFinish = _onFinish;
		animName = _animName;
		animator = _animator;
		// Playback begins during construction, so creating the action also starts it.
		ActionStart ();
		// An empty end name falls back to Idle.
		endAnimName = (_endAnimName.Equals (string.Empty)) ? "Idle" : _endAnimName;
	}

	public override void ActionReset ()
	{
		if (animator != null)
		{
			// Reset plays animName again from the first layer that has it, then disables the
			// Animator.
			animator.Play (animName, -1);
			animator.StopPlayback();
			animator.enabled = false;
		}
	}

	public void OnUpdate (float dt)
	{
		// Ends once layer 0 has left animName or its normalizedTime has passed 1, meaning one full
		// pass of the clip.
		if (!animator.GetCurrentAnimatorStateInfo (0).IsName (animName) || animator.GetCurrentAnimatorStateInfo (0).normalizedTime > 1) 
				{
						OnEndAnimation ();		
				}
	}

	public override void ActionStart ()
	{
		GameLogic.Instance.RegisterFixedUpdatableObject(this);
		OnStartAnimation ();	
	}

	private void OnStartAnimation()
	{
		animator.enabled = true;
		animator.Play (animName, -1);	
	}

	private void OnEndAnimation()
	{	
		animator.Play (endAnimName, -1);
		GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
		animator.enabled = false;
		if (OnFinish != null) {
			OnFinish ();		
		}
	}
}
