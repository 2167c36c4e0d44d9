/*
 * Holds the per-player table of input commands and a global switch that gates them. A lazily
 * created singleton builds tables for players 1 and 2 and pre-fills every known action with an
 * InputAction that has no command yet. It also listens for the stop-input and start-input events.
 * Game code then attaches or replaces callbacks with AddControl, removes them with RemoveControl,
 * and reads entries with GetInputAction. Each InputAction checks isInputEnabled before it runs its
 * callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ObdaRex;
using Rewired;
namespace DimensionDrive.Input {

	public class DDInputManager {
		public const float LONG_VIB_TIME = 0.7f;
		public const float SHORT_VIB_TIME = 0.2f;

        /// <summary>
        /// Read by InputAction before every execution; cleared by the stop-input event and set
        /// again by the start-input event or CleanUpInput.
        /// </summary>
        public bool isInputEnabled;

        /// <summary>
        /// Outer key is the player number, and only 1 and 2 exist, so any other number throws
        /// KeyNotFoundException in the lookups below.
        /// </summary>
        Dictionary<int, Dictionary<INPUT_ACTIONS,CommandBase>> playersCommands;

		DDInputManager() {
			isInputEnabled = true;

			playersCommands = new Dictionary<int, Dictionary<INPUT_ACTIONS, CommandBase>>();

			playersCommands.Add(1, new Dictionary<INPUT_ACTIONS, CommandBase>());
			playersCommands.Add(2, new Dictionary<INPUT_ACTIONS, CommandBase>());

			OnAddControllers(1);
			OnAddControllers(2);

			OnInitializeEvents();
		}

		/// <summary>
		/// The explicit static constructor keeps the instance from being built before Instance is
		/// first read, so the manager and its event listeners are created on first use.
		/// </summary>
		class Nested {
			static Nested(){}
			internal static readonly DDInputManager instance = new DDInputManager();
		}

		public static DDInputManager Instance { 
			get {
				return Nested.instance;
			}
		}

		public void OnInitialize() {
			OnInitializeEvents();
		}

		void OnInitializeEvents(){
			EventManager.Instance.AddEventListener (Globals.PLAYER_STOP_INPUT,OnEvent);
			EventManager.Instance.AddEventListener (Globals.PLAYER_START_INPUT,OnEvent);
		}

		void OnEvent(ObdaRex.EventType _evt) {
			if (_evt.type == Globals.PLAYER_START_INPUT) {
				isInputEnabled = true;
			}
			else if(_evt.type == Globals.PLAYER_STOP_INPUT) {
				isInputEnabled = false;
			}
		}

		/// <summary>
		/// _R and _UP entries fire on release, _A_P entries on held axis input, and DASH,
		/// REVERSE_DOWN and DELETE on press; the rest fire every frame the button is held.
		/// Dictionary.Add throws on a duplicate key, so this must run only once per player.
		/// </summary>
		void OnAddControllers(int _playerNum) {
			playersCommands[_playerNum].Add(INPUT_ACTIONS.UP_P,new InputAction(null));
			playersCommands[_playerNum].Add(INPUT_ACTIONS.DOWN_P,new InputAction(null));
			playersCommands[_playerNum].Add(INPUT_ACTIONS.UP_R,new InputAction(null,INPUT_TYPES.ON_KEY_UP));
			playersCommands[_playerNum].Add(INPUT_ACTIONS.DOWN_R,new InputAction(null,INPUT_TYPES.ON_KEY_UP));

			playersCommands[_playerNum].Add(INPUT_ACTIONS.LEFT_P,new InputAction(null));
			playersCommands[_playerNum].Add(INPUT_ACTIONS.RIGHT_P,new InputAction(null));
			playersCommands[_playerNum].Add(INPUT_ACTIONS.LEFT_R,new InputAction(null,INPUT_TYPES.ON_KEY_UP));
			playersCommands[_playerNum].Add(INPUT_ACTIONS.RIGHT_R,new InputAction(null,INPUT_TYPES.ON_KEY_UP));

			playersCommands[_playerNum].Add(INPUT_ACTIONS.UP_A_P,new InputAction(null,INPUT_TYPES.ON_KEY_PRESSED_AXIS));
			playersCommands[_playerNum].Add(INPUT_ACTIONS.DOWN_A_P,new InputAction(null,INPUT_TYPES.ON_KEY_PRESSED_AXIS));
			playersCommands[_playerNum].Add(INPUT_ACTIONS.UP_A_R,new InputAction(null,INPUT_TYPES.ON_KEY_UP));
			playersCommands[_playerNum].Add(INPUT_ACTIONS.DOWN_A_R,new InputAction(null,INPUT_TYPES.ON_KEY_UP));

			playersCommands[_playerNum].Add(INPUT_ACTIONS.LEFT_A_P,new InputAction(null,INPUT_TYPES.ON_KEY_PRESSED_AXIS));
			playersCommands[_playerNum].Add(INPUT_ACTIONS.RIGHT_A_P,new InputAction(null,INPUT_TYPES.ON_KEY_PRESSED_AXIS));
			playersCommands[_playerNum].Add(INPUT_ACTIONS.LEFT_A_R,new InputAction(null,INPUT_TYPES.ON_KEY_UP));
			playersCommands[_playerNum].Add(INPUT_ACTIONS.RIGHT_A_R,new InputAction(null,INPUT_TYPES.ON_KEY_UP));

			playersCommands[_playerNum].Add(INPUT_ACTIONS.FIRE,new InputAction(null));
			playersCommands[_playerNum].Add(INPUT_ACTIONS.FIRE_UP,new InputAction(null,INPUT_TYPES.ON_KEY_UP));
			playersCommands[_playerNum].Add(INPUT_ACTIONS.JUMP,new InputAction(null));
			playersCommands[_playerNum].Add(INPUT_ACTIONS.DASH,new InputAction(null,INPUT_TYPES.ON_KEY_DOWN));
			playersCommands[_playerNum].Add(INPUT_ACTIONS.DASH_UP,new InputAction(null,INPUT_TYPES.ON_KEY_UP));

			playersCommands[_playerNum].Add(INPUT_ACTIONS.ENTER,new InputAction(null));
			playersCommands[_playerNum].Add(INPUT_ACTIONS.REVERSE_DOWN,new InputAction(null,INPUT_TYPES.ON_KEY_DOWN));
			playersCommands[_playerNum].Add(INPUT_ACTIONS.REVERSE_UP,new InputAction(null,INPUT_TYPES.ON_KEY_UP));
			playersCommands[_playerNum].Add(INPUT_ACTIONS.PAUSE,new InputAction(null));
			playersCommands[_playerNum].Add(INPUT_ACTIONS.BACK,new InputAction(null));
			playersCommands[_playerNum].Add(INPUT_ACTIONS.ESCAPE,new InputAction(null));
			playersCommands[_playerNum].Add(INPUT_ACTIONS.RESTART_UP,new InputAction(null,INPUT_TYPES.ON_KEY_UP));

			playersCommands[_playerNum].Add(INPUT_ACTIONS.DELETE,new InputAction(null,INPUT_TYPES.ON_KEY_DOWN));

		}
		public void CleanUpInput() {
			isInputEnabled = true;
			// Calls Clear on every command of both players; the entries themselves stay in the
			// tables.
			foreach (var dic in playersCommands.Values) {
				foreach (var cmd in dic.Values) {
					cmd.Clear();
				}
			}
		}

		public CommandBase GetInputAction(INPUT_ACTIONS _inputAction,int _playerNum) {
			if(playersCommands[_playerNum].ContainsKey(_inputAction)) {
			   return playersCommands[_playerNum][_inputAction];
			}
			else {
				// Every action added in OnAddControllers is present, so this throws only for an
				// action that was neither listed there nor added by AddControl.
				throw new NoCommandToExecute();
			}
		}

		public void AddControl(INPUT_ACTIONS _inputAction, Action _cmd,int _playerNum,INPUT_TYPES _type = INPUT_TYPES.ON_KEY_PRESSED,Action<float> _cmdAxis = null) {
			// Axis entries take _cmdAxis and ignore _cmd; all other types take _cmd and ignore
			// _cmdAxis. For example, AddControl(JUMP, cb, 1) finds the pre-filled JUMP entry and
			// calls SetCommand(cb, ON_KEY_PRESSED).
			if(_type != INPUT_TYPES.ON_KEY_PRESSED_AXIS) {
				if(playersCommands[_playerNum].ContainsKey(_inputAction)) {
					playersCommands[_playerNum][_inputAction].SetCommand(_cmd,_type);
				}
				else {
					// A new non-axis entry is built with InputAction's default ON_KEY_PRESSED
					// type, not _type.
					playersCommands[_playerNum].Add(_inputAction,new InputAction(_cmd));
				}
			}
			else {
				if(playersCommands[_playerNum].ContainsKey(_inputAction)) {
					playersCommands[_playerNum][_inputAction].SetCommandAxis(_cmdAxis,_type);
				}
				else {
					playersCommands[_playerNum].Add(_inputAction,new InputAction(null,_type,_cmdAxis));
				}
			
			}
		}

		public void RemoveControl(INPUT_ACTIONS _inputAction,Action _cmd,int _playerNum,INPUT_TYPES _type = INPUT_TYPES.ON_KEY_PRESSED) {
			// An action missing from the table is ignored, but an unknown player number still
			// throws.
			if(playersCommands[_playerNum].ContainsKey(_inputAction)) {
				playersCommands[_playerNum][_inputAction].RemoveCommand(_cmd);
			}
		}
	}
}
