/*
 * Runs the lives tutorial step as a chain of callbacks. OnInit looks up scene objects by name, and
 * OnStartTutorial shows the first comic dialog. The method handed to each dialog starts the next
 * stage, and OnEndDialogEnded calls the finish action. Between the second and third dialogs the
 * player gets fire, ship and jump controls, and the step waits for a NEW_RESPAWN_POS event plus
 * one more second. OnInit must run before OnStartTutorial, since every later method uses the
 * fields it fills.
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
    public class TutorialDataLivesCP : ITutorial
    {
        private Action       onTutorialFinished;
        private GameObject leftComicGO;
        private GameComicController leftController;
        private GameObject rightComicGO;
        private GameComicController rightController;
        private GameObject tutorialComic;
        private GameObject lifeGO;
        private PlayerControl playerControl;
        private YesNoDialogControl yesNoControl;
        /// <summary>
        /// Guards OnEvent so the timer starts only once; it is cleared in OnStartDataCube just
        /// before the listener is registered.
        /// </summary>
        private bool respawnHandled;

        public TutorialDataLivesCP()
        {
        }

        /// <summary>
        /// GameObject.Find returns null for a missing or inactive object, and the GetComponent
        /// calls that follow would then throw, so every named object must be active in the scene
        /// here.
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
            lifeGO = GameObject.Find("Lives");

            // The yes/no control is reached through the HUD's HUDController, so the HUD object
            // must exist when OnInit runs.
            GameObject yesNoContainer = GameObject.Find("HUD").GetComponentInChildren<HUDController>().GetYesNoContainer();
            yesNoControl = yesNoContainer.GetComponentInChildren<YesNoDialogControl>();
        }


        public void OnStartTutorial()
        {
            DDInputManager.Instance.CleanUpInput();
            tutorialComic.SetActive(true);
            leftComicGO.SetActive(true);
            rightComicGO.SetActive(false);
            // The lives display is made visible before the first dialog, while OnEnableLives is
            // only called in the next stage.
            lifeGO.SetActive(true);
            RegularDialogData rdd = new RegularDialogData();
            rdd.icon = "vera";
            rdd.isLeft = true;
            rdd.tdd = "TDD_TUTORIAL_LIVES_CP1";
            leftController.OnStart(rdd, OnInitDialogEnded);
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
            rdd.tdd = "TDD_TUTORIAL_LIVES_CP2";
            leftController.OnStart(rdd, OnStartDataCube);
            // OnEnableLives runs right after the second dialog is started, not when it ends.
            lifeGO.GetComponent<HUDLivesController>().OnEnableLives();
        }

        private void OnStartDataCube()
        {
            tutorialComic.SetActive(false);
            // The ENEMIES camera gets speed 2f for the play phase, the same value TutorialDataPU
            // uses.
            CameraManager.Instance.ChangeCamSpeed(CameraManager.CAMERAS.ENEMIES, 2f);
            // The listener is never removed here, so only the first NEW_RESPAWN_POS event after
            // this point starts the one second timer.
            respawnHandled = false;
            EventManager.Instance.AddEventListener(Globals.NEW_RESPAWN_POS, OnEvent);
            // Fire, ship control and jump are handed to the player only now, after both intro
            // dialogs.
            OnRegisterControl();
        }

        private void OnRegisterControl()
        {
            // All three player actions and the pause key are bound to Player1's control id;
            // OnYesButton calls this again after the pause dialog.
            playerControl.OnRegisterFireAction(IOController.Instance.Player1ControlID);
            playerControl.OnRegisterShipControl(IOController.Instance.Player1ControlID);
            playerControl.OnRegisterJumpAction(IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.PAUSE, OnPause, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_UP);
        }

        private void OnEvent(EventType evt)
        {
            if (respawnHandled)
                return;
            respawnHandled = true;
            // The respawn does not end the step directly: a one second Timer coroutine run on
            // GameLogic calls OnEndDialog.
            GameLogic.Instance.StartCoroutine(new Timer(1f, false, OnEndDialog).Start());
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
            rdd.tdd = "TDD_TUTORIAL_LIVES_CP3";
            leftController.OnStart(rdd, OnEndDialogEnded);
        }

        private void OnEndDialogEnded()
        {
            DDInputManager.Instance.CleanUpInput();
            tutorialComic.SetActive(false);
            // Called without a null check, so OnInit must have been given a non-null action.
            onTutorialFinished();
        }

        private void OnPause()
        {
            // Yes leads to OnYesButton and No to OnNoButton; the last argument is the text key of
            // the question.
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
            // Re-registers the play-phase controls and the pause key.
            OnRegisterControl();
        }
    }
}
