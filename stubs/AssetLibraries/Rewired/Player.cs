// Stand-in for Rewired (input): a player, its controllers and maps, its per-frame action state (from the keyboard map
// when it holds the keyboard) and the input event delegates that ReInput calls each frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    public sealed class Player
    {
        struct Registration
        {
            public Action<InputActionEventData> callback;
            public int actionId;
        }

        readonly List<Registration> delegates = new List<Registration>();
        bool[] current = new bool[0], previous = new bool[0];

        public int id { get; private set; }
        public ControllerHelper controllers { get; private set; }

        internal Player(int id)
        {
            this.id = id;
            controllers = new ControllerHelper(this);
        }

        // Input events of the Update kind: the callback runs every frame for that action.
        public void AddInputEventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop, string actionName)
        {
            // The updateLoop argument is ignored in this stub, and every callback runs from the
            // once-a-frame poll, while Rewired calls it in the update loop that was chosen.
            var action = ReInput.mapping.GetAction(actionName);
            if (action == null)
            {
                Debug.LogError("Rewired: no action named " + actionName);
                return;
            }
            if (callback != null) delegates.Add(new Registration { callback = callback, actionId = action.id });
        }

        public void ClearInputEventDelegates() { delegates.Clear(); }

        // Keyboard actions are buttons: 1 while held, 0 otherwise.
        public float GetAxis(string actionName)
        {
            var action = ReInput.mapping.GetAction(actionName);
            return action != null && State(current, action.id) ? 1f : 0f;
        }

        public bool GetButton(int actionId) { return State(current, actionId); }
        internal bool GetButtonDown(int actionId) { return State(current, actionId) && !State(previous, actionId); }
        internal bool GetButtonUp(int actionId) { return !State(current, actionId) && State(previous, actionId); }

        static bool State(bool[] states, int actionId) { return actionId >= 0 && actionId < states.Length && states[actionId]; }

        internal void Poll(int actionCount)
        {
            previous = current;
            current = new bool[actionCount];
            // Only the keyboard feeds action state in this stub, so joysticks a player holds give
            // no input, unlike Rewired, which reads every assigned controller through its maps.
            if (!controllers.hasKeyboard) return;
            var maps = controllers.maps.KeyboardMaps().Where(m => m.enabled).ToArray();
            for (int a = 0; a < actionCount; a++)
                foreach (var map in maps)
                    if (map.IsHeld(a)) { current[a] = true; break; }
            // Only the keyboard can become the last active controller here, so
            // GetLastActiveController never returns a joystick in this stub.
            if (ReInput.controllers.Keyboard.GetAnyButton()) controllers.lastActive = ReInput.controllers.Keyboard;
        }

        internal void FireEvents()
        {
            foreach (var r in delegates.ToArray())
            {
                try { r.callback(new InputActionEventData(this, r.actionId)); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        public sealed class ControllerHelper
        {
            readonly Player player;
            readonly List<Joystick> joysticks = new List<Joystick>();
            internal Controller lastActive;

            internal ControllerHelper(Player player)
            {
                this.player = player;
                maps = new MapHelper(player);
            }

            public bool hasKeyboard { get; set; }
            public Keyboard Keyboard { get { return ReInput.controllers.Keyboard; } }
            public IList<Joystick> Joysticks { get { return joysticks.AsReadOnly(); } }
            public int joystickCount { get { return joysticks.Count; } }
            public MapHelper maps { get; private set; }

            // The controller that gave this player input last (null before any).
            public Controller GetLastActiveController() { return lastActive; }

            public void AddController<T>(int controllerId, bool removeFromOtherPlayers) where T : Controller
            {
                AddController(typeof(T) == typeof(Keyboard) ? ControllerType.Keyboard : ControllerType.Joystick, controllerId, removeFromOtherPlayers);
            }

            public void AddController(ControllerType controllerType, int controllerId, bool removeFromOtherPlayers)
            {
                if (controllerType == ControllerType.Keyboard)
                {
                    if (removeFromOtherPlayers)
                        foreach (var p in ReInput.players.AllPlayers) p.controllers.hasKeyboard = false;
                    hasKeyboard = true;
                    return;
                }
                var joystick = ReInput.controllers.Joysticks.FirstOrDefault(j => j.id == controllerId);
                if (joystick == null) return;
                if (removeFromOtherPlayers)
                    foreach (var p in ReInput.players.AllPlayers)
                        if (p != player) p.controllers.joysticks.Remove(joystick);
                if (!joysticks.Contains(joystick)) joysticks.Add(joystick);
            }

            internal void RemoveJoystick(Joystick joystick)
            {
                joysticks.Remove(joystick);
                if (lastActive == joystick) lastActive = null;
            }
        }

        public sealed class MapHelper
        {
            readonly Player player;
            readonly List<ControllerMap> maps = new List<ControllerMap>();

            internal MapHelper(Player player) { this.player = player; }

            internal IEnumerable<ControllerMap> KeyboardMaps() { return maps.Where(m => m.controllerType == ControllerType.Keyboard); }

            // Loads a layout's map from the defaults, replacing the one loaded before. Only the keyboard's "Default"
            // layout has bindings in the shipped data; any other layout loads as an empty map.
            public void LoadMap(ControllerType controllerType, int controllerId, string categoryName, string layoutName, bool startEnabled)
            {
                var category = ReInput.mapping.GetMapCategory(categoryName);
                if (category == null)
                {
                    Debug.LogError("Rewired: no map category named " + categoryName);
                    return;
                }
                RemoveMap(controllerType, controllerId, categoryName, layoutName);
                var map = new ControllerMap(controllerType, controllerId, category.id, layoutName, startEnabled);
                if (controllerType == ControllerType.Keyboard && layoutName == ReInput.DefaultLayout)
                    foreach (var b in ReInput.DefaultBindings(player.id))
                        map.Add(b.Key, b.Value);
                maps.Add(map);
            }

            public void RemoveMap(ControllerType controllerType, int controllerId, string categoryName, string layoutName)
            {
                var category = ReInput.mapping.GetMapCategory(categoryName);
                if (category == null) return;
                maps.RemoveAll(m => m.controllerType == controllerType && m.controllerId == controllerId
                                    && m.categoryId == category.id && m.layoutName == layoutName);
            }

            public void LoadDefaultMaps(ControllerType controllerType)
            {
                maps.RemoveAll(m => m.controllerType == controllerType);
                // For joysticks this stub only clears the maps and loads none, while Rewired loads
                // the default maps for that controller type.
                if (controllerType == ControllerType.Keyboard)
                    LoadMap(ControllerType.Keyboard, ReInput.controllers.Keyboard.id, ReInput.DefaultCategory, ReInput.DefaultLayout, true);
            }

            public ControllerMap GetFirstMapInCategory(ControllerType controllerType, int controllerId, int mapCategoryId)
            {
                return maps.FirstOrDefault(m => m.controllerType == controllerType && m.controllerId == controllerId && m.categoryId == mapCategoryId);
            }
        }
    }

    // What an input event callback receives: the player's state for one action this frame.
    public struct InputActionEventData
    {
        readonly Player player;
        readonly int actionId;

        internal InputActionEventData(Player player, int actionId)
        {
            this.player = player;
            this.actionId = actionId;
        }

        public float GetAxis() { return player.GetButton(actionId) ? 1f : 0f; }
        public bool GetButtonDown() { return player.GetButtonDown(actionId); }
        public bool GetButtonUp() { return player.GetButtonUp(actionId); }
        public bool GetButton() { return player.GetButton(actionId); }
    }
}
