using System;
using DimensionDrive.Cameras;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.HUD;
using DimensionDrive.Input;
using DimensionDrive.UI.HUD;
using UnityEngine;
using ObdaRex;
using EventType = ObdaRex.EventType;
namespace DimensionDrive.Tutorial{
	/// <summary>
	/// Tutorial that gets called when the player is shooting at data cubes
	/// </summary>
	public class TutorialDataCubes : ITutorial
	{
		Action onTutorialFinished;
		GameObject leftComicGO;
		GameComicController leftController;
		GameObject rightComicGO;
		GameComicController rightController;

		GameObject tutorialComic;

		PlayerControl playerControl;

		GameObject dataCubesGO;

		YesNoDialogControl yesNoControl;

		bool dataCubePicked;

		public TutorialDataCubes()
		{
			//Nothing to do
		}

		/// <summary>
		/// This method sets up the data cube tutorial system by grabbing the references needed for the dialog and list of prefabs
		/// </summary>
		public void OnInit(Action onFinish)
		{
			onTutorialFinished = onFinish;

			leftComicGO = GameObject.Find("LeftAnimation");
			leftController = leftComicGO.GetComponent<GameComicController>();

			rightComicGO = GameObject.Find("RightAnimation");
			rightController = rightComicGO.GetComponent<GameComicController>();

			playerControl = GameObject.Find("Player1").GetComponentInChildren<PlayerControl>();

			tutorialComic = GameObject.Find("TutorialComic");

			dataCubesGO = GameObject.Find("DataCubes");

			GameObject go = GameObject.Find("HUD").GetComponentInChildren<HUDController>().GetYesNoContainer();
			yesNoControl = go.GetComponentInChildren<YesNoDialogControl>();

		}

		/// <summary>
		/// This method sets up the first dialog, then registers or un-registers specific controlls and show its prefabs
		/// </summary>
		public void OnStartTutorial()
		{
			// Input stays cleared through both intro dialogs. Controls return only in
			// OnStartDataCube.
			DDInputManager.Instance.CleanUpInput();
			dataCubesGO.SetActive(true);
			
			tutorialComic.SetActive(true);
			leftComicGO.SetActive(true);
			rightComicGO.SetActive(false);
			RegularDialogData data = new RegularDialogData ();
			data.icon = "vera";
			data.isLeft = true;
			data.tdd = "TDD_TUTORIAL_DATA_CUBES1";
			// The dialogs chain through their callbacks: CUBES1, then CUBES2, then play, then on a
			// cube pickup CUBES3, then finish.
			leftController.OnStart (data, OnInitDialogEnded,false,false);
		}

		void OnInitDialogEnded()
		{
			DDInputManager.Instance.CleanUpInput();

			
			tutorialComic.SetActive(true);
			leftComicGO.SetActive(true);
			rightComicGO.SetActive(false);
			RegularDialogData data = new RegularDialogData ();
			data.icon = "vera";
			data.isLeft = true;
			data.tdd = "TDD_TUTORIAL_DATA_CUBES2";
			leftController.OnStart (data, OnStartDataCube,false,false);
		}

		void OnStartDataCube()
		{
			tutorialComic.SetActive(false);
            // The enemy camera speed is changed for the play part of the tutorial.
            CameraManager.Instance.ChangeCamSpeed(CameraManager.CAMERAS.ENEMIES, 2f);
            dataCubePicked = false;
            EventManager.Instance.AddEventListener(Globals.PU_DATA_CUBE, OnEvent);
			OnRegisterControl();
		}

		void OnRegisterControl(){
			playerControl.OnRegisterFireAction(IOController.Instance.Player1ControlID);
			playerControl.OnRegisterShipControl(IOController.Instance.Player1ControlID);
			playerControl.OnRegisterJumpAction(IOController.Instance.Player1ControlID);
			// Pause fires on key up, and it opens the continue-or-quit dialog.
			DDInputManager.Instance.AddControl(INPUT_ACTIONS.PAUSE, OnPause, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_UP);
		}

		void OnEvent(EventType evt){
			
            // Waits 1 second after the cube pickup before showing the closing dialog. The listener
            // is never removed, but only the first pickup starts the timer.
            if (dataCubePicked) return;
            dataCubePicked = true;
            GameLogic.Instance.StartCoroutine(new Timer(1f,false,OnEndDialog).Start());
		}

		void OnEndDialog(){
			DDInputManager.Instance.CleanUpInput();

			
			tutorialComic.SetActive(true);
			leftComicGO.SetActive(true);
			rightComicGO.SetActive(false);
			RegularDialogData data = new RegularDialogData ();
			data.icon = "vera";
			data.isLeft = true;
			data.tdd = "TDD_TUTORIAL_DATA_CUBES3";
			leftController.OnStart (data, OnEndDialogEnded,false,false);
		}

		void OnEndDialogEnded(){
			DDInputManager.Instance.CleanUpInput();
			
			tutorialComic.SetActive(false);
			onTutorialFinished();
		}

		void OnPause()
		{
			yesNoControl.Initialize(OnNoButton, OnYesButton, "TDD_TUTORIAL_PAUSE");	
		}
		void OnNoButton()
		{
			DDInputManager.Instance.CleanUpInput();
			EventManager.Instance.RaiseEvent(new EventType(Globals.START_ANIMATION_END_LEVEL, string.Empty));
		}
		void OnYesButton()
		{
			// Continuing re-registers the player controls.
			OnRegisterControl();
		}

	}
}
