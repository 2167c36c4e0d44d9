/*
 * Teaches destroying enemies. After a one second delay a dialog shows the score display, then a
 * play phase checks every ten seconds whether an enemy was destroyed by collision, and a success
 * dialog calls the finish action. hasKillEnemy is set by the ENEMY_DESTROYED listener and read by
 * the periodic check, so the phase ends at the first check after a qualifying kill, not at the
 * kill itself. OnFire and each check set the player's left energy to 1f. OnInit must run before
 * OnStartTutorial.
 */
using DimensionDrive.Cameras;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.EnemyGeneric;
using DimensionDrive.HUD;
using DimensionDrive.Input;
using DimensionDrive.UI.HUD;
using System;
using ObdaRex;
using UnityEngine;
using EventType = ObdaRex.EventType;

namespace DimensionDrive.Tutorial
{
    public class TutorialKillEnemy : ITutorial
    {
        private Action onTutorialFinished;
        private GameObject hud;
        private GameObject pointsGO;
        private PlayerControl playerControl;
        private GameObject leftComicGO;
        private GameComicController leftController;
        private GameObject rightComicGO;
        private GameComicController rightController;
        private GameObject tutorialComic;
        private YesNoDialogControl yesNoControl;
        /// <summary>
        /// Set only by OnEvent for a collided EventEnemyDie; cleared in OnStartTutorial.
        /// </summary>
        private bool hasKillEnemy;

        public TutorialKillEnemy() { }

        /// <summary>
        /// Returns true in every case.
        /// </summary>
        public bool IsTutorialFinished()
        {
            return true;
        }

        public void OnInit(Action onFinish)
        {
            onTutorialFinished = onFinish;
            hud = GameObject.Find("HUD");
            // The score display is the HUD child named Score_Multi; it is activated in
            // OnShowInitComic.
            pointsGO = ObdaRex.Utils.getChildGameObject(hud, "Score_Multi");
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
            // The first dialog appears one second after the step starts; hasKillEnemy is cleared
            // right after, before the timer can fire.
            GameLogic.Instance.StartCoroutine(new Timer(1f, false, OnShowInitComic).Start());
            hasKillEnemy = false;
        }

        private void OnShowInitComic()
        {
            pointsGO.SetActive(true);
            tutorialComic.SetActive(true);
            leftComicGO.SetActive(true);
            rightComicGO.SetActive(false);
            RegularDialogData rdd = new RegularDialogData();
            rdd.icon = "vera";
            rdd.isLeft = true;
            rdd.tdd = "TDD_TUTORIAL_KILL";
            leftController.OnStart(rdd, OnInitDialogEnded, false, true);
        }

        private void OnInitDialogEnded()
        {
            tutorialComic.SetActive(false);
            pointsGO.GetComponent<HUDScoreController>().OnEnableScore();
            // The first check runs ten seconds after this dialog ends.
            GameLogic.Instance.StartCoroutine(new Timer(10f, false, OnCheckEnemyKilled).Start());
            // The ENEMIES camera gets speed 5f here, higher than the 2f used by the data
            // tutorials.
            CameraManager.Instance.ChangeCamSpeed(CameraManager.CAMERAS.ENEMIES, 5f);
            EventManager.Instance.AddEventListener(Globals.ENEMY_DESTROYED, OnEvent);
            OnRegisterControls();
        }

        private void OnRegisterControls()
        {
            playerControl.OnRegisterFireAction(IOController.Instance.Player1ControlID);
            // Both the player's fire action and this class's OnFire are bound to FIRE.
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.FIRE, OnFire, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_PRESSED);
            playerControl.OnRegisterShipControl(IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.PAUSE, OnPause, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_UP);
        }

        private void OnFire()
        {
            playerControl.OnFire();
            GameCore.Instance.player1.energyData.SetLeftEnergy(1f);
        }

        /// <summary>
        /// Input is cleared at every check; without a kill the controls are registered again and
        /// the ten second window starts over.
        /// </summary>
        private void OnCheckEnemyKilled()
        {
            DDInputManager.Instance.CleanUpInput();
            // Left energy is set to 1f at every check, as in OnFire.
            GameCore.Instance.player1.energyData.SetLeftEnergy(1f);
            // Example: a kill at 4 seconds is seen at the 10 second check; a kill at 12 seconds
            // waits for the check at 20.
            if (hasKillEnemy)
            {
                tutorialComic.SetActive(true);
                leftComicGO.SetActive(true);
                rightComicGO.SetActive(false);
                RegularDialogData rdd = new RegularDialogData();
                rdd.icon = "vera";
                rdd.isLeft = true;
                rdd.tdd = "TDD_TUTORIAL_KILL_SUCCESS";
                leftController.OnStart(rdd, OnEndDialogEnded);
                // Fire is ended after the success dialog is started.
                playerControl.OnFireUp();
            }
            else
            {
                OnRegisterControls();
                GameLogic.Instance.StartCoroutine(new Timer(10f, false, OnCheckEnemyKilled).Start());
            }
        }

        private void OnEndDialogEnded()
        {
            tutorialComic.SetActive(false);
            // No input cleanup here; OnCheckEnemyKilled already cleaned input before starting this
            // dialog.
            onTutorialFinished();
        }

        private void OnEvent(EventType evt)
        {
            EventEnemyDie eed = evt as EventEnemyDie;
            // Events that are not EventEnemyDie, or whose isCollided is false, leave the flag
            // unchanged.
            if(eed == null || !eed.isCollided)
            {
                return;
            }
            hasKillEnemy = true;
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
            // Starts no new check; only OnInitDialogEnded and OnCheckEnemyKilled start one.
            OnRegisterControls();
        }
    }
}
