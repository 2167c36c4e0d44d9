/*
 * Drives a ship browser. A vertical list picks a ship, and left and right pick one of its marks;
 * for the selected pair it shows exactly one ship model plus localized name, sub-name, mark and
 * description texts. Start styles the list, hides the panel and hides all ship models.
 * OnEnableMenu shows the panel, binds both players' inputs, switches the main light off and
 * displays the current pair. Every move resets all models and then activates the selected one, and
 * the back handler restores the light, releases input, notifies OnMenuBack and hides the panel.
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
    public class MMVeraShipsControl : TAGameObject
    {
        [SerializeField]
        private float TransitionTime;

        RectTransform rectTransform;
        Vector3 originalPosition;

        [SerializeField]
        private GameObject _mainLight;


        #region Sub Ship Menu
        [SerializeField]
        private MainButtonSelect[] _shipsMenuObjects;
        [SerializeField]
        private ShipData[] _shipsObjs;

        //Texts
        [SerializeField]
        private Text _shipName;
        [SerializeField]
        private Text _shipSubName;
        [SerializeField]
        private Text _mkText;
        [SerializeField]
        private Text _shipDesText;

        /// <summary>
        /// _shipDesTDDs, _shipNameTDDs and _shipSubNameTDDs are indexed by ship row, while
        /// _mkTextTDDs is indexed by mark, so it needs as many entries as the longest _ships list.
        /// </summary>
        [SerializeField]
        private string[] _shipDesTDDs;
        [SerializeField]
        private string[] _shipNameTDDs;
        [SerializeField]
        private string[] _mkTextTDDs;
        [SerializeField]
        private string[] _shipSubNameTDDs;

        [SerializeField]
        private Color ObjectSelectedColor = Color.black;
        [SerializeField]
        private Color ObjectUnselectedColor = Color.black;

        /// <summary>
        /// Wraps one row's mark models so the inspector can serialize a per-ship list of models,
        /// which Unity does not do for a bare nested array.
        /// </summary>
        [System.Serializable]
        public class ShipData
        {
            public GameObject[] _ships;
        }
        #endregion

        


        /// <summary>
        /// Selected ship row, used to index _shipsMenuObjects and _shipsObjs. It is set to 0 only
        /// in Start, so reopening the menu keeps the last row.
        /// </summary>
        private int _currentPos;
        /// <summary>
        /// Selected mark within the current row's _ships. It is reset to 0 whenever the row
        /// changes, so it never exceeds a shorter row's range.
        /// </summary>
        private int _currentMark;


        public System.Action OnMenuBack { get; set; }

        private void Start()
        {
            //init main menu
            for (int i = 0; i < _shipsMenuObjects.Length; i++)
            {
                _shipsMenuObjects[i].transitionTime = 0.05f;

                _shipsMenuObjects[i].HighLightSize = new Vector3(1.2f, 1.2f, 1.2f);
                _shipsMenuObjects[i].UnHighLightSize = new Vector3(1f, 1f, 1f);

                _shipsMenuObjects[i].MainObjectSelectedColor = ObjectSelectedColor;
                _shipsMenuObjects[i].MainObjectColor = ObjectUnselectedColor;

                _shipsMenuObjects[i].IsSelected = false;
            }

            _currentPos = 0;
            _currentMark = 0;
            _shipsMenuObjects[_currentPos].IsSelected = true;

            rectTransform = GetComponent<RectTransform>();
            originalPosition = rectTransform.localPosition;
            this.gameObject.SetActive(false);

            // Hides every ship model, so none shows until OnSelectCurrent runs.
            OnResetShips();
        }

        public void OnEnableMenu()
        {
            this.gameObject.SetActive(true);
            OnRegisterControl();
            // The main light is off while this panel is open and is switched back on in
            // OnBackButton.
            _mainLight.SetActive(false);
            OnResetShips();
            OnSelectCurrent();
        }


        /// <summary>
        /// Deactivates every model of every row. Callers follow it with OnSelectCurrent, which
        /// leaves exactly one model active.
        /// </summary>
        private void OnResetShips()
        {
            for (int i = 0; i < _shipsObjs.Length; i++)
            {
                for (int j = 0; j < _shipsObjs[i]._ships.Length; j++)
                {
                    _shipsObjs[i]._ships[j].SetActive(false);
                }
            }
        }

        private void OnSelectCurrent()
        {
            _shipsObjs[_currentPos]._ships[_currentMark].SetActive(true);
            _mkText.text = LocalizationManager.Instance.GetTextForKey(_mkTextTDDs[_currentMark]);
            _shipName.text = LocalizationManager.Instance.GetTextForKey(_shipNameTDDs[_currentPos]);
            // The sub-name key is the row's key with the one-based mark appended, so at mark 2 the
            // suffix is 3.
            _shipSubName.text = LocalizationManager.Instance.GetTextForKey(_shipSubNameTDDs[_currentPos] + (_currentMark + 1) );
            _shipDesText.text = LocalizationManager.Instance.GetTextForKey(_shipDesTDDs[_currentPos]);
        }

        private void OnRegisterControl()
        {
            DDInputManager.Instance.CleanUpInput();

            //register buttons, and arrow keys
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ESCAPE, OnBackButton, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);

            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_P, OnArrowDownPressed, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_P, OnArrowUpPressed, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);

            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_A_P, OnArrowDownPressed, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_A_P, OnArrowUpPressed, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);

            // Left and right change the mark, in both the _P and _A_P variants, and the full set
            // is repeated for player 2.
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_P, OnArrowRight, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_P, OnArrowLeft, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);

            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_A_P, OnArrowRight, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_A_P, OnArrowLeft, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);


            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ESCAPE, OnBackButton, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);

            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_P, OnArrowDownPressed, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_P, OnArrowUpPressed, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);

            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_A_P, OnArrowDownPressed, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_A_P, OnArrowUpPressed, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);

            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_P, OnArrowRight, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_P, OnArrowLeft, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);

            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_A_P, OnArrowRight, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_A_P, OnArrowLeft, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);

        }

        #region Input
        /// <summary>
        /// The move sound plays even when the mark is already 0 and nothing changes.
        /// </summary>
        void OnArrowLeft()
        {
            MasterAudio.PlaySound(SFX_Menus.DD_Menu_Move_SFX.ToString());

            if(_currentMark > 0)
            {
                _currentMark--;
                OnResetShips();
                OnSelectCurrent();
            }            
        }

        void OnArrowRight()
        {
            MasterAudio.PlaySound(SFX_Menus.DD_Menu_Move_SFX.ToString());
            // The upper bound comes from the current row's model count: a row with 3 models allows
            // marks 0 to 2.
            if (_currentMark < _shipsObjs[_currentPos]._ships.Length - 1)
            {
                _currentMark++;
                OnResetShips();
                OnSelectCurrent();
            }
        }

        /// <summary>
        /// moving arrow down then
        /// </summary>
        void OnArrowDownPressed()
        {
            _shipsMenuObjects[_currentPos].IsSelected = false;
            
            //move down on option select
            if (_currentPos < _shipsMenuObjects.Length - 1)
            {
                _currentPos++;
                // The mark is reset only when the row actually changes. At the last row the mark
                // is kept and the same pair is redrawn.
                _currentMark = 0;
            }
            
            _shipsMenuObjects[_currentPos].IsSelected = true;

            OnResetShips();
            OnSelectCurrent();

            MasterAudio.PlaySound(SFX_Menus.DD_Menu_Move_SFX.ToString());
        }

        /// <summary>
        /// Moving arrow up then
        /// </summary>
        void OnArrowUpPressed()
        {
            _shipsMenuObjects[_currentPos].IsSelected = false;
            //move up on option select
            if (_currentPos > 0)
            {
                _currentPos--;
                _currentMark = 0;
            }
            // Here the row is highlighted after the display refresh, the reverse order of
            // OnArrowDownPressed; both end in the same state.
            OnResetShips();
            OnSelectCurrent();

            _shipsMenuObjects[_currentPos].IsSelected = true;

            MasterAudio.PlaySound(SFX_Menus.DD_Menu_Move_SFX.ToString());
        }
        #endregion


        private void OnBackButton()
        {
            _mainLight.SetActive(true);

            DDInputManager.Instance.CleanUpInput();
            // Input is cleared first so controls registered by the OnMenuBack listener survive.
            OnMenuBack.Invoke();
            this.gameObject.SetActive(false);
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Click_SFX.ToString());
        }

        private void OnBackTransitionEnded()
        {
            // Raises the main-menu show event with an empty argument instead of invoking
            // OnMenuBack. It leaves the main light and input as they are.
            EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.MM_SHOW_MAIN, string.Empty));
            this.gameObject.SetActive(false);

        }

    }

}
