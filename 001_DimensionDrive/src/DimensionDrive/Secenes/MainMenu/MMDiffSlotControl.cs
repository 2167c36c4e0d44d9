/*
 * Drives one save slot on the main menu's difficulty screen. OnInitializeSlot fills the slot card
 * from PlayerSettings, showing either an empty placeholder or the slot's difficulty, world level
 * and play time. OnSelectSlot loads a used slot at once. For an empty slot it opens a difficulty
 * picker that takes over both players' input: up and down move a selector through _selectorPos and
 * update the description, and accept creates the slot with the chosen difficulty and saves. The
 * inspector slot number starts at 1, while every PlayerSettings call uses it minus one, so slot 1
 * is index 0.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ObdaRex;
using DarkTonic.MasterAudio;
using DarkTonic.MasterAudio.Examples;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Input;
using DimensionDrive.UI;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Core.Language;

namespace DimensionDrive.Secenes.MainMenu{
	public class MMDiffSlotControl:TAGameObject {

		//slot settings
		[SerializeField]
		private int _slotNumber;
		[SerializeField]
		private Animator _animator;
		[SerializeField]
		private Animator _infoPanelAnimator;
		[SerializeField]
		private GameObject _slotsSelectedGO;
		[SerializeField]
		private GameObject _emptyGO;
		[SerializeField]
		private GameObject _slotInfoGO;

		//diff settings
		[SerializeField]
		private GameObject[] _selectorPos;
		[SerializeField]
		private GameObject _selector;
		[SerializeField]
		private GameObject[] _diffTextGO;
		[SerializeField]
		private Text _currentLevelText;
		[SerializeField]
		private Text _diffText;
		[SerializeField]
		private Text _timeText;
		[SerializeField]
		private Text _slotText;
		[SerializeField]
		private Text _diffDescriptionText;


		/// <summary>
		/// Callbacks passed to OnSelectSlot. They are stored only when the picker opens for an
		/// empty slot, and the accept and back handlers call them.
		/// </summary>
		private Action _onFinish;
		private Action _onBack;
		/// <summary>
		/// Index of the highlighted difficulty, from 0 to _selectorPos.Length - 1. It picks the
		/// description text and, on accept, the mode: 0 normal, 1 hard, 2 extreme, 3 WTF.
		/// </summary>
		private int _currentDiff;

		private void Start(){
			// Every difficulty label object starts hidden.
			for(int i = 0; i < _diffTextGO.Length; i++){
				_diffTextGO [i].SetActive (false);
			}
		}

		public void OnInitializeSlot(){
			// Resetting here puts the selector on the first difficulty when OnSelectSlot next
			// opens the picker. Without this call first, the picker reopens on the last
			// highlighted choice.
			_currentDiff = 0;


			_slotText.text = GetCurrentSlot ();

			_slotsSelectedGO.SetActive (false);


			// An empty slot shows only the placeholder and returns before any saved data is read.
			if (!PlayerSettings.Instance.isSlotEnabled (_slotNumber - 1)) {
				_emptyGO.SetActive (true);
				_slotInfoGO.SetActive (false);
				return;
			}

			_emptyGO.SetActive (false);
			_slotInfoGO.SetActive (true);

			_diffText.text = GetStringForDifficulty (PlayerSettings.Instance.GetSlotDifficulty (_slotNumber - 1));
			_currentLevelText.text = GetCurrentWorldLevel (PlayerSettings.Instance.GetMaxLevelEnabled (_slotNumber - 1));
			_timeText.text = GetPlayedTime();

		}

		private string GetPlayedTime() {
			// Stays the result if the lookup or the conversion throws, because the catch discards
			// the error.
			string str = "00:00:00";
			try{
				TimeSpan t = TimeSpan.FromSeconds (PlayerSettings.Instance.GetPlayedTime (_slotNumber - 1));
				// Prints the hours, minutes and seconds components, two digits each: 3725 seconds
				// gives 01:02:05.
				str = string.Format ("{0:D2}:{1:D2}:{2:D2}",t.Hours,t.Minutes,t.Seconds);
			}catch {
			}
			return str;

		}

		private string GetCurrentSlot(){
			string str = string.Empty;

			str = LocalizationManager.Instance.GetTextForKey ("TDD_MAIN_MENU_DIFF_SLOT");
			// Each % in the localized template becomes the slot number, so slot 2 shows 2.
			str = str.Replace ("%", _slotNumber.ToString());
			return str;
		}

		private string GetCurrentWorldLevel(int level){
			string str = string.Empty;

			str = LocalizationManager.Instance.GetTextForKey ("TDD_MAIN_MENU_DIFF_WORLD");
			// Joins a label, the world number, a space, a second label and the level within that
			// world. Both numbers come from LevelsConf for the slot's highest enabled level.
			str += GameSettings.Instance.LevelsConf.GetWorldForLevel(level);
			str += " ";
			str += LocalizationManager.Instance.GetTextForKey ("TDD_MAIN_MENU_DIFF_LEVEL");
			str += GameSettings.Instance.LevelsConf.GetWorldLevelForLevel(level);

			return str;

		}



		private string GetStringForDifficulty(GameSettings.DIFFICULTY_MODES diff){

			string str = string.Empty;
			// A mode outside these four cases returns the empty string.
			switch(diff){
				case GameSettings.DIFFICULTY_MODES.NORMAL:
					str = LocalizationManager.Instance.GetTextForKey ("TDD_MAIN_MENU_DIFF_NORMAL");
				break;

				case GameSettings.DIFFICULTY_MODES.HARD:
					str = LocalizationManager.Instance.GetTextForKey ("TDD_MAIN_MENU_DIFF_HARD");
				break;

				case GameSettings.DIFFICULTY_MODES.EXTREME:
					str = LocalizationManager.Instance.GetTextForKey ("TDD_MAIN_MENU_DIFF_EXTREME");
				break;

				case GameSettings.DIFFICULTY_MODES.WTF:
					str = LocalizationManager.Instance.GetTextForKey ("TDD_MAIN_MENU_DIFF_WTF");
				break;
			}

			return str;

		}
		/// <summary>
		/// Only toggles the highlight object; input and saved data are left alone.
		/// </summary>
		public void OnEnableSlot(){
			_slotsSelectedGO.SetActive (true);
		}

		public void OnDisableSelectSlot(){
			_slotsSelectedGO.SetActive (false);
		}

		public bool IsSlotEnabled(){
			return PlayerSettings.Instance.isSlotEnabled (_slotNumber - 1);
		}
		public void OnSelectSlot(Action onFinish,Action onBack){
			// Empty slot: store the callbacks, play the opening animations, take over input and
			// place the selector. The callbacks run later from OnAcceptButton or OnBackButton.
			if (!PlayerSettings.Instance.isSlotEnabled (_slotNumber - 1)) {
				_onFinish = onFinish;
				_onBack = onBack;
				_animator.Play ("SaveSlotStart");
				_infoPanelAnimator.Play ("InfoPanel_SHOW");
				OnRegisterControl ();
				OnUpdateSelectoPos();
				GameCore.Instance.IsFirstTime = true;
			} else {
				// Used slot: make it current and continue at once, with no picker and no save.
				GameCore.Instance.IsFirstTime = false;
				PlayerSettings.Instance.CurrentSlot = _slotNumber - 1;

				onFinish ();
			}
		}


		private void OnRegisterControl (){
			// Clearing first leaves only the picker's handlers active. Each player gets the same
			// up and down handlers bound to both action variants.
			DDInputManager.Instance.CleanUpInput ();

			DDInputManager.Instance.AddControl (INPUT_ACTIONS.ESCAPE, OnBackButton,IOController.Instance.Player1ControlID,INPUT_TYPES.ON_KEY_DOWN);
			DDInputManager.Instance.AddControl (INPUT_ACTIONS.ENTER, OnAcceptButton,IOController.Instance.Player1ControlID,INPUT_TYPES.ON_KEY_DOWN);
			DDInputManager.Instance.AddControl (INPUT_ACTIONS.DOWN_P, OnDownButtonPressed,IOController.Instance.Player1ControlID,INPUT_TYPES.ON_KEY_DOWN);
			DDInputManager.Instance.AddControl (INPUT_ACTIONS.UP_P, OnUpButtonPressed,IOController.Instance.Player1ControlID,INPUT_TYPES.ON_KEY_DOWN);
			DDInputManager.Instance.AddControl (INPUT_ACTIONS.DOWN_A_P, OnDownButtonPressed,IOController.Instance.Player1ControlID,INPUT_TYPES.ON_KEY_DOWN);
			DDInputManager.Instance.AddControl (INPUT_ACTIONS.UP_A_P, OnUpButtonPressed,IOController.Instance.Player1ControlID,INPUT_TYPES.ON_KEY_DOWN);

			DDInputManager.Instance.AddControl (INPUT_ACTIONS.ESCAPE, OnBackButton,IOController.Instance.Player2ControlID,INPUT_TYPES.ON_KEY_DOWN);
			DDInputManager.Instance.AddControl (INPUT_ACTIONS.ENTER, OnAcceptButton,IOController.Instance.Player2ControlID,INPUT_TYPES.ON_KEY_DOWN);
			DDInputManager.Instance.AddControl (INPUT_ACTIONS.DOWN_P, OnDownButtonPressed,IOController.Instance.Player2ControlID,INPUT_TYPES.ON_KEY_DOWN);
			DDInputManager.Instance.AddControl (INPUT_ACTIONS.UP_P, OnUpButtonPressed,IOController.Instance.Player2ControlID,INPUT_TYPES.ON_KEY_DOWN);
			DDInputManager.Instance.AddControl (INPUT_ACTIONS.DOWN_A_P, OnDownButtonPressed,IOController.Instance.Player2ControlID,INPUT_TYPES.ON_KEY_DOWN);
			DDInputManager.Instance.AddControl (INPUT_ACTIONS.UP_A_P, OnUpButtonPressed,IOController.Instance.Player2ControlID,INPUT_TYPES.ON_KEY_DOWN);
		}




		private void OnBackButton(){
			// Back leaves the slot empty: nothing is created or saved before _onBack runs.
			MasterAudio.PlaySoundAndForget (SFX_Menus.DD_Menu_Back_SFX.ToString ());
			_animator.Play ("SaveSlotBack");
			_infoPanelAnimator.Play ("InfoPanel_HIDE");
			_onBack ();
		}


		private void OnAcceptButton(){
			_animator.Play ("SaveSlotBack");
			_infoPanelAnimator.Play ("InfoPanel_HIDE");
			MasterAudio.PlaySoundAndForget (SFX_Menus.DD_Menu_Click_SFX.ToString ());
			// The slot is created, given its difficulty, made current and saved, and only then
			// does _onFinish hand control on.
			PlayerSettings.Instance.CreateNewSlot (_slotNumber - 1);

			GameSettings.DIFFICULTY_MODES diff = GameSettings.DIFFICULTY_MODES.NORMAL;

			// Any index other than 1, 2 or 3 keeps NORMAL.
			if (_currentDiff == 1)
				diff = GameSettings.DIFFICULTY_MODES.HARD;
			else if (_currentDiff == 2)
				diff = GameSettings.DIFFICULTY_MODES.EXTREME;
			else if (_currentDiff == 3)
				diff = GameSettings.DIFFICULTY_MODES.WTF;

			PlayerSettings.Instance.SetSlotDifficulty (diff, _slotNumber - 1);
			PlayerSettings.Instance.CurrentSlot = _slotNumber - 1;
			PlayerSettings.Instance.SavePlayerSettings (-1);


			_onFinish ();
		}

		private void OnDownButtonPressed(){
			// The move sound plays even when the selector is already at an end and stays put.
			MasterAudio.PlaySound (SFX_Menus.DD_Menu_Move_SFX.ToString ());
			// Clamped, not wrapped: with four positions, Down at index 3 stays at 3.
			if (_currentDiff < _selectorPos.Length - 1) {
				_currentDiff++;
				OnUpdateSelectoPos ();
			}

		}

		private void OnUpButtonPressed(){
			MasterAudio.PlaySound (SFX_Menus.DD_Menu_Move_SFX.ToString ());
			if (_currentDiff > 0) {
				_currentDiff--;
				OnUpdateSelectoPos ();
			}
		}

		private void OnUpdateSelectoPos(){
			// Copies the marker's localPosition, which lines up only when the selector and the
			// markers share a parent.
			_selector.transform.localPosition = _selectorPos [_currentDiff].transform.localPosition;
			OnUpdateInfoText ();
		}

		private void OnUpdateInfoText(){
			string text = string.Empty;

			// Two-player mode adds a _COOP suffix, as in TDD_MAIN_MENU_DIFF_HARD_DES_COOP. An
			// index above 3 leaves the description unchanged.
			if (GameSettings.Instance.isTwoPlayersMode ())
				text = "_COOP";

			if (_currentDiff == 0) {

				_diffDescriptionText.text = LocalizationManager.Instance.GetTextForKey ("TDD_MAIN_MENU_DIFF_NORMAL_DES" + text);
			} else if (_currentDiff == 1) {

				_diffDescriptionText.text = LocalizationManager.Instance.GetTextForKey ("TDD_MAIN_MENU_DIFF_HARD_DES" + text);

			} else if (_currentDiff == 2) {

				_diffDescriptionText.text = LocalizationManager.Instance.GetTextForKey ("TDD_MAIN_MENU_DIFF_EXTREME_DES" + text);

			} else if (_currentDiff == 3) {

				_diffDescriptionText.text = LocalizationManager.Instance.GetTextForKey ("TDD_MAIN_MENU_DIFF_WTF_DES" + text);

			}
		}
	}
}
