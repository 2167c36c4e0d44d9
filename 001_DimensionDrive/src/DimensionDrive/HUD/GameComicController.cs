/*
 * Types one localized dialog line into a comic speech bubble, shows the speaker's portrait, and
 * reports back through a finish callback. OnStart loads the text and resets state, then
 * OnNextLetter appends one character per short timer until OnTextFinished shows the whole line. In
 * input mode, ENTER from either player first skips the typing and enables the help buttons, and a
 * second press calls OnFinish. In time-driven mode typing is skipped and OnFinish runs after
 * waitingTime. OnFinish unbinds input, stops pending timers and invokes the callback, which the
 * caller uses to move to the next line.
 */
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.Core.Language;
using DimensionDrive.Input;
using DimensionDrive.UI;
using System;
using ObdaRex;
using UnityEngine;
using UnityEngine.UI;

namespace DimensionDrive.HUD
{
    public class GameComicController : TAGameObject, IResetableObject
    {
        private enum PORTRAIT_ICONS
        {
            JACK,
            NIES,
            MUNCH,
            RAUNO,
            SVEN,
            VERA,
            TOKIRA,
            KOUROURU
        }

        /// <summary>
        /// Seconds a time-driven line stays fully shown before OnFinish runs.
        /// </summary>
        [SerializeField]
        private float waitingTime = 1f;

        [SerializeField]
        private Color enabledTextColor = new Color(1f, 1f, 1f, 1f);

        /// <summary>
        /// Applied when an input-driven line finishes and on reset.
        /// </summary>
        [SerializeField]
        private Color disabledTextColor = new Color(0.4f, 0.4f, 0.4f, 1f);

        [SerializeField]
        private Text comicText;

        /// <summary>
        /// Indexed in the order OnEnablePortrait checks names; all are hidden before one is shown.
        /// </summary>
        [SerializeField]
        private GameObject[] portraits;

        [SerializeField]
        private InputHelpBTNPlatformController _inputController;

        private const float TEXT_TIME = 0.001f;

        /// <summary>
        /// Set by OnStart and cleared on reset, so a stopped line never reports completion.
        /// </summary>
        private Action onFinishAction;

        private char[] strArray;

        private bool isDrivenByTyme;

        private bool isLeftActive;

        private bool isRightActive;

        /// <summary>
        /// Index of the last typed character; once typing completes it is set to the text length,
        /// which makes any pending letter timer take the finishing branch instead of appending.
        /// </summary>
        private int strPosition;

        private void Awake()
        {
            // Starts blank, with no input hints and no portrait, until OnStart supplies a line.
            comicText.text = string.Empty;
            _inputController.OnDisableInput();
            OnDisablePortraits();
        }

        private void Start()
        {
            GameLogic.Instance.RegisterResetableObject(this);
        }

        public void OnPlayerDied()
        {
            // Cancels pending letter and wait timers before clearing, so no stale callback types
            // into the emptied bubble or finishes it.
            StopAllCoroutines();
            onFinishAction = null;
            isLeftActive = false;
            isRightActive = false;
            comicText.color = disabledTextColor;
            comicText.text = string.Empty;
            _inputController.OnDisableInput();
            OnDisablePortraits();
        }

        public void OnStart(RegularDialogData _data, Action _onFinish, bool _isDrivenByTyme = false, bool registerFireAsAccept = true)
        {
            isLeftActive = false;
            isRightActive = false;
            isDrivenByTyme = _isDrivenByTyme;
            // The text comes from the localization table keyed by the line's tdd field and is
            // split into characters for typing.
            strArray = LocalizationManager.Instance.GetTextForKey(_data.tdd).ToCharArray();
            onFinishAction = _onFinish;
            // Only input-driven lines listen for ENTER; time-driven lines finish by timer alone.
            if (!isDrivenByTyme)
            {
                OnRegisterControls(registerFireAsAccept);
            }
            comicText.text = string.Empty;
            comicText.color = enabledTextColor;
            // Starts at -1 because OnNextLetter increments before indexing, so the first call
            // types index 0.
            strPosition = -1;
            _inputController.OnDisableInput();
            // Both side flags were cleared just above, so this condition holds for either side and
            // the portrait is refreshed on every call.
            if ((_data.isLeft && !isLeftActive) || (!_data.isLeft && !isRightActive))
            {
                OnEnablePortrait(_data.icon);
            }
            OnNextLetter();
        }

        private void OnDisablePortraits()
        {
            for (int n = 0; n < portraits.Length; n++)
            {
                portraits[n].SetActive(false);
            }
        }

        private void OnEnablePortrait(string icon)
        {
            // Hides every portrait first so that at most one is visible; a name that matches none
            // leaves all of them hidden.
            OnDisablePortraits();
            if (icon.ToLower().Equals("jack"))
            {
                portraits[0].SetActive(true);
            }
            else if (icon.ToLower().Equals("nies"))
            {
                portraits[1].SetActive(true);
            }
            else if (icon.ToLower().Equals("munch"))
            {
                portraits[2].SetActive(true);
            }
            else if (icon.ToLower().Equals("rauno"))
            {
                portraits[3].SetActive(true);
            }
            else if (icon.ToLower().Equals("sven"))
            {
                portraits[4].SetActive(true);
            }
            else if (icon.ToLower().Equals("vera"))
            {
                portraits[5].SetActive(true);
            }
            else if (icon.ToLower().Equals("tokiria"))
            {
                portraits[6].SetActive(true);
            }
            else if (icon.ToLower().Equals("kourou"))
            {
                portraits[7].SetActive(true);
            }
        }

        private void OnActionPressed()
        {
            DDSoundManager.Instance.PlayGameSFX(SFX_GamePlay_Game.DD_Game_Comic_Accept);
            // Input mode: the help buttons are enabled only when typing ends, so a press made
            // before that completes the text and enables them, and a press made after that ends
            // the line.
            if (!isDrivenByTyme)
            {
                if (!_inputController.IsAnyButtonEnabled())
                {
                    _inputController.OnInitialize();
                    OnTextFinished();
                }
                else
                {
                    OnFinish();
                }
            }
            else
            {
                OnTextFinished();
            }
        }

        private void OnNextLetter()
        {
            strPosition++;
            // Time-driven lines fail this test at once, so they skip typing and show the full text
            // immediately; empty text also goes straight to finishing.
            if (strPosition < strArray.Length && !isDrivenByTyme)
            {
                comicText.text += strArray[strPosition];
                // Each character schedules the next through a coroutine timer of TEXT_TIME
                // seconds, and the chain continues until the end of the array.
                StartCoroutine(new Timer(0.001f, false, OnNextLetter).Start());
            }
            else
            {
                if (!isDrivenByTyme)
                {
                    // Enabling the help buttons here is what lets the next ENTER press reach
                    // OnFinish.
                    _inputController.OnInitialize();
                }
                OnTextFinished();
            }
        }

        private void OnTextFinished()
        {
            // Rewrites the whole text, which also completes it when typing was skipped partway.
            comicText.text = new string(strArray);
            strPosition = strArray.Length;
            if (!isDrivenByTyme)
            {
                return;
            }
            // Time-driven lines end on their own after waitingTime.
            StartCoroutine(new Timer(waitingTime, false, OnFinish).Start());
        }

        private void OnFinish()
        {
            if (!isDrivenByTyme)
            {
                // Unbinding first stops further ENTER presses from re-entering OnActionPressed
                // after this line has ended.
                OnRemoveControls();
            }
            StopAllCoroutines();
            if (!isDrivenByTyme)
            {
                comicText.color = disabledTextColor;
            }
            _inputController.OnDisableInput();
            if (onFinishAction != null)
            {
                // Called last, after input and timers are cleared, because the callback may start
                // the next line on this controller or another one.
                onFinishAction();
            }
        }

        private void OnRegisterControls(bool registerFireAsAccept = true)
        {
            // Binds the same handler to both players' ENTER key-down; OnRemoveControls undoes
            // these bindings.
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, OnActionPressed, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN, null);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, OnActionPressed, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN, null);
        }

        private void OnRemoveControls()
        {
            // Removes both players' ENTER bindings made by OnRegisterControls, plus any JUMP
            // bindings to the same handler.
            DDInputManager.Instance.RemoveControl(INPUT_ACTIONS.ENTER, OnActionPressed, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.RemoveControl(INPUT_ACTIONS.JUMP, OnActionPressed, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.RemoveControl(INPUT_ACTIONS.ENTER, OnActionPressed, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.RemoveControl(INPUT_ACTIONS.JUMP, OnActionPressed, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
        }
    }
}
