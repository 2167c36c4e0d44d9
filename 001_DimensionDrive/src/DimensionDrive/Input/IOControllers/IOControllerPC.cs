/*
 * Wraps Rewired for two local PC players: playerIO holds Rewired players 0 and 1, which stand for
 * game players 1 and 2. The class decides which of the two owns the keyboard and moves joysticks
 * between them. The constructor gives the keyboard to player 1 and, through OnInitialize, routes
 * each player's Rewired actions to handlers that DDInputManager supplies. Public methods take a
 * 1-based player number and read playerIO at that number minus one. Vibration starts a rumble and
 * schedules its stop with a timer coroutine run on IOController.Instance.
 */
using UnityEngine;
using System;
using DimensionDrive.Core.Configuration;
using Rewired;

namespace DimensionDrive.Input.IOControllers
{
    public class IOControllerPC : IIOControllerBase
    {
        #region Public Members

        #endregion

        #region Private Members
        /// <summary>
        /// Two slots: index 0 is game player 1 and index 1 is game player 2. Every method that
        /// takes a 1-based playerNum reads index playerNum - 1, so 0 or any value above 2 throws
        /// IndexOutOfRangeException.
        /// </summary>
        private Rewired.Player[] playerIO;

        // Preferences variable
        private bool _isKeyboardMain = false;

        /// <summary>
        /// Rumble lengths in seconds, passed to the timers that stop vibration: 0.2 for the short
        /// form and 0.7 for the long form.
        /// </summary>
        private float SHORT_VIB_TIME = 0.2f;
        private float LONG_VIB_TIME = 0.7f;

        /// <summary>
        /// Motor strengths passed to SetVibration: 0.5 for the short rumble and 1.0 for the long
        /// one.
        /// </summary>
        private float SHORT_VIB_INTENSITY = 0.5f;
        private float LONG_VIB_INTENSITY = 1.0f;

        #endregion

        #region Public Methods
        /// <summary>
        /// ReInput must be ready before construction, and so must DDInputManager.Instance, because
        /// OnInitialize registers delegates on both players.
        /// </summary>
        public IOControllerPC()
        {
            playerIO = new Rewired.Player[2];
            playerIO[0] = Rewired.ReInput.players.GetPlayer(0);
            playerIO[1] = Rewired.ReInput.players.GetPlayer(1);

            // The keyboard starts with player 1 only. The two flags are always set as opposite
            // values, so one player owns it.
            playerIO[0].controllers.hasKeyboard = true;
            playerIO[1].controllers.hasKeyboard = false;

            OnInitialize();

        }

        /// <summary>
        /// Get if keyboard is main. When user is pressing keys or mouse
        /// </summary>
        /// <returns></returns>
        public bool IsKeyboardMain()
        {
            // User's last input check
            Controller lastController = playerIO[0].controllers.GetLastActiveController();
            // Returns true only when the keyboard was player 1's most recent input. It returns
            // false when player 1 has no last active controller yet.
            if (lastController != null && lastController.type == ControllerType.Keyboard)
            {
                return true;
            }

            return false; 
        }

        /// <summary>
        /// Only stores the flag; IsAnyKeyPressed and IsAnyJoystickButtonPressed also overwrite it.
        /// </summary>
        public void SetIsKeyboardMain(bool isKeyboarMain)
        {
            _isKeyboardMain = isKeyboarMain;
        }

        /// <summary>
        /// Loads the map in category "Default" with layout "Menus" on each player's keyboard id.
        /// The final true loads it enabled. UnSetMenusKeyboardLayout removes the same pair.
        /// </summary>
        public void SetMenusKeyboardLayout()
        {
            playerIO[0].controllers.maps.LoadMap(ControllerType.Keyboard, playerIO[0].controllers.Keyboard.id, "Default", "Menus", true);
            playerIO[1].controllers.maps.LoadMap(ControllerType.Keyboard, playerIO[1].controllers.Keyboard.id, "Default", "Menus", true);
        }
        public void UnSetMenusKeyboardLayout()
        {
            playerIO[0].controllers.maps.RemoveMap(ControllerType.Keyboard, playerIO[0].controllers.Keyboard.id, "Default", "Menus");
            playerIO[1].controllers.maps.RemoveMap(ControllerType.Keyboard, playerIO[1].controllers.Keyboard.id, "Default", "Menus");
        }

        /// <summary>
        /// Applies the same rule as the one-player branch of OnAssign2PControllers. If player 1 has
        /// neither a joystick nor the keyboard, player 1 takes the keyboard from player 2. Nothing
        /// is saved here.
        /// </summary>
        public void OnSetUpMenuControllers()
        {
            // Always the main player controlls the menu.
            if (playerIO[0].controllers.joystickCount <= 0 && !playerIO[0].controllers.hasKeyboard)
            {
                playerIO[0].controllers.hasKeyboard = true;
                playerIO[1].controllers.hasKeyboard = false;
            }
        }

        public bool IsKeyboardConnected(int playerNum)
        {
            // Takes a 1-based player number, so 1 reads playerIO[0].
            return playerIO[playerNum - 1].controllers.hasKeyboard;
        }

        public void SwapKeyboard()
        {
            playerIO[0].controllers.hasKeyboard = !playerIO[0].controllers.hasKeyboard;
            playerIO[1].controllers.hasKeyboard = !playerIO[0].controllers.hasKeyboard;
        }

        public void ResetKeyboard()
        {
            // Restores the default keyboard maps for both players and returns the keyboard to
            // player 1. The result is then stored through Rewired's user data store.
            playerIO[0].controllers.maps.LoadDefaultMaps(ControllerType.Keyboard);
            playerIO[1].controllers.maps.LoadDefaultMaps(ControllerType.Keyboard);
            playerIO[0].controllers.hasKeyboard = true;
            playerIO[1].controllers.hasKeyboard = false;

            SavePlayerData();
        }

        public void SavePlayerData()
            {
                ReInput.userDataStore.Save();
            }

        public Controller GetKeyboardController()
        {
            // Player 1 is checked first. The method returns null when neither player owns the
            // keyboard.
            if (playerIO[0].controllers.hasKeyboard)
            {
                return playerIO[0].controllers.Keyboard;
            }
            else if (playerIO[1].controllers.hasKeyboard)
            {
                return playerIO[1].controllers.Keyboard;

            }
            return null;
        }

        /// <summary>
        /// Use for rewired only
        /// </summary>
        /// <returns></returns>
        public ControllerMap GetControllerMap()
        {
            // Uses the keyboard owner's maps. If player 1 lacks the keyboard, player 2 is used
            // even when it lacks the keyboard too. The lookup uses the category id from
            // GetKeyboardCatID.
            Rewired.Player pIO = playerIO[0].controllers.hasKeyboard ? playerIO[0] : playerIO[1];
            return pIO.controllers.maps.GetFirstMapInCategory(pIO.controllers.Keyboard.type, pIO.controllers.Keyboard.id, GetKeyboardCatID());
        }

        /// <summary>
        /// Use for actions
        /// </summary>
        /// <returns></returns>
        public ActionElementMap GetActionElementMap(int actionId)
        {
            // Starts at -1 and keeps the id of the first element map bound to actionId. If the
            // action has no binding, GetElementMap is asked for -1.
            int maId = -1;
            ControllerMap map = GetControllerMap();
            foreach (Rewired.ActionElementMap ma in map.ElementMapsWithAction(actionId)) // get all element maps with the action
            {
                if (maId < 0) maId = ma.id; // use the first one
            }
            return GetControllerMap().GetElementMap(maId);
        }

        public string GetKeyForAction(string actionName)
        {
            // Stays "NONE" when no action in the keyboard category has this name. Otherwise, if
            // several bindings match, the last one found overwrites the earlier ones. Both lookups
            // go through IOController.Instance.GetPCController() rather than this instance
            // directly.
            string name = "NONE";
            foreach (Rewired.InputAction action in Rewired.ReInput.mapping.ActionsInCategory(IOController.Instance.GetPCController().GetKeyboardCatID()))
            {
                if (action.name == actionName)
                {
                    foreach (ActionElementMap aem in IOController.Instance.GetPCController().GetControllerMap().AllMaps)
                    {
                        if (aem.actionId != action.id)
                            continue;
                        name = aem.elementIdentifierName;
                    }
                }
            }
            return name;
        }

        /// <summary>
        /// Get keyboard ID
        /// </summary>
        /// <returns></returns>
        public int GetKeyboardCatID()
        {
            // Keeps the first user-assignable category whose id is non-zero. For example, ids 0,
            // 3, 5 give 3. If there are no such categories, or every id is 0, the result is 0.
            int id = 0;
            foreach (InputMapCategory cat in Rewired.ReInput.mapping.UserAssignableMapCategories)
            {
                if(id == 0)
                    id = cat.id;
            }
            return id;
        }
        public string GetControllerName(int playerNum)
        {
            // Names the player's first joystick. With no joystick it returns the "---------"
            // placeholder that is also entry 0 of GetConnectedControllersName.
            return playerIO[playerNum - 1].controllers.joystickCount > 0 ? playerIO[playerNum - 1].controllers.Joysticks[0].name : "---------";
        }

        public string[] GetConnectedControllersName()
        {
            // One entry longer than the joystick count so that index 0 can hold the placeholder.
            // For example, two joysticks give {"---------", name0, name1}.
            string[] controllerList = new string[Rewired.ReInput.controllers.Joysticks.Count + 1];
            controllerList[0] = "---------";
            for(int i = 0; i < Rewired.ReInput.controllers.Joysticks.Count;++i)
            {
                controllerList[i+1] = Rewired.ReInput.controllers.Joysticks[i].name;
            }

            return controllerList;
        }

        public void SetCurrentController(int playerNum, string controllerName)
        {
            // Choosing the placeholder leaves the player's controllers unchanged.
            if(controllerName != "---------")
            {
                for (int i = 0; i < Rewired.ReInput.controllers.Joysticks.Count; ++i)
                {
                    if (Rewired.ReInput.controllers.Joysticks[i].name == controllerName)
                    {
                        // Every joystick whose name matches is added, so two identical pads both
                        // go to this player. The true argument tells Rewired to remove the
                        // joystick from any other player.
                        playerIO[playerNum - 1].controllers.AddController<Joystick>(Rewired.ReInput.controllers.Joysticks[i].id, true);
                    }
                }
            }
        }

        public bool IsControllerConnected(int playerNum)
        {
            // Only 1 selects player 1; any other number reads player 2.
            if (playerNum == 1)
            {
                return playerIO[0].controllers.Joysticks.Count > 0 ? true : false;
            }else
            {
                return playerIO[1].controllers.Joysticks.Count > 0 ? true : false;
            }
        }

        // Initialize all again
        public void OnInitialize()
        {
            // Runs for player numbers 1 and 2, which rebuilds the event routing for both players.
            OnPlayerStartInput(1);
            OnPlayerStartInput(2);
        }

        // empty at the moment
        public void OnDestroy()
        {
            
        }

        #endregion

        #region Private Methods
        private void OnPlayerStartInput(int _playerNum)
        {
            DDInputManager dDInputManager = DDInputManager.Instance;
            // Clears earlier delegates first so that calling OnInitialize again does not register
            // every handler twice.
            playerIO[_playerNum - 1].ClearInputEventDelegates();
            
            #region Registering All Input Events Delegates
            // Head Buttons and Triggers
            playerIO[_playerNum - 1].AddInputEventDelegate(dDInputManager.GetInputAction(INPUT_ACTIONS.FIRE, _playerNum).inputEvent, UpdateLoopType.Update, "Fire");
            // Press and release handlers for an action are both attached to the same Rewired
            // action name. The handlers themselves come from DDInputManager for this player.
            playerIO[_playerNum - 1].AddInputEventDelegate(dDInputManager.GetInputAction(INPUT_ACTIONS.FIRE_UP, _playerNum).inputEvent, UpdateLoopType.Update, "Fire");
            playerIO[_playerNum - 1].AddInputEventDelegate(dDInputManager.GetInputAction(INPUT_ACTIONS.JUMP, _playerNum).inputEvent, UpdateLoopType.Update, "Jump");
            playerIO[_playerNum - 1].AddInputEventDelegate(dDInputManager.GetInputAction(INPUT_ACTIONS.DASH, _playerNum).inputEvent, UpdateLoopType.Update, "Dash");
            playerIO[_playerNum - 1].AddInputEventDelegate(dDInputManager.GetInputAction(INPUT_ACTIONS.DASH_UP, _playerNum).inputEvent, UpdateLoopType.Update, "Dash");
            playerIO[_playerNum - 1].AddInputEventDelegate(dDInputManager.GetInputAction(INPUT_ACTIONS.REVERSE_DOWN, _playerNum).inputEvent, UpdateLoopType.Update, "Reverse");
            playerIO[_playerNum - 1].AddInputEventDelegate(dDInputManager.GetInputAction(INPUT_ACTIONS.REVERSE_UP, _playerNum).inputEvent, UpdateLoopType.Update, "Reverse");

            // Start and Back
            playerIO[_playerNum - 1].AddInputEventDelegate(dDInputManager.GetInputAction(INPUT_ACTIONS.BACK, _playerNum).inputEvent, UpdateLoopType.Update, "Back");
            playerIO[_playerNum - 1].AddInputEventDelegate(dDInputManager.GetInputAction(INPUT_ACTIONS.PAUSE, _playerNum).inputEvent, UpdateLoopType.Update, "Start");
            playerIO[_playerNum - 1].AddInputEventDelegate(dDInputManager.GetInputAction(INPUT_ACTIONS.ESCAPE, _playerNum).inputEvent, UpdateLoopType.Update, "Escape");
            playerIO[_playerNum - 1].AddInputEventDelegate(dDInputManager.GetInputAction(INPUT_ACTIONS.ENTER, _playerNum).inputEvent, UpdateLoopType.Update, "Enter");

            // Axis
            playerIO[_playerNum - 1].AddInputEventDelegate(dDInputManager.GetInputAction(INPUT_ACTIONS.LEFT_P, _playerNum).inputEvent, UpdateLoopType.Update, "Left");
            playerIO[_playerNum - 1].AddInputEventDelegate(dDInputManager.GetInputAction(INPUT_ACTIONS.LEFT_R, _playerNum).inputEvent, UpdateLoopType.Update, "Left");
            playerIO[_playerNum - 1].AddInputEventDelegate(dDInputManager.GetInputAction(INPUT_ACTIONS.RIGHT_P, _playerNum).inputEvent, UpdateLoopType.Update, "Right");
            playerIO[_playerNum - 1].AddInputEventDelegate(dDInputManager.GetInputAction(INPUT_ACTIONS.RIGHT_R, _playerNum).inputEvent, UpdateLoopType.Update, "Right");
            playerIO[_playerNum - 1].AddInputEventDelegate(dDInputManager.GetInputAction(INPUT_ACTIONS.UP_P, _playerNum).inputEvent, UpdateLoopType.Update, "Up");
            playerIO[_playerNum - 1].AddInputEventDelegate(dDInputManager.GetInputAction(INPUT_ACTIONS.UP_R, _playerNum).inputEvent, UpdateLoopType.Update, "Up");

            // The same UP_P press handler is also attached to "UpKeyMenus", so it fires for either
            // action.
            playerIO[_playerNum - 1].AddInputEventDelegate(dDInputManager.GetInputAction(INPUT_ACTIONS.UP_P, _playerNum).inputEvent, UpdateLoopType.Update, "UpKeyMenus");

            playerIO[_playerNum - 1].AddInputEventDelegate(dDInputManager.GetInputAction(INPUT_ACTIONS.DOWN_P, _playerNum).inputEvent, UpdateLoopType.Update, "Down");
            playerIO[_playerNum - 1].AddInputEventDelegate(dDInputManager.GetInputAction(INPUT_ACTIONS.DOWN_R, _playerNum).inputEvent, UpdateLoopType.Update, "Down");
            playerIO[_playerNum - 1].AddInputEventDelegate(dDInputManager.GetInputAction(INPUT_ACTIONS.RESTART_UP, _playerNum).inputEvent, UpdateLoopType.Update, "Restart");
            playerIO[_playerNum - 1].AddInputEventDelegate(dDInputManager.GetInputAction(INPUT_ACTIONS.DELETE, _playerNum).inputEvent, UpdateLoopType.Update, "Delete");

            // Anag
            playerIO[_playerNum - 1].AddInputEventDelegate(dDInputManager.GetInputAction(INPUT_ACTIONS.LEFT_A_P, _playerNum).inputEvent, UpdateLoopType.Update, "LeftAnag");
            playerIO[_playerNum - 1].AddInputEventDelegate(dDInputManager.GetInputAction(INPUT_ACTIONS.RIGHT_A_P, _playerNum).inputEvent, UpdateLoopType.Update, "RightAnag");
            playerIO[_playerNum - 1].AddInputEventDelegate(dDInputManager.GetInputAction(INPUT_ACTIONS.LEFT_A_R, _playerNum).inputEvent, UpdateLoopType.Update, "LeftAnag");
            playerIO[_playerNum - 1].AddInputEventDelegate(dDInputManager.GetInputAction(INPUT_ACTIONS.RIGHT_A_R, _playerNum).inputEvent, UpdateLoopType.Update, "RightAnag");
            playerIO[_playerNum - 1].AddInputEventDelegate(dDInputManager.GetInputAction(INPUT_ACTIONS.UP_A_P, _playerNum).inputEvent, UpdateLoopType.Update, "UpAnag");
            playerIO[_playerNum - 1].AddInputEventDelegate(dDInputManager.GetInputAction(INPUT_ACTIONS.UP_A_R, _playerNum).inputEvent, UpdateLoopType.Update, "UpAnag");
            playerIO[_playerNum - 1].AddInputEventDelegate(dDInputManager.GetInputAction(INPUT_ACTIONS.DOWN_A_P, _playerNum).inputEvent, UpdateLoopType.Update, "DownAnag");
            playerIO[_playerNum - 1].AddInputEventDelegate(dDInputManager.GetInputAction(INPUT_ACTIONS.DOWN_A_R, _playerNum).inputEvent, UpdateLoopType.Update, "DownAnag");
            #endregion
        }

        #region Checking Inputs
        // Movement
        public bool IsLeftPressed(int playerNum)
        {
            // Left reads a positive "Horizontal" value and right reads a negative one. Button ids
            // 4 and 5 use the current frame's state.
            return playerIO[playerNum - 1].GetAxis("Horizontal") > 0.0f || playerIO[playerNum - 1].GetButton(4) ? true : false;
        }

        /// <summary>
        /// Mirrors IsLeftPressed: a negative "Horizontal" value or button id 5.
        /// </summary>
        public bool IsRightPressed(int playerNum)
        {
            return playerIO[playerNum - 1].GetAxis("Horizontal") < 0.0f || playerIO[playerNum - 1].GetButton(5) ? true : false;
        }

        #endregion

        /// <summary>
        /// In co-op, player 1 gets the keyboard only if player 1 has no joystick and no keyboard
        /// while player 2 holds a joystick. Otherwise, player 2 gets a joystick if it has neither a
        /// joystick nor the keyboard. With two or more pads, player 1's second pad goes to player
        /// 2. With exactly one pad plus the keyboard, player 2 takes that single pad, and the true
        /// argument removes it from player 1. Outside co-op, only the rule of
        /// OnSetUpMenuControllers applies. The method always saves at the end.
        /// </summary>
        public void OnAssign2PControllers()
        {
            // Assigns controlles like we want.
            if (GameSettings.Instance.GameMode == GameSettings.GAME_MODES.TWO_PLAYER_COOP)
            {
                // If there's no joysticks, and no keyboard has been assigned, assign keyboard to 1st
                if (playerIO[0].controllers.joystickCount <= 0 && !playerIO[0].controllers.hasKeyboard)
                {
                    if (playerIO[1].controllers.joystickCount >= 1)
                    {
                        playerIO[0].controllers.hasKeyboard = true;
                        playerIO[1].controllers.hasKeyboard = false;
                    }
                }
                // If there's no joystics, and no keyboard has been assigned, assign keyboard to second IF the keyboard is not assigned to control 1
                else if (playerIO[1].controllers.joystickCount <= 0 && !playerIO[1].controllers.hasKeyboard)
                {
                    // Different behaviour due to whether we have keyboard or joystick assigned to this control scheme.
                    if (playerIO[0].controllers.joystickCount > 1 ||
                        (playerIO[0].controllers.joystickCount == 1 && playerIO[0].controllers.hasKeyboard))
                    {
                        playerIO[1].controllers.AddController(ControllerType.Joystick,
                            playerIO[0].controllers.joystickCount == 1 ? playerIO[0].controllers.Joysticks[0].id : playerIO[0].controllers.Joysticks[1].id, true);
                    }
                }
            }
            else
            {
                // Always the main player controlls the game.
                if (playerIO[0].controllers.joystickCount <= 0 && !playerIO[0].controllers.hasKeyboard)
                {
                    playerIO[0].controllers.hasKeyboard = true;
                    playerIO[1].controllers.hasKeyboard = false;
                }
            }

            SavePlayerData();
        }

        public bool IsAnyKeyPressed()
        {
            // Returns false with no connected keyboard or no held key. On a hit it marks the
            // keyboard as the main input.
            if (!Rewired.ReInput.controllers.Keyboard.isConnected)
                return false;
            if (!Rewired.ReInput.controllers.Keyboard.GetAnyButton())
                return false;

            _isKeyboardMain = true;

            return true;
        }

        public bool IsAnyJoystickButtonPressed()
        {
            if (Rewired.ReInput.controllers.Joysticks.Count <= 0)
                return false;

            for (int i = 0; i < Rewired.ReInput.controllers.Joysticks.Count; ++i)
            {
                // Any held button, or a non-zero axis 0, counts. The first joystick that matches
                // marks joystick input as the main input.
                if (Rewired.ReInput.controllers.Joysticks[i].GetAnyButton() || Rewired.ReInput.controllers.Joysticks[i].GetAxis(0) != 0)
                {
                    _isKeyboardMain = false;

                    return true;
                }
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Vibrate specified player's controller
        /// </summary>
        /// <param name="playerNum"></param>
        #region Vibration Controls
        public void OnVibrateShort(int playerNum)
        {
            // Only 1 selects player 1; any other number vibrates player 2. Either way the slot
            // comes from IOController.Instance's control id, not from playerNum directly.
            if (playerNum == 1)
            {
                OnVibrtePlayerController(SHORT_VIB_INTENSITY, IOController.Instance.Player1ControlID);

                // This class has no StartCoroutine of its own, so the timer that calls the stop
                // handler runs on IOController.Instance. Each call starts its own timer, so an
                // earlier timer can stop a later rumble.
                ObdaRex.Timer timer = new ObdaRex.Timer(SHORT_VIB_TIME, false, OnStopVibrationP1); //set your timer according to your requirements
                IOController.Instance.StartCoroutine(timer.Start());
            }
            else
            {
                OnVibrtePlayerController(SHORT_VIB_INTENSITY, IOController.Instance.Player2ControlID);

                ObdaRex.Timer timer = new ObdaRex.Timer(SHORT_VIB_TIME, false, OnStopVibrationP2); //set your timer according to your requirements
                IOController.Instance.StartCoroutine(timer.Start());
            }
        }
        /// <summary>
        /// Same flow as OnVibrateShort, but at 1.0 intensity for 0.7 seconds.
        /// </summary>
        public void OnVibrateLong(int playerNum)
        {
            if (playerNum == 1)
            {
                OnVibrtePlayerController(LONG_VIB_INTENSITY, IOController.Instance.Player1ControlID);

                ObdaRex.Timer timer = new ObdaRex.Timer(LONG_VIB_TIME, false, OnStopVibrationP1); //set your timer according to your requirements
                IOController.Instance.StartCoroutine(timer.Start());
            }
            else
            {
                OnVibrtePlayerController(LONG_VIB_INTENSITY, IOController.Instance.Player2ControlID);

                ObdaRex.Timer timer = new ObdaRex.Timer(LONG_VIB_TIME, false, OnStopVibrationP2); //set your timer according to your requirements
                IOController.Instance.StartCoroutine(timer.Start());
            }
        }

        /// <summary>
        /// Does nothing when vibration is disabled in GameSettings. The control id is 1-based and
        /// is reduced by one to index playerIO.
        /// </summary>
        private void OnVibrtePlayerController(float _intensity, int playerControllerNum)
        {
            if (GameSettings.Instance.IsVibEnabled())
            {
                foreach (var j in playerIO[playerControllerNum-1].controllers.Joysticks)
                {
                    // Joysticks that cannot vibrate are skipped. Supporting joysticks drive at
                    // most their first two motors at the same strength.
                    if (!j.supportsVibration || j == null)
                        continue;

                    if (j.vibrationMotorCount > 0)
                    {
                        j.SetVibration(0, _intensity);
                    }
                    if (j.vibrationMotorCount > 1)
                    {
                        j.SetVibration(1, _intensity);
                    }
                }
            }
        }

        private void OnStopVibrationP2()
        {
            OnStopVibration(IOController.Instance.Player2ControlID);
        }

        private void OnStopVibrationP1()
        {
            OnStopVibration(IOController.Instance.Player1ControlID);
        }

        /// <summary>
        /// Stops every joystick of the player without checking the vibration setting, so a rumble
        /// started before the setting changed still ends.
        /// </summary>
        private void OnStopVibration(int playerControllerNum)
        {
            foreach (var j in playerIO[playerControllerNum-1].controllers.Joysticks)
            {
                j.StopVibration();
            }
        }
        #endregion

        /// <summary>
        /// Calls onFinished straight away, so the caller's continuation runs at once.
        /// </summary>
        public void OnShow2PWidget(Action onFinished, int playerNum)
        {
            // Do nothing.
            onFinished();
        }
    }
}
