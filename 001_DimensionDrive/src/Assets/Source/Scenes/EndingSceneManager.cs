/*
 * Plays the ending cutscene with timed, localized subtitles. BLINDS_OPENED starts the ending song,
 * the Ending animation and a chain of subtitle timers; each OnNextText call shows one entry and
 * schedules the next from the gap between their start times. The scene closes the blinds when the
 * animator returns to Idle after having been in Ending, or when a player skips. BLINDS_CLOSED then
 * moves the flow to the credits.
 */
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Core;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.Language;
using DimensionDrive.Input;
using ObdaRex;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.Scenes
{
    public class EndingSceneManager : TAGameObject
    {
        /// <summary>
        /// One subtitle. timeToAppear is counted in seconds from the start of the animation, not
        /// from the previous line; textTDD is trimmed and used as a localization key.
        /// </summary>
        [System.Serializable]
        struct IntroText
        {
            public float timeToAppear;
            public string textTDD;
        }


        [SerializeField]
        private Text _subtitleText;

        [SerializeField]
        private IntroText[] _subtitlesConf;

        [SerializeField]
        private Animator _animator;

        int _currentSubtitle;
        float _currentTime;


        private void Awake()
        {
            GameLogic.Instance.OnCleanUpLoginc();
            GameLogic.Instance.OnInitializeLogic();

            DimensionDrive.Scene.DDSceneManager.LoadInputManager();


            LocalizationManager.Languages l = GameSettings.Instance.Language;


            EventManager.Instance.AddEventListener(Globals.BLINDS_OPENED, OnEvent);
            EventManager.Instance.AddEventListener(Globals.BLINDS_CLOSED, OnEvent);


            _currentSubtitle = 0;
            _currentTime = 0;
        }

        private void Start()
        {
            EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.ON_LEVEL_HAS_LOADED, string.Empty));


            // Skip bindings for both players, restart on key up and pause on key down, are active
            // from the first frame, before the blinds open.
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.PAUSE, OnExitIntro, (int)IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN, null);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RESTART_UP, OnExitIntro, (int)IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_UP, null);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.PAUSE, OnExitIntro, (int)IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN, null);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RESTART_UP, OnExitIntro, (int)IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_UP, null);
        }



        void OnExitIntro()
        {
            DDInputManager.Instance.CleanUpInput();

            DDSoundManager.Instance.PlayCutSceneSFX(SFX_Cutscenes.DD_CS_Skip);
            DDSoundManager.Instance.FadeOutCutSceneSong();
            isActive = false;

            EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.CLOSE_BLINDS, string.Empty));
        }


        private void Update()
        {

            // isActive becomes true only once the animator is in Ending, so an Idle state before
            // playback does not close the blinds. Clearing it here stops this branch from firing
            // again on the next frames.
            if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Idle") && isActive)
            {
                isActive = false;
                EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.CLOSE_BLINDS, string.Empty));
                DDSoundManager.Instance.FadeOutCutSceneSong();
            }
            else if(_animator.GetCurrentAnimatorStateInfo(0).IsName("Ending"))
            {
                isActive = true;
            }
        }

        private void OnEvent(ObdaRex.EventType evt)
        {
            if (evt.type.Equals(Globals.BLINDS_OPENED))
            {
                DDSoundManager.Instance.PlayEndingSong();
                _animator.Play("Ending");
                // Needs at least one subtitle entry; the first timer waits the full timeToAppear
                // of entry zero.
                StartCoroutine(new Timer(_subtitlesConf[_currentSubtitle].timeToAppear, false, OnNextText).Start());
            }
            else if (evt.type.Equals(Globals.BLINDS_CLOSED))
            {
                EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.FLOW_TO_CREDITS, string.Empty));
               
            }
        }

        private void OnNextText()
        {
            // Each subtitle replaces the previous one in the single text field.
            _subtitleText.text = LocalizationManager.Instance.GetTextForKey(_subtitlesConf[_currentSubtitle].textTDD.Trim());

            _currentTime = _subtitlesConf[_currentSubtitle].timeToAppear;
            _currentSubtitle += 1;
           
            // After the last entry, no timer is started and the final subtitle stays on screen.
            if(_currentSubtitle >= _subtitlesConf.Length)
                {
                return;
            }

            // Start times are absolute, so the wait is the difference: with times 2, 5 and 9, the
            // timers wait 2, 3 and 4 seconds.
            StartCoroutine(new Timer(_subtitlesConf[_currentSubtitle].timeToAppear - _currentTime, false, OnNextText).Start());
        }
    }
}
