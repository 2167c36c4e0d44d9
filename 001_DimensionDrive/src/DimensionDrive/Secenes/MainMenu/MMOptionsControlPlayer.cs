/*
 * Drives a per-player control options panel with two rows: row 0 shows and toggles whether a
 * keyboard is connected for the player, and row 1 cycles through the names of connected
 * controllers. OnInitialize must run first; it resets the row colours and selection, binds the
 * same handlers for both player control IDs, and then OnSetplayer reads the player's current state
 * from the PC controller. The keyboard toggle takes effect at once through SwapKeyboard, but the
 * chosen controller is only applied and saved when Back is pressed, just before the caller's
 * callback runs.
 */
namespace DimensionDrive.Secenes.MainMenu
{
    using UnityEngine;

    using ObdaRex;
    using DimensionDrive.Core.Language;
    using DarkTonic.MasterAudio;
    using DimensionDrive.Input;
    using DimensionDrive.Audio.Enums;

    public class MMOptionsControlPlayer : TAGameObject
    {
        [SerializeField]
        private Color MainObjectColor = Color.black;

        [SerializeField]
        private Color MainObjectSelectedColor = Color.black;

        [SerializeField]
        private Color MainObjectDisabledColor = Color.black;

        [SerializeField]
        private MainButtonOptionsSelect[] OptionsMenuObjects;

        /// <summary>
        /// Index of the highlighted row in OptionsMenuObjects; the arrow handlers clamp it to
        /// 0..Length-1 without wrapping.
        /// </summary>
        private int selectedOption=0;

        /// <summary>
        /// Invoked by OnBackButton as the last step, after input is cleared and player data is
        /// saved.
        /// </summary>
        private System.Action _callback;
        private int _currentPlayer;

        /// <summary>
        /// Localized labels, index 0 for off and index 1 for on; OnSetplayer rebuilds them on every
        /// call so they follow the current language.
        /// </summary>
        private string[] _onOffOptions;

        private string[] _connectedControllers;
        /// <summary>
        /// Index into _connectedControllers of the controller shown in row 1; the name at this
        /// index is the one OnBackButton stores for the player.
        /// </summary>
        private int _currentControllerPosition=0;

        /// <summary>
        /// Order matters: OnInitializeMain clears every row's selection before row 0 is
        /// highlighted, and _currentPlayer must be set before OnSetplayer reads the keyboard and
        /// controller state for that player.
        /// </summary>
        public void OnInitialize(System.Action callback, int player = 1)
        {
            _callback = callback;
            this.OnInitializeMain();

            OnRegisterControl();

            OptionsMenuObjects[selectedOption].IsSelected = true;

            _currentPlayer = player;
            OnSetplayer(_currentPlayer);

        }

        public void OnSetplayer(int playerNum)
        {



            _onOffOptions = new string[] { LocalizationManager.Instance.GetTextForKey("TDD_MAIN_MENU_OFF"), LocalizationManager.Instance.GetTextForKey("TDD_MAIN_MENU_ON") };
            string keyboardMain;

            // The keyboard row only reports state; it shows the on label when the PC controller
            // says a keyboard is connected for this player, otherwise the off label.
            if (IOController.Instance.GetPCController().IsKeyboardConnected(playerNum))
            {
                keyboardMain = _onOffOptions[1];
            }
            else
            {
                keyboardMain = _onOffOptions[0];
            }

            OptionsMenuObjects[0].SetText(keyboardMain);


            string controllerName = IOController.Instance.GetPCController().GetControllerName(playerNum);

            // The list is fetched again on each call, so the positions used by the left and right
            // arrows always refer to the most recent list.
            _connectedControllers = IOController.Instance.GetPCController().GetConnectedControllersName();

            // If the player's controller name is not in the list, the first position is used; a
            // later match overrides an earlier one when names repeat.
            _currentControllerPosition = 0;
            for (int i = 0; i < _connectedControllers.Length; i++)
            {
                if (_connectedControllers[i] == controllerName)
                {
                    _currentControllerPosition = i;
                }
            }

            // Row 1 shows the name at the chosen position, for example the player's own controller
            // when it is found in the list.
            OptionsMenuObjects[1].SetText(_connectedControllers[_currentControllerPosition]);

        }

        /// <summary>
        /// Pushes the serialized colours into every row and deselects all of them, and resets
        /// selectedOption to 0 so the panel starts on the keyboard row.
        /// </summary>
        private void OnInitializeMain()
        {
            selectedOption = 0;

            for (int i = 0; i < OptionsMenuObjects.Length; i++)
            {
                OptionsMenuObjects[i].MainObjectColor = MainObjectColor;
                OptionsMenuObjects[i].MainObjectSelectedColor = MainObjectSelectedColor;
                OptionsMenuObjects[i].MainObjectDisabledColor = MainObjectDisabledColor;
                OptionsMenuObjects[i].IsSelected = false;
            }
        }

        private void OnRegisterControl()
        {
            // Clearing first removes the handlers of whichever menu was active, so only this panel
            // reacts to the actions bound below.
            DDInputManager.Instance.CleanUpInput();

            //player 1
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ESCAPE, this.OnBackButton, (int)IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, this.OnAcceptButton, (int)IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_P, this.OnArrowDownPressed, (int)IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_P, this.OnArrowUpPressed, (int)IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_A_P, this.OnArrowDownPressed, (int)IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_A_P, this.OnArrowUpPressed, (int)IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_A_P, this.OnArrowRight, (int)IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_P, this.OnArrowRight, (int)IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_A_P, this.OnArrowLeft, (int)IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_P, this.OnArrowLeft, (int)IOController.Instance.Player1ControlID);

            //player 2
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ESCAPE, this.OnBackButton, (int)IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, this.OnAcceptButton, (int)IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_P, this.OnArrowDownPressed, (int)IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_P, this.OnArrowUpPressed, (int)IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_A_P, this.OnArrowDownPressed, (int)IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_A_P, this.OnArrowUpPressed, (int)IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_A_P, this.OnArrowRight, (int)IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_P, this.OnArrowRight, (int)IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_A_P, this.OnArrowLeft, (int)IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_P, this.OnArrowLeft, (int)IOController.Instance.Player2ControlID);
        }

        //----------------------------------------------------------
        // Actions Controls
        //----------------------------------------------------------

        #region Actions Controls

        private void OnBackButton()
        {
            // Input is cleared before anything else, so no further presses reach this panel while
            // the caller takes over.
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Back_SFX.ToString());

            DDInputManager.Instance.CleanUpInput();

            this.OnInitializeMain();

            // The controller is stored by name, taken from the current list position, and then
            // written out with SavePlayerData.
            IOController.Instance.GetPCController().SetCurrentController(_currentPlayer, _connectedControllers[_currentControllerPosition]);
            IOController.Instance.GetPCController().SavePlayerData();

            _callback.Invoke();
        }

        private void OnAcceptButton()
        {
            // Enter behaves exactly like the right arrow: it toggles the keyboard on row 0 and
            // steps to the next controller on row 1.
            this.OnArrowRight();
        }

        #endregion

        //----------------------------------------------------------
        // Arrows Controls
        //----------------------------------------------------------

        #region Arrows Controls

        private void OnArrowDownPressed()
        {
            // The move sound plays even when the selection is already on the last row and nothing
            // changes.
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Move_SFX.ToString());

            //if current positotion is the last
            if (selectedOption >= OptionsMenuObjects.Length - 1)
            {
                return;
            }
            OptionsMenuObjects[selectedOption].IsSelected = false;
            selectedOption++;
            OptionsMenuObjects[selectedOption].IsSelected = true;
        }

        private void OnArrowUpPressed()
        {
            // The move sound plays even when the selection is already on the first row and nothing
            // changes.
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Move_SFX.ToString());

            //if current positotion is the first
            if (selectedOption <= 0)
            {
                return;
            }
            OptionsMenuObjects[selectedOption].IsSelected = false;
            selectedOption--;
            OptionsMenuObjects[selectedOption].IsSelected = true;

        }

        private void OnArrowRight()
        {
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Click_SFX.ToString());

            // After SwapKeyboard, OnSetplayer re-reads both the keyboard state and the controller
            // list. This also resets _currentControllerPosition to the controller the PC
            // controller reports, so a pick that Back has not saved yet is replaced.
            if (selectedOption == 0)
            {
                IOController.Instance.GetPCController().SwapKeyboard();
                OnSetplayer(_currentPlayer);
            }
            else
            {
                //is last controller
                if(_currentControllerPosition == (_connectedControllers.Length - 1))
                {
                    _currentControllerPosition = 0;
                }else
                {
                    _currentControllerPosition++;
                }
            }


            // This runs for both branches; on row 0 it writes the same text that OnSetplayer has
            // just set.
            OptionsMenuObjects[1].SetText(_connectedControllers[_currentControllerPosition]);
        }

        private void OnArrowLeft()
        {
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Click_SFX.ToString());

            if (selectedOption == 0)
            {
                IOController.Instance.GetPCController().SwapKeyboard();
                OnSetplayer(_currentPlayer);
            }
            else
            {
                // Mirrors the right arrow; with 3 controllers, position 0 wraps to 2.
                if (_currentControllerPosition == 0)
                {
                    _currentControllerPosition = _connectedControllers.Length-1;
                }
                else
                {
                    _currentControllerPosition--;
                }

                // Unlike the right arrow, the text is updated only in this branch, because on row
                // 0 OnSetplayer has already refreshed row 1.
                OptionsMenuObjects[1].SetText(_connectedControllers[_currentControllerPosition]);
            }
        }

        #endregion





    }
}
