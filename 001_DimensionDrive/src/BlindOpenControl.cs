/*
 * Opens the loading blinds once the level reports it has loaded, then announces that with a
 * configurable event and hides itself. Awake shows the loading object and subscribes to the
 * level-loaded event, whose handler calls OnStartBlind. OnStartBlind registers this object with
 * the game logic update loop and plays OpenAnim. OnUpdate then polls each tick until the animator
 * leaves that state, and at that point it raises eventName, unsubscribes, unregisters and
 * deactivates the object.
 */
using DarkTonic.MasterAudio;
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.UI.HUD;
using ObdaRex;
using UnityEngine;
using EventType = ObdaRex.EventType;

public class BlindOpenControl : TAGameObject,IUpdatableObject
{
	public string eventName;
	public bool isShowingText;
	
	[SerializeField]
	private GameObject panel;
	
	[SerializeField]
	private Animator blindsAnimator;
	
	private bool isAnimStarted;
	[SerializeField]
	private GameObject _loadingGO;
	
	private GenericKVManager dataManager;
	
	private void Awake ()
	{
		// Kept off so the blinds hold still until the level-loaded event starts OpenAnim.
		blindsAnimator.enabled = false;
		if (isShowingText)
		{
			dataManager = new GenericKVManager (false);
			dataManager.Load("game_settings/level_settings.xml");
		}
		
		EventManager.Instance.AddEventListener(Globals.ON_LEVEL_HAS_LOADED, OnEvent);
		
		_loadingGO.SetActive(true);
	}
	
	private void OnEvent(EventType evt)
	{
		OnStartBlind();
	}
	public void OnStartBlind ()
	{
		GameLogic.Instance.RegisterUpdatableObject(this);
		blindsAnimator.enabled = true;
		blindsAnimator.Play("OpenAnim");
		gameObject.SetActive(true);
        MasterAudio.PlaySoundAndForget (SFX_Menus.DD_Menu_Blind_Open.ToString (), 1f, null, 0f, null);
	}
	
	public void OnUpdate (float dt)
	{
		// Leaving OpenAnim on layer 0 counts as the end of the animation. The teardown below runs
		// once, because the object unregisters itself from the update loop here.
		if(!blindsAnimator.GetCurrentAnimatorStateInfo(0).IsName("OpenAnim"))
		{
			blindsAnimator.enabled = false;
			EventManager.Instance.RaiseEvent(new EventType(eventName,string.Empty));
			EventManager.Instance.RemoveEventListener(Globals.ON_LEVEL_HAS_LOADED, OnEvent);
			GameLogic.Instance.UnRegisterUpdatableObject(this);
			gameObject.SetActive(false);
		}
	}
}
