using System;
using UnityEngine;
using UnityEngine.Audio;
using DimensionDrive.Core.Language;
using DimensionDrive.Core.Utils;

namespace DimensionDrive.Core.Configuration
{
    /// <summary>
    /// The game's settings: the mode and difficulty being played, the build kind, the per-level
    /// abilities and the video, audio and game options of the options menus. The options are saved
    /// as JSON to SETTINGS_FILE in the save folder and read back by OnInitialize; a missing file
    /// gives the defaults.
    /// </summary>
    public class GameSettings
    {
        public enum GAME_MODES
        {
            ONE_PLAYER,
            TWO_PLAYER_COOP,
            WEEKLY
        }

        /// <summary>
        /// Flags, because spawners keep the set of modes they spawn in as a mask (BitMask).
        /// </summary>
        [Flags]
        public enum DIFFICULTY_MODES
        {
            EASY = 1,
            NORMAL = 2,
            HARD = 4,
            IMPOSSIBLE = 8,
            EXTREME = 16,
            WTF = 32
        }

        /// <summary>
        /// Build kind, build name and next multiverse date, read from BUILD_SETTINGS_FILE.
        /// </summary>
        [Serializable]
        public class DDBuildSettings
        {
            public string buildType;
            public string buildName;
            public string nextMulti;
        }

        /// <summary>
        /// What SaveSettings writes: stored values, not menu positions.
        /// </summary>
        [Serializable]
        private class SettingsData
        {
            public int resolutionWidth;
            public int resolutionHeight;
            public bool fullScreen;
            public int quality;
            public int vSyncCount;
            public int antiAliasing;
            public int masterVolume = MAX_VOLUME;
            public int musicVolume = MAX_VOLUME;
            public int sfxVolume = MAX_VOLUME;
            public LocalizationManager.Languages language = LocalizationManager.Languages.ENGLISH;
            public bool vibration = true;
            public bool autoRestart;
            public bool skipStory;
        }

        private const string SETTINGS_FILE = "game_settings.dd";
        private const string BUILD_SETTINGS_FILE = "game_settings/build_settings";

        private const string BUILD_DEBUG = "DEBUG";
        private const string BUILD_SHOW = "SHOW";
        private const string BUILD_RELEASE = "RELEASE";

        // First level where each ability is available: jump from the tutorial, reverse from the
        // second world, drift from the third.
        private const int JUMP_FIRST_LEVEL = 0;
        private const int REVERSE_FIRST_LEVEL = 5;
        private const int DRIFT_FIRST_LEVEL = 9;

        // Enemies' shield and energy given are multiplied by this in two-player co-op.
        private const float LIFE_MULTI_2P = 2f;

        // Volume steps run 0 to 8; DDSoundManager reads 8 as 0 dB, each step below as -5 dB and 0
        // as mute (-80 dB).
        private const int MAX_VOLUME = 8;
        private const float DB_PER_STEP = 5f;
        private const float MUTE_DB = -80f;

        private static readonly string[] MIXERS = { "Menus_Audio_mixer", "CutScenes_Audio_mixer", "GamePlay_Audio_mixer" };
        private static readonly string[] ON_OFF_TDDS = { "TDD_MAIN_MENU_OFF", "TDD_MAIN_MENU_ON" };
        private static readonly int[] AA_SAMPLES = { 0, 2, 4, 8 };

        private static GameSettings instance;

        private SettingsData data = new SettingsData();
        private MenuVideoOptions videoOptions;
        private MenuAudioOptions audioOptions;
        private MenuGameOptions gameOptions;
        private AudioMixer[] mixers;

        public GAME_MODES GameMode { get; set; }
        public DIFFICULTY_MODES difficultyMode = DIFFICULTY_MODES.NORMAL;
        public LevelsConfiguration LevelsConf { get; private set; }
        public DDBuildSettings BuildSettings { get; private set; }

        public LocalizationManager.Languages Language
        {
            get { return data.language; }
        }

        public static GameSettings Instance
        {
            get
            {
                if (instance == null)
                    instance = new GameSettings();
                return instance;
            }
        }

        #region Initialization

        /// <summary>
        /// Reads the levels and build configuration, builds the option lists and reads the saved
        /// settings, or takes the engine's current video values and full volumes when none are
        /// saved.
        /// </summary>
        public void OnInitialize()
        {
            LevelsConf = new LevelsConfiguration();
            BuildSettings = JsonUtility.FromJson<DDBuildSettings>((Resources.Load(BUILD_SETTINGS_FILE) as TextAsset).text);

            BuildOptionsTDDs();

            string saved = FileUtils.LoadFile(SETTINGS_FILE);
            if (saved != string.Empty)
            {
                data = JsonUtility.FromJson<SettingsData>(saved);
            }
            else
            {
                data = new SettingsData();
                data.resolutionWidth = Screen.currentResolution.width;
                data.resolutionHeight = Screen.currentResolution.height;
                data.fullScreen = Screen.fullScreen;
                data.quality = QualitySettings.GetQualityLevel();
                data.vSyncCount = QualitySettings.vSyncCount;
                data.antiAliasing = QualitySettings.antiAliasing;
            }
        }

        /// <summary>
        /// Builds the option lists of the menus: the text ids of the on/off rows (translated when
        /// read, so they follow the loaded language), the screen's resolutions, the quality level
        /// names, the anti-aliasing steps, the volume steps and the language names.
        /// </summary>
        public void BuildOptionsTDDs()
        {
            videoOptions.resolutionOptions = Screen.resolutions;
            videoOptions.videoQualityOptions = QualitySettings.names;
            videoOptions.fullScreenOptions = ON_OFF_TDDS;
            videoOptions.vsyncOptions = ON_OFF_TDDS;
            videoOptions.AntiAliasingOptions = new string[] { "OFF", "2X", "4X", "8X" };

            int[] volumeSteps = new int[MAX_VOLUME + 1];
            for (int i = 0; i < volumeSteps.Length; i++)
            {
                volumeSteps[i] = i;
            }
            audioOptions.audioVolumeOptions = volumeSteps;
            audioOptions.musicVolumeOptions = volumeSteps;
            audioOptions.sfxVolumeOptions = volumeSteps;

            // In the order of LocalizationManager.Languages, so a position is the language value.
            gameOptions.langOptions = new string[] { "English", "Español", "日本語" };
            gameOptions.vibrationOptions = ON_OFF_TDDS;
            gameOptions.autorestartOptions = ON_OFF_TDDS;
            gameOptions.skipStoryOptions = ON_OFF_TDDS;
        }

        /// <summary>
        /// A "-debug", "-show" or "-release" switch on the command line sets the build kind.
        /// </summary>
        public void ProcessCmdLine(string _cmdLine)
        {
            string[] args = _cmdLine.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i].ToLowerInvariant())
                {
                    case "-debug":
                        BuildSettings.buildType = BUILD_DEBUG;
                        break;
                    case "-show":
                        BuildSettings.buildType = BUILD_SHOW;
                        break;
                    case "-release":
                        BuildSettings.buildType = BUILD_RELEASE;
                        break;
                }
            }
        }

        /// <summary>
        /// Applies every stored value: resolution and full screen to the screen, quality, vsync
        /// and anti-aliasing to the quality settings, the volumes to the mixers and the language
        /// to the localization.
        /// </summary>
        public void ApplyGameSettings()
        {
            Screen.SetResolution(data.resolutionWidth, data.resolutionHeight, data.fullScreen);
            // The quality level first, since it brings its own vsync and anti-aliasing.
            QualitySettings.SetQualityLevel(data.quality, true);
            QualitySettings.vSyncCount = data.vSyncCount;
            QualitySettings.antiAliasing = data.antiAliasing;
            ApplyVolumes();
            LocalizationManager.Instance.LoadLanguage(data.language);
        }

        public void SaveSettings()
        {
            FileUtils.SaveFile(SETTINGS_FILE, JsonUtility.ToJson(data));
        }

        #endregion

        #region Build

        public bool IsDebugBuild()
        {
            return BuildSettings.buildType == BUILD_DEBUG;
        }

        public bool IsShowBuild()
        {
            return BuildSettings.buildType == BUILD_SHOW;
        }

        public bool IsReleaseBuild()
        {
            return BuildSettings.buildType == BUILD_RELEASE;
        }

        public string GetBuidText()
        {
            return BuildSettings.buildName;
        }

        #endregion

        #region Game mode and levels

        public bool isTwoPlayersMode()
        {
            return GameMode == GAME_MODES.TWO_PLAYER_COOP;
        }

        /// <summary>
        /// True when the difficulty being played is one of the modes in the mask.
        /// </summary>
        public bool isGameModeEnabled(DIFFICULTY_MODES _modes)
        {
            return (_modes & difficultyMode) != 0;
        }

        public float lifeMulti2P()
        {
            return LIFE_MULTI_2P;
        }

        public bool IsJumpEnabled(int _level)
        {
            return _level >= JUMP_FIRST_LEVEL;
        }

        public bool IsReverseEnabled(int _level)
        {
            return _level >= REVERSE_FIRST_LEVEL;
        }

        public bool IsDriftEnabled(int _level)
        {
            return _level >= DRIFT_FIRST_LEVEL;
        }

        /// <summary>
        /// The scene name of a level; -1 means the current level.
        /// </summary>
        public string GetLevelName(int _level)
        {
            if (_level == -1)
                _level = GameCore.Instance.CurrentLevel;

            return LevelsConf.GetSceneForLevel(_level);
        }

        #endregion

        #region Video options

        public string GetCurrentGraphicsCard()
        {
            return SystemInfo.graphicsDeviceName;
        }

        public string GetCurrentResolution()
        {
            return data.resolutionWidth + " x " + data.resolutionHeight;
        }

        public int GetCurrentResolutionPosition()
        {
            Resolution[] resolutions = videoOptions.resolutionOptions;
            for (int i = 0; i < resolutions.Length; i++)
            {
                if (resolutions[i].width == data.resolutionWidth && resolutions[i].height == data.resolutionHeight)
                    return i;
            }

            return 0;
        }

        public string GetResolutionForPosition(int _pos)
        {
            return videoOptions.resolutionOptions[_pos].width + " x " + videoOptions.resolutionOptions[_pos].height;
        }

        public int GetMaxResolutionPosition()
        {
            return videoOptions.resolutionOptions.Length;
        }

        public void SetResolution(int _pos)
        {
            data.resolutionWidth = videoOptions.resolutionOptions[_pos].width;
            data.resolutionHeight = videoOptions.resolutionOptions[_pos].height;
            Screen.SetResolution(data.resolutionWidth, data.resolutionHeight, data.fullScreen);
        }

        public int GetCurrentFullScreenPosition()
        {
            return data.fullScreen ? 1 : 0;
        }

        public string GetFullScreenForPosition(int _pos)
        {
            return LocalizationManager.Instance.GetTextForKey(videoOptions.fullScreenOptions[_pos]);
        }

        public int GetMaxFullScreenPosition()
        {
            return videoOptions.fullScreenOptions.Length;
        }

        public void SetFullScreen(int _pos)
        {
            data.fullScreen = _pos == 1;
            Screen.SetResolution(data.resolutionWidth, data.resolutionHeight, data.fullScreen);
        }

        public int GetCurrentQualityPosition()
        {
            return data.quality;
        }

        public string GetQualityForPosition(int _pos)
        {
            return videoOptions.videoQualityOptions[_pos];
        }

        public int GetMaxQualityPosition()
        {
            return videoOptions.videoQualityOptions.Length;
        }

        /// <summary>
        /// Applied at once; the quality level brings its own vsync and anti-aliasing, which are
        /// taken as the new stored values.
        /// </summary>
        public void SetQuality(int _pos)
        {
            data.quality = _pos;
            QualitySettings.SetQualityLevel(_pos, true);
            data.vSyncCount = QualitySettings.vSyncCount;
            data.antiAliasing = QualitySettings.antiAliasing;
        }

        public int GetCurrentVSyncPosition()
        {
            return data.vSyncCount > 0 ? 1 : 0;
        }

        public string GetVsyncForPosition(int _pos)
        {
            return LocalizationManager.Instance.GetTextForKey(videoOptions.vsyncOptions[_pos]);
        }

        public int GetMaxVSyncPosition()
        {
            return videoOptions.vsyncOptions.Length;
        }

        public void SetVSync(int _pos)
        {
            data.vSyncCount = _pos;
            QualitySettings.vSyncCount = _pos;
        }

        public int GetCurrentAAPosition()
        {
            return Array.IndexOf(AA_SAMPLES, data.antiAliasing);
        }

        public string GetAAForPosition(int _pos)
        {
            return videoOptions.AntiAliasingOptions[_pos];
        }

        public int GetMaxAAPosition()
        {
            return videoOptions.AntiAliasingOptions.Length;
        }

        public void SetAA(int _pos)
        {
            data.antiAliasing = AA_SAMPLES[_pos];
            QualitySettings.antiAliasing = data.antiAliasing;
        }

        #endregion

        #region Audio options

        public int GetCurrentMasterVolume()
        {
            return data.masterVolume;
        }

        public int GetCurrentMusicVolume()
        {
            return data.musicVolume;
        }

        public int GetCurrentSFXVolume()
        {
            return data.sfxVolume;
        }

        public int GetCurrentAudioPosition()
        {
            return Array.IndexOf(audioOptions.audioVolumeOptions, data.masterVolume);
        }

        public int GetCurrentMusicPosition()
        {
            return Array.IndexOf(audioOptions.musicVolumeOptions, data.musicVolume);
        }

        public int GetCurrentSFXPosition()
        {
            return Array.IndexOf(audioOptions.sfxVolumeOptions, data.sfxVolume);
        }

        public string GetAudioForPosition(int _pos)
        {
            return audioOptions.audioVolumeOptions[_pos].ToString();
        }

        public string GetMusicForPosition(int _pos)
        {
            return audioOptions.musicVolumeOptions[_pos].ToString();
        }

        public string GetSFXForPosition(int _pos)
        {
            return audioOptions.sfxVolumeOptions[_pos].ToString();
        }

        public int GetMaxAudioPosition()
        {
            return audioOptions.audioVolumeOptions.Length;
        }

        public int GetMaxMusicPosition()
        {
            return audioOptions.musicVolumeOptions.Length;
        }

        public int GetMaxSFXPosition()
        {
            return audioOptions.sfxVolumeOptions.Length;
        }

        /// <summary>
        /// The volume setters are heard at once: the mixers get the new values.
        /// </summary>
        public void SetAudioVolumen(int _pos)
        {
            data.masterVolume = audioOptions.audioVolumeOptions[_pos];
            ApplyVolumes();
        }

        public void SetMusicVolumen(int _pos)
        {
            data.musicVolume = audioOptions.musicVolumeOptions[_pos];
            ApplyVolumes();
        }

        public void SetSFXVolumen(int _pos)
        {
            data.sfxVolume = audioOptions.sfxVolumeOptions[_pos];
            ApplyVolumes();
        }

        /// <summary>
        /// Sets the exposed volumes of the menus, cutscenes and gameplay mixers in decibels, the
        /// way DDSoundManager does: a muted master mutes music and effects too.
        /// </summary>
        private void ApplyVolumes()
        {
            if (mixers == null)
            {
                mixers = new AudioMixer[MIXERS.Length];
                for (int i = 0; i < MIXERS.Length; i++)
                {
                    mixers[i] = Resources.Load<AudioMixerGroup>(MIXERS[i]).audioMixer;
                }
            }

            bool muted = data.masterVolume == 0;
            for (int i = 0; i < mixers.Length; i++)
            {
                mixers[i].SetFloat("MasterVolume", ToDecibels(data.masterVolume));
                mixers[i].SetFloat("MusicVolume", muted ? MUTE_DB : ToDecibels(data.musicVolume));
                mixers[i].SetFloat("SFXVolume", muted ? MUTE_DB : ToDecibels(data.sfxVolume));
            }
        }

        private static float ToDecibels(int _volume)
        {
            return _volume > 0 ? (_volume - MAX_VOLUME) * DB_PER_STEP : MUTE_DB;
        }

        #endregion

        #region Game options

        public int GetCurrentLanguagePosition()
        {
            return (int)data.language;
        }

        public string GetLanguageForPosition(int _pos)
        {
            return gameOptions.langOptions[_pos];
        }

        public int GetMaxLanguagePosition()
        {
            return gameOptions.langOptions.Length;
        }

        /// <summary>
        /// Loads the chosen language at once, so the REFRESH_TEXT raised after it finds the new
        /// texts.
        /// </summary>
        public void SetLanguage(int _pos)
        {
            data.language = (LocalizationManager.Languages)_pos;
            AssetBundles.AssetsBundleManager.Instance.LoadAB("localization", true);
            LocalizationManager.Instance.LoadLanguage(data.language);
        }

        public bool IsVibEnabled()
        {
            return data.vibration;
        }

        public int GetCurrentVibrationPosition()
        {
            return data.vibration ? 1 : 0;
        }

        public string GetVibrationForPosition(int _pos)
        {
            return LocalizationManager.Instance.GetTextForKey(gameOptions.vibrationOptions[_pos]);
        }

        public int GetMaxVibrationPosition()
        {
            return gameOptions.vibrationOptions.Length;
        }

        public void SetVibration(int _pos)
        {
            data.vibration = _pos == 1;
        }

        public bool GetAutoRestart()
        {
            return data.autoRestart;
        }

        public int GetCurrentAutoRestart()
        {
            return data.autoRestart ? 1 : 0;
        }

        public string GetAutoRestartForPosition(int _pos)
        {
            return LocalizationManager.Instance.GetTextForKey(gameOptions.autorestartOptions[_pos]);
        }

        public int GetMaxAutoRestartPosition()
        {
            return gameOptions.autorestartOptions.Length;
        }

        public void SetAutoRestart(int _pos)
        {
            data.autoRestart = _pos == 1;
        }

        public bool IsSkipStoryEnabled()
        {
            return data.skipStory;
        }

        public int GetCurrentSkipStory()
        {
            return data.skipStory ? 1 : 0;
        }

        public string GetSkipStoryForPosition(int _pos)
        {
            return LocalizationManager.Instance.GetTextForKey(gameOptions.skipStoryOptions[_pos]);
        }

        public int GetMaxSkipStoryPosition()
        {
            return gameOptions.skipStoryOptions.Length;
        }

        public void SetSkipStory(int _pos)
        {
            data.skipStory = _pos == 1;
        }

        #endregion
    }
}
