// Stand-in for Rewired (input): actions, map categories, and the controller maps that bind keys to actions.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    public sealed class InputAction
    {
        public int id { get; private set; }
        public string name { get; private set; }
        public int categoryId { get; private set; }

        internal InputAction(int id, string name, int categoryId)
        {
            this.id = id;
            this.name = name;
            this.categoryId = categoryId;
        }
    }

    public sealed class InputMapCategory
    {
        public int id { get; private set; }
        public string name { get; private set; }
        public bool userAssignable { get; private set; }

        internal InputMapCategory(int id, string name, bool userAssignable)
        {
            this.id = id;
            this.name = name;
            this.userAssignable = userAssignable;
        }
    }

    // One binding in a map: a key that drives an action.
    public sealed class ActionElementMap
    {
        static int nextId;

        public int id { get; private set; }
        public int actionId { get; private set; }
        public KeyCode keyCode { get; internal set; }
        public ControllerMap controllerMap { get; internal set; }
        // The key's display name, "Left Arrow", "Z", "Space".
        public string elementIdentifierName { get { return DisplayName(keyCode); } }

        internal ActionElementMap(int actionId, KeyCode keyCode)
        {
            id = nextId++;
            this.actionId = actionId;
            this.keyCode = keyCode;
        }

        static string DisplayName(KeyCode key)
        {
            string raw = key.ToString();
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < raw.Length; i++)
            {
                if (i > 0 && char.IsUpper(raw[i]) && !char.IsUpper(raw[i - 1])) sb.Append(' ');
                sb.Append(raw[i]);
            }
            return sb.ToString();
        }
    }

    public sealed class ControllerMap
    {
        readonly List<ActionElementMap> elementMaps = new List<ActionElementMap>();

        public ControllerType controllerType { get; private set; }
        public int controllerId { get; private set; }
        public int categoryId { get; private set; }
        public string layoutName { get; private set; }
        public bool enabled { get; internal set; }

        internal ControllerMap(ControllerType type, int controllerId, int categoryId, string layoutName, bool enabled)
        {
            controllerType = type;
            this.controllerId = controllerId;
            this.categoryId = categoryId;
            this.layoutName = layoutName;
            this.enabled = enabled;
        }

        public IEnumerable<ActionElementMap> AllMaps { get { return elementMaps.ToArray(); } }

        public IEnumerable<ActionElementMap> ElementMapsWithAction(int actionId)
        {
            return elementMaps.Where(m => m.actionId == actionId).ToArray();
        }

        // Null when the map holds no binding with that id.
        public ActionElementMap GetElementMap(int elementMapId)
        {
            return elementMaps.FirstOrDefault(m => m.id == elementMapId);
        }

        internal void Add(int actionId, KeyCode key)
        {
            elementMaps.Add(new ActionElementMap(actionId, key) { controllerMap = this });
        }

        internal void Remove(ActionElementMap aem)
        {
            if (elementMaps.Remove(aem)) aem.controllerMap = null;
        }

        internal bool IsHeld(int actionId)
        {
            foreach (var m in elementMaps)
                if (m.actionId == actionId && m.keyCode != KeyCode.None && UnityEngine.Input.GetKey(m.keyCode)) return true;
            return false;
        }
    }
}
