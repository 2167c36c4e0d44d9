// Part of the engine stand-in: AudioClip, AudioSource, AudioListener and UnityEngine.Audio (mixers keep the values set
// on them). No sound is played: a source "plays" its clip for the clip's length (a blank clip lasts one second).
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; } = 1f;
        public int samples { get { return (int)(length * frequency); } }
        public int channels { get; private set; } = 2;
        public int frequency { get; private set; } = 44100;
        public bool LoadAudioData() { return true; }
        public bool UnloadAudioData() { return true; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    public class AudioSource : Behaviour
    {
        float startedAt = -1f, pausedAt = -1f;

        public AudioClip clip { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public int priority { get; set; } = 128;
        public bool ignoreListenerPause { get; set; }
        public bool isPlaying
        {
            get { return startedAt >= 0f && pausedAt < 0f && (loop || clip == null || Time.unscaledTime - startedAt < clip.length); }
        }
        public float time
        {
            get
            {
                if (startedAt < 0f || clip == null) return 0f;
                float t = (pausedAt >= 0f ? pausedAt : Time.unscaledTime) - startedAt;
                return loop && clip.length > 0f ? t % clip.length : Mathf.Min(t, clip.length);
            }
            set { startedAt = Time.unscaledTime - value; }
        }

        public void Play() { startedAt = Time.unscaledTime; pausedAt = -1f; }
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { startedAt = -1f; pausedAt = -1f; }
        public void Pause() { if (startedAt >= 0f) pausedAt = Time.unscaledTime; }
        public void UnPause() { if (pausedAt >= 0f) { startedAt += Time.unscaledTime - pausedAt; pausedAt = -1f; } }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }
        public bool ClearFloat(string name) { return parameters.Remove(name); }
    }

    // A group belongs to a mixer: a blank group (an art asset) comes with its own blank mixer.
    public class AudioMixerGroup : Object
    {
        public AudioMixerGroup() { audioMixer = new AudioMixer { name = "Mixer" }; }
        public AudioMixer audioMixer { get; private set; }
    }
}
