// Part of the engine stand-in: UnityEngine.Video.VideoPlayer. A video is a blank clip of one second (of real time):
// after it, a non-looping player stops (a looping one goes on).
namespace UnityEngine.Video
{
    public enum VideoRenderMode { CameraFarPlane = 0 }
    public enum VideoAudioOutputMode { None = 0, AudioSource = 1 }

    public class VideoPlayer : Behaviour
    {
        const float ClipLength = 1f;

        bool playing;
        float position;

        public string url { get; set; }
        public bool isLooping { get; set; }
        public bool playOnAwake { get; set; } = true;
        public VideoRenderMode renderMode { get; set; }
        public VideoAudioOutputMode audioOutputMode { get; set; }
        public bool isPlaying { get { return playing; } }

        public void Play() { playing = true; }
        public void Stop() { playing = false; position = 0f; }
        public bool audioTrackEnabled { get; private set; }
        public AudioSource targetAudioSource { get; private set; }
        /// <summary>
        /// The track index is ignored here: one flag and one source stand for every track, where
        /// Unity keeps them per track.
        /// </summary>
        public void EnableAudioTrack(ushort trackIndex, bool enabled) { audioTrackEnabled = enabled; }
        public void SetTargetAudioSource(ushort trackIndex, AudioSource source) { targetAudioSource = source; }

        internal override void EngineEnabled() { if (playOnAwake && !playing) Play(); }
        internal override void EngineDisabled() { playing = false; }

        internal override void EngineFrame(float deltaTime)
        {
            if (!playing) return;
            position += Time.unscaledDeltaTime;
            if (position < ClipLength) return;
            if (isLooping) position -= ClipLength;
            else { playing = false; position = 0f; }
        }
    }
}
