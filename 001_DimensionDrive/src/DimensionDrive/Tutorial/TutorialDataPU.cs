/*
 * Runs the power-up tutorial step: two intro dialogs, a play phase that ends once both a shield
 * and a weapon pickup have been reported, then one closing dialog before the finish action is
 * called. Each dialog is given the method for the next stage. Control therefore passes through
 * OnStartTutorial, OnInitDialogEnded, OnStartDataCube, OnEvent, a one second Timer, OnEndDialog
 * and OnEndDialogEnded in that order. The two pickup flags are the only state shared between
 * stages, and OnInit must run first to fill the object fields.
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
    public class TutorialDataPU : ITutorial
    {
        private Action onTutorialFinished;
        private GameObject leftComicGO;
        private GameComicController leftController;
        private GameObject rightComicGO;
        private GameComicController rightController;
        private GameObject tutorialComic;
        private PlayerControl playerControl;
        /// <summary>
        /// Set by OnEvent on a PU_ADD_WEAPON event; together with isShieldTaken it decides when the
        /// closing timer starts.
        /// </summary>
        private bool isWeaponTaken;
        private bool isShieldTaken;
        private YesNoDialogControl yesNoControl;

        public TutorialDataPU() { }

        /// <summary>
        /// Looks up the scene objects by name; an object missing from the scene or inactive makes
        /// the chained GetComponent calls throw.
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
            GameObject yesNoContainer = GameObject.Find("HUD").GetComponentInChildren<HUDController>().GetYesNoContainer();
            yesNoControl = yesNoContainer.GetComponentInChildren<YesNoDialogControl>();
        }

        public void OnStartTutorial()
        {
            DDInputManager.Instance.CleanUpInput();
            tutorialComic.SetActive(true);
            leftComicGO.SetActive(true);
            rightComicGO.SetActive(false);
            RegularDialogData rdd = new RegularDialogData();
            rdd.icon = "vera";
            rdd.isLeft = true;
            rdd.tdd = "TDD_TUTORIAL_DATA_PU1";
            // The first two dialogs pass two extra arguments to OnStart that the closing dialog
            // does not.
            leftController.OnStart(rdd, OnInitDialogEnded, false, true);
            // The flags are cleared after the dialog is started; OnEvent cannot run yet, because
            // its listeners are added only in OnStartDataCube.
            isShieldTaken = false;
            isWeaponTaken = false;
        }

        private void OnInitDialogEnded()
        {
            DDInputManager.Instance.CleanUpInput();
            tutorialComic.SetActive(true);
            leftComicGO.SetActive(true);
            rightComicGO.SetActive(false);
            RegularDialogData rdd = new RegularDialogData();
            rdd.icon = "vera";
            rdd.isLeft = true;
            rdd.tdd = "TDD_TUTORIAL_DATA_PU2";
            leftController.OnStart(rdd, OnStartDataCube, false, true);
        }

        private void OnStartDataCube()
        {
            tutorialComic.SetActive(false);
            CameraManager.Instance.ChangeCamSpeed(CameraManager.CAMERAS.ENEMIES, 2f);
            // Both pickup events go to the same OnEvent, which tells them apart by evt.type.
            EventManager.Instance.AddEventListener(Globals.PU_ADD_SHIELD, OnEvent);
            EventManager.Instance.AddEventListener(Globals.PU_ADD_WEAPON, OnEvent);
            OnRegisterControl();
        }

        private void OnRegisterControl()
        {
            playerControl.OnRegisterFireAction(IOController.Instance.Player1ControlID);
            playerControl.OnRegisterShipControl(IOController.Instance.Player1ControlID);
            playerControl.OnRegisterJumpAction(IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.PAUSE, OnPause, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_UP);
        }

        /// <summary>
        /// The two pickups may come in either order. The timer starts only on the event that
        /// completes the pair; later pickups are ignored.
        /// </summary>
        private void OnEvent(EventType evt)
        {
            if (isShieldTaken && isWeaponTaken)
            {
                return;
            }
            // The two checks are independent, so an event matching neither type changes no flag.
            if (evt.type.Equals(Globals.PU_ADD_SHIELD))
            {
                isShieldTaken = true;
            }
            if (evt.type.Equals(Globals.PU_ADD_WEAPON))
            {
                isWeaponTaken = true;
            }

            // Example: a weapon first sets only isWeaponTaken and nothing starts; the shield event
            // then sets isShieldTaken, both are true and the timer starts; a third pickup is
            // stopped by the first check.
            if (isShieldTaken && isWeaponTaken)
            {
                // The timer runs on GameLogic, so the closing dialog appears one second after the
                // second pickup.
                GameLogic.Instance.StartCoroutine(new Timer(1f, false, OnEndDialog).Start());
            }
        }

        private void OnEndDialog()
        {
            DDInputManager.Instance.CleanUpInput();
            // Ends the player's fire state before the closing dialog is shown.
            playerControl.OnFireUp();
            tutorialComic.SetActive(true);
            leftComicGO.SetActive(true);
            rightComicGO.SetActive(false);
            RegularDialogData rdd = new RegularDialogData();
            rdd.icon = "vera";
            rdd.isLeft = true;
            rdd.tdd = "TDD_TUTORIAL_DATA_PU3";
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
            // Yes leads to OnYesButton, which restores the controls; No leads to OnNoButton.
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
            // Re-registers the play-phase controls; the pickup flags keep their values across the
            // pause.
            OnRegisterControl();
        }
    }
}
