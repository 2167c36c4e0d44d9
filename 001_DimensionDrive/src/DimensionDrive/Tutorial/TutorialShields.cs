/*
 * Shields tutorial step, driven by a chain of callbacks. OnStartTutorial shows two dialogs in
 * turn, then hides the comic, speeds up the enemy camera and waits for the player to be hit by a
 * weapon. One second after the first hit, a third dialog plays, and closing it invokes the finish
 * callback given to OnInit. While waiting, the pause action opens a yes/no dialog: No ends the
 * level and Yes only restores the pause binding. OnInit must run before OnStartTutorial, because
 * every object used later is looked up there.
 */
using ObdaRex;
using DimensionDrive.Core.GameLogic;
using UnityEngine;
using DimensionDrive.Input;
using System;
using DimensionDrive.HUD;
using DimensionDrive.Cameras;
using EventType = ObdaRex.EventType;

namespace DimensionDrive.Tutorial
{
	public class TutorialShields : ITutorial
    {
		private Action onTutorialFinished;
		private GameObject leftComicGO;
		private GameComicController leftController;

		private GameObject rightComicGO;
		private GameComicController rightController;

		private GameObject tutorialComic;
		private PlayerControl playerControl;

		private Coroutine coroutine;
		private GameObject shieldsGO;

		private YesNoDialogControl yesNoControl;
		private bool endDialogPending;

		public TutorialShields ()
		{
		}

		public void OnInit (Action onFinish)
		{
			onTutorialFinished = onFinish;
			// GameObject.Find only returns active objects, so each named object must exist and be
			// active when OnInit runs. Otherwise the following GetComponent call throws on null.
			leftComicGO = GameObject.Find ("LeftAnimation");
			leftController = leftComicGO.GetComponent<GameComicController> ();

			rightComicGO = GameObject.Find ("RightAnimation");
			rightController = rightComicGO.GetComponent<GameComicController> ();

			playerControl = GameObject.Find ("Player1").GetComponentInChildren<PlayerControl> ();
			tutorialComic = GameObject.Find ("TutorialComic");
			shieldsGO = GameObject.Find ("Shields");

			GameObject hud = GameObject.Find ("HUD").GetComponentInChildren<DimensionDrive.UI.HUD.HUDController> ().GetYesNoContainer ();
			yesNoControl = hud.GetComponentInChildren<YesNoDialogControl> ();
		}

		public void OnStartTutorial ()
		{
			// Undoes the invincibility set by TutorialManager, so weapon hits can reach the player
			// in this step.
			GameCore.Instance.player1.Invincible = false;
			// Input is cleared before each dialog, so no earlier binding fires while the comic is
			// showing.
			DDInputManager.Instance.CleanUpInput ();
			shieldsGO.SetActive (true);
			if (coroutine != null) {
				GameLogic.Instance.StopCoroutine (coroutine);
			}
			tutorialComic.SetActive (true);
			leftComicGO.SetActive (true);
			rightComicGO.SetActive (false);
			RegularDialogData d = new RegularDialogData ();
			d.icon = "vera";
			d.isLeft = true;
			d.tdd = "TDD_TUTORIAL_SHIELD1";

			// The dialog controller calls OnInitDialogEnded when this dialog closes, which chains
			// straight into the second dialog.
			leftController.OnStart (d, OnInitDialogEnded, false, false);
		}

		private void OnInitDialogEnded ()
		{
			DDInputManager.Instance.CleanUpInput ();
			if (coroutine != null) {
				GameLogic.Instance.StopCoroutine (coroutine);
			}
			tutorialComic.SetActive (true);
			leftComicGO.SetActive (true);
			rightComicGO.SetActive (false);
			RegularDialogData d = new RegularDialogData ();
			d.icon = "vera";
			d.isLeft = true;
			d.tdd = "TDD_TUTORIAL_SHIELD2";

			leftController.OnStart (d, OnStartEnemies, false, false);
		}

		private void OnStartEnemies ()
		{
			tutorialComic.SetActive (false);
			// Reset so that the first weapon hit after this point is the one that starts the
			// ending.
			endDialogPending = false;
			CameraManager.Instance.ChangeCamSpeed (CameraManager.CAMERAS.ENEMIES, 5);
			EventManager.Instance.AddEventListener (Globals.PLAYER_COL_WEAPON, OnEvent);

			// Pause is only bound during the hit-waiting phase. The dialogs clear input, so it is
			// not active while they show.
			DDInputManager.Instance.AddControl (INPUT_ACTIONS.PAUSE, OnPause, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_UP);
		}

		/// <summary>
		/// Only the first weapon hit starts a one-second timer; the listener is not removed here.
		/// </summary>
		private void OnEvent (EventType evt)
		{
			if (endDialogPending) {
				return;
			}
			endDialogPending = true;
			GameLogic.Instance.StartCoroutine (new Timer (1f, false, OnEndDialog).Start ());
		}

		private void OnEndDialog ()
		{
			DDInputManager.Instance.CleanUpInput ();
			tutorialComic.SetActive (true);
			leftComicGO.SetActive (true);
			rightComicGO.SetActive (false);
			RegularDialogData d = new RegularDialogData ();
			d.icon = "vera";
			d.isLeft = true;
			d.tdd = "TDD_TUTORIAL_SHIELD3";

			leftController.OnStart (d, OnEndDialogEnded, false, false);
		}

		private void OnEndDialogEnded ()
		{
			DDInputManager.Instance.CleanUpInput ();
			tutorialComic.SetActive (false);
			onTutorialFinished.Invoke ();
		}

		private void OnPause ()
		{
			// The yes/no dialog gets OnNoButton as its first callback and OnYesButton as its
			// second.
			yesNoControl.Initialize (OnNoButton, OnYesButton, "TDD_TUTORIAL_PAUSE");
		}

		private void OnNoButton ()
		{
			DDInputManager.Instance.CleanUpInput ();
			// Choosing No skips any remaining tutorial steps and goes straight to the end-of-level
			// animation.
			EventManager.Instance.RaiseEvent (new EventType (Globals.START_ANIMATION_END_LEVEL, string.Empty));
		}

		private void OnYesButton ()
		{
			// Binds pause again so the dialog can be reopened after the player chooses to
			// continue.
			DDInputManager.Instance.AddControl (INPUT_ACTIONS.PAUSE, OnPause, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_UP);
		}
	}
}
