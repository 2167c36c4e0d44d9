/*
 * Tests drive the game's input, options, localization and audio components through simulated key
 * taps, pad connections and scene loads, then check recorded callbacks, on-screen texts, mixer
 * values and playlist state. Helpers build the shared fixtures: options panels whose row texts
 * land in rowTexts, player-1 and player-2 listeners that append into a live list, the five
 * playlists wired into DDSoundManager, and a pad-disconnect scenario that collects pause events.
 * Tests that read localized text call Boot first. Tests that restart with Engine.Reset rebuild
 * their objects afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using DimensionDrive.Audio;
using DimensionDrive.Core.AssetBundles;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Core.TextUtils;
using DimensionDrive.Input;
using DimensionDrive.Secenes.MainMenu;
using DimensionDrive.UI;
using DimensionDrive.UI.BossComic;
using ObdaRex;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Keys = UnityEngine.Input;

namespace DimensionDrive.Tests
{
    public class InputTextSoundTests : GameTest
    {
        /// <summary>
        /// Replaced by each Panel call; index i holds the Text of row i, so rowTexts[0] is the Up
        /// row and rowTexts[5] the Jump row of the keyboard panel.
        /// </summary>
        private Text[] rowTexts;

        // A key pressed and released within one frame, then a few frames.
        private static void Tap(KeyCode key)
        {
            Keys.SetKey(key, true);
            Keys.SetKey(key, false);
            // Each tap advances 0.1 seconds, so consecutive taps are handled in order, e.g. a menu
            // Return and then the key it waits for.
            Run(0.1f);
        }

        // Which players' commands an action runs.
        private static List<string> Listen(INPUT_ACTIONS action, INPUT_TYPES type = INPUT_TYPES.ON_KEY_DOWN)
        {
            // The list stays live after it is returned: callbacks keep appending, so tests assert
            // on it only after their taps.
            List<string> got = new List<string>();
            // Both players register the same action and input type, so an assertion like ["p1"]
            // shows which player owns the key and that the command ran exactly once.
            DDInputManager.Instance.AddControl(action, () => got.Add("p1"), 1, type);
            DDInputManager.Instance.AddControl(action, () => got.Add("p2"), 2, type);
            return got;
        }

        // An options panel with its rows (the texts kept in rowTexts), as the menu scene holds it.
        private T Panel<T>(int rows, params object[] fields) where T : Component
        {
            rowTexts = new Text[rows];
            MainButtonOptionsSelect[] buttons = new MainButtonOptionsSelect[rows];
            for (int i = 0; i < rows; i++)
                buttons[i] = Make<MainButtonOptionsSelect>("Row" + i, "buttonText", rowTexts[i] = new GameObject("Text").AddComponent<Text>(),
                    "HighlightTextImage", new GameObject("H"), "HighlightValueImage", new GameObject("V").AddComponent<Image>());
            // The panel takes the caller's name/value pairs with OptionsMenuObjects appended last,
            // so the row buttons are always set whatever fields are passed.
            return Make<T>(typeof(T).Name, fields.Concat(new object[] { "OptionsMenuObjects", buttons }).ToArray());
        }

        /// <summary>
        /// Builds the nine-row keyboard bindings panel around the two error objects; time advances
        /// before OnInitialize, and onBack is the callback run when the panel is left.
        /// </summary>
        private void KeyBindings(GameObject error, GameObject bindingsError, System.Action onBack)
        {
            Make<IOController>("InputManager");
            MMOptionsControlKeyboard keyboard = Panel<MMOptionsControlKeyboard>(9, "_errorPanel", error, "_errorBindingsPanel", bindingsError);
            Run(0.1f);
            keyboard.OnInitialize(onBack);   // as the controls panel does
        }

        // What SplashController does first: settings read and applied (the language loads from its bundle).
        private static void Boot()
        {
            // The bundle manager is initialized before the settings, which then apply the saved
            // language.
            AssetsBundleManager.Instance.OnInitialize();
            GameSettings.Instance.OnInitialize();
            GameSettings.Instance.ApplyGameSettings();
            Run(0.1f);
        }

        // The sound manager with its playlists (kept across scenes): menus, cutscenes, level, boss, video.
        private static PlaylistController[] Music()
        {
            // The order is fixed because tests index it: 0 menus, 1 cutscenes, 2 level, 3 boss, 4
            // video.
            PlaylistController[] lists = new[] { "Menus", "CutScenes", "Level", "Boss", "Video" }
                .Select(n => Make<PlaylistInitialization>("PlaylistController" + n).gameObject.AddComponent<PlaylistController>()).ToArray();
            Make<DDSoundManager>("DDSoundManager", "_mainMenuPLC", lists[0], "_cutScenetePLC", lists[1],
                "_levelMusicPLC", lists[2], "_levelBossPLC", lists[3], "_videoPLC", lists[4]);
            return lists;
        }

        // Pauses raised after the last pad goes, in a scene where a pad was connected.
        private static List<string> PausesOnDisconnect(string scene, int pads, bool leaveScene, float wait)
        {
            // Pads connect before the scene loads, so the scene starts with them present.
            for (int i = 0; i < pads; i++)
                Rewired.ReInput.SimulateJoystick(true);
            SceneManager.LoadScene(scene);
            Run(0.1f);
            // The detection object survives scene loads, so a disconnect is still handled after
            // the optional switch to Loading.
            Object.DontDestroyOnLoad(Make<ControllersDetection>("InputManager").gameObject);
            Run(0.1f);
            List<string> got = new List<string>();
            // The listener is attached before the disconnect so no pause can be missed; only the
            // event types are recorded.
            EventManager.Instance.AddEventListener(Globals.PAUSE_GAME, e => got.Add(e.type));
            IOController.Instance.ControllerDetection.OnInitialize();   // as the level loader does

            // One disconnect; with two pads connected this is player 2's, as the co-op case notes.
            Rewired.ReInput.SimulateJoystick(false);
            if (leaveScene)
                SceneManager.LoadScene("Loading");
            // The wait counts from the disconnect; PadDisconnectInALevelPausesTheGameAfterItsWait
            // shows the pause comes between 4.5 and 5.5 seconds.
            Run(wait);
            return got;
        }

        [Fact]
        public void KeyPressReachesTheCallbackOfThePlayerHoldingTheKeyboard()
        {
            Make<IOController>("InputManager");
            // Clearing the registered controls first keeps earlier registrations out of the
            // recorded list.
            DDInputManager.Instance.CleanUpInput();
            List<string> got = Listen(INPUT_ACTIONS.FIRE);

            Tap(KeyCode.Z);

            Assert.Equal(new[] { "p1" }, got);
        }

        [Fact]
        public void RemappedKeyDrivesItsActionAndIsReadBackByANewRun()
        {
            bool back = false;
            KeyBindings(new GameObject("Error"), new GameObject("ErrorBindings"), () => back = true);

            // Return, then W, binds W to Up; Escape leaves the panel and runs onBack.
            Tap(KeyCode.Return);   // row 0, "Up": waits for a key
            Tap(KeyCode.W);
            Tap(KeyCode.Escape);

            Assert.True(back);
            Assert.Equal("W", rowTexts[0].text);
            // Starts a new run, so the binding below is read back rather than kept in memory.
            Engine.Reset();
            Make<IOController>("InputManager");
            DDInputManager.Instance.CleanUpInput();
            List<string> got = Listen(INPUT_ACTIONS.UP_P, INPUT_TYPES.ON_KEY_PRESSED);
            // Although ON_KEY_PRESSED is used, exactly one "p1" means Up Arrow no longer triggers
            // Up and the single W tap triggers it once.
            Tap(KeyCode.UpArrow);
            Tap(KeyCode.W);
            Assert.Equal(new[] { "p1" }, got);
        }

        [Fact]
        public void PadDisconnectInALevelPausesTheGameAfterItsWait()
        {
            List<string> pauses = PausesOnDisconnect("LevelAsyncLoader", 1, false, 4.5f);
            // Nothing by 4.5 seconds, then exactly one pause by 5.5.
            Assert.Empty(pauses);
            Run(1f);
            Assert.Single(pauses);
        }

        [Theory]
        [InlineData("LevelAsyncLoader", 1, true, false, 0)]   // a comic shows
        [InlineData("LevelAsyncLoader", 2, false, false, 1)]  // co-op: player 2's pad goes
        [InlineData("LevelAsyncLoader", 1, false, true, 0)]   // the level is left during the wait
        [InlineData("MainMenu", 1, false, false, 0)]
        public void PadDisconnectPausesOnlyAPlayingLevel(string scene, int pads, bool comic, bool leave, int pauses)
        {
            GameSettings.Instance.GameMode = pads == 2 ? GameSettings.GAME_MODES.TWO_PLAYER_COOP : GameSettings.GAME_MODES.ONE_PLAYER;
            GameCore.Instance.IsGameComic = comic;
            // Six seconds is past the pause delay, so a count of 0 means the pause was suppressed,
            // not merely late.
            Assert.Equal(pauses, PausesOnDisconnect(scene, pads, leave, 6f).Count);
        }

        [Theory]
        [InlineData(INPUT_TYPES.ON_KEY_DOWN, 1, 1)]
        [InlineData(INPUT_TYPES.ON_KEY_UP, 0, 1)]
        [InlineData(INPUT_TYPES.ON_KEY_PRESSED, 1, 3)]   // each frame held, from the press on
        public void ActionTypeSetsHowOftenAHeldKeyRunsItsCommand(INPUT_TYPES type, int onPressFrame, int calls)
        {
            Make<IOController>("InputManager");
            DDInputManager.Instance.CleanUpInput();
            List<string> got = Listen(INPUT_ACTIONS.JUMP, type);

            // The key is held across one 1/30 s step, then two more, three frames in all.
            Keys.SetKey(KeyCode.X, true);
            Engine.Step(1f / 30f);
            // ON_KEY_DOWN and ON_KEY_PRESSED run on the press frame; ON_KEY_UP waits for the
            // release.
            Assert.Equal(onPressFrame, got.Count);
            Run(2f / 30f);
            Keys.SetKey(KeyCode.X, false);
            Run(0.1f);

            // ON_KEY_PRESSED: 1 call on the press frame + 2 over the next two frames = 3; the
            // others run once in total.
            Assert.Equal(calls, got.Count);
        }

        [Theory]
        [InlineData(KeyCode.X, "X", "NONE", false, true)]          // Jump's key: taken from Jump, back refused
        [InlineData(KeyCode.Return, "Up Arrow", "X", true, false)]  // a menu key: mapping cancelled
        public void RemapConflict(KeyCode key, string up, string jump, bool errorShown, bool bindingsErrorShown)
        {
            GameObject error = new GameObject("Error"), bindingsError = new GameObject("ErrorBindings");
            bool back = false;
            KeyBindings(error, bindingsError, () => back = true);

            Tap(KeyCode.Return);
            Tap(key);
            // Read right after the mapping tap, before the 0.3 s run and the Escape.
            bool errorAfterMapping = error.activeSelf;
            Run(0.3f);
            Tap(KeyCode.Escape);

            // First case: X moves from Jump to Up, leaving Jump on NONE. Second case: Return is
            // refused, so Up keeps Up Arrow and Jump keeps X.
            Assert.Equal(new[] { up, jump }, new[] { rowTexts[0].text, rowTexts[5].text });
            Assert.Equal(errorShown, errorAfterMapping);
            Assert.Equal(bindingsErrorShown, bindingsError.activeSelf);
            // The back callback runs only when no bindings error is shown, i.e. every action still
            // has a key.
            Assert.Equal(!bindingsErrorShown, back);
        }

        [Fact]
        public void PlayerOptionsSwapTheKeyboardToTheOtherPlayer()
        {
            Boot();
            Make<IOController>("InputManager");
            bool back = false;
            // Two rows, opened for player 2.
            Panel<MMOptionsControlPlayer>(2).OnInitialize(() => back = true, 2);

            // Right Arrow on row 0 switches the keyboard on for player 2, shown as "On".
            Tap(KeyCode.RightArrow);   // row 0: keyboard on for player 2
            string shown = rowTexts[0].text;
            Tap(KeyCode.Escape);
            // Listeners are added after leaving the panel, so the recorded list reflects the new
            // ownership: Z now reaches p2 only.
            List<string> got = Listen(INPUT_ACTIONS.FIRE);
            Tap(KeyCode.Z);

            Assert.True(back);
            Assert.Equal("On", shown);
            Assert.Equal(new[] { "p2" }, got);
        }

        [Fact]
        public void LocalizerTextComesFromTheLanguageFileAndFollowsALanguageSwitch()
        {
            Boot();
            Text text = new GameObject("Label").AddComponent<Text>();
            // Pairs the Text with a language key.
            Make<TextLocalizer>("Yes", "TextField", text, "TextId", "TDD_MAIN_MENU_YES");
            Music();
            Make<MainMenuManager>("MainMenuManager", "BuidlText", new GameObject("Build").AddComponent<Text>());
            Run(0.1f);
            // Language index 0 gives "Yes" here; index 1 below gives "Sí".
            Assert.Equal("Yes", text.text);

            // What the game options do on back: the language is set, then the texts are refreshed.
            GameSettings.Instance.SetLanguage(1);
            // The empty payload is enough; the refresh event alone makes the localizer re-read its
            // key.
            EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.REFRESH_TEXT, string.Empty));

            Assert.Equal("Sí", text.text);
        }

        [Theory]
        [InlineData(2, "TDD_MAIN_MENU_NO", "いいえ")]
        [InlineData(0, " TDD_MAIN_MENU_NO ", "No")]   // the key is trimmed
        [InlineData(1, "TDD_NOT_A_KEY", "NO-VALUE")]
        [InlineData(1, "", "")]
        public void TextMeshLocalizerSetsItsMeshByKey(int language, string key, string expected)
        {
            Boot();
            GameSettings.Instance.SetLanguage(language);
            TextMesh mesh = new GameObject("Label").AddComponent<TextMesh>();
            // TextId is set before any frame runs, so the first update already sees the key.
            SetField(mesh.gameObject.AddComponent<TextMeshLocalizer>(), "TextId", key);
            Run(0.1f);

            Assert.Equal(expected, mesh.text);
        }

        [Fact]
        public void MenuStartsItsMusicAtTheSavedVolumesAndBlindsPlayTheirSound()
        {
            GameSettings.Instance.OnInitialize();
            // Saved as 5, 1 and 0, then read back after the reset below.
            GameSettings.Instance.SetAudioVolumen(5);
            GameSettings.Instance.SetMusicVolumen(1);
            GameSettings.Instance.SetSFXVolumen(0);
            GameSettings.Instance.SaveSettings();
            Engine.Reset();   // a new run: fresh mixers, the settings read back from the save folder
            GameSettings.Instance.OnInitialize();
            // Clearing the record makes the later check see only the blinds sound.
            MasterAudio.SoundsPlayed.Clear();
            PlaylistController menuMusic = Music()[0];
            Make<BlindCloseControl>("Blinds", "_panel", new GameObject("Panel"), "_spinner", new GameObject("Spinner"),
                "_blindsAnimator", new GameObject("BlindsArt").AddComponent<Animator>(),
                "blindsEvents", new GameObject("BlindsEvents").AddComponent<BlindCloseEventsControl>());
            Make<MainMenuManager>("MainMenuManager", "BuidlText", new GameObject("Build").AddComponent<Text>());
            Run(1f);

            // Closing the blinds toward credits should play the close sound once.
            EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.CLOSE_BLINDS, Globals.FLOW_TO_CREDITS));

            Assert.Equal("DD_Menu_Music", menuMusic.CurrentClipName);
            Assert.Equal(1f, menuMusic.TargetVolume);
            AudioMixer mixer = Resources.Load<AudioMixerGroup>("GamePlay_Audio_mixer").audioMixer;
            float[] db = new[] { "MasterVolume", "MusicVolume", "SFXVolume" }.Select(p => { float v; mixer.GetFloat(p, out v); return v; }).ToArray();
            // 5 steps give (5 − 8) × 5 = −15 dB, 1 gives (1 − 8) × 5 = −35 dB, and 0 jumps to −80
            // dB.
            Assert.Equal(new[] { -15f, -35f, -80f }, db);   // 5 dB a step below 8; 0 is off
            Assert.Equal(new[] { "DD_Menu_Blind_Close" }, MasterAudio.SoundsPlayed);
            SceneManager.LoadScene("Credits");
            Run(0.1f);
            // The menu playlist object outlives the load of Credits and keeps playing.
            Assert.True(menuMusic != null && menuMusic.IsPlaying);
        }

        [Theory]
        [InlineData(4, "Boss4")]
        [InlineData(3, null)]
        public void BossCheckpointPlaysItsSoundAndTheBossMusicOnBossLevels(int level, string bossClip)
        {
            PlaylistController[] music = Music();
            GameCore.Instance.CurrentLevel = level;
            GameCore.Instance.Initialize();
            DDSoundManager.Instance.PlayMainLevelSong();
            // Five seconds let the level song start before the checkpoint exists.
            Run(5f);
            BossComicCPController checkpoint = Make<BossComicCPController>("BossCP",
                "leftAnimator", new GameObject("L").AddComponent<Animator>(), "rightAnimator", new GameObject("R").AddComponent<Animator>());
            // Cleared after the checkpoint is made, so only the trigger's sound is counted.
            MasterAudio.SoundsPlayed.Clear();
            Run(0.1f);

            // The ship's collider leaving the checkpoint trigger starts the checkpoint sequence.
            checkpoint.SendMessage("OnTriggerExit", new GameObject("Ship").AddComponent<BoxCollider>());
            Run(2.5f);

            Assert.Equal("DD_Game_Checkpoint", MasterAudio.SoundsPlayed.Single());
            Assert.Equal("LevelMusic" + level, music[2].CurrentClipName);
            // Level 4: the level music fades to 0 and Boss4 plays at 0.7. Level 3: no boss clip,
            // level music stays at 0.7 and the boss list keeps volume 1. Compared to three
            // decimals.
            Assert.Equal(bossClip == null ? 0.7f : 0f, music[2].Volume, 3);
            Assert.Equal(bossClip, music[3].CurrentClipName);
            Assert.Equal(bossClip == null ? 1f : 0.7f, music[3].Volume, 3);
        }

        [Theory]
        [InlineData("PlayIntroSong", 1, "IntroMusic", false)]
        [InlineData("PlayCutSceneSong", 1, "CutSceneMusic7", true)]
        [InlineData("PlayCreditsSong", 2, "LevelMusic4", true)]
        public void CutsceneMusicStopsTheOthersAndLoopsOnlyWhereMeant(string method, int list, string clip, bool loops)
        {
            PlaylistController[] music = Music();
            // Level 7 is what the cutscene clip name follows; credits still use LevelMusic4 on the
            // level list.
            GameCore.Instance.CurrentLevel = 7;
            DDSoundManager.Instance.PlayMainMenuMusic();

            // Picks the parameterless overload by name and invokes it on the live instance.
            typeof(DDSoundManager).GetMethod(method, new System.Type[0]).Invoke(DDSoundManager.Instance, null);

            // The menu music started above is stopped in every case.
            Assert.Null(music[0].CurrentClipName);
            Assert.Equal(clip, music[list].CurrentClipName);
            Assert.Equal(loops, music[list].LoopingCurrentSong);
        }
    }
}
