/*
 * Runs a two-entry selection menu that leads to one of two sub-menus: row 0 opens _DCControl and
 * row 1 opens _shipsControl. Awake registers the instance with MainMenuManager, and Start styles
 * the entries, hooks both sub-menus' back callbacks and hides the panel. Accepting clears input,
 * moves the panel to the local origin, raises events to hide the main menu and show a background,
 * then opens the chosen sub-menu when the move ends. Returning from a sub-menu slides the panel
 * home and rebinds its input. Pressing back here slides it home, raises the show-main event and
 * hides the panel.
 */
using ObdaRex;
using UnityEngine;
using DimensionDrive.Input;
using DarkTonic.MasterAudio;
using DimensionDrive.Audio.Enums;

namespace DimensionDrive.Secenes.MainMenu
{
    /// <summary>
    /// Handles the Vera selection control
    /// </summary>
    public class MMVeraControl : TAGameObject
    {
        #region members
        [SerializeField]
        private float TransitionTime;
         /// <summary>
         /// Only indices 0 and 1 are ever selected, because up and down jump straight to those
         /// values.
         /// </summary>
         [SerializeField]
        private MainButtonSelect[] _veraMenuObjects;
        [SerializeField]
        private MMVeraShipsControl _shipsControl;
        [SerializeField]
        private MMVeraDCControl _DCControl;
        /// <summary>
        /// May be left empty in the Inspector, in which case Start looks up an object named
        /// InputHelp.
        /// </summary>
        [SerializeField]
        private MMInputHelpControl _inputHelpControl;
        [SerializeField]
        private Color ObjectSelectedColor = Color.black;
        [SerializeField]
        private Color ObjectUnselectedColor = Color.black;

        //control
        private RectTransform rectTransform;
        private Vector3 originalPosition;
        /// <summary>
        /// Selected entry, either 0 or 1 after Start.
        /// </summary>
        private int _currentPos;
        #endregion

        #region monos
        /// <summary>
        /// Use this for initialization
        /// </summary>
        void Awake()
        {
            // Registered in Awake, which Unity runs before Start, so the reference is set before
            // Start hides the panel.
            MainMenuManager.Instance.VeraControl = this;
        }

        // Use this for initialization
        void Start()
        {
            for (int i = 0; i < _veraMenuObjects.Length;i++)
            {
                // Every entry is given the same highlight settings: a 0.05 transition time, a 1.2
                // highlighted size and a size of one otherwise.
                _veraMenuObjects[i].transitionTime = 0.05f;
                _veraMenuObjects[i].HighLightSize = new Vector3(1.2f, 1.2f, 1.2f);
                _veraMenuObjects[i].UnHighLightSize = Vector3.one;
                _veraMenuObjects[i].MainObjectSelectedColor = ObjectSelectedColor;
                _veraMenuObjects[i].MainObjectColor = ObjectUnselectedColor;
                _veraMenuObjects[i].IsSelected = false;
            }
            _currentPos = 0;
            _veraMenuObjects[_currentPos].IsSelected = true;
            
            rectTransform = GetComponent<RectTransform>();
            originalPosition = rectTransform.localPosition;

            // Both sub-menus return through the same callback, which slides this panel back and
            // rebinds its input.
            _shipsControl.OnMenuBack = OnBackFromSubMenu;
            _DCControl.OnMenuBack = OnBackFromSubMenu;

            gameObject.SetActive(false);

            // This fallback runs after SetActive(false). GameObject.Find only finds active
            // objects, so an active object named InputHelp must exist.
            if ( _inputHelpControl == null)
                _inputHelpControl = GameObject.Find("InputHelp").GetComponent<MMInputHelpControl>();
        }
        #endregion

        /// <summary>
        /// Called when we enable the menu
        /// </summary>
        public void OnEnableMenu()
        {
            gameObject.SetActive(true);
            // No slide happens on opening, so input is bound at once.
            OnRegisterControl();
        }

        /// <summary>
        /// On transition ended, called to register the control
        /// </summary>
        private void OnRegisterControl()
        {
            DDInputManager.Instance.CleanUpInput();

            //add 'arrows+enter' control for both players!
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ESCAPE, OnBackButton, IOController.Instance.Player1ControlID);
            // Only escape, enter, up and down are bound, for both player IDs, so left and right do
            // nothing in this menu.
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, OnAcceptButton, IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_P, OnArrowDownPressed, IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_P, OnArrowUpPressed, IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_A_P, OnArrowDownPressed, IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_A_P, OnArrowUpPressed, IOController.Instance.Player1ControlID);         

            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ESCAPE, OnBackButton, IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, OnAcceptButton, IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_P, OnArrowDownPressed, IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_P, OnArrowUpPressed, IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_A_P, OnArrowDownPressed, IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_A_P, OnArrowUpPressed, IOController.Instance.Player2ControlID);
        }

        /// <summary>
        /// On Selected object pressed
        /// </summary>
        private void OnAcceptButton()
        {
            //clean up the input controls
            DDInputManager.Instance.CleanUpInput();

            // Input is cleared first so nothing reacts during the move. The sub-menu opens only
            // after the panel reaches the local origin.
            LeanTween.move(rectTransform, new Vector3(0, 0, 0), TransitionTime).setEase(LeanTweenType.easeInBack).setOnComplete(OnTransitionEnded);

            // Both events carry an empty payload; listeners react to the event IDs alone.
            EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.MM_HIDE_MAIN, string.Empty));
            EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.MM_VERA_BG, string.Empty));

            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Click_SFX.ToString());
        }

        /// <summary>
        /// On transition ended, opens the selected sub menu
        /// </summary>
        private void OnTransitionEnded()
        {
            _inputHelpControl.OnDisableAccept();

            // Row 0 opens _DCControl, and any other value, here only 1, opens _shipsControl.
            if (_currentPos == 0)
                _DCControl.OnEnableMenu();
            else
                _shipsControl.OnEnableMenu();
        }

        /// <summary>
        /// On arrow down pressed
        /// </summary>
        private void OnArrowDownPressed()
        {
            _veraMenuObjects[_currentPos].IsSelected = false;
            // Sets the index directly rather than adding one, so pressing down on row 1 reselects
            // it and still plays the move sound.
            _currentPos = 1;
            _veraMenuObjects[_currentPos].IsSelected = true;
            //play the sound
            MasterAudio.PlaySound(SFX_Menus.DD_Menu_Move_SFX.ToString());
        }

        /// <summary>
        /// On arrow up pressed
        /// </summary>
        private void OnArrowUpPressed()
        {
            _veraMenuObjects[_currentPos].IsSelected = false;
            _currentPos = 0;
            _veraMenuObjects[_currentPos].IsSelected = true;
            //play the sound
            MasterAudio.PlaySound(SFX_Menus.DD_Menu_Move_SFX.ToString());
        }

        /// <summary>
        /// Once the menu back action from sub menues is pressed.
        /// </summary>
        private void OnBackFromSubMenu()
        {
            // Input stays cleared until the slide home finishes and OnRegisterControl rebinds it.
            DDInputManager.Instance.CleanUpInput();
            //move back the menu
            LeanTween.move(rectTransform, originalPosition, TransitionTime).setEase(LeanTweenType.easeInBack).setOnComplete(OnRegisterControl);
            //notify the main menu controller
            EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.MM_UNHIDE_MAIN, string.Empty));

            // The accept hint turned off when the sub-menu opened is turned back on here, as in
            // OnBackButton.
            _inputHelpControl.OnEnableAccept();
        }

        #region events
        /// <summary>
        /// On back button pressed
        /// </summary>
        private void OnBackButton()
        {
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Click_SFX.ToString());

            //clean up the input controls
            DDInputManager.Instance.CleanUpInput();

            // The panel is deactivated, and MM_SHOW_MAIN raised, only when this slide finishes.
            LeanTween.move(rectTransform, originalPosition, TransitionTime).setEase(LeanTweenType.easeInBack).setOnComplete(OnBackTransitionEnded);

            _inputHelpControl.OnEnableAccept();
        }

        /// <summary>
        /// On back transition ended, shows the main menu and hides this one
        /// </summary>
        private void OnBackTransitionEnded()
        {
            //notify the main menu controller
            EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.MM_SHOW_MAIN, string.Empty));

            gameObject.SetActive(false);
        }

        #endregion
    }
}
