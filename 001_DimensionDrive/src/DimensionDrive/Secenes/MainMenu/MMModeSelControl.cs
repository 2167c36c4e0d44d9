/*
 * Drives the mode-select panel: it slides in, binds the same menu keys for both players, and moves
 * a highlight through its buttons. On accept it writes the chosen mode into GameSettings. The
 * weekly option at index 2 sets the level and raises CLOSE_BLINDS without moving the panel. Other
 * options slide the panel out, move the background to its hyperspace position and raise
 * MM_HIDE_MAIN, then raise MM_SHOW_DIFFS and start the warp once the slide ends. Back slides the
 * panel to its Inspector position, then hides it and raises MM_SHOW_MAIN.
 */
using UnityEngine;
using ObdaRex;
using DimensionDrive.Input;
using DimensionDrive.Core.Configuration;
using DarkTonic.MasterAudio;
using DimensionDrive.Audio.Enums;
using EventType = ObdaRex.EventType;

namespace DimensionDrive.Secenes.MainMenu
{
    public class MMModeSelControl : TAGameObject
    {
        [SerializeField]
        private Color MainObjectColor;
        [SerializeField]
        private Color MainObjectSelectedColor;
        [SerializeField]
        private float TransitionTime;

        /// <summary>
        /// Taken from MainMenuManager in Start, so OnReEnableMenu and OnAcceptButton rely on Start
        /// having run first.
        /// </summary>
        private MMBGControl BGControl;

        [SerializeField]
        private MainButtonSelect[] MainMenuObjects;

        private RectTransform rectTransform;
        private Vector3 originalPosition;

        private string eventType;

        private void Awake()
        {
            // Runs before Start hides the object, so the manager can reach this panel while it is
            // inactive.
            MainMenuManager.Instance.ModeSelectControl = this;
        }

        private void Start()
        {
            BGControl = MainMenuManager.Instance.BGControl;
            rectTransform = GetComponent<RectTransform>();
            originalPosition = rectTransform.localPosition;
            gameObject.SetActive(false);
        }

        public void OnEnableMenu()
        {
            gameObject.SetActive(true);
            // Slides to x = 100 and binds keys when the tween ends. Unlike OnReEnableMenu it
            // leaves the background where it is; both reset the highlight to the first button.
            LeanTween.move(rectTransform, new Vector3(100.0f, originalPosition.y, originalPosition.z), TransitionTime).setEase(LeanTweenType.easeOutBack).setOnComplete(OnRegisterControl);
            eventType = string.Empty;
            OnInitializeMain();
        }

        public void OnReEnableMenu()
        {
            gameObject.SetActive(true);
            LeanTween.move(rectTransform, new Vector3(100.0f, originalPosition.y, originalPosition.z), TransitionTime).setEase(LeanTweenType.easeOutBack).setOnComplete(OnRegisterControl);
            eventType = string.Empty;
            OnInitializeMain();
            // The only difference from OnEnableMenu: the background is moved back to its
            // select-mode position over the same duration.
            BGControl.OnMoveToSelectModePos(TransitionTime);

        }

        private void OnRegisterControl()
        {
            DDInputManager.Instance.CleanUpInput();

			// Both players get the same bindings; each _P and _A_P pair of down and up shares one
			// handler.
			DDInputManager.Instance.AddControl(INPUT_ACTIONS.ESCAPE, OnBackButton, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
			
			DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, OnAcceptButton, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);

            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_P, OnArrowDownPressed, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_P, OnArrowUpPressed, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_A_P, OnArrowDownPressed, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_A_P, OnArrowUpPressed, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);

			DDInputManager.Instance.AddControl(INPUT_ACTIONS.ESCAPE, OnBackButton, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
			
			DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, OnAcceptButton, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);

			DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_P, OnArrowDownPressed, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_P, OnArrowUpPressed, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            
			DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_A_P, OnArrowDownPressed, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
			DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_A_P, OnArrowUpPressed, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
        }

        private void OnAcceptButton()
        {
            // Stays 0 when no button is highlighted. That case then takes the non-weekly path
            // below with GameMode left unchanged.
            int selected = 0;
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Click_SFX.ToString());
            DDInputManager.Instance.CleanUpInput();

            for (int i = 0; i < MainMenuObjects.Length; i++)
            {
                if (MainMenuObjects[i].IsSelected)
                {
                    OnSelectModeType(i);
                    selected = i;
                }
            }

            // Weekly sets CurrentLevel to 20 and raises CLOSE_BLINDS, returning before any tween
            // or background move. Input stays cleared.
            if (selected == 2)
            {
                GameCore.Instance.CurrentLevel = 20;
                EventManager.Instance.RaiseEvent(new EventType(Globals.CLOSE_BLINDS, string.Empty));
                return;
            }

            // Two move tweens on the same RectTransform start together, and only the second has a
            // completion callback. Its target uses y = 0 and z = 0 rather than the original y and
            // z.
            LeanTween.move(rectTransform, originalPosition, TransitionTime).setEase(LeanTweenType.easeInBack);
            LeanTween.move(rectTransform, new Vector3(-1800.0f, 0.0f, 0.0f), TransitionTime).setEase(LeanTweenType.easeInBack).setOnComplete(OnOutTransitionEnded);
            // The background move and MM_HIDE_MAIN start immediately, while MM_SHOW_DIFFS and the
            // warp wait for the panel tween to finish.
            BGControl.OnMoveToHyperSpacePos(TransitionTime);
            EventManager.Instance.RaiseEvent(new EventType(Globals.MM_HIDE_MAIN, string.Empty));
        }

        private void OnOutTransitionEnded()
        {
            EventManager.Instance.RaiseEvent(new EventType(Globals.MM_SHOW_DIFFS, string.Empty));
            BGControl.OnEnableWarp();
        }

        /// <summary>
        /// Maps the index to GameSettings.GameMode; only weekly also forces the difficulty to
        /// NORMAL. Any other index changes nothing.
        /// </summary>
        private void OnSelectModeType(int option)
        {
            if (option == 0)
            {
                GameSettings.Instance.GameMode = GameSettings.GAME_MODES.ONE_PLAYER;
            }
            else if (option == 1)
            {
                GameSettings.Instance.GameMode = GameSettings.GAME_MODES.TWO_PLAYER_COOP;
            }
            else if (option == 2)
            {
                GameSettings.Instance.GameMode = GameSettings.GAME_MODES.WEEKLY;
                GameSettings.Instance.difficultyMode = GameSettings.DIFFICULTY_MODES.NORMAL;
            }
        }

        private void OnBackButton()
        {
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Back_SFX.ToString());
            DDInputManager.Instance.CleanUpInput();
            // The panel is hidden and MM_SHOW_MAIN is raised only when this tween completes; input
            // stays cleared in the meantime.
            LeanTween.move(rectTransform, originalPosition, TransitionTime).setEase(LeanTweenType.easeInBack).setOnComplete(OnBackTransitionEnded);
        }

        private void OnBackTransitionEnded()
        {
            gameObject.SetActive(false);
            EventManager.Instance.RaiseEvent(new EventType(Globals.MM_SHOW_MAIN, string.Empty));
        }

        private void OnArrowDownPressed()
        {
            MasterAudio.PlaySound(SFX_Menus.DD_Menu_Move_SFX.ToString());

            // Same backward walk as the main panel, so a highlight moved to i + 1 is not moved
            // again. Here the sound plays before the move, even at the last button.
            for (int i = MainMenuObjects.Length - 1; i >= 0; i--)
            {
                if (MainMenuObjects[i].IsSelected && i != MainMenuObjects.Length - 1)
                {
                    MainMenuObjects[i].IsSelected = false;
                    MainMenuObjects[i + 1].IsSelected = true;
                }
            }
        }

        private void OnArrowUpPressed()
        {
            MasterAudio.PlaySound(SFX_Menus.DD_Menu_Move_SFX.ToString());

            // Forward walk, so the highlight moved to i - 1 has already been visited; at index 0
            // nothing moves.
            for (int i = 0; i < MainMenuObjects.Length; i++)
            {
                if (MainMenuObjects[i].IsSelected && i != 0)
                {
                    MainMenuObjects[i].IsSelected = false;
                    MainMenuObjects[i - 1].IsSelected = true;
                }
            }
        }

        private void OnInitializeMain()
        {
            for (int i = 0; i < MainMenuObjects.Length; i++)
            {
                // No disabled color is assigned here, and every button ends up enabled.
                MainMenuObjects[i].MainObjectColor = MainObjectColor;
                MainMenuObjects[i].MainObjectSelectedColor = MainObjectSelectedColor;
                MainMenuObjects[i].HighLightSize = new Vector3(1.4f, 1.4f, 1.4f);
                MainMenuObjects[i].UnHighLightSize = new Vector3(1.0f, 1.0f, 1.0f);
                MainMenuObjects[i].transitionTime = 0.1f;
                MainMenuObjects[i].IsSelected = false;
                MainMenuObjects[i].IsDisabled = false;
                // Runs on every iteration, but only the i = 0 pass clears index 0 before this line
                // sets it again. Afterwards exactly index 0 is highlighted. With an empty array
                // the loop does not run and nothing is highlighted.
                MainMenuObjects[0].IsSelected = true;
            }
        }
    }
}
