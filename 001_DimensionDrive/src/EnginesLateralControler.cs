/*
 * Plays the left and right thruster animations. Each side has its own flag, so a repeated start
 * call does not restart an animation that is running, and only the matching stop method clears
 * that flag. It also listens for player death, which calls OnResetAnim.
 */
using UnityEngine;
using PathologicalGames;
using ObdaRex;
using EventType = ObdaRex.EventType;

public class EnginesLateralControler:TAGameObject
{
	
	// Use this for initialization
	Animator startAnimator;
	private bool isLeftPlaying;
	private bool isRightPlaying;
	void Start ()
	{
		isLeftPlaying = false;
		isRightPlaying = false;
		
		startAnimator = GetComponent<Animator>();
		
		EventManager.Instance.AddEventListener(Globals.PLAYER_DIED, OnEvent);
	}
	
	public void OnEvent(EventType _e)
	{
		OnResetAnim();
	}
	
	void OnResetAnim()
	{
	}
	
	public void OnStartEngineR()
	{
		if (!isRightPlaying)
		{
			startAnimator.Play("FireRight",-1,0f);
			isRightPlaying = true;
		}
		
	}
	
	public void OnStartThrusterR()
	{
	}
	
	public void OnStopEngineR()
	{
		isRightPlaying = false;
	}
	
	public void OnStartEngineL()
	{
		if (!isLeftPlaying)
		{
			isLeftPlaying = true;			
			startAnimator.Play("FiretLeft",-1,0f);
		}
	}
	
	public void OnStartThrusterL()
	{
	}
	
	public void OnStopEngineL()
	{
		isLeftPlaying = false;
	}
}
