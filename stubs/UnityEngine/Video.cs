// Part of the engine stand-in: UnityEngine.Video.VideoPlayer. A video is a blank clip of one second (of real time):
// after it, a non-looping player stops and raises loopPointReached (a looping one raises it and goes on).
namespace UnityEngine.Video
{
    public enum VideoRenderMode { CameraFarPlane = 0, CameraNearPlane = 1, RenderTexture = 2, MaterialOverride = 3, APIOnly = 4 }
    public enum VideoAudioOutputMode { None = 0, AudioSource = 1, Direct = 2, APIOnly = 3 }

    public class VideoPlayer : Behaviour
    {
        public const float ClipLength = 1f;
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;

        bool playing;
        float position;
        readonly AudioSource[] targets = new AudioSource[8];
        readonly bool[] tracks = new bool[8];

        public string url { get; set; }
        public bool isLooping { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float playbackSpeed { get; set; } = 1f;
        public VideoRenderMode renderMode { get; set; }
        public VideoAudioOutputMode audioOutputMode { get; set; }
        public bool isPlaying { get { return playing; } }
        public double time { get { return position; } set { position = (float)value; } }
        public double length { get { return ClipLength; } }

        public void Play() { playing = true; }
        public void Pause() { playing = false; }
        public void Stop() { playing = false; position = 0f; }
        public void EnableAudioTrack(ushort trackIndex, bool enabled) { tracks[trackIndex] = enabled; }
        public bool IsAudioTrackEnabled(ushort trackIndex) { return tracks[trackIndex]; }
        public void SetTargetAudioSource(ushort trackIndex, AudioSource source) { targets[trackIndex] = source; }
        public AudioSource GetTargetAudioSource(ushort trackIndex) { return targets[trackIndex]; }

        internal override void EngineEnabled() { if (playOnAwake && !playing) Play(); }
        internal override void EngineDisabled() { playing = false; }

        internal override void EngineFrame(float deltaTime)
        {
            if (!playing) return;
            position += Time.unscaledDeltaTime * playbackSpeed;
            if (position < ClipLength) return;
            if (isLooping) position -= ClipLength;
            else { playing = false; position = 0f; }
            if (loopPointReached != null) loopPointReached(this);
        }
    }
}
