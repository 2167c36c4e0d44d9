// Stand-in for DarkTonic.MasterAudio (music and sound): a playlist controller, an engine object that plays one song
// at a time with no sound output. It keeps the playlist and song it plays and its volume; FadeToVolume moves the volume
// to the target over unscaled time in Update.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class PlaylistController : MonoBehaviour
    {
        static readonly List<PlaylistController> instances = new List<PlaylistController>();

        public bool loopPlaylist = true;

        float fadeFrom, fadeTarget, fadeTime, fadeElapsed;

        public string CurrentClipName { get; private set; }
        public bool IsPlaying { get; private set; }
        public bool LoopingCurrentSong { get; private set; }
        public float Volume { get; private set; } = 1f;
        public float TargetVolume { get { return fadeTarget; } }
        public bool IsFading { get { return fadeElapsed < fadeTime; } }

        // The live controllers, in the order they woke.
        public static IList<PlaylistController> Instances
        {
            get
            {
                instances.RemoveAll(p => p == null);
                return instances.AsReadOnly();
            }
        }

        void Awake()
        {
            if (!instances.Contains(this)) instances.Add(this);
            fadeTarget = Volume;
        }

        void OnDestroy() { instances.Remove(this); }

        void Update()
        {
            if (!IsFading) return;
            fadeElapsed += Time.unscaledDeltaTime;
            Volume = Mathf.Lerp(fadeFrom, fadeTarget, Mathf.Clamp01(fadeElapsed / fadeTime));
        }

        public void FadeToVolume(float targetVolume, float fadeTime)
        {
            fadeTarget = Mathf.Clamp01(targetVolume);
            fadeFrom = Volume;
            fadeElapsed = 0f;
            this.fadeTime = Mathf.Max(0f, fadeTime);
            if (this.fadeTime <= 0f) Volume = fadeTarget;
        }

        // Plays the song by name at once; it loops while the playlist loops.
        public void TriggerPlaylistClip(string clipName)
        {
            CurrentClipName = clipName;
            IsPlaying = true;
            LoopingCurrentSong = loopPlaylist;
        }

        // The current song plays to its end once more and then stops.
        public void StopLoopingCurrentSong() { LoopingCurrentSong = false; }

        internal void StartPlaylist(string playlistName)
        {
            List<string> songs;
            if (MasterAudio.Playlists.TryGetValue(playlistName, out songs) && songs.Count > 0) TriggerPlaylistClip(songs[0]);
            else Debug.LogError("MasterAudio: playlist " + playlistName + " has no songs");
        }

        internal void StopPlaylist()
        {
            IsPlaying = false;
            CurrentClipName = null;
        }
    }
}
