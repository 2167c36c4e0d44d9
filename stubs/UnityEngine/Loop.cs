// Part of the engine stand-in: the engine's player loop. Engine is the stand-in's own host class (not Unity's API):
// the start program and the tests step frames with it. World keeps the live objects and runs their messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static string DataPath = AppContext.BaseDirectory;
        public static bool QuitRequested { get; internal set; }

        public static void Reset()
        {
            World.DestroyAll();
            Coroutines.Clear();
            Invokes.Clear();
            AsyncOperations.Clear();
            UnityEngine.Analytics.Analytics.SentEvents.Clear();
            AssetBundle.UnloadAll();
            Resources.Reset();
            SceneManager.ResetScenes();
            Time.Reset();
            Input.Reset();
            QuitRequested = false;
        }

        public static void Step(float deltaTime = 1f / 60f)
        {
            Time.BeginFrame(deltaTime);
            Input.BeginFrame();
            World.RunStarts();
            int fixedCount = 0;
            // Catch-up is capped at 50 fixed steps per frame here, while Unity caps it through
            // Time.maximumDeltaTime.
            while (Time.fixedPending + 1e-6f >= Time.fixedDeltaTime && fixedCount++ < 50)
            {
                Time.BeginFixed();
                World.Broadcast("FixedUpdate");
                Time.EndFixed();
            }
            World.RunStarts();
            World.Broadcast("Update");
            Invokes.Run();
            Coroutines.Run();
            World.EngineFrame(Time.deltaTime);
            World.Broadcast("LateUpdate");
            // OnGUI is sent once per frame here, while Unity calls OnGUI several times a frame,
            // once for each GUI event, such as layout and repaint.
            World.Broadcast("OnGUI");
            // Scheduled destroys take effect only after LateUpdate and OnGUI have run. An object
            // scheduled in Update therefore still receives both calls in that frame, while Unity
            // destroys it after the Update loop and before rendering.
            World.ProcessDestroys();
            AsyncOperations.Process();
            SceneManager.ProcessLoads();
            World.Compact();
        }

        public static bool Run(float seconds, float deltaTime = 1f / 60f)
        {
            float end = Time.unscaledTime + seconds;
            while (!QuitRequested && Time.unscaledTime + deltaTime * 0.5f < end) Step(deltaTime);
            return QuitRequested;
        }
    }

    internal sealed class SceneData
    {
        public string name = "";
    }

    internal static class World
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        internal static readonly SceneData DontDestroyScene = new SceneData { name = "DontDestroyOnLoad" };
        internal static SceneData ActiveScene = new SceneData();
        internal static SceneData LoadingScene;   // while sceneLoaded runs, new objects belong to the scene loaded

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            go.sceneData = LoadingScene ?? ActiveScene;
        }
        internal static GameObject[] LiveObjects() { return objects.Where(o => !o.isDestroyed).ToArray(); }

        // The active objects and their components of that type.
        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (var go in LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.isDestroyed) yield return c;
            }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go.isDestroyed || type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent failed: " + (type == null ? "null" : type.FullName));
                return null;
            }
            if (type == typeof(Transform)) return go.transform;
            if (type == typeof(RectTransform)) return MakeRectTransform(go);
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(req.m_Type0) == null) go.AddComponent(req.m_Type0);
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
            Attach(go, c);
            return c;
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.gameObject = go;
            go.components.Add(c);
            var b = c as Behaviour;
            if (b == null) return;
            behaviours.Add(b);
            if (go.activeInHierarchy) Awaken(b);
        }

        static RectTransform MakeRectTransform(GameObject go)
        {
            var old = go.transform;
            if (old is RectTransform rt0) return rt0;
            var rt = new RectTransform { localPos = old.localPos, localRot = old.localRot, localScl = old.localScl };
            rt.gameObject = go;
            rt.parentTransform = old.parentTransform;
            if (old.parentTransform != null) old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = rt;
            foreach (var child in old.children) { child.parentTransform = rt; rt.children.Add(child); }
            go.components[go.components.IndexOf(old)] = rt;
            go.transformComponent = rt;
            old.isDestroyed = true;
            return rt;
        }

        static void Awaken(Behaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            if (b is MonoBehaviour mb) Messages.Call(mb, "Awake");
            if (b.enabled && !b.isDestroyed && b.gameObject.activeInHierarchy) Enable(b);
        }
        internal static void Enable(Behaviour b)
        {
            if (b.live) return;
            b.live = true;
            b.EngineEnabled();
            if (b is MonoBehaviour mb) Messages.Call(mb, "OnEnable");
        }
        internal static void Disable(Behaviour b)
        {
            if (!b.live) return;
            b.live = false;
            b.EngineDisabled();
            if (b is MonoBehaviour mb) Messages.Call(mb, "OnDisable");
        }

        // A GameObject (and the part of its subtree that follows it) became active or inactive in the hierarchy.
        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            var subtree = go.transform.SelfAndDescendants(t => t == go.transform || t.gameObject.activeSelf).ToList();
            foreach (var t in subtree)
            {
                foreach (var c in t.gameObject.components.ToArray())
                {
                    var b = c as Behaviour;
                    if (b == null || b.isDestroyed) continue;
                    if (nowActive)
                    {
                        if (!t.gameObject.activeInHierarchy) break;
                        if (!b.awoken) Awaken(b);
                        else if (b.enabled) Enable(b);
                    }
                    else
                    {
                        if (t.gameObject.activeInHierarchy) break;
                        Disable(b);
                        if (b is MonoBehaviour mb) Coroutines.StopAll(mb);
                    }
                }
            }
        }

        internal static void RunStarts()
        {
            foreach (var b in behaviours.ToArray())
            {
                if (b.started || !b.live || b.isDestroyed) continue;
                b.started = true;
                if (b is MonoBehaviour mb) Messages.Call(mb, "Start");
            }
        }

        internal static void Broadcast(string message)
        {
            foreach (var b in behaviours.ToArray())
                if (b.live && b.started && !b.isDestroyed && b is MonoBehaviour mb) Messages.Call(mb, message);
        }

        internal static void EngineFrame(float deltaTime)
        {
            foreach (var b in behaviours.ToArray())
                if (b.live && !b.isDestroyed) Guard(() => b.EngineFrame(deltaTime));
        }

        // Runs a callback the engine raises (an event handler, an engine part's frame), logging what it throws.
        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static bool SendMessage(GameObject go, string methodName, object value)
        {
            bool received = false;
            foreach (var c in go.components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb.isDestroyed) continue;
                var method = Messages.Find(mb.GetType(), methodName, value);
                if (method == null) continue;
                received = true;
                Messages.CallMessage(mb, method, value);
            }
            return received;
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj.isDestroyed) return;
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, delay > 0f ? Time.time + delay : float.NegativeInfinity));
        }
        internal static void ProcessDestroys()
        {
            var due = pendingDestroys.Where(p => p.Value <= Time.time).ToList();
            pendingDestroys.RemoveAll(p => p.Value <= Time.time);
            foreach (var p in due) DestroyNow(p.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.isDestroyed) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c) DestroyComponent(c);
            else obj.isDestroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            var all = go.transform.SelfAndDescendants().ToList();
            foreach (var t in all)
                foreach (var c in t.gameObject.components.ToArray())
                    if (c is Behaviour b) Disable(b);
            foreach (var t in all)
                foreach (var c in t.gameObject.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken && !mb.isDestroyed) Messages.Call(mb, "OnDestroy");
            var parent = go.transform.parentTransform;
            if (parent != null) parent.children.Remove(go.transform);
            foreach (var t in all)
            {
                t.gameObject.isDestroyed = true;
                foreach (var c in t.gameObject.components) Forget(c);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                Disable(b);
                if (b is MonoBehaviour mb && mb.awoken) Messages.Call(mb, "OnDestroy");
            }
            c.gameObject.components.Remove(c);
            Forget(c);
        }

        static void Forget(Component c)
        {
            c.isDestroyed = true;
            if (c is Behaviour b) b.live = false;
            if (c is MonoBehaviour mb) { Coroutines.StopAll(mb); Invokes.Cancel(mb, null); }
        }

        // Destroys the roots of the scenes that match (OnDisable, OnDestroy), as a scene unload does.
        internal static void DestroyScenes(Func<SceneData, bool> match)
        {
            foreach (var go in LiveObjects())
                if (go.transform.parentTransform == null && match(go.sceneData)) DestroyNow(go);
        }

        internal static void DestroyAll()
        {
            DestroyScenes(s => true);
            pendingDestroys.Clear();
            objects.Clear();
            behaviours.Clear();
        }

        internal static void Compact()
        {
            objects.RemoveAll(o => o.isDestroyed);
            behaviours.RemoveAll(b => b.isDestroyed);
        }
    }

    // Finds a script's message methods by name (any visibility, base classes included) and calls them, logging
    // what they throw as the engine does.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> candidates = new Dictionary<(Type, string), MethodInfo[]>();
        static readonly Dictionary<(Type, string), MethodInfo> plain = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo[] Candidates(Type type, string name)
        {
            MethodInfo[] found;
            if (candidates.TryGetValue((type, name), out found)) return found;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1
                        && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition()))
                        list.Add(m);
            found = list.ToArray();
            candidates[(type, name)] = found;
            return found;
        }

        // The method that takes no argument, else the one that takes one.
        internal static MethodInfo Find(Type type, string name)
        {
            MethodInfo found;
            if (plain.TryGetValue((type, name), out found)) return found;
            var all = Candidates(type, name);
            found = all.FirstOrDefault(m => m.GetParameters().Length == 0) ?? all.FirstOrDefault();
            plain[(type, name)] = found;
            return found;
        }

        // The method that can take the value, else the one that takes nothing.
        internal static MethodInfo Find(Type type, string name, object value)
        {
            var all = Candidates(type, name);
            var one = all.FirstOrDefault(m => m.GetParameters().Length == 1 &&
                (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
            return one ?? all.FirstOrDefault(m => m.GetParameters().Length == 0);
        }

        internal static void Call(MonoBehaviour target, string name)
        {
            var m = Find(target.GetType(), name);
            if (m != null && m.GetParameters().Length == 0) CallMessage(target, m, null);
        }

        // A message method that returns IEnumerator runs as a coroutine, as Start can in the engine.
        internal static void CallMessage(MonoBehaviour target, MethodInfo method, object value)
        {
            if (Invoke(target, method, value) is IEnumerator routine && typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
                Coroutines.Start(target, routine);
        }

        internal static object Invoke(MonoBehaviour target, MethodInfo method, object value)
        {
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
    }
}
