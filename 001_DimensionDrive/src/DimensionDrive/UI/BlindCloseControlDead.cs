/*
 * Death screen shown behind the blinds, offering retry or a level report. CLOSE_BLINDS_FAILED
 * closes the blinds, shows the menu text and marks the game as in a comic. When the close
 * animation ends, it binds enter, up and down for both players. Up and down toggle which of the
 * two selector objects is active. Accept reads that choice. Retry resets pools and either restarts
 * the level or, in WTF mode past level 1, wipes the slot and reloads from level 1. The other
 * choice returns to the main menu. OPEN_CLOSED_DIED_BLINDS only reopens the blinds. Its name is
 * raised at animation start when it is BLINDS_OPENED.
 */
using System;
using System.Collections;
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Input;
using DimensionDrive.UI.BossComic;
using DimensionDrive.UI.HUD;
using ObdaRex;
using UnityEngine;
using EventType = ObdaRex.EventType;

namespace DimensionDrive.UI
{
	public class BlindCloseControlDead : TAGameObject
	{
		public string _eventDefaultName;
		public bool isShowingText;
		public GameObject retrySelector;
		public GameObject levelReportSelector;
        
        [SerializeField]
		private GameObject panel;
        
        [SerializeField]
		private Animator blindsAnimator;

		[SerializeField]
		private BlindCloseEventsControl blindsEvents;

		[SerializeField]
		private GameObject loading;
		[SerializeField]
		private GameObject menuText;

		private bool isAnimStarted;

		private string _eventName;

		private void Start ()
		{
			// Only the level-report selector is hidden at start. OnAccept treats an active
			// retrySelector as the retry choice, so retry is the default.
			levelReportSelector.SetActive (false);
			blindsEvents.AnimationEnded = OnAnimationEnded;
			blindsEvents.AnimationStarted = OnAnimationStarted;
			EventManager.Instance.AddEventListener (Globals.CLOSE_BLINDS_FAILED, OnEvent);
			EventManager.Instance.AddEventListener (Globals.OPEN_CLOSED_DIED_BLINDS, OnEvent);
			
			panel.SetActive (false);
			isActive = false;
		}

		private void OnAnimationEnded ()
		{
			// Menu controls are bound only after a close, never after an opening with
			// BLINDS_OPENED, so input stays off while the blinds are open.
			if (_eventName.Equals (Globals.BLINDS_OPENED)) {
				return;
			}

			// Each direction is bound on two actions and for both player control IDs, so either
			// player can move and confirm the selection.
			DDInputManager.Instance.AddControl (INPUT_ACTIONS.ENTER, OnAccept, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_PRESSED);
			DDInputManager.Instance.AddControl (INPUT_ACTIONS.DOWN_P, OnDown, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_PRESSED);
			DDInputManager.Instance.AddControl (INPUT_ACTIONS.DOWN_A_P, OnDown, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_PRESSED);
			DDInputManager.Instance.AddControl (INPUT_ACTIONS.UP_P, OnUp, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_PRESSED);
			DDInputManager.Instance.AddControl (INPUT_ACTIONS.UP_A_P, OnUp, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_PRESSED);

			DDInputManager.Instance.AddControl (INPUT_ACTIONS.ENTER, OnAccept, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_PRESSED);
			DDInputManager.Instance.AddControl (INPUT_ACTIONS.DOWN_P, OnDown, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_PRESSED);
			DDInputManager.Instance.AddControl (INPUT_ACTIONS.DOWN_A_P, OnDown, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_PRESSED);
			DDInputManager.Instance.AddControl (INPUT_ACTIONS.UP_P, OnUp, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_PRESSED);
			DDInputManager.Instance.AddControl (INPUT_ACTIONS.UP_A_P, OnUp, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_PRESSED);
		}

		private void OnAnimationStarted ()
		{
			if (!_eventName.Equals (Globals.BLINDS_OPENED)) {
				return;
			}
			EventManager.Instance.RaiseEvent (new EventType (_eventName, string.Empty));
		}

		private void OnEvent (EventType evt)
		{
			_eventName = _eventDefaultName;

			// Event data, when present, overrides the default name; the name decides which
			// animation callback acts.
			if (!evt.data.Equals (string.Empty)) {
				_eventName = evt.data;
			}

			if (evt.type.Equals (Globals.OPEN_CLOSED_DIED_BLINDS)) {
				panel.SetActive (true);
				blindsAnimator.Play ("OpenAnim");
                DDSoundManager.Instance.PlayMenuSFX(SFX_Menus.DD_Menu_Blind_Open);
			} else if (evt.type.Equals (Globals.CLOSE_BLINDS_FAILED)) {
				panel.SetActive (true);
				blindsAnimator.Play ("CloseAnim");

				menuText.SetActive (true);
				loading.SetActive (false);

                DDSoundManager.Instance.PlayMenuSFX(SFX_Menus.DD_Menu_Blind_Close);
				// Flags the game as in a comic while the death menu is up; OnAccept clears it
				// again.
				GameCore.Instance.IsGameComic = true;
			}
		}

		private void OnUp ()
		{
			// Up and Down each leave exactly one selector active, which is the state OnAccept
			// reads.
			retrySelector.SetActive (true);
			levelReportSelector.SetActive (false);
		}

		private void OnDown ()
		{
			retrySelector.SetActive (false);
			levelReportSelector.SetActive (true);
		}

		private void OnAccept ()
		{
			// Clearing input first stops repeated Enter presses from starting a second coroutine.
			DDInputManager.Instance.CleanUpInput ();
			isActive = false;
			GameCore.Instance.IsGameComic = false;
			if (retrySelector.activeSelf) {
				GameCore.Instance.OnResetPools ();
				// For example, a WTF death on level 3 wipes the slot and reloads from level 1. A
				// WTF death on level 1, or any death in another mode, restarts the current level.
				if (GameSettings.Instance.difficultyMode == GameSettings.DIFFICULTY_MODES.WTF && GameCore.Instance.CurrentLevel > 1) {
					StartCoroutine (OnRestartLevelWTF ());
				} else {
					StartCoroutine (OnRestartLevel ());
				}
			} else {
				// Leaving in WTF mode also wipes the current slot, so progress is never kept after
				// a WTF death.
				if (GameSettings.Instance.difficultyMode == GameSettings.DIFFICULTY_MODES.WTF) {
					PlayerSettings.Instance.ResetCurrentSlot ();
				}
				StartCoroutine (OnToMainMenu ());
			}


		}

		private IEnumerator OnToMainMenu ()
		{
			menuText.SetActive (false);
			loading.SetActive (true);
			// The short wait lets the loading object appear before the pools are reset and the
			// flow event is raised.
			yield return new WaitForSeconds (0.05f);
			GameCore.Instance.OnResetPools ();
			DDSoundManager.Instance.FadeOutLevelSong();
			EventManager.Instance.RaiseEvent (new EventType (Globals.FLOW_TO_MAIN_MENU, string.Empty));
		}

		private IEnumerator OnRestartLevelWTF ()
		{
			menuText.SetActive (false);
			loading.SetActive (true);
			yield return new WaitForSeconds (0.05f);
			PlayerSettings.Instance.ResetCurrentSlot ();
			// Level 1 is set before FLOW_LOAD_WARP is raised, so whatever handles that event loads
			// level 1.
			GameCore.Instance.CurrentLevel = 1;
			EventManager.Instance.RaiseEvent (new EventType (Globals.FLOW_LOAD_WARP, string.Empty));
		}

		private IEnumerator OnRestartLevel ()
		{
			menuText.SetActive (false);
			loading.SetActive (true);
			yield return new WaitForSeconds (0.05f);
			// Player 1 is put into the respawning state before the restart event is raised.
			// BossComicCPController also listens to that event to reset its checkpoint.
			GameCore.Instance.player1.PlayingState = PlayerData.PLAYING_STATES.RESPAWNING;
			EventManager.Instance.RaiseEvent (new EventType (Globals.PLAYER_RESTART_LEVEL_DIED, string.Empty));
		}
	}
	
}
