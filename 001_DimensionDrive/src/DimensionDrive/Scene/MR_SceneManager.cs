/*
 * Runs the end-of-level report menu as a small state machine with three options: continue, restart
 * and back to the main menu. Initialization finds the scene objects and hides the score screen and
 * the Manticore object. It then binds player 1 input and listens for the blind events. Input is
 * ignored while the state is IDLE, which lasts until the enable timer fires or the blinds open.
 * Choosing an option only hides the scene and asks for the blinds to close. The action itself runs
 * when BLINDS_CLOSED arrives, using the state current at that moment.
 */
namespace DimensionDrive.Scene  {
	using DimensionDrive.Audio.Enums;
	using DimensionDrive.Core.Configuration;
	using DimensionDrive.Input;
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;
	using ObdaRex;
	using EventType = ObdaRex.EventType;

	public class MR_SceneManager : TAGameObject
	{
		/// <summary>
		/// CONTINUE, RESTART and BACK each have a button in menuButtons. IDLE blocks input and
		/// ENDED marks an action already taken; neither has a button.
		/// </summary>
		private enum MENU_STATES {
			CONTINUE = 0,
			RESTART,
			BACK,
			IDLE,
			ENDED
		}

		/// <summary>
		/// Seconds before OnEnableMenu picks a default option; until then, unless the blinds open
		/// first, the state stays IDLE.
		/// </summary>
		public float 					timeToEnableMenu;
		private GameObject 				hud;
		private GameObject 				manticore;

		/// <summary>
		/// False when player 1 is missing or has zero lives; it hides the continue button and keeps
		/// the up arrow and the default choice off CONTINUE.
		/// </summary>
		private bool 					isContinueAvailable;

		private MENU_STATES 						state;
		private Dictionary<MENU_STATES, GameObject>	menuButtons;

		public MR_SceneManager()
		{
		}

		public void OnInitialize() {
			this.manticore = GameObject.Find("Manticore");
			this.hud = GameObject.Find("ScoreScreen");
			StartCoroutine (new Timer (this.timeToEnableMenu, false, this.OnEnableMenu).Start());

			this.state = MENU_STATES.IDLE;
			this.menuButtons = new Dictionary<MENU_STATES, GameObject> ();
			menuButtons.Add(MENU_STATES.CONTINUE, GameObject.Find("ContinueButton"));
			menuButtons.Add(MENU_STATES.RESTART, GameObject.Find("RestartButton"));
			menuButtons.Add(MENU_STATES.BACK, GameObject.Find("BackToMainButton"));

			this.isContinueAvailable = true;
			if (GameCore.Instance.player1 != null) {
				if (GameCore.Instance.player1.Lives == 0)
				{
					this.menuButtons[MENU_STATES.CONTINUE].SetActive (false);
					this.isContinueAvailable = false;
				}
			} else {
				this.menuButtons[MENU_STATES.CONTINUE].SetActive (false);
				this.isContinueAvailable = false;
			}

			GameObject disclaimerText = GameObject.Find ("TDD_MISSION_REPORT");
			disclaimerText.GetComponent<Text> ().text = 
					disclaimerText.GetComponent<Text> ().text + " - " + 
					GameSettings.Instance.GetLevelName(-1);

			this.hud.SetActive(false);
			this.manticore.SetActive(false);

			// Earlier bindings are cleared so only this menu's handlers respond; PAUSE and ENTER
			// both confirm the current option.
			DDInputManager.Instance.CleanUpInput ();
			DDInputManager.Instance.AddControl(INPUT_ACTIONS.PAUSE, this.OnButtonDown, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
			DDInputManager.Instance.AddControl(INPUT_ACTIONS.DOWN_P, this.OnArrowDown, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
			DDInputManager.Instance.AddControl(INPUT_ACTIONS.UP_P, this.OnArrowUp, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
			DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, this.OnButtonDown, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);

			EventManager.Instance.AddEventListener(Globals.BLINDS_OPENED, this.OnEvent);
			EventManager.Instance.AddEventListener(Globals.BLINDS_CLOSED, this.OnEvent);
		}

		#region EVENT_LISTENERS
		/// <summary>
		/// Opening the blinds reveals the scene and highlights the default option; closing them
		/// carries out the option held in state.
		/// </summary>
		private void OnEvent(EventType _e) {
			if (_e.type.Equals(Globals.BLINDS_OPENED)) {
				this.hud.SetActive(true);
				this.manticore.SetActive(true);
				this.state = (this.isContinueAvailable) ? MENU_STATES.CONTINUE : MENU_STATES.RESTART ;
				this.OnUpdateMainOption();
			}
			else if (_e.type.Equals(Globals.BLINDS_CLOSED)) {
				this.OnOptionSelected();
			}
		}
		#endregion

		#region INPUT HANDLERS
		/// <summary>
		/// Only starts the close; the chosen action runs in OnOptionSelected once BLINDS_CLOSED is
		/// received.
		/// </summary>
		public void OnButtonDown() {
			if (this.state != MENU_STATES.IDLE) {
				this.hud.SetActive(false);
				this.manticore.SetActive(false);
				EventManager.Instance.RaiseEvent (new EventType(Globals.CLOSE_BLINDS, string.Empty));
			}
		}
		#endregion

		/// <summary>
		/// IDLE and ENDED fall to default, so a close that arrives before a choice exists or after
		/// an action has run does nothing.
		/// </summary>
		private void OnOptionSelected () {
			switch (this.state) {
			case MENU_STATES.CONTINUE:
				this.OnContinue ();
				break;
			case MENU_STATES.RESTART:
				this.OnRestart ();
				break;
			case MENU_STATES.BACK:
				this.OnBackToMenu ();
				break;
			default:
				break;
			}
		}

		private void OnBackToMenu () {
			this.state = MENU_STATES.ENDED;
			EventManager.Instance.RaiseEvent (new EventType (Globals.FLOW_LEVEL_ENDED, string.Empty));
		}

		private void OnContinue () {
			// The button's active flag, set in OnInitialize, stops a continue with no lives even
			// when state was set to CONTINUE directly.
			if (this.menuButtons [MENU_STATES.CONTINUE].activeSelf) {
				this.state = MENU_STATES.ENDED;
				GameSettings.Instance.LevelsConf.JumpNextLevel();
				EventManager.Instance.RaiseEvent (new EventType (Globals.FLOW_LOAD_CONTROLLER, string.Empty));
			}
		}

		private void OnRestart () {
			this.state = MENU_STATES.ENDED;
			// An inactive continue button means player 1 is missing or out of lives, so an
			// existing player is reset before the level reloads; with lives left the player is
			// kept as is.
			if (!this.menuButtons [MENU_STATES.CONTINUE].activeSelf) {
				if (GameCore.Instance.player1 != null) {
					GameCore.Instance.player1.Reset ();
				}
			}
			// Do restart
			EventManager.Instance.RaiseEvent (new EventType (Globals.FLOW_LOAD_LEVEL, string.Empty));
		}

		/// <summary>
		/// Walking the keys instead of indexing means IDLE and ENDED, which have no entry, select
		/// nothing rather than throw.
		/// </summary>
		private void OnUpdateMainOption () {
			foreach (MENU_STATES _key in this.menuButtons.Keys) {
				if (_key == this.state) {
					UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject (this.menuButtons[_key]);
				}
			}
		}

		/// <summary>
		/// Steps CONTINUE to RESTART to BACK; at BACK nothing changes, and the highlight is
		/// refreshed either way.
		/// </summary>
		private void OnArrowDown () {
			if (this.state != MENU_STATES.IDLE) {
				switch (this.state) {
				case MENU_STATES.CONTINUE:
					this.state = MENU_STATES.RESTART;
					break;
				case MENU_STATES.RESTART:
					this.state = MENU_STATES.BACK;
					break;
				default:
					break;
				}
				this.OnUpdateMainOption ();
			}
		}

		private void OnArrowUp () {
			if (this.state != MENU_STATES.IDLE) {
				switch (this.state) {
				case MENU_STATES.RESTART:
					// Without continue, RESTART is the top option.
					if (isContinueAvailable) {
						this.state = MENU_STATES.CONTINUE;
					}
					break;
				case MENU_STATES.BACK:
					this.state = MENU_STATES.RESTART;
					break;
				default:
					break;
				}
				this.OnUpdateMainOption ();
			}
		}

		/// <summary>
		/// Same default as on BLINDS_OPENED: CONTINUE if available, otherwise RESTART.
		/// </summary>
		private void OnEnableMenu() {
            if (this.isContinueAvailable)
            {
                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(this.menuButtons[MENU_STATES.CONTINUE]);
                this.state = MENU_STATES.CONTINUE;
            }
            else
            {
                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(this.menuButtons[MENU_STATES.RESTART]);
                this.state = MENU_STATES.RESTART;
            }
             
		}

		/// <summary>
		/// Public entry points that set the option directly and then start the same close as a key
		/// press; since state is no longer IDLE, the close always starts.
		/// </summary>
		public void OnBackToMenuDown()
        {
            this.state = MENU_STATES.BACK;
            OnButtonDown();
        }
        public void OnContinueDown()
        {
            this.state = MENU_STATES.CONTINUE;
            OnButtonDown();
        }
        public void OnRestartDown()
        {
            this.state = MENU_STATES.RESTART;
            OnButtonDown();
        }
	}
}
