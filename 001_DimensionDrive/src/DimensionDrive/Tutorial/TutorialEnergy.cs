/*
 * Teaches the energy mechanic in two play phases. After the first dialog the player must hold fire
 * for a total of two seconds. After the second dialog the step waits for an ENERGY_WARNING event,
 * and a third dialog then calls the finish action. The timer field sums fire time during the first
 * phase, and isFirstStep records which phase the pause dialog should restore. OnInit must run
 * before OnStartTutorial.
 */
using DimensionDrive.Cameras;
using DimensionDrive.HUD;
using DimensionDrive.Input;
using DimensionDrive.UI.HUD;
using System;
using ObdaRex;
using UnityEngine;
using EventType = ObdaRex.EventType;

namespace DimensionDrive.Tutorial
{
    public class TutorialEnergy : ITutorial
    {
        private Action onTutorialFinished;
        private GameObject leftComicGO;
        private GameComicController leftController;
        private GameObject rightComicGO;
        private GameComicController rightController;
        private GameObject tutorialComic;
        private GameObject energyBarsGO;
        private PlayerControl playerControl;
        /// <summary>
        /// Seconds of fire summed during the first phase; it is reset in OnInit and OnStartTutorial
        /// but never on release, so several short presses add up.
        /// </summary>
        private float timer;
        private YesNoDialogControl yesNoControl;
        /// <summary>
        /// True from OnStartTutorial until the second dialog ends; OnYesButton reads it to pick the
        /// controls to restore.
        /// </summary>
        private bool isFirstStep;

        public TutorialEnergy() { }

        public void OnInit(Action onFinish)
        {
            onTutorialFinished = onFinish;
            energyBarsGO = GameObject.Find("EnergyBars");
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
            energyBarsGO.SetActive(true);
            tutorialComic.SetActive(true);
            leftComicGO.SetActive(true);
            rightComicGO.SetActive(false);
            RegularDialogData rdd = new RegularDialogData();
            rdd.icon = "vera";
            rdd.isLeft = true;
            rdd.tdd = "TDD_TUTORIAL_ENERGY1";
            leftController.OnStart(rdd, OnInitDialogEnded);
            timer = 0f;
            isFirstStep = true;
        }

        private void OnInitDialogEnded()
        {
            tutorialComic.SetActive(false);
            // The first phase gets fire, ship control and the pause key, plus a FIRE handler that
            // counts the held time.
            OnRegisterControls();
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.FIRE, OnFire, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_PRESSED);
        }

        private void OnFire()
        {
            playerControl.OnFire();
            // Example: with one call per frame at 60 frames per second, each call adds about
            // 0.0167, so about 120 calls reach 2 and end the phase.
            timer += Time.deltaTime;
            if (timer < 2f)
            {
                return;
            }
            // The check uses less than, so a total of exactly 2.0 already ends the phase and
            // starts the second dialog.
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
            rdd.tdd = "TDD_TUTORIAL_ENERGY2";
            leftController.OnStart(rdd, OnEnergyWarningDialogEnded);
        }

        private void OnEnergyWarningDialogEnded()
        {
            // Cleared before the controls return, so a pause from now on restores controls without
            // the FIRE counter.
            isFirstStep = false;
            tutorialComic.SetActive(false);
            OnRegisterControls();
            // The listener is added only after the second dialog, so an earlier ENERGY_WARNING is
            // not seen.
            EventManager.Instance.AddEventListener(Globals.ENERGY_WARNING, OnEvent);
        }

        private void OnRegisterControls()
        {
            playerControl.OnRegisterFireAction(IOController.Instance.Player1ControlID);
            playerControl.OnRegisterShipControl(IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.PAUSE, OnPause, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_UP);
        }

        private void OnEvent(EventType evt)
        {
            // The listener is removed on the first call whatever the event type, so the third
            // dialog is started at most once.
            EventManager.Instance.RemoveEventListener(Globals.ENERGY_WARNING, OnEvent);
            if (evt.type.Equals(Globals.ENERGY_WARNING))
            {
                DDInputManager.Instance.CleanUpInput();
                playerControl.OnFireUp();
                tutorialComic.SetActive(true);
                leftComicGO.SetActive(true);
                rightComicGO.SetActive(false);
                RegularDialogData rdd = new RegularDialogData();
                rdd.icon = "vera";
                rdd.isLeft = true;
                rdd.tdd = "TDD_TUTORIAL_ENERGY3";
                leftController.OnStart(rdd, OnEndDialogEnded);
            }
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
            // Input is cleaned up before START_ANIMATION_END_LEVEL is raised.
            DDInputManager.Instance.CleanUpInput();
            EventManager.Instance.RaiseEvent(new EventType(Globals.START_ANIMATION_END_LEVEL));
        }

        private void OnYesButton()
        {
            // In the first phase OnInitDialogEnded runs again to restore the FIRE counter handler;
            // the timer keeps its value, so time held before the pause still counts.
            if (isFirstStep)
            {
                OnInitDialogEnded();
            }
            else
            {
                OnRegisterControls();
            }
        }
    }
}
