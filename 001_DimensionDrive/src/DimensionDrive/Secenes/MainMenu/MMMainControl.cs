/*
 * Drives the top-level main menu panel. It slides the panel in and out with LeanTween, binds the
 * menu keys for both players once the slide-in finishes, and moves a highlight through a fixed
 * list of buttons. On accept it turns the highlighted index into an event name and raises that
 * name through EventManager. The panel registers itself with MainMenuManager in Awake, then hides
 * itself and styles its buttons in Start, and is later shown through OnEnableMenu. eventType
 * carries the chosen name from the selection step to OnRaiseEvt, which may only run after a tween
 * completes.
 */
using UnityEngine;
using ObdaRex;
using DimensionDrive.Input;
using DimensionDrive.Audio.Enums;
using DarkTonic.MasterAudio;
using EventType = ObdaRex.EventType;

namespace DimensionDrive.Secenes.MainMenu
{
    public class MMMainControl : TAGameObject
    {

        /// <summary>
        /// Buttons in menu order. The index of the highlighted button decides the event raised,
        /// from MM_PLAY at 0 to MM_EXIT at 4. OnInitializeMain needs at least one entry.
        /// </summary>
        [SerializeField]
        private MainButtonSelect[] MainMenuObjects;
        [SerializeField]
        private Color MainObjectColor = Color.black;
        [SerializeField]
        private Color MainObjectSelectedColor = Color.black;
        [SerializeField]
        private Color MainObjectDisabledColor = Color.black;
        [SerializeField]
        private float TransitionTime = 1.0f; // in seconds
        [SerializeField]
        private MMBGControl BGControl;

        private RectTransform rectTransform;
        private Vector3 originalPosition;

        /// <summary>
        /// Event name set by RaiseSelectedOptionEvent and raised by OnRaiseEvt; it stays empty
        /// until a highlighted button is found.
        /// </summary>
        private string eventType;

        private void Awake()
        {
            // Runs before Start hides the object, so the manager holds this reference even while
            // the panel is inactive.
            MainMenuManager.Instance.MainMenuControl = this;
        }

        private void Start()
        {
            gameObject.SetActive(false);
            rectTransform = GetComponent<RectTransform>();
            // The Inspector position is the base: later tweens keep its y and z, and OnBackButton
            // snaps back to it.
            originalPosition = rectTransform.localPosition;
            eventType = string.Empty;

            BGControl = MainMenuManager.Instance.BGControl;

            OnInitializeMain();
        }

        public void OnEnableMenu()
        {
            gameObject.SetActive(true);
            // Slides to x = 100, keeping the original y and z. This menu's keys are bound only
            // when the tween completes.
            LeanTween.move(rectTransform, new Vector3(100.0f,originalPosition.y,originalPosition.z), TransitionTime).setEase(LeanTweenType.easeOutBack).setOnComplete(OnRegisterControl);
            BGControl.OnMoveToCenterPos(TransitionTime);
            eventType = string.Empty;
            // Enables every button again while keeping whichever one was highlighted, so returning
            // to the menu keeps the last choice.
            OnBackInitializeMain();
        }

        public void OnDisableMenu()
        {
            // Moves off to x = -1800 in half of TransitionTime. No input is bound or cleared here,
            // and the object stays active.
            LeanTween.move(rectTransform, new Vector3(-1800.0f, originalPosition.y, originalPosition.z), TransitionTime/2).setEase(LeanTweenType.easeInBack);
        }

        public void OnReEnableMenu()
        {
            // Repeats the selection path without the click sound or the input cleanup; eventType
            // is recomputed from the button that is currently highlighted.
            OnSetMenuAsSelected();
        }
        private void OnRegisterControl()
        {
            DDInputManager.Instance.CleanUpInput();

			// Both players get the same bindings. The _P and _A_P variants of down and up call the
			// same two handlers.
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
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Click_SFX.ToString());
            // Input is cleared before the transition starts, so no handler of this menu runs again
            // until OnRegisterControl binds them.
            DDInputManager.Instance.CleanUpInput();
            OnSetMenuAsSelected();
        }

        private void OnSetMenuAsSelected()
        {
            // If several buttons are highlighted, the last one wins. If none is, eventType keeps
            // its previous value, which is empty after OnEnableMenu.
            for (int i = 0; i < MainMenuObjects.Length; i++)
            {
                if (MainMenuObjects[i].IsSelected)
                {
                    RaiseSelectedOptionEvent(i);
                }
            }

            // Exit raises its event at once, without sliding the panel or moving the background.
            if (eventType.Equals(Globals.MM_EXIT))
            {
                OnRaiseEvt();
            }
            else
            {
                // Any other choice slides the panel to x = -1100 and moves the background over the
                // same time. The completion callback then disables the other buttons and raises
                // the event.
                LeanTween.move(rectTransform, new Vector3(-1100.0f, originalPosition.y, originalPosition.z), TransitionTime).setEase(LeanTweenType.easeInBack).setOnComplete(OnSelectedTransitionEnded);
                BGControl.OnMoveToSelectModePos(TransitionTime);
            }

        }

        private void OnSelectedTransitionEnded()
        {
            // Every button except the highlighted one is disabled before the event is raised;
            // OnBackInitializeMain clears this the next time the menu is shown.
            for (int i = MainMenuObjects.Length - 1; i >= 0; i--)
            {
                if (!MainMenuObjects[i].IsSelected)
                {
                    MainMenuObjects[i].IsDisabled = true;
                }

            }

            OnRaiseEvt();
        }

        private void OnRaiseEvt()
        {
            EventManager.Instance.RaiseEvent(new EventType(eventType, string.Empty));
        }

        /// <summary>
        /// Only assigns eventType from the index; OnRaiseEvt raises the event later. Indices above
        /// 4 leave eventType unchanged.
        /// </summary>
        private void RaiseSelectedOptionEvent(int option)
        {
            if (option == 0)
            {
                eventType = Globals.MM_PLAY;
            }
            else if (option == 1)
            {
                eventType = Globals.MM_OPTIONS;
            }
            else if (option == 2)
            {
                eventType = Globals.MM_VERA;
            }
            else if (option == 3)
            {
                eventType = Globals.MM_LEADERBOARDS;
            }
            else if (option == 4)
            {
                eventType = Globals.MM_EXIT;
            }
        }

        private void OnBackButton()
        {
            // Goes back at once with no tween: the panel is hidden and snapped to its Inspector
            // position, SHOW_LOGO is raised, and then the back sound plays.
            DDInputManager.Instance.CleanUpInput();
            gameObject.SetActive(false);
            rectTransform.localPosition = originalPosition;
            EventManager.Instance.RaiseEvent(new EventType(Globals.SHOW_LOGO, string.Empty));
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Back_SFX.ToString());
        }

        private void OnArrowDownPressed()
        {
            // Walks from the end, so a highlight moved to i + 1 has already been visited and is
            // not moved again in the same press. Example with five buttons and index 2
            // highlighted: i = 4 and 3 are skipped, i = 2 moves the highlight to 3, and i = 1 and
            // 0 change nothing. At the last button nothing moves, but the sound still plays.
            for (int i = MainMenuObjects.Length - 1; i >= 0; i--)
            {
                if (MainMenuObjects[i].IsSelected && i != MainMenuObjects.Length - 1)
                {
                    MainMenuObjects[i].IsSelected = false;
                    MainMenuObjects[i + 1].IsSelected = true;
                }
            }
            MasterAudio.PlaySound(SFX_Menus.DD_Menu_Move_SFX.ToString());
        }

        private void OnArrowUpPressed()
        {
            // Walks from the start for the same reason: the new highlight at i - 1 has already
            // been visited. At index 0 nothing moves.
            for (int i = 0; i < MainMenuObjects.Length; i++)
            {
                if (MainMenuObjects[i].IsSelected && i != 0)
                {
                    MainMenuObjects[i].IsSelected = false;
                    MainMenuObjects[i - 1].IsSelected = true;
                }
            }
            MasterAudio.PlaySound(SFX_Menus.DD_Menu_Move_SFX.ToString());
        }

        private void OnBackInitializeMain()
        {
            for (int i = 0; i < MainMenuObjects.Length; i++)
            {
                // IsDisabled is cleared before the saved selection is written back, so each button
                // keeps its highlight state after it is enabled.
                var wasSelected = MainMenuObjects[i].IsSelected;

                MainMenuObjects[i].IsDisabled = false;
                MainMenuObjects[i].IsSelected = wasSelected;
            }
        }

        private void OnInitializeMain()
        {
            for (int i = 0; i < MainMenuObjects.Length; i++)
            {
                MainMenuObjects[i].MainObjectColor = MainObjectColor;
                MainMenuObjects[i].MainObjectSelectedColor = MainObjectSelectedColor;
                MainMenuObjects[i].MainObjectDisabledColor = MainObjectDisabledColor;
                // Highlight scale, normal scale and transition time are the same for every button.
                MainMenuObjects[i].HighLightSize = new Vector3(1.4f, 1.4f, 1.4f);
                MainMenuObjects[i].UnHighLightSize = new Vector3(1.0f, 1.0f, 1.0f);
                MainMenuObjects[i].transitionTime = 0.1f;
                MainMenuObjects[i].IsSelected = false;
                MainMenuObjects[i].IsDisabled = false;
            }
            // Set after all buttons are cleared, so exactly index 0 starts highlighted; an empty
            // array fails on this index.
            MainMenuObjects[0].IsSelected = true;
        }
    }
}
