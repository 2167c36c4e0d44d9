/*
 * Drives the credits screen as a chain of timed fades. Awake hides every graphic and the skip
 * button, and BLINDS_OPENED starts the congratulations fade-in together with the credits song.
 * Each finished tween starts the next step: congrats in, player input, congrats out, credits and
 * image in, input again, credits out, and then CLOSE_BLINDS. The BLINDS_CLOSED reply to that sends
 * the flow to the main menu. Input is cleaned up before every fade-out, and the skip button is
 * shown only while controls are bound.
 */
using DimensionDrive.Audio;
using DimensionDrive.Core;
using DimensionDrive.Core.Achievements;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.Language;
using DimensionDrive.Input;
using DimensionDrive.Scene;
using ObdaRex;
using UnityEngine;

namespace Assets.Source.Scenes
{
    public class CreditsSceneManager : TAGameObject
    {

        [SerializeField]
        GameObject _skipButton;
        [SerializeField]
        RectTransform[] _congratsText;
        [SerializeField]
        RectTransform[] _creditsText;

        [SerializeField]
        RectTransform _2AwesomeImage;


        /// <summary>
        /// Resets game logic and makes sure an input manager exists before any control is bound
        /// later in the sequence.
        /// </summary>
        private void Awake()
        {
            GameLogic.Instance.OnCleanUpLoginc();
            GameLogic.Instance.OnInitializeLogic();

            DDSceneManager.LoadInputManager();

            LocalizationManager.Languages l = GameSettings.Instance.Language;

            EventManager.Instance.AddEventListener(Globals.BLINDS_OPENED, OnEvent);
            EventManager.Instance.AddEventListener(Globals.BLINDS_CLOSED, OnEvent);


            // A zero duration makes these tweens set the image and every text to transparent at
            // once, so nothing shows before the blinds open.
            LeanTween.alpha(_2AwesomeImage, 0, 0);

            for (int i=0; i < _creditsText.Length; i++)
            {
                LeanTween.textAlpha(_creditsText[i], 0, 0);
            }


            for (int i = 0; i < _congratsText.Length; i++)
            {
                LeanTween.textAlpha(_congratsText[i], 0, 0);

            }

            _skipButton.SetActive(false);

        }

        private void Start()
        {
            EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.ON_LEVEL_HAS_LOADED, string.Empty));
            AchievementsManager.Instance.OnRegisterEvents();

        }



        /// <summary>
        /// BLINDS_OPENED starts the sequence, and BLINDS_CLOSED arrives only after OnExitCredits
        /// has asked for the blinds to close.
        /// </summary>
        private void OnEvent(ObdaRex.EventType evt)
        {
            if(evt.type.Equals(Globals.BLINDS_OPENED)) {
                OnFadeInCongrats();

                DDSoundManager.Instance.PlayCreditsSong();

            }else if(evt.type.Equals(Globals.BLINDS_CLOSED)) {
                EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.FLOW_TO_MAIN_MENU, string.Empty));

            }
        }


        /// <summary>
        /// Runs when a congrats fade completes. Both players get the same two bindings, restart on
        /// key up and pause on key down, and each one leads to OnFadeOutCongrats.
        /// </summary>
        void OnAddControl()
        {
            _skipButton.SetActive(true);

            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RESTART_UP, OnFadeOutCongrats, (int)IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_UP, null);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.PAUSE, OnFadeOutCongrats, (int)IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN, null);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RESTART_UP, OnFadeOutCongrats, (int)IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_UP, null);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.PAUSE, OnFadeOutCongrats, (int)IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN, null);
        }



        void OnFadeInCongrats()
        {
            // Clears earlier bindings, so no key press is bound during the one-second fade-in.
            DDInputManager.Instance.CleanUpInput();

            for (int i = 0; i < _congratsText.Length; i++)
            {
                LeanTween.textAlpha(_congratsText[i], 1, 1).setOnComplete(OnAddControl);
            }
        }


        void OnFadeOutCongrats()
        {
            // Input is cleaned up first, so no binding remains while the fade-out runs.
            DDInputManager.Instance.CleanUpInput();
            _skipButton.SetActive(false);

            for (int i = 0; i < _congratsText.Length; i++)
            {
                // Only the first text's tween carries the callback, so the credits start once
                // rather than once per line; with an empty congrats array, the credits never fade
                // in.
                if (i == 0)
                {
                    LeanTween.textAlpha(_congratsText[i], 0, 1).setOnComplete(OnFadeInCredits);
                }
                else
                {
                    LeanTween.textAlpha(_congratsText[i], 0, 1);
                }
            }
        }

        
        void OnFadeInCredits()
        {
            // The cast requires the achievement stored under FAN to be a FanAch.
            FanAch fa = (FanAch)AchievementsManager.Instance.GetAchievement(AchievementsManager.EChallengeTypes.FAN);


            // The timer starts as the credits begin to fade in, so the FAN delay counts from that
            // moment.
            StartCoroutine(new Timer(fa.GetTime(), false, OnRaiseAchEvent).Start());

            // Only the image tween enables input; the text tweens share its one-second length and
            // need no callback.
            LeanTween.alpha(_2AwesomeImage, 1, 1).setOnComplete(OnEnableFinalInput);


            for (int i=0; i< _creditsText.Length; i++)
            {
                LeanTween.textAlpha(_creditsText[i], 1, 1);
            }

        }

        void OnRaiseAchEvent()
        {
            EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.ACH_FAN, string.Empty));
        }

        void OnEnableFinalInput()
        {
            _skipButton.SetActive(true);

            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RESTART_UP, OnFadeOutCredits, (int)IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_UP, null);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.PAUSE, OnFadeOutCredits, (int)IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN, null);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RESTART_UP, OnFadeOutCredits, (int)IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_UP, null);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.PAUSE, OnFadeOutCredits, (int)IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN, null);
        }


        /// <summary>
        /// Bound by OnEnableFinalInput. The image fade-out ends in OnExitCredits, which closes the
        /// blinds.
        /// </summary>
        void OnFadeOutCredits()
        {
            _skipButton.SetActive(false);
            DDInputManager.Instance.CleanUpInput();
            LeanTween.alpha(_2AwesomeImage, 0, 1).setOnComplete(OnExitCredits);

            for (int i=0; i < _creditsText.Length; i++)
            {
                LeanTween.textAlpha(_creditsText[i], 0, 1);

            }
            

        }

        void OnExitCredits()
        {
            // The resulting BLINDS_CLOSED is handled in OnEvent, which moves the flow to the main
            // menu.
            DDSoundManager.Instance.FadeOutCutSceneSong();
            EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.CLOSE_BLINDS, string.Empty));
        }



    }
}
