// Part of the engine stand-in: coroutines (Coroutine, the yield instructions, AsyncOperation) and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal int yieldFrame;
        internal float dueTime;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Work that completes over later frames (scene loads, resource and bundle requests).
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }

        internal void Complete() { isDone = true; }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (owner.isDestroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            running.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(c); return; }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) Finish(c);
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitFor = y;
                c.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.dueTime = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine c)
        {
            var y = c.waitFor;
            if (Time.frameCount <= c.yieldFrame) return false;
            if (y is WaitForSeconds) return Time.time >= c.dueTime;
            if (y is AsyncOperation op) return op.isDone;
            // Any other yielded value resumes the coroutine on a later frame. A yielded Coroutine
            // is not waited on, unlike Unity, which resumes only after that coroutine ends.
            return true;
        }

        internal static void Run()
        {
            foreach (var c in running.ToArray())
            {
                if (c.done) continue;
                // Coroutines stop here only when the owner is destroyed, unlike Unity, which also
                // stops them when the game object is deactivated.
                if (c.owner.isDestroyed) { Finish(c); continue; }
                if (Ready(c)) Advance(c);
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            running.Remove(c);
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var c in running.Where(c => c.owner == (object)owner && match(c)).ToList()) Finish(c);
        }
        internal static void StopAll(MonoBehaviour owner) { Stop(owner, c => true); }
        internal static void Clear() { foreach (var c in running.ToList()) Finish(c); }
    }

    // Invoke / InvokeRepeating timers, on scaled time.
    internal static class Invokes
    {
        sealed class Pending
        {
            public MonoBehaviour target;
            public string method;
            public float due, repeat;
        }
        static readonly List<Pending> pending = new List<Pending>();

        internal static void Add(MonoBehaviour target, string method, float delay, float repeat)
        {
            if (Messages.Find(target.GetType(), method) == null)
            {
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            pending.Add(new Pending { target = target, method = method, due = Time.time + delay, repeat = repeat });
        }

        internal static void Run()
        {
            foreach (var p in pending.ToArray())
            {
                if (!pending.Contains(p) || p.due > Time.time) continue;
                if (p.target.isDestroyed) { pending.Remove(p); continue; }
                if (p.repeat > 0f) p.due += p.repeat; else pending.Remove(p);
                Messages.Call(p.target, p.method);
            }
        }

        internal static void Cancel(MonoBehaviour target, string method)
        {
            pending.RemoveAll(p => p.target == (object)target && (method == null || p.method == method));
        }
        internal static void Clear() { pending.Clear(); }
    }
}
