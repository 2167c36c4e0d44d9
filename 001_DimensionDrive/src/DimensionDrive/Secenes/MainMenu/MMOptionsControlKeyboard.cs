/*
 * Shows the keyboard key bound to each of nine actions and lets the player pick one with up/down
 * and rebind it through Rewired's InputMapper. OnInitialize stores the caller's callback,
 * refreshes every label from the PC controller's current key names, and registers navigation
 * handlers for both player control IDs. Accept removes the menu's input and starts a mapper that
 * listens for one key. A timeout or a successful mapping rebuilds the labels and restores input.
 * Conflicts are parked in _conflictFoundEvt and resolved in Update. Back refuses to leave while
 * any action reads "NONE"; otherwise it saves player data and invokes the callback.
 */
namespace DimensionDrive.Secenes.MainMenu
{
    using Core.Language;
    using DarkTonic.MasterAudio;
    using Input;
    using Audio.Enums;
    using Rewired;
    using System;
    using ObdaRex;
    using UnityEngine;

	public class MMOptionsControlKeyboard : TAGameObject
    {
        #region Private Variables
        [SerializeField] private float TransitionTime;
        [SerializeField] private MainButtonOptionsSelect[] OptionsMenuObjects;

        [SerializeField] private Color MainObjectColor = Color.black;
        [SerializeField] private Color MainObjectSelectedColor = Color.black;
        [SerializeField] private Color MainObjectDisabledColor = Color.black;

        [SerializeField] private GameObject _errorPanel;
        [SerializeField] private GameObject _errorBindingsPanel;

        /// <summary>
        /// Index into OptionsMenuObjects that is also passed to GetActionForPosition, so the button
        /// order in the array must match the switch order there. Only Start resets it to zero, so a
        /// return visit keeps the last selection.
        /// </summary>
        private int selectedOption;
        private Action _callback;

        private int _currentPlayer;
        private string[] _connectedControllers;
        private int _currentControllerPosition;
        /// <summary>
        /// Set by the mapper's ConflictFoundEvent, then consumed and cleared by Update.
        /// </summary>
        private Rewired.InputMapper.ConflictFoundEventData _conflictFoundEvt;
        #endregion
        #region Init

        /// <summary>
        /// Styles and labels the buttons but neither registers input nor selects a button;
        /// OnInitialize does both when the menu is opened.
        /// </summary>
        private void Start()
        {
            selectedOption = 0;
            _errorPanel.SetActive(false);
            _errorBindingsPanel.SetActive(false);
            OnInitializeBindingsControls();
        }

        /// <summary>
        /// Labels are refreshed before the current button is re-marked, because
        /// OnInitializeBindingsControls clears IsSelected on every button.
        /// </summary>
        public void OnInitialize(Action callback)
        {
            _callback = callback;
            OnInitializeBindingsControls();
            OnRegisterControl();
            _errorPanel.SetActive(false);
            _errorBindingsPanel.SetActive(false);

            OptionsMenuObjects[selectedOption].IsSelected = true;
        }

        /// <summary>
        /// Public so the parent menu can refresh the labels after a keyboard reset. A button at
        /// index 9 or above gets an empty action name from GetActionForPosition.
        /// </summary>
        public void OnInitializeBindingsControls()
        {
            for (int i = 0; i < OptionsMenuObjects.Length; i++)
            {
                OptionsMenuObjects[i].MainObjectColor = MainObjectColor;
                OptionsMenuObjects[i].MainObjectSelectedColor = MainObjectSelectedColor;
                OptionsMenuObjects[i].MainObjectDisabledColor = MainObjectDisabledColor;
                OptionsMenuObjects[i].IsSelected = false;

                OptionsMenuObjects[i].SetText(OnInitializwKeyText(i));
            }
        }

        /// <summary>
        /// Turns a button position into an action name and asks the PC controller for the key text.
        /// OnBackButton treats the text "NONE" as an unbound action.
        /// </summary>
        private string OnInitializwKeyText(int position)
        {
            return IOController.Instance.GetPCController().GetKeyForAction(GetActionForPosition(position));
        }

        /// <summary>
        /// Fixed mapping from button position to action name; for example, position 4 gives "Fire".
        /// Any other position gives an empty string.
        /// </summary>
        private string GetActionForPosition(int position)
        {
            switch(position)
            {
                case 0:
                    return "Up";
                case 1:
                    return "Down";
                case 2:
                    return "Left";
                case 3:
                      return "Right";
                case 4:
                      return "Fire";
                case 5:
                      return "Jump";
                case 6:
                    return "Reverse";
                case 7:
                    return "Dash";
                case 8:
                    return "Restart";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Linear search by exact name over the actions in the keyboard category. It returns null
        /// when nothing matches, and OnAcceptButton reads .id from the result without checking.
        /// </summary>
        private Rewired.InputAction GetActionFromName(string name)
        {
            foreach (var action in ReInput.mapping.ActionsInCategory(IOController.Instance.GetPCController().GetKeyboardCatID()))
            {
                if (action.name == name)
                    return action;
            }

            return null;
        }

        #endregion

        #region Control Override

        private void OnRegisterControl()
        {
            DDInputManager.Instance.CleanUpInput();

            // Each registration is repeated for both player control IDs so either player can drive
            // the menu. Escape fires on key down, Enter on key up.
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ESCAPE, OnBackButton, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, OnAcceptButton, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_UP);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_P, OnArrowDownPressed, IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_P, OnArrowUpPressed, IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_A_P, OnArrowDownPressed, IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_A_P, OnArrowUpPressed, IOController.Instance.Player1ControlID);

            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ESCAPE, OnBackButton, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, OnAcceptButton, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_UP);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_P, OnArrowDownPressed, IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_P, OnArrowUpPressed, IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_A_P, OnArrowDownPressed, IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_A_P, OnArrowUpPressed, IOController.Instance.Player2ControlID);
        }

        private void OnBackButton()
        {
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Back_SFX.ToString());
            _errorPanel.SetActive(false);
            _errorBindingsPanel.SetActive(false);
            // Rebuilding the labels clears every selection, so the failure branch has to re-mark
            // the current button.
            OnInitializeBindingsControls();
      
            // Becomes false if any action's key text is "NONE"; for example, an unbound Dash at
            // position 7 keeps the player in this menu.
            bool checkBindings = true;
            for (var i = 0; i < OptionsMenuObjects.Length; i++)
            {
                if (OnInitializwKeyText(i) == "NONE")
                    checkBindings = false;
            }


            if (!checkBindings)
            {
                LeanTween.cancel(_errorBindingsPanel);
                _errorBindingsPanel.SetActive(true);
                // Pulses the panel between its current scale and (1.7, 1.1, 1) every 0.3 s until
                // cancelled. The cancel just before it keeps repeated back presses from stacking
                // tweens.
                LeanTween.scale(_errorBindingsPanel, new Vector3(1.7f, 1.1f, 1f), 0.3f).setLoopPingPong();
                OptionsMenuObjects[selectedOption].IsSelected = true;
            }
            else
            {
                // Success path: stops the pulse, removes this menu's input, saves the bindings,
                // then hands control back to the parent.
                LeanTween.cancel(_errorBindingsPanel);
                DDInputManager.Instance.CleanUpInput();
                IOController.Instance.GetPCController().SavePlayerData();
                _callback();
            }
        }

        private void OnAcceptButton()
        {
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Click_SFX.ToString());
            // Menu input is removed while the mapper listens so that the pressed key does not also
            // navigate. The button shows a localized prompt until the labels are rebuilt.
            DDInputManager.Instance.CleanUpInput();
            OptionsMenuObjects[selectedOption].SetText(LocalizationManager.Instance.GetTextForKey("TDD_MAIN_MENU_OPT_CONTROL_SELECT_PUSH"));
            var im = new InputMapper();

            var options = im.options;
            // The listen lasts up to 5 seconds and accepts only plain keys: no axes and no
            // modifier combinations. Conflicts are also checked against the system player.
            options.timeout = 5f;
            options.allowAxes = false;
            options.allowKeyboardKeysWithModifiers = false;
            options.checkForConflictsWithSystemPlayer = true;
            options.defaultActionWhenConflictFound = InputMapper.ConflictResponse.Replace;
            // A fresh mapper is created on every accept, and each one subscribes these three
            // handlers.
            im.ConflictFoundEvent += OnInputMapperConflictFoundEvent;
            im.InputMappedEvent += OnNewKeyMapped;
            im.TimedOutEvent += OnInputMapperTimedOutEvent;

            // Start listening
            var context = new InputMapper.Context();
            // Targets the selected action's existing element map in the keyboard controller map,
            // so the captured key replaces the current binding.
            context.actionId = GetActionFromName(GetActionForPosition(selectedOption)).id;
            context.controllerMap = IOController.Instance.GetPCController().GetControllerMap();
            context.actionElementMapToReplace = IOController.Instance.GetPCController().GetActionElementMap(GetActionFromName(GetActionForPosition(selectedOption)).id);
            im.Start(context);
            _errorPanel.SetActive(false);
            _errorBindingsPanel.SetActive(false);
        }

        /// <summary>
        /// Only stores the event; Update decides the response on a later frame.
        /// </summary>
        private void OnInputMapperConflictFoundEvent(InputMapper.ConflictFoundEventData obj)
        {
            _conflictFoundEvt = obj;
        }

        /// <summary>
        /// Shared end path for timeout, successful mapping and resolved conflict: refresh the
        /// labels, restore navigation input, and reselect the current button.
        /// </summary>
        private void OnInitializeAfterCallback()
        {
            OnInitializeBindingsControls();
            OnRegisterControl();
            OptionsMenuObjects[selectedOption].IsSelected = true;
        }

        private void OnInputMapperTimedOutEvent(InputMapper.TimedOutEventData obj)
        {
            OnInitializeAfterCallback();
        }

        private void OnNewKeyMapped(InputMapper.InputMappedEventData data)
        {
            OnInitializeAfterCallback();
        }

        private void OnArrowDownPressed()
        {
            MasterAudio.PlaySound(SFX_Menus.DD_Menu_Move_SFX.ToString());
            // The move sound plays even when the selection is already at the last button and does
            // not move.
            if (selectedOption >= (OptionsMenuObjects.Length - 1))
                return;
            OptionsMenuObjects[selectedOption].IsSelected = false;
            selectedOption += 1;
            OptionsMenuObjects[selectedOption].IsSelected = true;
            _errorPanel.SetActive(false);
            _errorBindingsPanel.SetActive(false);
        }

        private void OnArrowUpPressed()
        {
            MasterAudio.PlaySound(SFX_Menus.DD_Menu_Move_SFX.ToString());
            if (selectedOption <= 0)
                return;
            OptionsMenuObjects[selectedOption].IsSelected = false;
            selectedOption -= 1;
            OptionsMenuObjects[selectedOption].IsSelected = true;
            _errorPanel.SetActive(false);
            _errorBindingsPanel.SetActive(false);
        }

        private void Update()
        {
            // Polled every frame, so a stored conflict is answered on the next Update.
            if(_conflictFoundEvt != null)
            {
                _errorBindingsPanel.SetActive(false);
                // Return, Escape, KeypadEnter and Delete are refused and the error panel is shown.
                // Any other key replaces the conflicting binding, and the menus keyboard layout is
                // then reapplied.
                if (_conflictFoundEvt.assignment.keyCode == KeyCode.Return || _conflictFoundEvt.assignment.keyCode == KeyCode.Escape || _conflictFoundEvt.assignment.keyCode == KeyCode.KeypadEnter || _conflictFoundEvt.assignment.keyCode == KeyCode.Delete)
                {
                    _conflictFoundEvt.responseCallback(InputMapper.ConflictResponse.Cancel);
                    _errorPanel.SetActive(true);
                }
                else
                {
                    _conflictFoundEvt.responseCallback(InputMapper.ConflictResponse.Replace);
                    IOController.Instance.GetPCController().SetMenusKeyboardLayout();
                }

                // The rebuild runs after a 0.2 s timer. The field is cleared at once so the same
                // conflict is handled only once.
                StartCoroutine(new Timer(0.2f, false, OnInitializeAfterCallback).Start());
                _conflictFoundEvt = null;
            }
        }
        #endregion
    }
}
