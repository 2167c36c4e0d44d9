/*
 * Runs the top options menu: a column of buttons that opens the video, audio, game or
 * control-mappings panel. The menu slides between originalPosition (hidden), step1Position (shown
 * with input bound) and step2Position (pushed aside while a sub-panel is open). Accepting a button
 * slides to step2, greys out the other buttons and opens that panel with BackFromOptions as its
 * return callback. BackFromOptions slides back to step1, re-enables the buttons and rebinds input.
 * Back slides to originalPosition, hides the object and raises the MM_SHOW_MAIN event.
 */
#region using directives

using ObdaRex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using DimensionDrive.Input;
using DimensionDrive.Audio.Enums;
using Rewired;

#endregion

namespace DimensionDrive.Secenes.MainMenu
{
    public class MMOptionsControl : TAGameObject
    {
        #region Member Variables
        [SerializeField]
        private float TransitionTime;

        [SerializeField]
        private Color MainObjectColor = Color.black;
        [SerializeField]
        private Color MainObjectSelectedColor = Color.black;
        [SerializeField]
        private Color MainObjectDisabledColor = Color.black;
        
        [SerializeField]
        private MainButtonSelect[] OptionsMenuObjects;
        [SerializeField]
        private MMOptionsVideoControl VideoOptionsControl;
        [SerializeField]
        private MMOptionsAudioControl AudioOptionsControl;
        [SerializeField]
        private MMOptionsGameControl GameOptionsControl;
        [SerializeField]
        private MMOptionsControlMappings _pcControlMappings;
        private RectTransform rectTransform;
		private Vector3 originalPosition;
        private Vector3 step1Position;
        private Vector3 step2Position;
        private MMBGControl BGControl;
        #endregion

		#region Unity Methods
        /// <summary>
        /// Registers with MainMenuManager in Awake, ahead of Start methods, so other scripts can
        /// reach this menu through OptionsControl.
        /// </summary>
        void Awake()
        {
            MainMenuManager.Instance.OptionsControl = this;
        }
		/// <summary>
		/// Caches originalPosition before hiding the object. The two step positions keep its y and
		/// z and replace only x, with 100 and -580.
		/// </summary>
		void Start()
		{
            BGControl = MainMenuManager.Instance.BGControl;
			rectTransform = GetComponent<RectTransform>();
			originalPosition = rectTransform.localPosition;

			gameObject.SetActive(false);

            step1Position = new Vector3(100, originalPosition.y, originalPosition.z);
            step2Position = new Vector3(-580, originalPosition.y, originalPosition.z);

		}
        #endregion    

		#region Other Methods
		/// <summary>
		/// The button reset in OnInitializeMain runs at once, while input is bound only when the
		/// slide to step1Position completes.
		/// </summary>
		public void OnEnableMenu()
		{
			gameObject.SetActive(true);

            LeanTween.move(rectTransform, step1Position, TransitionTime).
				setEase(LeanTweenType.easeOutBack).setOnComplete(OnRegisterControl);
            OnInitializeMain();
		}

        /// <summary>
        /// Restores each button's colours, its highlight scale (1.4 when highlighted, 1 otherwise)
        /// and its 0.1 s transition, and clears the selected and disabled flags. It then selects
        /// the first button, so every opening starts on the top entry.
        /// </summary>
        private void OnInitializeMain()
        {

            for (var i = 0; i < OptionsMenuObjects.Length; i++)
            {
                OptionsMenuObjects[i].MainObjectColor = MainObjectColor;
                OptionsMenuObjects[i].MainObjectSelectedColor = MainObjectSelectedColor;
                OptionsMenuObjects[i].MainObjectDisabledColor = MainObjectDisabledColor;
                OptionsMenuObjects[i].HighLightSize = new Vector3(1.4f, 1.4f, 1.4f);
                OptionsMenuObjects[i].UnHighLightSize = new Vector3(1f, 1f, 1f);
                OptionsMenuObjects[i].transitionTime = .1f;
                OptionsMenuObjects[i].IsSelected = false;
                OptionsMenuObjects[i].IsDisabled = false;
            }
            OptionsMenuObjects[0].IsSelected = true;

        }

        /// <summary>
        /// CleanUpInput drops earlier bindings before both players are bound. ENTER is registered
        /// with INPUT_TYPES.ON_KEY_UP while the others use the default type. No left or right
        /// bindings are made here.
        /// </summary>
        private void OnRegisterControl()
		{
            DDInputManager.Instance.CleanUpInput();
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ESCAPE, OnBackButton, IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, OnAcceptButton, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_UP);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_P, OnArrowDownPressed, IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_P, OnArrowUpPressed, IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_A_P, OnArrowDownPressed, IOController.Instance.Player1ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_A_P, OnArrowUpPressed, IOController.Instance.Player1ControlID);

            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ESCAPE, OnBackButton, IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, OnAcceptButton, IOController.Instance.Player2ControlID,INPUT_TYPES.ON_KEY_UP);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_P, OnArrowDownPressed, IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_P, OnArrowUpPressed, IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_A_P, OnArrowDownPressed, IOController.Instance.Player2ControlID);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_A_P, OnArrowUpPressed, IOController.Instance.Player2ControlID);

        }

		/// <summary>
		/// Input is cleared before the slide to step2Position, so this menu ignores presses until
		/// BackFromOptions rebinds them. The selected index is then passed to OnSelectOptionMode.
		/// </summary>
		void OnAcceptButton()
		{
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Back_SFX.ToString());
            DDInputManager.Instance.CleanUpInput();
            LeanTween.move(rectTransform, step2Position, TransitionTime).
                setEase(LeanTweenType.easeInBack).setOnComplete(OnStep2TransitionEnded);

            for (var i = 0; i < OptionsMenuObjects.Length; i++)
            {
                if (OptionsMenuObjects[i].IsSelected)
                    OnSelectOptionMode(i);
            }
		}

        /// <summary>
        /// The index means different panels depending on how many buttons are configured. With
        /// four, 0 is video, 1 audio, 2 game and 3 control mappings; with two, 0 is audio and 1 is
        /// game. For example, with two buttons and the second one selected, option 1 opens
        /// GameOptionsControl. Any other length reacts only to option 3.
        /// </summary>
        private void OnSelectOptionMode(int option)
        {

            if (option == 0 && OptionsMenuObjects.Length == 4)
            {
                VideoOptionsControl.OnEnableMenu();
                VideoOptionsControl.OnBackParentAction = BackFromOptions;
            }
            else if ((option == 1 && OptionsMenuObjects.Length == 4) ||
                (option == 0 && OptionsMenuObjects.Length == 2))
            {

                AudioOptionsControl.OnEnableMenu();
                // AudioOptionsControl invokes this only from OnBackButton, which is bound after
                // its slide-in, so setting it after OnEnableMenu is early enough.
                AudioOptionsControl.OnBackParentAction = BackFromOptions;
            }
            else if ((option == 2 && OptionsMenuObjects.Length == 4) ||
                (option == 1 && OptionsMenuObjects.Length == 2))
            {

                GameOptionsControl.OnEnableMenu();
                GameOptionsControl.OnBackParentAction = BackFromOptions;
            }
            else if (option == 3)
            {
                _pcControlMappings.OnInitialize(BackFromOptions);
            }
        }

        /// <summary>
        /// Given to every sub-panel as its return path. The slide back to step1 ends in
        /// OnBackToStep1TransitionEnded, which re-enables the buttons and rebinds input.
        /// </summary>
        void BackFromOptions()
        {
            LeanTween.move(rectTransform, step1Position, TransitionTime).
                setEase(LeanTweenType.easeOutBack).setOnComplete(OnBackToStep1TransitionEnded);
        }

        private void OnBackToStep1TransitionEnded()
        {
            for (int i = OptionsMenuObjects.Length - 1; i >= 0; i--)
            {
                if (!OptionsMenuObjects[i].IsSelected)
                {
                    OptionsMenuObjects[i].IsDisabled = false;
                }
            }
            OnRegisterControl();
        }

        /// <summary>
        /// Greys out every button except the selected one while its sub-panel is open;
        /// OnBackToStep1TransitionEnded reverses this.
        /// </summary>
        private void OnStep2TransitionEnded()
        {
            for (int i = OptionsMenuObjects.Length - 1; i >= 0; i--)
            {
                if (!OptionsMenuObjects[i].IsSelected)
                {
                    OptionsMenuObjects[i].IsDisabled = true;
                }
            }
        }
		/// <summary>
		/// Input is cleared before the slide to originalPosition, so no button can be chosen while
		/// the menu leaves. The object is hidden and MM_SHOW_MAIN is raised only when the slide
		/// ends.
		/// </summary>
		void OnBackButton()
		{
            MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Click_SFX.ToString());

            DDInputManager.Instance.CleanUpInput();
			LeanTween.move(rectTransform, originalPosition, TransitionTime).
				setEase(LeanTweenType.easeInBack).setOnComplete(OnBackTransitionEnded);


		}

		private void OnBackTransitionEnded()
		{
			    gameObject.SetActive(false);

                EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.MM_SHOW_MAIN, string.Empty));
		}

		private void OnArrowDownPressed()
		{
			MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Click_SFX.ToString());
			// Scans from the last button toward the first, so the button just selected at i+1 has
			// already been passed and is not moved again. For example, with four buttons and
			// button 1 selected, i=3 and i=2 are skipped, i=1 moves the selection to 2, and i=0 is
			// not selected. Scanning upward would carry the selection on to 3. At the last button
			// nothing changes.
			for (var i = OptionsMenuObjects.Length-1; i >=0; i--)
			{
                if (OptionsMenuObjects[i].IsSelected)
                {
                    if (i != OptionsMenuObjects.Length - 1)
                    {
                        OptionsMenuObjects[i].IsSelected = false;
                        OptionsMenuObjects[i + 1].IsSelected = true;
                    }
                }
			}

		}

		private void OnArrowUpPressed()
		{
            MasterAudio.PlaySound(SFX_Menus.DD_Menu_Move_SFX.ToString());

			// Scans upward for the mirror reason: the newly selected button at i-1 was already
			// visited, so one press moves exactly one step. At the first button nothing changes.
			for (var i = 0; i < OptionsMenuObjects.Length; i++)
			{
                if (OptionsMenuObjects[i].IsSelected)
                {
                    if (i != 0)
                    {
                        OptionsMenuObjects[i].IsSelected = false;
                        OptionsMenuObjects[i - 1].IsSelected = true;
                    }
                }
			} 
		}
		#endregion

	}
}
