/*
 * Plays the main engine start animation once per firing and returns the Animator to Idle when the
 * player dies. isMainPlaying blocks restarts until OnStopEngineM clears it.
 */
using UnityEngine;
using PathologicalGames;
using ObdaRex;
using EventType = ObdaRex.EventType;

public class EnginesControler : TAGameObject
{

	// Use this for initialization
	Animator startAnimator;
	private bool isMainPlaying;
	private ParticleSystem mainThruster;
	void Start ()
	{
		isMainPlaying = false;

		startAnimator = GetComponent<Animator>();
		mainThruster = Utils.getChildGameObject(gameObject, "MainThruster").GetComponent<ParticleSystem>();
		
		EventManager.Instance.AddEventListener(Globals.PLAYER_DIED, OnEvent);
	}
	
	public void OnEvent(EventType _e)
	{
		OnResetAnim();
	}
	
	public void OnStartEngineM()
	{
		if (!isMainPlaying)
		{
			// Layer -1 with time 0 restarts the StartMain state from its beginning.
			startAnimator.Play("StartMain",-1,0f);
			isMainPlaying = true;

		}
		
	}
	
	public void OnStopEngineM()
	{
			isMainPlaying = false;
	}
	
	public void OnResetAnim()
	{
		startAnimator.Play("Idle");
		
	}
}
