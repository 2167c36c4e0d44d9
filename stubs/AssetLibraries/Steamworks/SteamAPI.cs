// Stand-in for Steamworks.NET (leaderboards, a game service, not rebuilt): SteamAPI and CallResult. An asynchronous
// call's answer is queued when the call is made and delivered by the next SteamAPI.RunCallbacks to the CallResult
// that Set the call's handle (a CallResult follows only its latest call). Also the global SteamManager the game reads.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamAPI
    {
        static ulong nextCall = 1;
        static readonly List<KeyValuePair<ulong, object>> completed = new List<KeyValuePair<ulong, object>>();
        internal static readonly Dictionary<ulong, Action<object>> waiting = new Dictionary<ulong, Action<object>>();

        internal static bool IsInitialized { get; private set; }

        public static bool Init()
        {
            IsInitialized = true;
            return true;
        }

        // Ends the session; in the stand-in the service's memory (the leaderboards) goes with it.
        public static void Shutdown()
        {
            IsInitialized = false;
            completed.Clear();
            waiting.Clear();
            SteamUserStats.Clear();
        }

        // Answers the calls completed before this run; calls made by the callbacks answer on the next run.
        public static void RunCallbacks()
        {
            var due = completed.ToArray();
            completed.Clear();
            foreach (var c in due)
            {
                Action<object> deliver;
                if (!waiting.TryGetValue(c.Key, out deliver)) continue;
                waiting.Remove(c.Key);
                deliver(c.Value);
            }
        }

        internal static SteamAPICall_t Complete(object result)
        {
            var handle = new SteamAPICall_t(nextCall++);
            completed.Add(new KeyValuePair<ulong, object>(handle.m_SteamAPICall, result));
            return handle;
        }
    }

    public sealed class CallResult<T>
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        APIDispatchDelegate func;
        ulong handle;

        public static CallResult<T> Create(APIDispatchDelegate func = null) { return new CallResult<T> { func = func }; }

        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
        {
            if (func != null) this.func = func;
            if (handle != 0) SteamAPI.waiting.Remove(handle);
            handle = hAPICall.m_SteamAPICall;
            SteamAPI.waiting[handle] = result =>
            {
                handle = 0;
                if (this.func != null) this.func((T)result, false);
            };
        }
    }
}

// The game's Steam bootstrap, read for whether Steam is up.
public static class SteamManager
{
    public static bool Initialized { get { return Steamworks.SteamAPI.IsInitialized; } }
}
