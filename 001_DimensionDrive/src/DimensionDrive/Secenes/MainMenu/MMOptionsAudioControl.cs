/*
 * Drives the audio options panel, which has three rows for overall audio, music and SFX. Each row
 * holds an index into GameSettings' list of volume steps and shows that step's text. Start reads
 * the stored indices into optionPosition, labels the rows and hides the panel. OnEnableMenu later
 * shows the panel, slides it in and binds input for both players. Up and down move the highlighted
 * row in currentPos, while left, right and accept change that row's index and apply the volume at
 * once. Back writes all three indices to GameSettings, saves them, slides the panel out and calls
 * OnBackParentAction.
 */
#region using directives

using System;
using ObdaRex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Input;
using DimensionDrive.Audio.Enums;
using Rewired;

#endregion

namespace DimensionDrive.Secenes.MainMenu
{
    public class MMOptionsAudioControl : TAGameObject
    {
        #region Properties

        /// <summary>
        /// Invoked by OnBackButton right after the exit slide starts, not when it ends.
        /// MMOptionsControl sets it to its BackFromOptions each time it opens this panel.
        /// </summary>
        public Action OnBackParentAction { get; set; }

        #endregion

        #region Member Variables
        [SerializeField]
        private float TransitionTime;

        [SerializeField]
        private Color ObjectSelectedColor = Color.black;
        [SerializeField]
        private Color ObjectUnselectedColor = Color.black;

        [SerializeField]
        private MainButtonOptionsSelect[] OptionMenuObjects;
		/// <summary>
		/// Holds the current step index for each row, parallel to OptionMenuObjects: 0 is overall
		/// audio, 1 is music, 2 is SFX.
		/// </summary>
		private int[] optionPosition;

		private RectTransform rectTransform;
		private Vector3 originalPosition;
        /// <summary>
        /// Index of the highlighted row. It is kept between openings because only Start resets it
        /// to 0.
        /// </summary>
        private int currentPos;
        #endregion

		#region Unity Methods
		void Start()
        {
            // Start indexes rows 0 to 2 directly, so OptionMenuObjects needs at least three
            // entries.
            optionPosition = new int[OptionMenuObjects.Length];
        	rectTransform = GetComponent<RectTransform>();
			originalPosition = rectTransform.localPosition;
            optionPosition[0] = GameSettings.Instance.GetCurrentAudioPosition();
            OptionMenuObjects[0].SetText(GameSettings.Instance.GetAudioForPosition(optionPosition[0]));
            optionPosition[1] = GameSettings.Instance.GetCurrentMusicPosition();
            OptionMenuObjects[1].SetText(GameSettings.Instance.GetMusicForPosition(optionPosition[1]));
            optionPosition[2] = GameSettings.Instance.GetCurrentSFXPosition();
            OptionMenuObjects[2].SetText(GameSettings.Instance.GetSFXForPosition(optionPosition[2]));

            // Every row gets the same pair of colours and starts unhighlighted; the next lines
            // then highlight only row 0.
            for (int i = 0; i < OptionMenuObjects.Length; i++)
            {
                OptionMenuObjects[i].MainObjectSelectedColor = ObjectSelectedColor;
                OptionMenuObjects[i].MainObjectColor = ObjectUnselectedColor;
                OptionMenuObjects[i].IsSelected = false;
            }
            currentPos = 0;
            OptionMenuObjects[currentPos].IsSelected = true;
			// The panel stays hidden until OnEnableMenu. originalPosition is already cached, and
			// OnBackButton slides back to it.
			gameObject.SetActive(false);

        }

        #endregion    

		#region Other Methods
        public void OnEnableMenu()
		{
			gameObject.SetActive(true);

            // Only x is tweened to -225, and y and z come from the local position. Input is bound
            // only after the slide ends, so presses during the animation are ignored.
            LeanTween.move(rectTransform, new Vector3(-225, rectTransform.localPosition.y, rectTransform.localPosition.z), TransitionTime).
				setEase(LeanTweenType.easeInBack).setOnComplete(OnRegisterControl);
		}

		/// <summary>
		/// Runs when the slide-in tween completes. CleanUpInput first drops whatever bindings the
		/// previous menu left. Each action is then bound for player 1 and again for player 2, for
		/// both the _P and _A_P direction variants.
		/// </summary>
		private void OnRegisterControl()
		{
            DDInputManager.Instance.CleanUpInput();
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
		/// Applies the three indices again before SaveSettings so the saved values match what the
		/// panel shows, even though left and right already set each volume as it changed.
		/// </summary>
		private void OnBackButton()
		{
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Back_SFX.ToString());
            GameSettings.Instance.SetAudioVolumen(optionPosition[0]);
            GameSettings.Instance.SetMusicVolumen(optionPosition[1]);
            GameSettings.Instance.SetSFXVolumen(optionPosition[2]);
            GameSettings.Instance.SaveSettings();

            // Bindings are cleared before the exit slide so no row can change while the panel
            // moves out. The parent's BackFromOptions rebinds its own input once its slide ends.
            DDInputManager.Instance.CleanUpInput();
			LeanTween.move(rectTransform, originalPosition, TransitionTime/2).
				setEase(LeanTweenType.easeInBack).setOnComplete(OnBackTransitionEnded);

            if (OnBackParentAction != null)
                OnBackParentAction();
		}

        private void OnBackTransitionEnded()
        {
            gameObject.SetActive(false);
        }


        /// <summary>
        /// Accept behaves exactly like the right arrow: it raises the highlighted row by one step,
        /// up to the top step.
        /// </summary>
        void OnAcceptButton()
        {
            OnRightArrowPressed();
        }


        /// <summary>
        /// The move sound plays on every press, even at the last row where the selection stays put.
        /// </summary>
        private void OnArrowDownPressed()
        {
            MasterAudio.PlaySound(SFX_Menus.DD_Menu_Move_SFX.ToString());
            // Clamped at the bottom: with three rows, currentPos stops at 2.
            if (currentPos == OptionMenuObjects.Length - 1)
            {
                return;
            }
            OptionMenuObjects[currentPos].IsSelected = false;
            currentPos += 1;
            OptionMenuObjects[currentPos].IsSelected = true;

        }

        private void OnArrowUpPressed()
        {

            MasterAudio.PlaySound(SFX_Menus.DD_Menu_Move_SFX.ToString());
            if (currentPos == 0)
                return;


            OptionMenuObjects[currentPos].IsSelected = false;
            currentPos -= 1;
            OptionMenuObjects[currentPos].IsSelected = true;
        }

        /// <summary>
        /// Lowers the highlighted row by one step, never below 0. At 0 the index stays the same,
        /// but the volume is still applied, the text refreshed and the click played. For example,
        /// music at index 3 becomes 2, SetMusicVolumen(2) runs and row 1 shows
        /// GetMusicForPosition(2).
        /// </summary>
        private void OnLeftArrowPressed()
        {
            var pos = string.Empty;
            if (optionPosition[currentPos] > 0)
                optionPosition[currentPos]-=1;
            switch (currentPos)
            {
                
                    
                case 0:
                    pos = GameSettings.Instance.GetAudioForPosition(optionPosition[currentPos]);
                    GameSettings.Instance.SetAudioVolumen(optionPosition[0]);
                    break;
                case 1:
                    pos = GameSettings.Instance.GetMusicForPosition(optionPosition[currentPos]);
                    GameSettings.Instance.SetMusicVolumen(optionPosition[1]);
                    break;
                case 2:
                    pos = GameSettings.Instance.GetSFXForPosition(optionPosition[currentPos]);
                    GameSettings.Instance.SetSFXVolumen(optionPosition[2]);
                    break;
            }

            // pos stays empty when currentPos is outside 0 to 2 or the lookup returned an empty
            // string, and then the row's text is left as it was.
            if (!pos.Equals(string.Empty))
                OptionMenuObjects[currentPos].SetText(pos);
            
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Click_SFX.ToString());

        }

        /// <summary>
        /// Raises the highlighted row by one step while its index is below GetMax...Position() - 1.
        /// For example, if GetMaxSFXPosition() returns 10, indices run 0 to 9. At 9 nothing
        /// changes, pos stays empty and only the click plays.
        /// </summary>
        private void OnRightArrowPressed()
        {
            var pos = string.Empty;
            switch (currentPos)
            {
                case 0:
                    if (optionPosition[currentPos] < GameSettings.Instance.GetMaxAudioPosition()-1)
                    {
                        optionPosition[currentPos]+=1;
                        pos = GameSettings.Instance.GetAudioForPosition(optionPosition[currentPos]);
                        GameSettings.Instance.SetAudioVolumen(optionPosition[0]);
                    }
                    break;
                case 1:
                    if (optionPosition[currentPos] < GameSettings.Instance.GetMaxMusicPosition()-1)
                    {
                        optionPosition[currentPos]+=1;
                        pos = GameSettings.Instance.GetMusicForPosition(optionPosition[currentPos]);
                        GameSettings.Instance.SetMusicVolumen(optionPosition[1]);
                    }
                    break;
                case 2:
                    if (optionPosition[currentPos] < GameSettings.Instance.GetMaxSFXPosition()-1)
                    {
                        optionPosition[currentPos]+=1;
                        pos = GameSettings.Instance.GetSFXForPosition(optionPosition[currentPos]);
                        GameSettings.Instance.SetSFXVolumen(optionPosition[2]);
                    }
                    break;
            }

            // The text changes only when a step was actually taken above; at the top step the
            // label is left untouched.
            if (!pos.Equals(string.Empty))
                OptionMenuObjects[currentPos].SetText(pos);
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Click_SFX.ToString());
        }
        #endregion

    }
}
