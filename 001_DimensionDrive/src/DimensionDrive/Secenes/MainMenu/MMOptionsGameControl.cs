/*
 * Runs a sliding game options panel that edits vibration, language, auto restart and skip story,
 * and can open an optional fifth row that leads to a control mappings screen. Each edited setting
 * is kept as a position index in optionPosition, which is filled from GameSettings when the panel
 * is shown. The arrow keys change these indices with wrap-around and show the matching text, and
 * nothing is written back until Back copies the indices into GameSettings, saves them and raises a
 * text refresh event. Input is bound only after the slide-in tween completes and is cleared before
 * the panel slides out. While the mappings screen is open, control passes to it, and this panel
 * takes input again only when it calls back.
 */
namespace DimensionDrive.Secenes.MainMenu
{
    using UnityEngine;

    using ObdaRex;
    using DimensionDrive.Core.Configuration;
    using DimensionDrive.Core.Language;
    using DarkTonic.MasterAudio;
    using DimensionDrive.Input;
    using DimensionDrive.Audio.Enums;

    public class MMOptionsGameControl : TAGameObject
    {
        /// <summary>
        /// Called from OnBackButton right after the settings are saved; it does not wait for the
        /// slide-out tween to finish.
        /// </summary>
        public System.Action OnBackParentAction { get; set; }
        [SerializeField]
        private float TransitionTime;
        [SerializeField]
        private Color ObjectSelectedColor = Color.black;
        [SerializeField]
        private Color ObjectUnselectedColor = Color.black;
        [SerializeField]
        private MainButtonOptionsSelect[] OptionMenuObjects;
        [SerializeField]
        private MMOptionsControlMappings _pcControlMappings;

        /// <summary>
        /// Holds one position index per row, sized to the number of rows. Only indices 0 to 3 are
        /// used, so there must be at least four rows.
        /// </summary>
        private int[] optionPosition;
        private RectTransform rectTransform;
        private Vector3 originalPosition;
        /// <summary>
        /// Index of the highlighted row. It is not reset when the panel closes, so the panel
        /// reopens on the last highlighted row.
        /// </summary>
        private int currentPos = 0;

        /// <summary>
        /// Caches the RectTransform and its starting localPosition, which OnBackButton later slides
        /// back to, then highlights row 0 and hides the panel until OnEnableMenu shows it.
        /// </summary>
        private void Start()
        {
            optionPosition = new int[OptionMenuObjects.Length];

            this.rectTransform = this.GetComponent<RectTransform>();
            this.originalPosition = this.rectTransform.localPosition;

            this.OnUpdateOptionsValues();

            for (int i = 0; i < OptionMenuObjects.Length; i++)
            {
                OptionMenuObjects[i].MainObjectSelectedColor = ObjectSelectedColor;
                OptionMenuObjects[i].MainObjectColor = ObjectUnselectedColor;
                OptionMenuObjects[i].IsSelected = false;
            }

            currentPos = 0;
            OptionMenuObjects[currentPos].IsSelected = true;

            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// Reads the current settings from GameSettings on each call, so values that were changed
        /// but never saved are dropped the next time the menu opens.
        /// </summary>
        private void OnUpdateOptionsValues()
        {
            //Vibration

            optionPosition[0] = GameSettings.Instance.GetCurrentVibrationPosition();
            OptionMenuObjects[0].SetText(GameSettings.Instance.GetVibrationForPosition(optionPosition[0]));


            optionPosition[1] = GameSettings.Instance.GetCurrentLanguagePosition();
            OptionMenuObjects[1].SetText(GameSettings.Instance.GetLanguageForPosition(optionPosition[1]));


            optionPosition[2] = GameSettings.Instance.GetCurrentAutoRestart();
            OptionMenuObjects[2].SetText(GameSettings.Instance.GetAutoRestartForPosition(optionPosition[2]));


            optionPosition[3] = GameSettings.Instance.GetCurrentSkipStory();
            OptionMenuObjects[3].SetText(GameSettings.Instance.GetSkipStoryForPosition(optionPosition[3]));

            // A fifth row is optional; when present it only gets a static localized label and has
            // no entry in the setting switches.
            if (OptionMenuObjects.Length > 4)
            {
                OptionMenuObjects[4].SetText(LocalizationManager.Instance.GetTextForKey("TDD_MAIN_MENU_OPEN"));
            }

        }

        public void OnEnableMenu()
        {
            this.gameObject.SetActive(true);
            this.OnUpdateOptionsValues();

            // The panel slides to x = -225 while keeping its y and z. Its controls are registered
            // only in the completion callback, so the panel takes no input while it is sliding in.
            LeanTween.move(rectTransform, new Vector3(-225F, rectTransform.localPosition.y, rectTransform.localPosition.z), TransitionTime)
            .setEase(LeanTweenType.easeInBack).setOnComplete(OnRegisterControl);
        }

        private void OnRegisterControl()
        {
            DDInputManager.Instance.CleanUpInput();

            //player one
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ESCAPE, this.OnBackButton, (int)IOController.Instance.Player1ControlID);
            // ENTER alone is registered with INPUT_TYPES.ON_KEY_UP for both players; every other
            // binding uses the default input type of AddControl.
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, this.OnAcceptButton, (int)IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_UP);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_P, this.OnArrowDownPressed, (int)IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_P, this.OnArrowUpPressed, (int)IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_P, this.OnRightArrowPressed, (int)IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_P, this.OnLeftArrowPressed, (int)IOController.Instance.Player1ControlID);

            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_A_P, this.OnArrowDownPressed, (int)IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_A_P, this.OnArrowUpPressed, (int)IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_A_P, this.OnRightArrowPressed, (int)IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_A_P, this.OnLeftArrowPressed, (int)IOController.Instance.Player1ControlID);

            //player 2
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ESCAPE, this.OnBackButton, (int)IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, this.OnAcceptButton, (int)IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_UP);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_P, this.OnArrowDownPressed, (int)IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_P, this.OnArrowUpPressed, (int)IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_P, this.OnRightArrowPressed, (int)IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_P, this.OnLeftArrowPressed, (int)IOController.Instance.Player2ControlID);

            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_A_P, this.OnArrowDownPressed, (int)IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_A_P, this.OnArrowUpPressed, (int)IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_A_P, this.OnRightArrowPressed, (int)IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_A_P, this.OnLeftArrowPressed, (int)IOController.Instance.Player2ControlID);
        }

        //----------------------------------------------------------
        // Actions Controls
        //----------------------------------------------------------

        #region Actions Controls

        private void OnBackButton()
        {
            // Clearing input first stops further presses from reaching this panel while it slides
            // out over half of TransitionTime.
            DDInputManager.Instance.CleanUpInput();

            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Back_SFX.ToString());

            LeanTween.move(rectTransform, originalPosition, TransitionTime / 2).setEase(LeanTweenType.easeInBack)
                .setOnComplete(OnBackTransitionEnded);

            // The edited position indices are written into GameSettings only here, and then saved
            // together. The REFRESH_TEXT event follows so that displayed text can pick up a new
            // language.
            GameSettings.Instance.SetVibration(optionPosition[0]);
            GameSettings.Instance.SetLanguage(optionPosition[1]);
            GameSettings.Instance.SetAutoRestart(optionPosition[2]);
            GameSettings.Instance.SetSkipStory(optionPosition[3]);

            GameSettings.Instance.SaveSettings();

            EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.REFRESH_TEXT, string.Empty));

            if (OnBackParentAction != null)
            {
                OnBackParentAction();
            }
        }

        /// <summary>
        /// Hides the panel once the slide-out finishes.
        /// </summary>
        private void OnBackTransitionEnded()
        {
            this.gameObject.SetActive(false);
        }

        private void OnAcceptButton()
        {
            MasterAudio.PlaySound(SFX_Menus.DD_Menu_Move_SFX.ToString());
            // Rows 0 to 3 hold settings and Enter steps them forward, so both the move and click
            // sounds play. Any later row clears this panel's input and opens the control mappings
            // screen.
            if (currentPos <= 3)
            {
                this.OnRightArrowPressed();
            }
            else
            {
                DDInputManager.Instance.CleanUpInput();
                _pcControlMappings.OnInitialize(this.OnBackFromControlSel);
            }
        }

        /// <summary>
        /// Called back by the mappings screen when it closes, to rebind this panel's input, since
        /// opening that screen had cleared it.
        /// </summary>
        private void OnBackFromControlSel()
        {
            this.OnRegisterControl();
        }

        #endregion

        //----------------------------------------------------------
        // Arrows Controls
        //----------------------------------------------------------

        #region Arrows Controls

        private void OnArrowDownPressed()
        {
            MasterAudio.PlaySound(SFX_Menus.DD_Menu_Move_SFX.ToString());
            //if current positotion is the last
            if (currentPos == OptionMenuObjects.Length - 1)
            {
                return;
            }
            OptionMenuObjects[currentPos].IsSelected = false;
            currentPos++;
            OptionMenuObjects[currentPos].IsSelected = true;
        }

        private void OnArrowUpPressed()
        {
            MasterAudio.PlaySound(SFX_Menus.DD_Menu_Move_SFX.ToString());
            //if current positotion is the first
            if (currentPos == 0)
            {
                return;
            }
            OptionMenuObjects[currentPos].IsSelected = false;
            currentPos--;
            OptionMenuObjects[currentPos].IsSelected = true;
        }

        /// <summary>
        /// Steps the selected setting backwards, wrapping from 0 to the last position. For example,
        /// if GetMaxVibrationPosition returns 3, the valid positions are 0 to 2 and pressing left
        /// at 0 gives 2. Rows past 3 match no case, so nextvalue stays empty and only the click
        /// sound plays.
        /// </summary>
        private void OnLeftArrowPressed()
        {
            string nextvalue = string.Empty;
            switch (currentPos)
            {
                case 0: //Vibration
                    if (optionPosition[currentPos] > 0)
                    {
                        optionPosition[currentPos]--;
                    }
                    else
                    {
                        optionPosition[currentPos] = GameSettings.Instance.GetMaxVibrationPosition() - 1;
                    }
                    nextvalue = GameSettings.Instance.GetVibrationForPosition(optionPosition[currentPos]);
                    break;
                case 1:
                    if (optionPosition[currentPos] > 0)
                    {
                        optionPosition[currentPos]--;
                    }
                    else
                    {
                        optionPosition[currentPos] = GameSettings.Instance.GetMaxLanguagePosition() - 1;
                    }
                    nextvalue = GameSettings.Instance.GetLanguageForPosition(optionPosition[currentPos]);
                    break;
                case 2:
                    if (optionPosition[currentPos] > 0)
                    {
                        optionPosition[currentPos]--;
                    }
                    else
                    {
                        optionPosition[currentPos] = GameSettings.Instance.GetMaxAutoRestartPosition() - 1;
                    }
                    nextvalue = GameSettings.Instance.GetAutoRestartForPosition(optionPosition[currentPos]);
                    break;
                case 3:
                    if (optionPosition[currentPos] > 0)
                    {
                        optionPosition[currentPos]--;
                    }
                    else
                    {
                        optionPosition[currentPos] = GameSettings.Instance.GetMaxSkipStoryPosition() - 1;
                    }
                    nextvalue = GameSettings.Instance.GetSkipStoryForPosition(optionPosition[currentPos]);
                    break;
            }

            // The label is left unchanged when no case matched or when GameSettings returned an
            // empty string.
            if (!nextvalue.Equals(string.Empty))
            {
                OptionMenuObjects[currentPos].SetText(nextvalue);
            }

            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Click_SFX.ToString());
        }

        /// <summary>
        /// Steps the selected setting forward, wrapping from the last position back to 0. For
        /// example, if the maximum is 3, position 2 goes to 0. The new value is only shown on
        /// screen until Back writes it into GameSettings.
        /// </summary>
        private void OnRightArrowPressed()
        {
            string nextvalue = string.Empty;
            switch (currentPos)
            {
                case 0: //Vibration
                    if (optionPosition[currentPos] < GameSettings.Instance.GetMaxVibrationPosition() - 1)
                    {
                        optionPosition[currentPos]++;
                    }
                    else
                    {
                        optionPosition[currentPos] = 0;
                    }

                    nextvalue = GameSettings.Instance.GetVibrationForPosition(optionPosition[currentPos]);

                    // Changing the vibration setting fires a short vibration on players 1 and 2,
                    // unless the keyboard is the main input.
                    if (!IOController.Instance.IsKeyboardMain)
                    {
                        IOController.Instance.OnVibrateShort(1);
                        IOController.Instance.OnVibrateShort(2);
                    }
                    break;
                case 1:
                    if (optionPosition[currentPos] < GameSettings.Instance.GetMaxLanguagePosition() - 1)
                    {
                        optionPosition[currentPos]++;
                    }
                    else
                    {
                        optionPosition[currentPos] = 0;
                    }
                    nextvalue = GameSettings.Instance.GetLanguageForPosition(optionPosition[currentPos]);
                    break;
                case 2:
                    if (optionPosition[currentPos] < GameSettings.Instance.GetMaxAutoRestartPosition() - 1)
                    {
                        optionPosition[currentPos]++;
                    }
                    else
                    {
                        optionPosition[currentPos] = 0;
                    }
                    nextvalue = GameSettings.Instance.GetAutoRestartForPosition(optionPosition[currentPos]);
                    break;
                case 3:
                    if (optionPosition[currentPos] < GameSettings.Instance.GetMaxSkipStoryPosition() - 1)
                    {
                        optionPosition[currentPos]++;
                    }
                    else
                    {
                        optionPosition[currentPos] = 0;
                    }
                    nextvalue = GameSettings.Instance.GetSkipStoryForPosition(optionPosition[currentPos]);
                    break;
            }

            // As with the left arrow, rows past 3 and empty text leave the label unchanged, but
            // the click sound still plays.
            if (!nextvalue.Equals(string.Empty))
            {
                OptionMenuObjects[currentPos].SetText(nextvalue);
            }

            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Click_SFX.ToString());
        }

        #endregion
    }
}
