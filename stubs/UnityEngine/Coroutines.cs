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
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal int yieldFrame, yieldFixedStep;
        internal float dueTime;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float waitUntil = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (waitUntil < 0f) waitUntil = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < waitUntil) return true;
                waitUntil = -1f;
                return false;
            }
        }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    // Work that completes over later frames (scene loads, resource and bundle requests).
    public class AsyncOperation : YieldInstruction
    {
        bool done;
        public bool isDone { get { return done; } }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            if (done) return;
            done = true;
            progress = 1f;
            if (completed != null) World.Guard(() => completed(this));
        }
    }

    internal static class Coroutines
    {
        internal enum Phase { Fixed, Update, EndOfFrame }
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (owner.isDestroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, root = routine, methodName = methodName };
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
                catch (Exception e) { Debug.LogException(e, c.owner); Finish(c); return; }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) Finish(c);
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { c.stack.Push(nested); continue; }
                c.waitFor = y;
                c.yieldFrame = Time.frameCount;
                c.yieldFixedStep = Time.fixedStepCount;
                if (y is WaitForSeconds w) c.dueTime = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine c, Phase phase)
        {
            var y = c.waitFor;
            if (y is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
            if (y is WaitForFixedUpdate) return phase == Phase.Fixed && Time.fixedStepCount > c.yieldFixedStep;
            if (phase != Phase.Update || Time.frameCount <= c.yieldFrame) return false;
            if (y is WaitForSeconds) return Time.time >= c.dueTime;
            if (y is Coroutine other) return other.done;
            if (y is AsyncOperation op) return op.isDone;
            if (y is CustomYieldInstruction custom) return !custom.keepWaiting;
            return true;
        }

        internal static void Run(Phase phase)
        {
            foreach (var c in running.ToArray())
            {
                if (c.done) continue;
                if (c.owner.isDestroyed) { Finish(c); continue; }
                if (Ready(c, phase)) Advance(c);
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
        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return pending.Any(p => p.target == (object)target && (method == null || p.method == method));
        }
        internal static void Clear() { pending.Clear(); }
    }
}
