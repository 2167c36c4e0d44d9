/*
 * Runs a fixed sequence of tutorial steps one after another and ends the level after the last one.
 * Start builds a list of ten steps and hands each the same finish callback. It starts step zero
 * and makes player 1 invincible. When a step invokes the callback, the index moves on and the next
 * step starts. Running past the end raises the end-of-level animation event instead. Steps never
 * start each other directly; all sequencing goes through the index held here.
 */
using System;
using System.Collections.Generic;
using DimensionDrive.Cameras;
using DimensionDrive.Input;
using ObdaRex;
using UnityEngine;
using EventType = ObdaRex.EventType;

namespace DimensionDrive.Tutorial
{
	public class TutorialManager : TAGameObject
	{
		private IList<ITutorial> tutorialsList;
		private int currentTutorial;

		[SerializeField]
		private GameObject tutorialComic;

		private void Start ()
		{
			EventManager.Instance.AddEventListener (Globals.START_TUTORIAL, OnEvent);

			tutorialsList = new List<ITutorial> ();
			tutorialsList.Add (new TutorialDisableHud ());
			tutorialsList.Add (new TutorialContinue ());
			tutorialsList.Add (new TutorialFire ());
			tutorialsList.Add (new TutorialKillEnemy ());
			tutorialsList.Add (new TutorialEnergy ());
			tutorialsList.Add (new TutorialJump ());
			tutorialsList.Add (new TutorialShields ());
			tutorialsList.Add (new TutorialDataCubes ());
			tutorialsList.Add (new TutorialDataPU ());
			tutorialsList.Add (new TutorialDataLivesCP ());
			currentTutorial = 0;
			// Every step is initialised before any step starts, so each one can look up its scene
			// objects while the first is running. The reverse order has no effect on which step
			// runs first.
			for (int i = tutorialsList.Count - 1; i >= 0; i--) {
				tutorialsList [i].OnInit (OnTutorialFinished);
			}

			// Only the first step is started here; every later step is started from
			// OnTutorialFinished.
			tutorialsList [currentTutorial].OnStartTutorial ();
			tutorialComic.SetActive (false);

			// Invincibility set here lasts until a step changes it; the shields step turns it back
			// off.
			GameCore.Instance.player1.Invincible = true;


		}

		private void OnEvent (EventType _evt)
		{
			if (_evt.type.Equals (Globals.START_TUTORIAL)) {
				OnStartTutorials ();
			}
		}

		private void OnTutorialFinished ()
		{
			currentTutorial++;
			// With ten steps, finishing index 9 moves the index to 10. That equals Count, so the
			// end-of-level event is raised and no step is indexed.
			if (currentTutorial >= tutorialsList.Count) {
				EventManager.Instance.RaiseEvent (new EventType (Globals.START_ANIMATION_END_LEVEL, string.Empty));
			} else {
				tutorialsList [currentTutorial].OnStartTutorial ();
			}

		}


		private void OnStartTutorials ()
		{
		}
	}
}
