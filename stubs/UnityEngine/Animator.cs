// Part of the engine stand-in: Animator (states by name, normalized time advancing over a blank clip of
// one second), its controller holder, and the legacy Animation/AnimationState. Animation events are not
// simulated: a test sends them with SendMessage.
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    // The controller is art: this holder keeps what a test declares of it, the entry state and the transitions
    // taken when a state's clip ends (the stand-in's own additions).
    public class RuntimeAnimatorController : Object
    {
        internal readonly Dictionary<int, string> exits = new Dictionary<int, string>();
        public string entryState { get; set; } = "";
        public void AddTransition(string fromState, string toState) { exits[Animator.StringToHash(fromState)] = toState; }
    }

    public struct AnimatorStateInfo
    {
        internal int hash, pathHash;
        internal float time;

        public float normalizedTime { get { return time; } }
        public bool IsName(string name)
        {
            int h = Animator.StringToHash(name);
            return h == hash || h == pathHash;
        }
        public bool IsTag(string tag) { return false; }
    }

    public class Animator : Behaviour
    {
        string stateName;
        float stateTime;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        string CurrentState { get { return stateName ?? (runtimeAnimatorController == null ? "" : runtimeAnimatorController.entryState); } }

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return (int)~crc;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            bool same = stateName == CurrentState;
            this.stateName = stateName;
            if (!float.IsNegativeInfinity(normalizedTime)) stateTime = normalizedTime;
            else if (!same) stateTime = 0f;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            var name = CurrentState;
            return new AnimatorStateInfo { hash = StringToHash(name), pathHash = StringToHash("Base Layer." + name), time = stateTime };
        }

        // Parameters drive the controller's transitions, which are art: they are only kept.
        readonly System.Collections.Generic.Dictionary<string, bool> bools = new System.Collections.Generic.Dictionary<string, bool>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public void StopPlayback() { }

        internal override void EngineFrame(float deltaTime)
        {
            stateTime += deltaTime;
            string next;
            if (stateTime >= 1f && runtimeAnimatorController != null
                && runtimeAnimatorController.exits.TryGetValue(StringToHash(CurrentState), out next))
            {
                stateName = next;
                stateTime -= 1f;
            }
        }
    }

    // The legacy Animation: its states come with the art, so the list stays empty here.
    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
    }

    public class AnimationState
    {
        public string name { get; }
    }
}
