/*
 * Runs the startup splash. Awake initializes the core singletons in order and loads the shared
 * asset bundle. Start fades the logo in and loads the main object bundle and then the object. The
 * logo stays up until at least 4 seconds after level load, then fades out and an event about
 * closing the blinds is raised. When a BLINDS_CLOSED event arrives, FLOW_SPLASH_END is raised.
 */
using System;
using ObdaRex;
using EventType = ObdaRex.EventType;
using UnityEngine;
using DimensionDrive.Core.AssetBundles;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Scene;

public class SplashController : TAGameObject {

    [SerializeField]private GameObject _imgLogo;

    private void Awake() {
		// Init AB Manager
		AssetsBundleManager.Instance.OnInitialize();

		// Hide System Cursor
		Cursor.visible = false;

        // Apply game settings
        GameSettings.Instance.OnInitialize();
        // Settings are applied here, before Start reads the command line through OnProcessArgs.
        GameSettings.Instance.ApplyGameSettings();

        // Initialize static game logic
        GameLogic.Instance.OnInitializeLogic();

		// Start Game-Flow Control
		FlowControl.Instance.Initialize(true);
        AssetsBundleManager.Instance.LoadAbSyncLocally("shared", new Action(GameCore.Instance.OnSharedLoaded), true);
    }

    private void Start()
	{
		// A zero duration hides the logo at once, so the fade-in starts from transparent.
		LeanTween.alpha(_imgLogo, 0f, 0f);
		StartCoroutine(new Timer(0.5f, false, OnAlphaInLogo).Start());

		OnProcessArgs();

		EventManager.Instance.AddEventListener(Globals.BLINDS_CLOSED, OnEvent);
    }

    private void OnAlphaInLogo() {
        LeanTween.alpha(_imgLogo, 1f, 2f);
        StartCoroutine(DDSceneManager.LoadMainObjectBunndle(OnLoadMainObj));
    }

    private void OnLoadMainObj() {
        StartCoroutine(DDSceneManager.LoadMainObject(OnCheckAlphaOutLogo));
    }

    private void OnCheckAlphaOutLogo() {
        // For example, loading finished at 2.7 seconds waits 1.3 more seconds before the fade-out.
        if (Time.timeSinceLevelLoad < 4f) {
            StartCoroutine(new Timer(4f - Time.timeSinceLevelLoad, false, OnAlphaOut).Start());
        } else {
            OnAlphaOut();
        }
    }

    private void OnAlphaOut() {
		LeanTween.cancel(_imgLogo);
		LeanTween.alpha(_imgLogo, 0f, 1f).setOnComplete(OnCloseBlinds);
    }

    private void OnCloseBlinds() {
        EventManager.Instance.RaiseEvent(new EventType("CLOSE_BLINDS", Globals.BLINDS_CLOSED));
    }

    private void OnEndSplash() {
		EventManager.Instance.RaiseEvent(new EventType(Globals.FLOW_SPLASH_END, string.Empty));
    }

    private void OnProcessArgs() {
        GameSettings.Instance.ProcessCmdLine(Environment.CommandLine);
    }

    private void OnEvent(EventType evt) {
        // Only evt.type is checked. The event raised by OnCloseBlinds has CLOSE_BLINDS as its
        // first argument and BLINDS_CLOSED only as its second.
        if (evt.type.Equals(Globals.BLINDS_CLOSED)) {
            OnEndSplash();
        }
    }
}
