/*
 * Top-level controls menu with four buttons: indices 0 and 1 open the player options for players 1
 * and 2, index 2 opens keyboard rebinding, and index 3 resets the keyboard. OnInitialize scales
 * the menu in over 0.1 s and only on completion resets the selection, styles the buttons and
 * registers input. Moving the selection swaps the preview panels through OnActivatePanels.
 * Submenus are given OnBackFromMenu, which restores the buttons and input. Back scales the menu
 * out and calls the parent callback when the tween completes.
 */
namespace DimensionDrive.Secenes.MainMenu
{
    using Core;
    using DarkTonic.MasterAudio;
    using Input;
    using Audio.Enums;
    using System;
    using ObdaRex;
    using UnityEngine;

    public class MMOptionsControlMappings : TAGameObject
    {
        #region Private Variables
        [SerializeField] private float TransitionTime;
        [SerializeField] private GameObject _playerOptionsPanel;
        [SerializeField] private GameObject _keyBindingsPanel;

        [SerializeField] private MainButtonSelect[] OptionsMenuObjects;

        [SerializeField] private Color MainObjectColor = Color.black;
        [SerializeField] private Color MainObjectSelectedColor = Color.black;
        [SerializeField] private Color MainObjectDisabledColor = Color.black;
        [SerializeField] private MMOptionsControlPlayer _playerOptions;
        [SerializeField] private MMOptionsControlKeyboard _keyboardMappings;


        /// <summary>
        /// Its meaning is hard-coded in OnAcceptButton and OnActivatePanels: 0 and 1 are the
        /// players, 2 is key bindings and 3 is reset.
        /// </summary>
        private int selectedOption;
        private Action _callback;
        #endregion
        #region Init
        private void Awake()
        {
        }

        public void OnInitialize(Action callback)
        {
            _callback = callback;
            // Registration is deferred to tween completion, so the menu ignores input while it
            // scales in.
            gameObject.LeanScale(Vector3.one, 0.1f).setOnComplete(OnRegister); 
        }

        private void OnRegister()
        {
            selectedOption = 0;
            OnInitializeButtons();
            OnRegisterControl();
            
        }

        /// <summary>
        /// Re-enables and restyles every button, which undoes the disabling done in OnAcceptButton,
        /// then selects the current index and updates the panels.
        /// </summary>
        private void OnInitializeButtons()
        {
            for (int i = 0; i < OptionsMenuObjects.Length; i++)
            {
                OptionsMenuObjects[i].MainObjectColor = MainObjectColor;
                OptionsMenuObjects[i].MainObjectSelectedColor = MainObjectSelectedColor;
                OptionsMenuObjects[i].MainObjectDisabledColor = MainObjectDisabledColor;
                OptionsMenuObjects[i].HighLightSize = new Vector3(1.4f, 1.4f, 1.4f);
                OptionsMenuObjects[i].UnHighLightSize = new Vector3(1f, 1f, 1f);
                OptionsMenuObjects[i].transitionTime = 0.1f;
                OptionsMenuObjects[i].IsSelected = false;
                OptionsMenuObjects[i].IsDisabled = false;
            }

            OptionsMenuObjects[selectedOption].IsSelected = true;
            OnActivatePanels();
        }
        #endregion

        #region Control Override

        private void OnRegisterControl()
        {
            DDInputManager.Instance.CleanUpInput();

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
            // Input is removed before the 0.1 s scale-out so that no presses land mid-tween; the
            // parent callback runs when the tween completes.
            DDInputManager.Instance.CleanUpInput();
            gameObject.LeanScale(Vector3.zero, 0.1f).setOnComplete(_callback);
        }

        private void OnAcceptButton()
        {
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Click_SFX.ToString());
            // Reset moves the selection to the key bindings entry (2) and refreshes the keyboard
            // labels so they show the reset keys. It then re-runs button setup, which selects
            // index 2 and shows the key bindings panel. This menu's input stays registered.
            if (selectedOption == 3)
            {
                selectedOption = 2;
                IOController.Instance.GetPCController().ResetKeyboard();
                _keyboardMappings.OnInitializeBindingsControls();
                OnInitializeButtons();
            }
            else
            {
                // Every unselected button is greyed out while a submenu has focus. The keyboard
                // submenu clears the input and registers its own handlers.
                for (int i = 0; i < OptionsMenuObjects.Length; i++)
                {
                    if (!OptionsMenuObjects[i].IsSelected)
                        OptionsMenuObjects[i].IsDisabled = true;
                }

                // Selection 0 opens player 1 and selection 1 opens player 2.
                if (selectedOption < 2)
                    _playerOptions.OnInitialize(OnBackFromMenu, selectedOption == 0? 1 : 2);
                else if (selectedOption == 2)
                    _keyboardMappings.OnInitialize(OnBackFromMenu);
            }

        }

        /// <summary>
        /// Runs when a submenu closes and restores this menu's buttons and input handlers.
        /// </summary>
        private void OnBackFromMenu()
        {
            OnInitializeButtons();
            OnRegisterControl();
        }

        private void OnArrowDownPressed()
        {
            MasterAudio.PlaySound(SFX_Menus.DD_Menu_Move_SFX.ToString());
            // Clamped at the last button, while the move sound still plays.
            if (selectedOption >= (OptionsMenuObjects.Length - 1))
                return;
            OptionsMenuObjects[selectedOption].IsSelected = false;
            selectedOption += 1;
            OptionsMenuObjects[selectedOption].IsSelected = true;
            OnActivatePanels();
        }

        private void OnArrowUpPressed()
        {
            MasterAudio.PlaySound(SFX_Menus.DD_Menu_Move_SFX.ToString());
            if (selectedOption <= 0)
                return;
            OptionsMenuObjects[selectedOption].IsSelected = false;
            selectedOption -= 1;
            OptionsMenuObjects[selectedOption].IsSelected = true;
            OnActivatePanels();
        }

        /// <summary>
        /// For example, selection 1 shows the player panel set to player 2, and selection 3 hides
        /// both panels.
        /// </summary>
        private void OnActivatePanels()
        {
            if(selectedOption <= 1)
            {
                _keyBindingsPanel.SetActive(false);
                _playerOptionsPanel.SetActive(true);
                _playerOptions.OnSetplayer(selectedOption == 0 ? 1 : 2);
            }
            else if(selectedOption == 2)
            {
                _keyBindingsPanel.SetActive(true);
                _playerOptionsPanel.SetActive(false);
            }
            else
            {
                _keyBindingsPanel.SetActive(false);
                _playerOptionsPanel.SetActive(false);
            }
        }
        #endregion
    }
}
