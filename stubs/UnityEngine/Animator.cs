// Part of the engine stand-in: Animator (states by name, parameters, normalized time advancing over a blank clip of
// one second), its controller holder, and the legacy Animation/AnimationState/AnimationClip. Animation events are not
// simulated: a test sends them with SendMessage.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 30f;
        public bool legacy { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    // The controller is art: this holder keeps what a test declares of it, the entry state and the transitions
    // taken when a state's clip ends (the stand-in's own additions).
    public class RuntimeAnimatorController : Object
    {
        internal readonly Dictionary<int, string> exits = new Dictionary<int, string>();
        public string entryState { get; set; } = "";
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
        public void AddTransition(string fromState, string toState) { exits[Animator.StringToHash(fromState)] = toState; }
    }

    public struct AnimatorStateInfo
    {
        internal int hash, pathHash;
        internal float time, stateSpeed;

        public int shortNameHash { get { return hash; } }
        public int nameHash { get { return pathHash; } }
        public int fullPathHash { get { return pathHash; } }
        public int tagHash { get { return 0; } }
        public float normalizedTime { get { return time; } }
        public float length { get { return 1f; } }
        public float speed { get { return stateSpeed; } }
        public float speedMultiplier { get { return 1f; } }
        public bool loop { get { return false; } }
        public bool IsName(string name)
        {
            int h = Animator.StringToHash(name);
            return h == hash || h == pathHash;
        }
        public bool IsTag(string tag) { return false; }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; set; }
        public float weight { get; set; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        string stateName;
        float stateTime;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public bool keepAnimatorControllerStateOnDisable { get; set; }
        public bool isInitialized { get { return true; } }
        public bool hasBoundPlayables { get { return runtimeAnimatorController != null; } }
        public int layerCount { get { return 1; } }
        public bool isPlayingBack { get; private set; }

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

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            bool same = stateName == CurrentState;
            this.stateName = stateName;
            if (!float.IsNegativeInfinity(normalizedTime)) stateTime = normalizedTime;
            else if (!same) stateTime = 0f;
        }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(NameOfHash(stateNameHash), layer, normalizedTime);
        }
        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = float.NegativeInfinity) { Play(stateName, layer, fixedTime); }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
        {
            Play(stateName, layer, normalizedTimeOffset);
        }
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1) { Play(stateName, layer); }
        string NameOfHash(int hash)
        {
            if (runtimeAnimatorController != null)
                foreach (var s in runtimeAnimatorController.exits.Values.Concat(new[] { runtimeAnimatorController.entryState }))
                    if (StringToHash(s) == hash) return s;
            return "#" + hash;
        }
        public bool HasState(int layerIndex, int stateID) { return StringToHash(CurrentState) == stateID; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            var name = CurrentState;
            int hash = name.StartsWith("#") ? int.Parse(name.Substring(1)) : StringToHash(name);
            return new AnimatorStateInfo { hash = hash, pathHash = StringToHash("Base Layer." + name), time = stateTime, stateSpeed = speed };
        }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) { return new AnimatorClipInfo[0]; }
        public bool IsInTransition(int layerIndex) { return false; }
        public float GetLayerWeight(int layerIndex) { return 1f; }
        public void SetLayerWeight(int layerIndex, float weight) { }
        public string GetLayerName(int layerIndex) { return "Base Layer"; }

        T Get<T>(string name) { object v; return parameters.TryGetValue(StringToHash(name), out v) && v is T t ? t : default(T); }
        public bool GetBool(string name) { return Get<bool>(name); }
        public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { parameters[id] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
        public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
        public void SetFloat(int id, float value) { parameters[id] = value; }
        public int GetInteger(string name) { return Get<int>(name); }
        public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { parameters[id] = value; }
        public void SetTrigger(string name) { parameters[StringToHash(name)] = true; }
        public void SetTrigger(int id) { parameters[id] = true; }
        public void ResetTrigger(string name) { parameters.Remove(StringToHash(name)); }
        public void ResetTrigger(int id) { parameters.Remove(id); }
        public bool IsParameterSet(string name) { return parameters.ContainsKey(StringToHash(name)); }

        public void Rebind() { stateName = null; stateTime = 0f; parameters.Clear(); }
        public void StartPlayback() { isPlayingBack = true; }
        public void StopPlayback() { isPlayingBack = false; }
        public void Update(float deltaTime) { Advance(deltaTime); }

        internal override void EngineFrame(float deltaTime)
        {
            Advance(updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : deltaTime);
        }
        void Advance(float deltaTime)
        {
            stateTime += deltaTime * speed;
            string next;
            if (stateTime >= 1f && runtimeAnimatorController != null
                && runtimeAnimatorController.exits.TryGetValue(StringToHash(CurrentState), out next))
            {
                stateName = next;
                stateTime -= 1f;
            }
        }
    }

    public class AnimationState
    {
        internal float startedAt = -1f;
        public string name { get; set; }
        public AnimationClip clip { get; set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; } = 1f;
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip == null ? 1f : clip.length; } }
        public float time { get { return startedAt < 0f ? 0f : (Time.time - startedAt) * speed; } set { startedAt = Time.time - value / (speed == 0f ? 1f : speed); } }
        public float normalizedTime { get { return time / length; } set { time = value * length; } }
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool isPlaying { get { return states.Any(s => IsPlaying(s)); } }
        public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
        public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }
        public int GetClipCount() { return states.Count; }

        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            states.Add(new AnimationState { name = newName, clip = clip });
            if (this.clip == null) this.clip = clip;
        }
        public void RemoveClip(string clipName) { states.RemoveAll(s => s.name == clipName); }
        public bool Play() { return clip != null && Play(states.FirstOrDefault(s => s.clip == clip)?.name); }
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        public bool Play(string animation, PlayMode mode)
        {
            var state = this[animation];
            if (state == null) return false;
            foreach (var s in states) { s.enabled = false; s.startedAt = -1f; }
            state.enabled = true;
            state.startedAt = Time.time;
            return true;
        }
        public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) { Play(animation, mode); }
        public void Stop() { foreach (var s in states) { s.enabled = false; s.startedAt = -1f; } }
        public void Stop(string name) { var s = this[name]; if (s != null) { s.enabled = false; s.startedAt = -1f; } }
        public bool IsPlaying(string name) { var s = this[name]; return s != null && IsPlaying(s); }
        static bool IsPlaying(AnimationState s)
        {
            return s.enabled && (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong || s.time < s.length);
        }
        public void Sample() { }
    }
}
