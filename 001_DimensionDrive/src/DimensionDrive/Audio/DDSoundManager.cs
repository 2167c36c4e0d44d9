/*
 * Central MasterAudio-based sound controller that sets mixer volumes from the saved settings and
 * switches between playlist controllers for menus, levels, boss fights, cut scenes and videos.
 * Volumes go through the AudioMixerGroups' mixers, which expose MasterVolume, MusicVolume and
 * SFXVolume parameters, and every setter writes the same value to each mixer. Most Play methods
 * first stop all playlists, then fade the target controller up and trigger a named clip. SFX calls
 * pass an enum value's name as the MasterAudio sound group.
 */
using System;
using DarkTonic.MasterAudio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Core;
using UnityEngine;
using UnityEngine.Audio;
using DimensionDrive.Core.Configuration;

namespace DimensionDrive.Audio
{
    public class DDSoundManager : SingletonAsComponent<DDSoundManager>
    {
        // Singleton code
        public static new DDSoundManager Instance
        {
            // Casts the base class's stored SingletonInstance; the private constructor below keeps
            // other code from calling new on this type.
            get { return (DDSoundManager)SingletonInstance; }
            set { SingletonInstance = value; }
        }

        private DDSoundManager()
        {
        }

        /// <summary>
        /// When loaded from Resources, index 0 is menus, 1 cut scenes and 2 gameplay; every entry
        /// must be non-null, because the volume methods call audioMixer on each one.
        /// </summary>
        [SerializeField]
        private AudioMixerGroup[] masterMixersGroups;

        //Main Menu
        public PlaylistController _mainMenuPLC;

        //Cut Scenes/Credits
        public PlaylistController _cutScenetePLC;

        //Level Music
        public PlaylistController _levelMusicPLC;

        //Level Boss Music
        public PlaylistController _levelBossPLC;

        //Video Music
        public PlaylistController _videoPLC;

        [SerializeField]
        private float gameplayFadeInTime = 5f;
        [SerializeField]
        private float gameplayFadeOutTime = 1f;

        [SerializeField]
        private float menusFadeInTime = 5f;

        [SerializeField]
        private float cutScenesFadeInTime = 5f;
        [SerializeField]
        private float cutScenesFadeOutTime = 1f;

        private void Awake()
        {
            OnLoadMasterMixers();



            // Only an object whose name contains DDSoundManagerDev persists across scene loads;
            // other instances stay with their scene.
            if (transform.name.Contains("DDSoundManagerDev"))
            {
                DontDestroyOnLoad(gameObject);
            }
        }
        private void OnLoadMasterMixers()
        {
            // Resources are loaded only when no array was assigned; an assigned array, even an
            // empty one, is used as is.
            if (masterMixersGroups == null)
            {
                masterMixersGroups = new AudioMixerGroup[3];
                AudioMixerGroup mixer = Resources.Load<AudioMixerGroup>("Menus_Audio_mixer");
                masterMixersGroups[0] = mixer;
                mixer = Resources.Load<AudioMixerGroup>("CutScenes_Audio_mixer");
                masterMixersGroups[1] = mixer;
                mixer = Resources.Load<AudioMixerGroup>("GamePlay_Audio_mixer");
                masterMixersGroups[2] = mixer;
            }
        }

        #region Volume Methods

        public void UpdateMasterVolume()
        {
            int savedVolume = GameSettings.Instance.GetCurrentMasterVolume();

            // A master level of 0 silences music and SFX directly at -80 dB, without reading their
            // own saved levels.
            if (savedVolume == 0)
            {
                UpdateMusicVolume(0);
                UpdateSFXVolume(0);
                for (var i = 0; i < masterMixersGroups.Length; i++)
                {
                            masterMixersGroups[i].audioMixer.SetFloat("MasterVolume", -80);
                }
            }
            else
            {
                // Levels map to decibels as (8 - level) * -5: level 8 gives 0 dB, level 4 gives
                // -20 dB and level 1 gives -35 dB.
                savedVolume = (8 - savedVolume) * -5;

                for (var i = 0; i < masterMixersGroups.Length; i++)
                {
                    masterMixersGroups[i].audioMixer.SetFloat("MasterVolume", savedVolume);
                }

                // Music and SFX are refreshed after the master, so their saved levels come back
                // after a muted master.
                UpdateMusicVolume();
                UpdateSFXVolume();
            }
        }
        public void UpdateMusicVolume()
        {
            // Uses the same mapping as the master: a music level of 6 gives (8 - 6) * -5 = -10 dB,
            // and 0 or below gives -80 dB.
            if (GameSettings.Instance.GetCurrentMusicVolume() > 0)
            {
                var savedVolume = GameSettings.Instance.GetCurrentMusicVolume();
                savedVolume = (8 - savedVolume) * -5;

                UpdateMusicVolume(savedVolume);
            }
            else
            {
                UpdateMusicVolume(-80);
            }
        }
        private void UpdateMusicVolume(float volume)
        {
            for (var i = 0; i < masterMixersGroups.Length; i++)
            {
                masterMixersGroups[i].audioMixer.SetFloat("MusicVolume", volume);
            }
        }

        public void UpdateSFXVolume()
        {
            if (GameSettings.Instance.GetCurrentSFXVolume() > 0)
            {
                var savedVolume = GameSettings.Instance.GetCurrentSFXVolume();
                savedVolume = (8 - savedVolume) * -5;

                UpdateSFXVolume(savedVolume);
            }
            else
            {
                UpdateSFXVolume(-80);
            }
        }
        private void UpdateSFXVolume(float volume)
        {
            for (var i = 0; i < masterMixersGroups.Length; i++)
            {
                masterMixersGroups[i].audioMixer.SetFloat("SFXVolume", volume);
            }
        }

        public void SetGameMode()
        {

        }
        #endregion

        #region Public

        #region PlayMusic Methods
        public void PlayMainMenuMusic()
        {
            MasterAudio.StopAllPlaylists();

            _mainMenuPLC.FadeToVolume(1f, menusFadeInTime); ;
            _mainMenuPLC.TriggerPlaylistClip("DD_Menu_Music");
        }

        public void PlayMainLevelSong(string forceSong = "")
        {
            MasterAudio.StopAllPlaylists();
            // Silencing the controller before the clip starts makes the later FadeToVolume ramp
            // from 0 to 0.7 over gameplayFadeInTime.
            _levelMusicPLC.FadeToVolume(0.0f, 0.0f);
            // An empty forceSong picks the clip by level, so level 3 plays LevelMusic3.
            _levelMusicPLC.TriggerPlaylistClip(forceSong == string.Empty ? "LevelMusic" + GameCore.Instance.CurrentLevel : forceSong);

            _levelMusicPLC.FadeToVolume(0.7f, gameplayFadeInTime);

            // On levels 4, 8 and 12 the boss clip also starts at zero volume, ready for
            // PlayBossMusic to fade it in; this check follows CurrentLevel even when forceSong is
            // given.
            if (GameCore.Instance.CurrentLevel == 4 || GameCore.Instance.CurrentLevel == 8 || GameCore.Instance.CurrentLevel == 12)
            {
                _levelBossPLC.FadeToVolume(0.0f, 0.0f);
                _levelBossPLC.TriggerPlaylistClip("Boss" + GameCore.Instance.CurrentLevel);
            }

        }

        public void PlayBossMusic()
        {
            // Cross-fades over 2 seconds: level music drops to 0 while the boss controller rises
            // to 0.7.
            _levelMusicPLC.FadeToVolume(0.0f, 2f);
            _levelBossPLC.FadeToVolume(0.7f, 2f);
            _levelBossPLC.TriggerPlaylistClip("Boss" + GameCore.Instance.CurrentLevel);
        }

        public void PlayCutSceneSong()
        {
            PlayCutSceneSong("CutSceneMusic" + GameCore.Instance.CurrentLevel);
        }
        public void PlayIntroSong()
        {
            PlayCutSceneSong("IntroMusic", false);
        }
        public void PlayEndingSong()
        {
            PlayCutSceneSong("EndingMusic", false);
        }
        public void PlayCreditsSong()
        {
            PlayMainLevelSong("LevelMusic4");
        }

        public void PlayCutSceneSong(string songName, bool repeat = true)
        {
            MasterAudio.StopAllPlaylists();

            _cutScenetePLC.FadeToVolume(1f, cutScenesFadeInTime);
            // loopPlaylist follows repeat; for a one-shot song, looping of the current song is
            // also stopped after it is triggered.
            _cutScenetePLC.loopPlaylist = repeat;
            _cutScenetePLC.TriggerPlaylistClip(songName);

            if (!repeat)
                _cutScenetePLC.StopLoopingCurrentSong();
        }

        public void PlayVideoSong(AudioClip clip)
        {
            MasterAudio.StopAllPlaylists();

            // "VideoPL" is emptied and the clip is added to it on every call.
            var videoPlaylist = MasterAudio.GrabPlaylist("VideoPL");
            // Clearing is skipped when no playlist named VideoPL is found.
            if (videoPlaylist != null)
                videoPlaylist.MusicSettings.Clear();
            MasterAudio.AddSongToPlaylist("VideoPL", clip);
            _videoPLC.FadeToVolume(1f, cutScenesFadeInTime);
            MasterAudio.StartPlaylist("PlaylistControllerVideo", "VideoPL");
        }
        /// <summary>
        /// Fades both the level and boss controllers, so whichever one is audible goes quiet.
        /// </summary>
        public void FadeOutLevelSong()
        {
            _levelBossPLC.FadeToVolume(0.0f, gameplayFadeOutTime);
            _levelMusicPLC.FadeToVolume(0.0f, gameplayFadeOutTime);
        }

        public void FadeOutMainMenu()
        {
            _mainMenuPLC.FadeToVolume(0.0f, cutScenesFadeOutTime);
        }

        public void FadeOutCutSceneSong()
        {
            _cutScenetePLC.FadeToVolume(0.0f, cutScenesFadeOutTime);
        }

        public void FadeOutVideoSong()
        {
            _videoPLC.FadeToVolume(0.0f, cutScenesFadeInTime);
        }

        #endregion

        public void SetGamePauseMode()
        {

        }
        #endregion

        #region Play SFX sounds
        public void PlayGameSFX(SFX_GamePlay_Game sfx)
        {
            // The enum value's name is used as the MasterAudio sound group name, so enum members
            // must match group names exactly.
            MasterAudio.PlaySoundAndForget(sfx.ToString());
        }
        public void PlayGamePlayerSFX(SFX_GamePlay_GamePlayer sfx)
        {
            MasterAudio.PlaySoundAndForget(sfx.ToString());
        }
        public void PlayGameEnemySFX(SFX_GamePlay_GameEnemy sfx)
        {
            MasterAudio.PlaySoundAndForget(sfx.ToString());
        }
        public void PlayCutSceneSFX(SFX_Cutscenes sfx)
        {
            MasterAudio.PlaySoundAndForget(sfx.ToString());
        }
        public void PlayMenuSFX(SFX_Menus sfx)
        {
            MasterAudio.PlaySoundAndForget(sfx.ToString());
        }

        #endregion
    }
}
