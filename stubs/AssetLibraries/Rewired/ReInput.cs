// Stand-in for Rewired (input): ReInput, the library's entry point. It starts on first use (or from the InputManager's
// Awake) with players 0 and 1, the keyboard, and the actions and default keyboard map of keyboard_map.txt, then loads
// the saved user data. Each frame it reads the engine stand-in's key state (UnityEngine.Input.GetKey) into the
// players' action states, runs the listening InputMappers and calls the players' input event delegates. It is polled
// by the InputManager's Update and by a hidden updater object it creates; when the engine is reset (the updater is
// gone) it starts again from the defaults and the saved data.
// Stand-in only: SimulateJoystick(bool) connects or disconnects a gamepad.
using System;
using System.Collections.Generic;
using System.Linq;
using Rewired.Data;
using Rewired.Interfaces;
using Rewired.Internal;
using Rewired.Utils.Classes.Data;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        internal const string DefaultCategory = "Default";
        internal const string DefaultLayout = "Default";
        const int PlayerCount = 2;

        static bool initializing;
        static GameObject updater;
        static int lastPolledFrame = -1;
        static readonly List<InputAction> actions = new List<InputAction>();
        static readonly List<InputMapCategory> mapCategories = new List<InputMapCategory>();
        static readonly List<KeyboardMapFile.Binding> defaultBindings = new List<KeyboardMapFile.Binding>();
        static readonly List<Player> playerList = new List<Player>();
        static readonly List<Joystick> joystickList = new List<Joystick>();
        static readonly List<InputMapper> listeningMappers = new List<InputMapper>();
        static Keyboard keyboard;
        static int nextJoystickId;

        static PlayerHelper playerHelper = new PlayerHelper();
        static ControllerHelper controllerHelper = new ControllerHelper();
        static MappingHelper mappingHelper = new MappingHelper();
        static UserDataStore dataStore = new UserDataStore();

        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerPreDisconnectEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

        public static PlayerHelper players { get { Ready(); return playerHelper; } }
        public static ControllerHelper controllers { get { Ready(); return controllerHelper; } }
        public static MappingHelper mapping { get { Ready(); return mappingHelper; } }
        public static IUserDataStore userDataStore { get { Ready(); return dataStore; } }

        // Starts the library if it is not running (first use, or after an engine reset destroyed its updater).
        internal static void Ready()
        {
            if (updater != null || initializing) return;
            initializing = true;
            try { Initialize(); }
            finally { initializing = false; }
        }

        static void Initialize()
        {
            actions.Clear();
            mapCategories.Clear();
            defaultBindings.Clear();
            playerList.Clear();
            joystickList.Clear();
            listeningMappers.Clear();
            lastPolledFrame = -1;
            keyboard = new Keyboard();

            mapCategories.Add(new InputMapCategory(0, DefaultCategory, true));
            foreach (var b in KeyboardMapFile.LoadDefault().bindings)
            {
                if (mappingHelper.GetAction(b.actionName) == null)
                    actions.Add(new InputAction(actions.Count, b.actionName, 0));
                defaultBindings.Add(b);
            }
            for (int i = 0; i < PlayerCount; i++)
            {
                var p = new Player(i);
                p.controllers.hasKeyboard = i == 0;
                p.controllers.maps.LoadDefaultMaps(ControllerType.Keyboard);
                playerList.Add(p);
            }

            updater = new GameObject("Rewired ReInput");
            updater.AddComponent<ReInputUpdater>();
            UnityEngine.Object.DontDestroyOnLoad(updater);

            dataStore.Load();
        }

        internal static IEnumerable<KeyValuePair<int, KeyCode>> DefaultBindings(int playerId)
        {
            foreach (var b in defaultBindings)
                if (b.playerId == playerId && b.key != KeyCode.None)
                    yield return new KeyValuePair<int, KeyCode>(mappingHelper.GetAction(b.actionName).id, b.key);
        }

        // Once a frame, whoever calls first: the InputManager's Update or the hidden updater.
        internal static void Poll()
        {
            Ready();
            if (lastPolledFrame == Time.frameCount) return;
            lastPolledFrame = Time.frameCount;
            foreach (var p in playerList) p.Poll(actions.Count);
            foreach (var m in listeningMappers.ToArray()) m.Poll();
            foreach (var p in playerList) p.FireEvents();
        }

        internal static void StartListening(InputMapper mapper)
        {
            if (!listeningMappers.Contains(mapper)) listeningMappers.Add(mapper);
        }
        internal static void StopListening(InputMapper mapper) { listeningMappers.Remove(mapper); }

        // Stand-in only: a gamepad connects (given to the first player without one) or the last connected one
        // disconnects. Raises the connect, or the pre-disconnect and disconnect, events. Returns that gamepad.
        public static Joystick SimulateJoystick(bool connected)
        {
            Ready();
            if (connected)
            {
                var j = new Joystick(nextJoystickId, "Gamepad " + (nextJoystickId + 1));
                nextJoystickId++;
                joystickList.Add(j);
                var owner = playerList.FirstOrDefault(p => p.controllers.joystickCount == 0) ?? playerList[0];
                owner.controllers.AddController(ControllerType.Joystick, j.id, true);
                if (ControllerConnectedEvent != null) ControllerConnectedEvent(new ControllerStatusChangedEventArgs());
                return j;
            }
            if (joystickList.Count == 0) return null;
            var gone = joystickList[joystickList.Count - 1];
            var args = new ControllerStatusChangedEventArgs();
            if (ControllerPreDisconnectEvent != null) ControllerPreDisconnectEvent(args);
            joystickList.Remove(gone);
            gone.isConnected = false;
            foreach (var p in playerList) p.controllers.RemoveJoystick(gone);
            if (ControllerDisconnectedEvent != null) ControllerDisconnectedEvent(args);
            return gone;
        }

        public sealed class PlayerHelper
        {
            public Player GetPlayer(int playerId)
            {
                var p = playerList.FirstOrDefault(x => x.id == playerId);
                if (p == null) Debug.LogError("Rewired: no player with id " + playerId);
                return p;
            }
            internal IList<Player> AllPlayers { get { return playerList.AsReadOnly(); } }
        }

        public sealed class ControllerHelper
        {
            public Keyboard Keyboard { get { return keyboard; } }
            public IList<Joystick> Joysticks { get { return joystickList.AsReadOnly(); } }
        }

        public sealed class MappingHelper
        {
            public IEnumerable<InputAction> ActionsInCategory(int categoryId) { return actions.Where(a => a.categoryId == categoryId).ToArray(); }
            public IEnumerable<InputMapCategory> UserAssignableMapCategories { get { return mapCategories.Where(c => c.userAssignable).ToArray(); } }

            internal InputAction GetAction(string name) { return actions.FirstOrDefault(a => a.name == name); }
            internal string GetActionName(int id) { return id >= 0 && id < actions.Count ? actions[id].name : null; }
            internal InputMapCategory GetMapCategory(string name) { return mapCategories.FirstOrDefault(c => c.name == name); }
        }
    }
}
