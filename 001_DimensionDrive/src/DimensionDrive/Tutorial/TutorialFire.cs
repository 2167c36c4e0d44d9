/*
 * Teaches firing: a dialog, then a phase where fire must be held for one second in total, then a
 * closing dialog before the finish action is called. While fire is held, OnFire sets the player's
 * left energy to 1f on every call. The timer field holds the summed fire time. OnInit must run
 * before OnStartTutorial.
 */
using DimensionDrive.Cameras;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.HUD;
using DimensionDrive.Input;
using DimensionDrive.UI.HUD;
using System;
using ObdaRex;
using UnityEngine;
using EventType = ObdaRex.EventType;

namespace DimensionDrive.Tutorial
{
    public class TutorialFire : ITutorial
    {
        private Action onTutorialFinished;
        private GameObject leftComicGO;
        private GameComicController leftController;
        private GameObject rightComicGO;
        private GameComicController rightController;
        private GameObject tutorialComic;
        private PlayerControl playerControl;
        /// <summary>
        /// Sum of Time.deltaTime over OnFire calls; it is reset only in OnInit and OnStartTutorial.
        /// </summary>
        private float timer;
        private YesNoDialogControl yesNoControl;

        public TutorialFire() { }

        public void OnInit(Action onFinish)
        {
            onTutorialFinished = onFinish;
            leftComicGO = GameObject.Find("LeftAnimation");
            leftController = leftComicGO.GetComponent<GameComicController>();
            rightComicGO = GameObject.Find("RightAnimation");
            rightController = rightComicGO.GetComponent<GameComicController>();
            playerControl = GameObject.Find("Player1").GetComponentInChildren<PlayerControl>();
            tutorialComic = GameObject.Find("TutorialComic");
            timer = 0f;

            GameObject yesNoContainer = GameObject.Find("HUD").GetComponentInChildren<HUDController>().GetYesNoContainer();
            yesNoControl = yesNoContainer.GetComponentInChildren<YesNoDialogControl>();
        }

        public void OnStartTutorial()
        {
            tutorialComic.SetActive(true);
            leftComicGO.SetActive(true);
            rightComicGO.SetActive(false);
            RegularDialogData rdd = new RegularDialogData();
            rdd.icon = "vera";
            rdd.isLeft = true;
            rdd.tdd = "TDD_TUTORIAL_FIRE";
            leftController.OnStart(rdd, OnInitDialogEnded);
            timer = 0f;
        }

        private void OnInitDialogEnded()
        {
            tutorialComic.SetActive(false);
            // Only the pause key, the player's fire action and the counting FIRE handler are
            // registered; ship control and jump are not.
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.PAUSE, OnPause, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_UP);
            playerControl.OnRegisterFireAction(IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.FIRE, OnFire, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_PRESSED);
        }

        private void OnFire()
        {
            playerControl.OnFire();
            // Left energy is set back to 1f on every call during the phase.
            GameCore.Instance.player1.energyData.SetLeftEnergy(1f);
            timer += Time.deltaTime;
            // Example: at 60 frames per second with one call per frame, about 60 calls reach one
            // second.
            if(timer < 1f)
            {
                return;
            }
            // Fire is ended before the second dialog starts.
            playerControl.OnFireUp();
            OnFireEnded();
        }

        private void OnFireEnded()
        {
            DDInputManager.Instance.CleanUpInput();
            tutorialComic.SetActive(true);
            leftComicGO.SetActive(true);
            rightComicGO.SetActive(false);
            RegularDialogData rdd = new RegularDialogData();
            rdd.icon = "vera";
            rdd.isLeft = true;
            rdd.tdd = "TDD_TUTORIAL_FIRE_GREAT";
            leftController.OnStart(rdd, OnEndDialogEnded);
        }

        private void OnEndDialogEnded()
        {
            DDInputManager.Instance.CleanUpInput();
            tutorialComic.SetActive(false);
            // Called without a null check, so OnInit must have received a non-null action.
            onTutorialFinished();
        }

        private void OnPause()
        {
            yesNoControl.Initialize(OnNoButton, OnYesButton, "TDD_TUTORIAL_PAUSE");
        }

        private void OnNoButton()
        {
            DDInputManager.Instance.CleanUpInput();
            // Input is cleaned up before START_ANIMATION_END_LEVEL is raised.
            EventManager.Instance.RaiseEvent(new EventType(Globals.START_ANIMATION_END_LEVEL));
        }

        private void OnYesButton()
        {
            // Registers the whole first-phase input set again, without resetting the timer.
            OnInitDialogEnded();
        }
    }
}
