/*
 * Drives the video options panel. Each row in OptionMenuObjects shows one setting, and
 * optionPosition holds the index chosen for that row, in the fixed order resolution, full screen,
 * quality, VSync, anti-aliasing. Start reads the current values from GameSettings and hides the
 * panel. OnEnableMenu slides it in and binds input only when the slide ends. Up and down move the
 * highlighted row, while left, right and Enter step that row's index and redraw its text. Quality
 * is applied while browsing; the other rows are written to GameSettings and saved when Back is
 * pressed, after which the panel slides out and hides.
 */
using ObdaRex;
using UnityEngine;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Input;
using DarkTonic.MasterAudio;
using DimensionDrive.Audio.Enums;
using UnityEngine.UI;

namespace DimensionDrive.Secenes.MainMenu
{
    public class MMOptionsVideoControl : TAGameObject
    {
        #region members
        /// <summary>
        /// Seconds for the slide in; the slide out uses half of this value.
        /// </summary>
        [SerializeField]
        private float TransitionTime;
        /// <summary>
        /// Rows of the panel. OnUpdateOptionsValues and both switches address indices 0 to 4
        /// directly, so at least five entries are needed.
        /// </summary>
        [SerializeField]
        private MainButtonOptionsSelect[] OptionMenuObjects;
        [SerializeField]
        private Color ObjectSelectedColor = Color.black;
        [SerializeField]
        private Color ObjectUnselectedColor = Color.black;
        [SerializeField]
        private Text graphicsCardName;

        /// <summary>
        /// Position for the choices in the menu
        /// </summary>
        private int[] optionPosition;

        private RectTransform rectTransform;
        /// <summary>
        /// Local position captured in Start, before any tween, and used as the target when leaving
        /// the panel.
        /// </summary>
        private Vector3 originalPosition;
        /// <summary>
        /// Index of the highlighted row, kept between 0 and OptionMenuObjects.Length - 1 by the up
        /// and down handlers.
        /// </summary>
        private int currentPos;
        #endregion

        #region events
        public System.Action OnBackParentAction { get; set; }
        #endregion

        // Use this for initialization
        void Start()
        {
            // Sized to match the rows so each row has its own index. It must exist before
            // OnUpdateOptionsValues writes into it.
            optionPosition = new int[OptionMenuObjects.Length];        

            rectTransform = GetComponent<RectTransform>();
            // Captured before the panel is moved or hidden, so this is the rest position that Back
            // returns to.
            originalPosition = rectTransform.localPosition;
            OnUpdateOptionsValues();

            for (int n = 0; n < OptionMenuObjects.Length; n++)
            {
                OptionMenuObjects[n].MainObjectSelectedColor = ObjectSelectedColor;
                OptionMenuObjects[n].MainObjectColor = ObjectUnselectedColor;
                OptionMenuObjects[n].IsSelected = false;
            }
            currentPos = 0;
            // Highlights the first row; an empty OptionMenuObjects array would fail here.
            OptionMenuObjects[currentPos].IsSelected = true;

            // The panel starts hidden, and OnEnableMenu is what shows it.
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Updates the values on the UI based on the options
        /// </summary>
        private void OnUpdateOptionsValues()
        {
            // Each row's index and text come from GameSettings' current state. Any index changed
            // on screen but not yet applied is therefore replaced by what GameSettings reports.
            optionPosition[0] = GameSettings.Instance.GetCurrentResolutionPosition();
            OptionMenuObjects[0].SetText(GameSettings.Instance.GetCurrentResolution());
            optionPosition[1] = GameSettings.Instance.GetCurrentFullScreenPosition();
            OptionMenuObjects[1].SetText(GameSettings.Instance.GetFullScreenForPosition(optionPosition[1]));
            optionPosition[2] = GameSettings.Instance.GetCurrentQualityPosition();
            OptionMenuObjects[2].SetText(GameSettings.Instance.GetQualityForPosition(optionPosition[2]));
            optionPosition[3] = GameSettings.Instance.GetCurrentVSyncPosition();
            OptionMenuObjects[3].SetText(GameSettings.Instance.GetVsyncForPosition(optionPosition[3]));
            optionPosition[4] = GameSettings.Instance.GetCurrentAAPosition();
            OptionMenuObjects[4].SetText(GameSettings.Instance.GetAAForPosition(optionPosition[4]));
            //update the graphics card
            graphicsCardName.text = GameSettings.Instance.GetCurrentGraphicsCard();
        }

        /// <summary>
        /// Called when we enable the menu
        /// </summary>
        public void OnEnableMenu()
        {
            graphicsCardName.text = GameSettings.Instance.GetCurrentGraphicsCard();
            gameObject.SetActive(true);
            // Values are read again on every opening, so changes made to GameSettings since the
            // last visit are shown.
            OnUpdateOptionsValues();
            // Input is registered only when the slide finishes, so presses during the tween are
            // ignored. Only x is fixed at -225; y and z keep the current local position.
            LeanTween.move(rectTransform, new Vector3(-225, rectTransform.localPosition.y, rectTransform.localPosition.z), TransitionTime).setEase(LeanTweenType.easeInBack).setOnComplete(OnRegisterControl);
        }

        /// <summary>
        /// On transition ended, called to register the control
        /// </summary>
        private void OnRegisterControl()
        {
            // Drops the bindings left by the previous menu so that the handlers added below are
            // the ones bound to these actions.
            DDInputManager.Instance.CleanUpInput();

            //add 'arrows+enter' control for both players!
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ESCAPE, OnBackButton, IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, OnAcceptButton, IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_P, OnArrowDownPressed, IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_P, OnArrowUpPressed, IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_P, OnRightArrowPressed, IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_P, OnLeftArrowPressed, IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_A_P, OnArrowDownPressed, IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_A_P, OnArrowUpPressed, IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_A_P, OnRightArrowPressed, IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_A_P, OnLeftArrowPressed, IOController.Instance.Player1ControlID);

            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ESCAPE, OnBackButton, IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, OnAcceptButton, IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_P, OnArrowDownPressed, IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_P, OnArrowUpPressed, IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_P, OnRightArrowPressed, IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_P, OnLeftArrowPressed, IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_A_P, OnArrowDownPressed, IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_A_P, OnArrowUpPressed, IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_A_P, OnRightArrowPressed, IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_A_P, OnLeftArrowPressed, IOController.Instance.Player2ControlID);
        }

        /// <summary>
        /// On back button pressed
        /// </summary>
        private void OnBackButton()
        {
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Back_SFX.ToString());

            //clean up the input controls
            DDInputManager.Instance.CleanUpInput();

            // Resolution, full screen, VSync and anti-aliasing are applied here. Quality was
            // already applied while browsing and is written again with the same index.
            GameSettings.Instance.SetResolution(optionPosition[0]);
            GameSettings.Instance.SetFullScreen(optionPosition[1]);
            GameSettings.Instance.SetQuality(optionPosition[2]);
            GameSettings.Instance.SetVSync(optionPosition[3]);
            GameSettings.Instance.SetAA(optionPosition[4]);
            GameSettings.Instance.SaveSettings();

            // The slide out takes half of TransitionTime, and the panel is deactivated only when
            // it finishes.
            LeanTween.move(rectTransform, originalPosition, TransitionTime / 2).setEase(LeanTweenType.easeInBack).setOnComplete(OnBackTransitionEnded);

            // The parent is told at once, while this panel is still sliding out.
            if (OnBackParentAction != null)
                OnBackParentAction();
        }

        /// <summary>
        /// On back transition ended, hides the menu
        /// </summary>
        private void OnBackTransitionEnded()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// On Selected object pressed
        /// </summary>
        private void OnAcceptButton()
        {
            //this will make the change to the next number
            OnRightArrowPressed();
        }

        /// <summary>
        /// On arrow down pressed
        /// </summary>
        private void OnArrowDownPressed()
        {
            //don't do anything if it's the last
            if (currentPos == OptionMenuObjects.Length - 1)
                return;

            // The check above makes the last row a hard stop rather than a wrap. For example, on
            // row 4 of rows 0 to 4, pressing down returns early and plays no sound.
            OptionMenuObjects[currentPos].IsSelected = false;
            currentPos += 1;
            OptionMenuObjects[currentPos].IsSelected = true;
            //play the sound
            MasterAudio.PlaySound(SFX_Menus.DD_Menu_Move_SFX.ToString());
        }

        /// <summary>
        /// On arrow up pressed
        /// </summary>
        private void OnArrowUpPressed()
        {
            //don't do anything if it's the first
            if (currentPos == 0)
                return;

            // Mirrors moving down, but toward row 0. At row 0 nothing changes and no sound plays.
            OptionMenuObjects[currentPos].IsSelected = false;
            currentPos -= 1;
            OptionMenuObjects[currentPos].IsSelected = true;
            //play the sound
            MasterAudio.PlaySound(SFX_Menus.DD_Menu_Move_SFX.ToString());
        }

        /// <summary>
        /// On left arrow pressed
        /// </summary>
        private void OnLeftArrowPressed()
        {
            string newText = string.Empty;

            // Left clamps at index 0. At 0 the index stays put, the same text is shown again, and
            // the click sound still plays.
            if (optionPosition[currentPos] > 0)
                optionPosition[currentPos] -= 1;

            //show the correct string
            switch (currentPos)
            {
                case 0:
                    newText = GameSettings.Instance.GetResolutionForPosition(optionPosition[currentPos]);
                    break;
                case 1:
                    newText = GameSettings.Instance.GetFullScreenForPosition(optionPosition[currentPos]);
                    break;
                case 2:
                    newText = GameSettings.Instance.GetQualityForPosition(optionPosition[currentPos]);
                    // Quality is the only setting applied immediately. The new index is pushed to
                    // GameSettings, then every row is re-read, which also resets any other row's
                    // unapplied index to GameSettings' current value.
                    GameSettings.Instance.SetQuality(optionPosition[2]);
                    OnUpdateOptionsValues();
                    break;
                case 3:
                    newText = GameSettings.Instance.GetVsyncForPosition(optionPosition[currentPos]);
                    break;
                case 4:
                    newText = GameSettings.Instance.GetAAForPosition(optionPosition[currentPos]);
                    break;
            }

            // The row text is kept when the lookup gives an empty string or when currentPos
            // matches no case.
            if (!newText.Equals(string.Empty))
                OptionMenuObjects[currentPos].SetText(newText);

            //play sfx
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Click_SFX.ToString());
        }

        /// <summary>
        /// On Right arrow pressed
        /// </summary>
        private void OnRightArrowPressed()
        {
            // Enter also reaches this method through OnAcceptButton, so Enter steps forward and
            // stops at the last value rather than wrapping.
            string newText = string.Empty;

            switch (currentPos)
            {
                case 0:
                    // Right stops at GetMaxResolutionPosition() - 1, so a count of 4 allows
                    // indices 0 to 3. At 3 no step happens, newText stays empty and the row text
                    // is left unchanged.
                    if (optionPosition[currentPos] < GameSettings.Instance.GetMaxResolutionPosition() - 1)
                    {
                        optionPosition[currentPos] += 1;
                        newText = GameSettings.Instance.GetResolutionForPosition(optionPosition[currentPos]);
                    }
                    break;
                case 1:
                    if (optionPosition[currentPos] < GameSettings.Instance.GetMaxFullScreenPosition() - 1)
                    {
                        optionPosition[currentPos] += 1;
                        newText = GameSettings.Instance.GetFullScreenForPosition(optionPosition[currentPos]);
                    }
                    break;
                case 2:
                    if (optionPosition[currentPos] < GameSettings.Instance.GetMaxQualityPosition() - 1)
                    {
                        optionPosition[currentPos] += 1;
                        newText = GameSettings.Instance.GetQualityForPosition(optionPosition[currentPos]);
                        // As with left, quality is applied at once and every row is refreshed from
                        // GameSettings.
                        GameSettings.Instance.SetQuality(optionPosition[2]);
                        OnUpdateOptionsValues();
                    }
                    break;
                case 3:
                    if (optionPosition[currentPos] < GameSettings.Instance.GetMaxVSyncPosition() - 1)
                    {
                        optionPosition[currentPos] += 1;
                        newText = GameSettings.Instance.GetVsyncForPosition(optionPosition[currentPos]);
                    }
                    break;
                case 4:
                    if (optionPosition[currentPos] < GameSettings.Instance.GetMaxAAPosition() - 1)
                    {
                        optionPosition[currentPos] += 1;
                        newText = GameSettings.Instance.GetAAForPosition(optionPosition[currentPos]);
                    }
                    break;
            }

            // Empty when the row was already at its last index or currentPos matched no case, so
            // the text is not rewritten. The click sound below plays either way.
            if (!newText.Equals(string.Empty))
                OptionMenuObjects[currentPos].SetText(newText);

            //play sfx
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Click_SFX.ToString());
        }
    }
}
