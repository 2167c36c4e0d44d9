// Stand-in for Rewired (input): InputMapper, the remapping of a binding. Start(context) listens from the next frame;
// the first key pressed goes to the context's action in its map (replacing actionElementMapToReplace, or added).
// When another binding of that map already uses the key, ConflictFoundEvent is raised and the mapping waits for
// responseCallback (Replace removes the other bindings, Cancel stops); with no handler the option
// defaultActionWhenConflictFound answers. InputMappedEvent reports the new binding; TimedOutEvent is raised when no
// key comes within options.timeout seconds (unscaled time).
using System;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    public struct ElementAssignment
    {
        public KeyCode keyCode;
    }

    public sealed class InputMapper
    {
        public enum ConflictResponse { Cancel = 0, Replace = 1 }

        public sealed class Options
        {
            public float timeout = 5f;
            public bool allowAxes = true;
            /// <summary>
            /// allowAxes, allowKeyboardKeysWithModifiers and checkForConflictsWithSystemPlayer are
            /// never read in this stub, while Rewired's InputMapper applies them when it polls for
            /// input.
            /// </summary>
            public bool allowKeyboardKeysWithModifiers = true;
            public bool checkForConflictsWithSystemPlayer;
            public ConflictResponse defaultActionWhenConflictFound = ConflictResponse.Replace;
        }

        public sealed class Context
        {
            public int actionId;
            public ControllerMap controllerMap;
            public ActionElementMap actionElementMapToReplace;
        }

        public sealed class ConflictFoundEventData
        {
            public ElementAssignment assignment;
            public Action<ConflictResponse> responseCallback;
        }

        public sealed class InputMappedEventData { }

        public sealed class TimedOutEventData { }

        Context context;
        int startFrame;
        float startTime;
        bool awaitingResponse;

        public Options options { get; private set; }

        public event Action<ConflictFoundEventData> ConflictFoundEvent;
        public event Action<InputMappedEventData> InputMappedEvent;
        public event Action<TimedOutEventData> TimedOutEvent;

        public InputMapper() { options = new Options(); }

        public bool Start(Context mappingContext)
        {
            if (mappingContext == null || mappingContext.controllerMap == null) return false;
            context = mappingContext;
            awaitingResponse = false;
            startFrame = Time.frameCount;
            startTime = Time.unscaledTime;
            ReInput.StartListening(this);
            return true;
        }

        void Stop()
        {
            context = null;
            awaitingResponse = false;
            ReInput.StopListening(this);
        }

        internal void Poll()
        {
            if (context == null || awaitingResponse || Time.frameCount == startFrame) return;
            // Only keyboard keys are polled here, so joystick and mouse elements can never be
            // mapped in this stub, unlike Rewired's InputMapper, which listens to those
            // controllers too.
            var key = Keyboard.Keys.FirstOrDefault(k => UnityEngine.Input.GetKeyDown(k));
            if (key == KeyCode.None)
            {
                if (options.timeout > 0f && Time.unscaledTime - startTime >= options.timeout)
                {
                    Stop();
                    if (TimedOutEvent != null) TimedOutEvent(new TimedOutEventData());
                }
                return;
            }

            var replaced = context.actionElementMapToReplace;
            var conflicts = context.controllerMap.AllMaps.Where(m => m.keyCode == key && m != replaced).ToArray();
            if (conflicts.Length == 0)
            {
                Assign(key, conflicts);
                return;
            }
            var data = new ConflictFoundEventData { assignment = new ElementAssignment { keyCode = key } };
            var pending = context;
            data.responseCallback = response =>
            {
                if (context != pending || !awaitingResponse) return;
                awaitingResponse = false;
                if (response == ConflictResponse.Cancel) Stop();
                else Assign(key, conflicts);
            };
            awaitingResponse = true;
            if (ConflictFoundEvent != null) ConflictFoundEvent(data);
            else data.responseCallback(options.defaultActionWhenConflictFound);
        }

        void Assign(KeyCode key, ActionElementMap[] toRemove)
        {
            var map = context.controllerMap;
            foreach (var c in toRemove) map.Remove(c);
            var target = context.actionElementMapToReplace;
            if (target != null && target.controllerMap == map) target.keyCode = key;
            else map.Add(context.actionId, key);
            Stop();
            if (InputMappedEvent != null) InputMappedEvent(new InputMappedEventData());
        }
    }
}
