/*
 * Teaches jumping: a dialog, then a phase where fire and ship control are live and the first JUMP
 * key-down performs a jump. Half a second later a closing dialog appears, and when it ends the
 * finish action is called. The coroutine field keeps the half-second Timer so that a restart can
 * stop it. OnInit must run before OnStartTutorial.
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
    public class TutorialJump : ITutorial
    {
        private Action onTutorialFinished;
        private GameObject leftComicGO;
        private GameComicController leftController;
        private GameObject rightComicGO;
        private GameComicController rightController;
        private GameObject tutorialComic;
        private PlayerControl playerControl;
        /// <summary>
        /// The Timer started in OnJump; it stays null until the first jump.
        /// </summary>
        private Coroutine coroutine;
        private YesNoDialogControl yesNoControl;

        public TutorialJump() { }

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
            // A Timer left from an earlier run is stopped so it cannot open the closing dialog in
            // the middle of a restart.
            if (coroutine != null)
            {
                GameLogic.Instance.StopCoroutine(coroutine);
            }
            tutorialComic.SetActive(true);
            leftComicGO.SetActive(true);
            rightComicGO.SetActive(false);
            RegularDialogData rdd = new RegularDialogData();
            rdd.icon = "vera";
            rdd.isLeft = true;
            rdd.tdd = "TDD_TUTORIAL_JUMP1";
            leftController.OnStart(rdd, OnInitDialogEnded);
        }

        private void OnInitDialogEnded()
        {
            tutorialComic.SetActive(false);
            playerControl.OnRegisterFireAction(IOController.Instance.Player1ControlID);
            playerControl.OnRegisterShipControl(IOController.Instance.Player1ControlID);
            // JUMP is bound to this class's OnJump, not to the player's own jump action, so the
            // jump is what ends the phase.
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.JUMP, OnJump, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.PAUSE, OnPause, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_UP);
        }

        private void OnJump()
        {
            DDInputManager.Instance.CleanUpInput();
            // StopAllCoroutines stops every coroutine running on GameLogic, not only this class's
            // Timer.
            GameLogic.Instance.StopAllCoroutines();
            playerControl.OnFireUp();
            // The jump is triggered directly through PlayerJump, since OnRegisterJumpAction is
            // never called in this step.
            playerControl.PlayerJump.OnJump();
            // The closing dialog starts 0.5 seconds after the jump; the handle is kept so
            // OnStartTutorial can stop it.
            coroutine = GameLogic.Instance.StartCoroutine(new Timer(0.5f, false, OnEndDialog).Start());
        }

        private void OnEndDialog()
        {
            DDInputManager.Instance.CleanUpInput();
            tutorialComic.SetActive(true);
            leftComicGO.SetActive(true);
            rightComicGO.SetActive(false);
            RegularDialogData rdd = new RegularDialogData();
            rdd.icon = "vera";
            rdd.isLeft = true;
            rdd.tdd = "TDD_TUTORIAL_JUMP2";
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
            // Restores all first-phase bindings, including JUMP and the pause key.
            OnInitDialogEnded();
        }
    }
}
