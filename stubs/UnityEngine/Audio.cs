// Part of the engine stand-in: AudioClip, AudioSource and UnityEngine.Audio (mixers keep the values set on them).
// No sound is played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public void Play() { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }
    }

    // A group belongs to a mixer: a blank group (an art asset) comes with its own blank mixer.
    public class AudioMixerGroup : Object
    {
        public AudioMixerGroup() { audioMixer = new AudioMixer { name = "Mixer" }; }
        public AudioMixer audioMixer { get; }
    }
}
