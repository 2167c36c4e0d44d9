// Stand-in for DarkTonic.MasterAudio (music and sound): sound groups played by name and playlists by name, with no
// sound output. It keeps what was played, for a test or a run log to read: SoundsPlayed (every sound group name
// played, in order) and Playlists (each playlist's song names); the playlist controllers keep what they play and at
// what volume.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio : MonoBehaviour
    {
        public static readonly List<string> SoundsPlayed = new List<string>();
        public static readonly Dictionary<string, List<string>> Playlists = new Dictionary<string, List<string>>();

        public static void PlaySound(string sType) { Play(sType); }

        public static void PlaySoundAndForget(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null)
        {
            Play(sType);
        }

        static void Play(string sType)
        {
            if (!string.IsNullOrEmpty(sType)) SoundsPlayed.Add(sType);
        }

        public static void StopAllPlaylists()
        {
            foreach (var pc in PlaylistController.Instances) pc.StopPlaylist();
        }

        // A playlist's songs, as names; null when no playlist has that name.
        public static Playlist GrabPlaylist(string playlistName)
        {
            List<string> songs;
            return Playlists.TryGetValue(playlistName, out songs) ? new Playlist { MusicSettings = songs } : null;
        }

        public class Playlist
        {
            public List<string> MusicSettings;
        }

        public static void AddSongToPlaylist(string playlistName, AudioClip song)
        {
            if (song == null) return;
            List<string> songs;
            if (!Playlists.TryGetValue(playlistName, out songs)) Playlists[playlistName] = songs = new List<string>();
            songs.Add(song.name);
        }

        public static void StartPlaylist(string playlistControllerName, string playlistName)
        {
            var pc = PlaylistController.Instances.FirstOrDefault(p => p.name == playlistControllerName);
            if (pc == null)
            {
                Debug.LogError("MasterAudio: no Playlist Controller named " + playlistControllerName);
                return;
            }
            pc.StartPlaylist(playlistName);
        }
    }
}

namespace DarkTonic.MasterAudio.Examples
{
    // Master Audio's examples namespace: the game imports it (MMDiffSlotControl) and uses nothing in it.
    public static class ExampleScripts
    {
    }
}
