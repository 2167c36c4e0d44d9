// Part of the engine stand-in: UnityEngine.Component and Behaviour (what every script and engine part attaches with).

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } internal set { owner = value; } }
        public Transform transform { get { return ReferenceEquals(owner, null) ? null : owner.transform; } }
        public override string name
        {
            get { return ReferenceEquals(owner, null) ? base.name : owner.name; }
            set { if (ReferenceEquals(owner, null)) base.name = value; else owner.name = value; }
        }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public bool CompareTag(string tag) { return owner.CompareTag(tag); }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
    }

    // A component that can be switched on and off; the loop keeps its life-cycle state here.
    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        internal bool awoken, live, started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (!isDestroyed && awoken && owner != null && owner.activeInHierarchy)
                {
                    if (value) World.Enable(this); else World.Disable(this);
                }
            }
        }
        public bool isActiveAndEnabled { get { return isEnabled && !isDestroyed && owner != null && owner.activeInHierarchy; } }

        // Engine parts (Animator, VideoPlayer...) advance their own state each frame through this.
        internal virtual void EngineFrame(float deltaTime) { }
        internal virtual void EngineEnabled() { }
        internal virtual void EngineDisabled() { }
    }
}
