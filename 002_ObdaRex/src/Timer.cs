/*
 * Runs a callback after a delay as a coroutine body, once or again and again when repeating. Stop
 * ends the loop at the next wake-up, and the static Start builds a one-shot timer in a single
 * call.
 */
using System;
using System.Collections;
using UnityEngine;

namespace ObdaRex
{
    /// <summary>
    /// Calls back after a delay (again and again when repeating); Start() is run as a coroutine.
    /// </summary>
    public class Timer
    {
        private readonly float seconds;
        private readonly bool autoRepeat;
        private readonly Action callback;
        private bool stopped;

        public Timer(float _seconds, bool autoRepeat, Action _callback)
        {
            seconds = _seconds;
            this.autoRepeat = autoRepeat;
            callback = _callback;
        }

        public IEnumerator Start()
        {
            // This runs only when the coroutine takes its first step, so a Stop called before then
            // is cleared and the timer still fires.
            stopped = false;
            do
            {
                yield return new WaitForSeconds(seconds);
                // Stop does not cut the current wait short: the wait runs out, and then the
                // callback is skipped.
                if (stopped)
                    yield break;
                if (callback != null)
                    callback();
            } while (autoRepeat && !stopped);
        }

        public void Stop()
        {
            stopped = true;
        }

        public static IEnumerator Start(float _seconds, Action _callback)
        {
            return new Timer(_seconds, false, _callback).Start();
        }
    }
}
