/*
 * Controls a slot selection panel in the main menu. It slides in and lets either player move
 * between slots, delete a slot's player settings or pick one. It then slides out and raises an
 * event naming the next screen. Input is rebound each time control returns to the panel and
 * cleared before accepting or going back. The event to raise is stored in eventType before the
 * exit timer starts and read when the exit tween completes. The X input hint is kept in step with
 * whether the highlighted slot is enabled.
 */
namespace DimensionDrive.Secenes.MainMenu
{
	using DarkTonic.MasterAudio;
	using DimensionDrive.Core.Configuration;
	using DimensionDrive.Audio.Enums;
	using DimensionDrive.Input;
	using System;
	using UnityEngine;
	using ObdaRex;
	using EventType = ObdaRex.EventType;

	public class MMDiffSelectControl : TAGameObject
	{

		[SerializeField]
		private float 				TransitionTime;
		/// <summary>
		/// Indexed by currentSlot, which stays within 0 to Length - 1 because the arrow handlers
		/// only move inside those bounds.
		/// </summary>
		[SerializeField]
		private MMDiffSlotControl[]	SlotsControlObjects;
		[SerializeField]
		private string[]			DiffDescriptionText;

		[SerializeField]
		private Color 				MainObjectColor;
		[SerializeField]
		private Color				MainObjectSelectedColor;
		[SerializeField]
		private Material			OutlineMaterial;

		[SerializeField]
		private MMInputHelpControl	InputControl;
		[SerializeField]
		private MMYesNoController	YesNoController;

		private RectTransform 		rectTransform;
		private Vector3		 		originalPosition;
		/// <summary>
		/// Event raised after the slide-out: MM_SHOW_WORLDS after a slot is chosen, MM_SHOW_MODES
		/// after going back. It also decides which side the panel leaves toward.
		/// </summary>
		private string				eventType;
		private int					currentSlot;

		private void 	Awake () {
			MainMenuManager.Instance.DiffSelectControl = this;
		}

		/// <summary>
		/// The position is cached before the panel is hidden so later tweens slide relative to its
		/// scene placement; currentSlot is set only here, so it keeps its value between openings.
		/// </summary>
		private void	Start() {
			this.eventType = string.Empty;
			this.rectTransform = this.GetComponent<RectTransform> ();
			this.originalPosition = this.rectTransform.localPosition;
			this.gameObject.SetActive (false);
			this.currentSlot = 0;

			// The manager's help control replaces whatever reference was set in the inspector.
			this.InputControl = MainMenuManager.Instance.InputHelpControl;
		}
	
		/// <summary>
		/// Controls are bound only when the slide to x = 0 finishes, in OnInTransitionEnded.
		/// </summary>
		public void			OnEnableMenu () {
			this.gameObject.SetActive (true);
			LeanTween.move (this.rectTransform, new Vector3 (0.0f, this.originalPosition.y, this.originalPosition.z), this.TransitionTime).setEase(LeanTweenType.easeOutBack).setOnComplete(this.OnInTransitionEnded);
			this.OnInitializeMain ();
		}

		private void	OnInTransitionEnded () {
			this.OnRegisterControl ();
            if (this.SlotsControlObjects [this.currentSlot].IsSlotEnabled ()) {
				this.InputControl.OnEnableX ();
			} else {
				this.InputControl.OnDisableX ();
			}
		}

		/// <summary>
		/// Both players get identical bindings, and the _P and _A_P arrow actions trigger the same
		/// move. This runs again whenever control comes back to the panel, because earlier steps
		/// clear all bindings.
		/// </summary>
		private void	OnRegisterControl () {
			// CLEAR INPUT
			DDInputManager.Instance.CleanUpInput ();

            // Register player 1
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ESCAPE, this.OnBackButton, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, this.OnAcceptButton, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_P, this.OnArrowRightPressed, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_P, this.OnArrowLeftPressed, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_A_P, this.OnArrowRightPressed, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_A_P, this.OnArrowLeftPressed, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DELETE, this.OnDeleteButton, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);

            // Register player 2
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ESCAPE, this.OnBackButton, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, this.OnAcceptButton, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_P, this.OnArrowRightPressed, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_P, this.OnArrowLeftPressed, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.RIGHT_A_P, this.OnArrowRightPressed, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.LEFT_A_P, this.OnArrowLeftPressed, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.DELETE, this.OnDeleteButton, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
        }

		#region INPUT CONTROLLER
		/// <summary>
		/// Deletion is offered only for an enabled slot; the dialog receives OnDelete and
		/// OnBackFromYesNo as its two outcomes.
		/// </summary>
		private void OnDeleteButton () {
            if (this.SlotsControlObjects [this.currentSlot].IsSlotEnabled()) {
				this.YesNoController.OnInitialize (this.OnDelete, this.OnBackFromYesNo);
				this.InputControl.OnDisableX ();
			}
		}

		/// <summary>
		/// Removes the stored settings for the highlighted slot and re-initializes that slot so its
		/// display matches, then returns control the same way as cancelling.
		/// </summary>
		private void OnDelete () {
			PlayerSettings.Instance.DeletePlayerSettings (this.currentSlot);
			this.SlotsControlObjects[this.currentSlot].OnInitializeSlot();
			this.OnBackFromYesNo();
		}

		private void OnBackFromYesNo () {
			this.InputControl.OnEnableX ();
			this.OnRegisterControl ();
		}

		/// <summary>
		/// Bindings are cleared so presses cannot reach this panel while the slot runs its own
		/// selection; the slot later calls OnSelectionEnded or OnBackFromSelection.
		/// </summary>
		private void OnAcceptButton () {
			// CLEAR INPUT
			DDInputManager.Instance.CleanUpInput ();

			MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Click_SFX.ToString());
			this.SlotsControlObjects[this.currentSlot].OnSelectSlot (this.OnSelectionEnded, this.OnBackFromSelection);
		}

		private void OnBackFromSelection () {
			this.OnRegisterControl ();
		}

		/// <summary>
		/// In two-player co-op the next menu waits for the widget to call OnNextMenu; otherwise it
		/// follows at once.
		/// </summary>
		private void OnSelectionEnded () {
			this.InputControl.OnDisableX ();

            if (GameSettings.Instance.GameMode == GameSettings.GAME_MODES.TWO_PLAYER_COOP)
            {
                IOController.Instance.OnShowOnShow2PWidget(OnNextMenu, 2);
            }
            else
            {
                OnNextMenu();
            }
		}

		/// <summary>
		/// eventType is set before the 0.5 s timer so the exit slides toward the worlds side;
		/// difficulty is copied and settings are saved at once, while the slide is still pending.
		/// </summary>
		private void OnNextMenu () {
			this.eventType = Globals.MM_SHOW_WORLDS;
            StartCoroutine (new Timer (0.5f, false, this.OnCloseInfoPanelEnded).Start());
            // Marcar la dificultad para el fin de juego
            GameSettings.Instance.difficultyMode = PlayerSettings.Instance.GetSlotDifficulty();
            // Guardado de configuracion 
            PlayerSettings.Instance.SavePlayerSettings(-1);
		}
        #endregion

		#region ANIM REACTIONS
		private void	OnCloseInfoPanelEnded () {
			// Going forward, the panel exits at the mirrored x; going back, it returns to its
			// start x. With a start x of 800, the forward exit is at -800 and the back exit at
			// 800.
			float x = (this.eventType.Equals (Globals.MM_SHOW_WORLDS)) ? (this.originalPosition.x * -1.0f) : this.originalPosition.x;
			LeanTween.moveX (this.rectTransform, x, this.TransitionTime).setEase(LeanTweenType.easeInBack).setOnComplete(this.OnRaiseEvent);
		}

		/// <summary>
		/// The panel is hidden before the event is raised, so the next screen takes over with this
		/// one gone.
		/// </summary>
		private void	OnRaiseEvent () {
			this.gameObject.SetActive (false);
			EventManager.Instance.RaiseEvent (new EventType (this.eventType, string.Empty));
		}
		#endregion

		#region BUTTON EVENTS
		/// <summary>
		/// Unlike accept, the exit waits TransitionTime rather than 0.5 s.
		/// </summary>
		private void	OnBackButton () {
			// CLEAR INPUT
			DDInputManager.Instance.CleanUpInput ();

			MasterAudio.PlaySoundAndForget(SFX_Menus.DD_Menu_Back_SFX.ToString());
			this.eventType = Globals.MM_SHOW_MODES;
			StartCoroutine (new Timer (this.TransitionTime, false, this.OnCloseInfoPanelEnded).Start());
			this.InputControl.OnDisableX ();
		}
		#endregion

		#region ARROW FUNCTIONS
		/// <summary>
		/// At the last slot nothing moves, but the sound still plays and the X hint is refreshed.
		/// For example, with 3 slots and currentSlot 2, newSlot 3 fails 3 &lt; 3.
		/// </summary>
		private void	OnArrowRightPressed () {
			MasterAudio.PlaySound(SFX_Menus.DD_Menu_Move_SFX.ToString());
			int newSlot = this.currentSlot + 1;
			if (newSlot < this.SlotsControlObjects.Length) {
				this.SlotsControlObjects [newSlot-1].OnDisableSelectSlot ();
				this.SlotsControlObjects [newSlot].OnEnableSlot ();
				this.currentSlot = newSlot;
			}
            if (this.SlotsControlObjects [this.currentSlot].IsSlotEnabled()) {
				this.InputControl.OnEnableX ();
			} else {
				this.InputControl.OnDisableX ();
			}
		}

		/// <summary>
		/// At slot 0, newSlot is -1 and the highlight stays.
		/// </summary>
		private void	OnArrowLeftPressed () {
			MasterAudio.PlaySound(SFX_Menus.DD_Menu_Move_SFX.ToString());
			int newSlot = this.currentSlot - 1;
			if (newSlot >= 0) {
				this.SlotsControlObjects [newSlot+1].OnDisableSelectSlot ();
				this.SlotsControlObjects [newSlot].OnEnableSlot ();
				this.currentSlot = newSlot;
			}
            if (this.SlotsControlObjects [this.currentSlot].IsSlotEnabled()) {
				this.InputControl.OnEnableX ();
			} else {
				this.InputControl.OnDisableX ();
			}
		}
		#endregion

		/// <summary>
		/// Every slot is reset first and then only currentSlot is highlighted, so the panel reopens
		/// on the last slot used.
		/// </summary>
		private void	OnInitializeMain () {
			for (int i = 0; i < this.SlotsControlObjects.Length; i++) {
				this.SlotsControlObjects [i].OnInitializeSlot ();
			}
			this.SlotsControlObjects [this.currentSlot].OnEnableSlot ();
		}
    }
}
