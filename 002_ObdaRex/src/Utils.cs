using UnityEngine;

namespace ObdaRex
{
    public static class Utils
    {
        /// <summary>
        /// The first object named _name below _parent, at any depth; null when there is none.
        /// </summary>
        public static GameObject getChildGameObject(this GameObject _parent, string _name)
        {
            foreach (Transform child in _parent.GetComponentsInChildren<Transform>(true))
            {
                if (child.gameObject != _parent && child.name == _name)
                    return child.gameObject;
            }
            return null;
        }

        /// <summary>
        /// True for an engine object that has been destroyed: the reference is kept but the
        /// engine's null test answers true.
        /// </summary>
        public static bool IsDestroyed(object _obj)
        {
            Object engineObject = _obj as Object;
            return !ReferenceEquals(engineObject, null) && engineObject == null;
        }

        public static void SetLayerRecursively(GameObject _obj, int _layer)
        {
            _obj.layer = _layer;
            foreach (Transform child in _obj.transform)
                SetLayerRecursively(child.gameObject, _layer);
        }
    }
}
