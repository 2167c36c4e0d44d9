// Part of the engine stand-in: UnityEngine.GameObject (components, active flags, tags, layers, Find, messages).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformComponent;
        internal SceneData sceneData;      // meaningful on roots: the scene the hierarchy belongs to
        internal bool isAsset;             // a prefab template: in no scene, never alive
        internal bool activeFlag = true;
        string tagName = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asAsset)
        {
            this.name = name;
            isAsset = asAsset;
            transformComponent = new Transform();
            transformComponent.gameObject = this;
            components.Add(transformComponent);
            if (!asAsset) World.Register(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return transformComponent; } }
        /// <summary>
        /// Any int is kept here, while Unity accepts only layers 0 to 31 and logs an error for any
        /// other.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is kept as a tag here and null becomes Untagged; Unity rejects a tag that is
        /// not defined in its tag list.
        /// </summary>
        public string tag { get { return tagName; } set { tagName = value ?? "Untagged"; } }
        public bool CompareTag(string tag) { return tagName == tag; }

        public bool activeSelf { get { return activeFlag; } }
        public bool activeInHierarchy
        {
            get
            {
                if (isDestroyed || isAsset || !activeFlag) return false;
                var p = transformComponent.parent;
                return ReferenceEquals(p, null) || p.gameObject.activeInHierarchy;
            }
        }
        public void SetActive(bool value)
        {
            if (activeFlag == value || isDestroyed) return;
            bool was = activeInHierarchy;
            activeFlag = value;
            bool now = activeInHierarchy;
            if (was != now) World.ActivationChanged(this, now);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType) { return World.AddComponent(this, componentType); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.isDestroyed) return c;
            return null;
        }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)Collect(typeof(T), Descendants(includeInactive)).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Collect(typeof(T), Descendants(includeInactive)).Cast<T>().ToArray(); }

        IEnumerable<GameObject> Descendants(bool includeInactive)
        {
            return transform.SelfAndDescendants(includeInactive ? null : (Func<Transform, bool>)(t => t.gameObject.ActiveForSearch))
                .Select(t => t.gameObject);
        }
        // A prefab asset's objects are searched by their own active flags, as the engine searches a prefab.
        bool ActiveForSearch
        {
            get { return isAsset ? activeFlag && (ReferenceEquals(transform.parent, null) || transform.parent.gameObject.ActiveForSearch) : activeInHierarchy; }
        }
        static IEnumerable<Component> Collect(Type type, IEnumerable<GameObject> objects)
        {
            foreach (var go in objects)
                foreach (var c in go.components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.isDestroyed) yield return c;
        }

        public void SendMessage(string methodName, object value)
        {
            if (!World.SendMessage(this, methodName, value)) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            bool received = false;
            foreach (var go in Descendants(false).ToList()) received |= World.SendMessage(go, methodName, null);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            var parts = name.Split('/');
            bool fromRoot = name.StartsWith("/");
            var path = parts.Where(p => p.Length > 0).ToArray();
            if (path.Length == 0) return null;
            foreach (var go in World.LiveObjects())
            {
                if (go.name != path[path.Length - 1] || !go.activeInHierarchy) continue;
                var t = go.transform;
                bool ok = true;
                for (int i = path.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.parent;
                    ok = !ReferenceEquals(t, null) && t.name == path[i];
                }
                if (ok && fromRoot) ok = ReferenceEquals(t.parent, null);
                if (ok) return go;
            }
            return null;
        }
        /// <summary>
        /// A tag that is not defined just matches nothing in this stub, while Unity throws a
        /// UnityException for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return World.LiveObjects().Where(g => g.tagName == tag && g.activeInHierarchy).ToArray();
        }
    }
}
