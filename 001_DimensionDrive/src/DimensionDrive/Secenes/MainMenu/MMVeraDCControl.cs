/*
 * Drives a vertical menu whose rows each map to a level. For the current row it shows that row's
 * content object, title and description when PlayerSettings reports the row's level as enabled;
 * otherwise it shows a lock object and shared locked texts. Start styles the rows and hides the
 * panel. OnEnableMenu shows the panel, refreshes the current row and binds both players' inputs.
 * The up and down handlers move a clamped cursor and refresh the row, and the back handler
 * releases input, notifies OnMenuBack and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using ObdaRex;
using Rewired;
using Opencoding.CommandHandlers;
using Opencoding.Console;
using DarkTonic.MasterAudio;

using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Input;
using DimensionDrive.Core.Language;
using DimensionDrive.Core.Configuration;



namespace DimensionDrive.Secenes.MainMenu
{
    public class MMVeraDCControl : TAGameObject
    {
        [SerializeField]
        private float TransitionTime;

        RectTransform rectTransform;
        Vector3 originalPosition;

        #region Main DC Menu
        [SerializeField]
        private MainButtonSelect[] _DCMenuObjects;
        [SerializeField]
        private GameObject[] _dcObjects;
        /// <summary>
        /// Localization keys for the titles, indexed by the same cursor as _DCMenuObjects and
        /// _dcObjects, so this array, _localizationDesStrings and _dcObjects each need at least as
        /// many entries as _DCMenuObjects.
        /// </summary>
        [SerializeField]
        private string[] _localizationStrings;
        [SerializeField]
        private string[] _localizationDesStrings;
        [SerializeField]
        private Color ObjectSelectedColor = Color.black;
        [SerializeField]
        private Color ObjectUnselectedColor = Color.black;
        [SerializeField]
        private GameObject _lockGO;
        [SerializeField]
        private Text _desText;
        [SerializeField]
        private Text _titleText;
        #endregion

        /// <summary>
        /// Cursor into _DCMenuObjects and the arrays parallel to it. It is reset to 0 only in
        /// Start, so reopening the menu keeps the row last viewed.
        /// </summary>
        private int _currentPos;

        /// <summary>
        /// Must be assigned before the first back press, because OnBackButton invokes it directly.
        /// </summary>
        public System.Action OnMenuBack { get; set; }

        private void Start()
        {
            //init main menu
            for (int i = 0; i < _DCMenuObjects.Length; i++)
            {
                _DCMenuObjects[i].transitionTime = 0.05f;

                _DCMenuObjects[i].HighLightSize = new Vector3(1.2f, 1.2f, 1.2f);
                _DCMenuObjects[i].UnHighLightSize = new Vector3(1f, 1f, 1f);

                _DCMenuObjects[i].MainObjectSelectedColor = ObjectSelectedColor;
                _DCMenuObjects[i].MainObjectColor = ObjectUnselectedColor;

                // Every row starts unselected so that only row 0 is highlighted after the lines
                // below.
                _DCMenuObjects[i].IsSelected = false;
            }

            _currentPos = 0;
            _DCMenuObjects[_currentPos].IsSelected = true;

            for (int i = 0; i < _dcObjects.Length; i++)
            {
                _dcObjects[i].SetActive(false);
            }

            rectTransform = GetComponent<RectTransform>();
            originalPosition = rectTransform.localPosition;
            // The panel hides itself once initialized. Start runs only once, so later openings go
            // through OnEnableMenu.
            this.gameObject.SetActive(false);

            _lockGO.SetActive(false);
        }

        public void OnEnableMenu()
        {
            this.gameObject.SetActive(true);
            OnCheckDC();
            OnRegisterControl();
        }

        private void OnCheckDC()
        {
            // Rows map to levels one-based: cursor 0 queries level 1 and cursor 2 queries level 3.
            if (PlayerSettings.Instance.IsDCEnabledForLevel(_currentPos + 1))
            {
                _dcObjects[_currentPos].SetActive(true);
                _titleText.text = LocalizationManager.Instance.GetTextForKey(_localizationStrings[_currentPos]);
                _desText.text = LocalizationManager.Instance.GetTextForKey(_localizationDesStrings[_currentPos]);
                _lockGO.SetActive(false);
            }
            else
            {
                // A locked row hides its content and shows the shared locked texts instead of its
                // own keys.
                _dcObjects[_currentPos].SetActive(false);
                _titleText.text = LocalizationManager.Instance.GetTextForKey("TDD_VERA_DC_LOCKED_TITLE");
                _desText.text = LocalizationManager.Instance.GetTextForKey("TDD_VERA_DC_LOCKED");
                _lockGO.SetActive(true);
            }
        }

        private void OnRegisterControl()
        {
            // Input is cleared before binding and again on back, so these bindings hold only while
            // the panel is open.
            DDInputManager.Instance.CleanUpInput();

            //register buttons, and arrow keys
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ESCAPE, OnBackButton, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);

            // The _P and _A_P variant of each direction go to the same handler, and the whole set
            // is repeated for player 2 below, so either player's controller can navigate.
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_P, OnArrowDownPressed, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_P, OnArrowUpPressed, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);

            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_A_P, OnArrowDownPressed, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_A_P, OnArrowUpPressed, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);

            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ESCAPE, OnBackButton, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);

            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_P, OnArrowDownPressed, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_P, OnArrowUpPressed, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);

            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_A_P, OnArrowDownPressed, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_A_P, OnArrowUpPressed, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);


        }

        #region Input
        /// <summary>
        /// moving arrow down then
        /// </summary>
        void OnArrowDownPressed()
        {
            // The old row is deselected and its content hidden before moving. At the last row the
            // cursor stays put, OnCheckDC shows that same row again, and the move sound still
            // plays.
            _DCMenuObjects[_currentPos].IsSelected = false;
            _dcObjects[_currentPos].SetActive(false);

            //move down on option select
            if (_currentPos < _DCMenuObjects.Length - 1)
            {
                _currentPos++;
            }

            _DCMenuObjects[_currentPos].IsSelected = true;

            OnCheckDC();

            MasterAudio.PlaySound(SFX_Menus.DD_Menu_Move_SFX.ToString());
        }

        /// <summary>
        /// Moving arrow up then
        /// </summary>
        void OnArrowUpPressed()
        {
            // Mirrors OnArrowDownPressed, clamped at row 0 instead of the last row.
            _DCMenuObjects[_currentPos].IsSelected = false;
            _dcObjects[_currentPos].SetActive(false);

            //move up on option select
            if (_currentPos > 0)
            {
                _currentPos--;
            }

            _DCMenuObjects[_currentPos].IsSelected = true;

            OnCheckDC();

            MasterAudio.PlaySound(SFX_Menus.DD_Menu_Move_SFX.ToString());
        }
        #endregion


        private void OnBackButton()
        {
            // Input is cleared before OnMenuBack runs, so controls that the callback registers are
            // not wiped afterward.
            DDInputManager.Instance.CleanUpInput();
            OnMenuBack.Invoke();
            this.gameObject.SetActive(false);
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Click_SFX.ToString());
        }

        private void OnBackTransitionEnded()
        {
            // Same closing steps as OnBackButton, but it leaves input registered and plays no
            // sound.
            OnMenuBack.Invoke();
            this.gameObject.SetActive(false);
        }

    }

}
