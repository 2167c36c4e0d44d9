/*
 * Checks the parts of the game outside the level loop: achievements, leaderboards in the level
 * report and main menu, cutscene and video scenes, debug tools, analytics and small per-frame
 * effect scripts. Each test builds only the components it needs with Make, which sets named
 * inspector fields, and drives them through events raised on EventManager, key taps and Run. Most
 * tests first call Boot, which applies settings for a build kind and adds the input and sound
 * managers. Scene exits are checked the same way throughout: the list from Listen must hold
 * CLOSE_BLINDS first and the next flow event only once BLINDS_CLOSED has been raised.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Assets.Source.Scenes;
using DimensionDrive.Core.Achievements;
using DimensionDrive.Core.AssetBundles;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Core.Score;
using DimensionDrive.Scenes.ManticoreVideoControllers;
using DimensionDrive.Scenes.PromoVideoController;
using DimensionDrive.UI;
using DimensionDrive.UI.HUD;
using DimensionDrive.UI.HUDLevelReport;
using DimensionDrive.Weapons.Player;
using ObdaRex;
using Steamworks;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;
using Console = Opencoding.Console.DebugConsole;
using States = DimensionDrive.Core.Achievements.AchievementsManager.EChallengeState;
using Types = DimensionDrive.Core.Achievements.AchievementsManager.EChallengeTypes;

namespace DimensionDrive.Tests
{
    /// <summary>
    /// Every helper and the Effects table are static, so tests share no instance state and each
    /// builds its own components.
    /// </summary>
    public class MiscTests : GameTest
    {
        /// <summary>
        /// Raises an event of the given type with empty data.
        /// </summary>
        private static void Raise(string type) { EventManager.Instance.RaiseEvent(new ObdaRex.EventType(type, string.Empty)); }
        /// <summary>
        /// Reads a public static field of Globals by name, so InlineData can name an event
        /// constant; the field's value, not its name, is returned.
        /// </summary>
        private static string Event(string globalsField) { return (string)typeof(Globals).GetField(globalsField).GetValue(null); }
        private static Text NewText(string name) { return new GameObject(name).AddComponent<Text>(); }
        /// <summary>
        /// Reads the state from the live AchievementsManager singleton, so a manager must already
        /// be made.
        /// </summary>
        private static States State(Types type) { return AchievementsManager.Instance.GetAchievement(type).ChallengeState; }

        /// <summary>
        /// The returned list fills as the events arrive and is compared later, so it shows both
        /// order and repeats.
        /// </summary>
        private static List<string> Listen(params string[] types)
        {
            List<string> got = new List<string>();
            foreach (string type in types)
                EventManager.Instance.AddEventListener(type, e => got.Add(e.type));
            return got;
        }

        /// <summary>
        /// Press and release take 0.1 s each, so every tap costs 0.2 s of game time.
        /// </summary>
        private static void Tap(KeyCode key)
        {
            UnityEngine.Input.SetKey(key, true);
            Run(0.1f);
            UnityEngine.Input.SetKey(key, false);
            Run(0.1f);
        }

        // What the persistent scenes hold (input, sound) and the settings read and applied as at boot, in a build kind.
        private static void Boot(string build = "-release")
        {
            // The command line is parsed after OnInitialize and before ApplyGameSettings, so the
            // build kind ("-release" or "-debug") is in place when the settings are applied.
            GameSettings.Instance.OnInitialize();
            GameSettings.Instance.ProcessCmdLine(build);
            GameSettings.Instance.ApplyGameSettings();
            Make<IOController>("InputManager");
            LevelRig.Manager<DimensionDrive.Audio.DDSoundManager>();
        }

        /// <summary>
        /// The achievements manager and enemy weapons manager come first, then the level loader;
        /// each 0.1 s run lets the newly made components start.
        /// </summary>
        private static void StartLevelWithAchievements(int level)
        {
            GameCore.Instance.CurrentLevel = level;
            Make<AchievementsManager>("AchievementsManager");           // its scene keeps it from the boot on
            Run(0.1f);
            LevelRig.Manager<EnemyWeaponsManager>();
            Make<LevelAsyncLoader>("LevelAsyncLoader");                 // the level registers the trackers
            Run(0.1f);
        }

        [Fact]
        public void JumpsCompleteAnAchievementThatANewRunReadsBack()
        {
            StartLevelWithAchievements(0);                              // the tutorial has no cutscene flag
            for (int i = 0; i < 29; i++)                                // 30 needed
                Raise(Globals.PLAYER_JUMP);
            Assert.Equal(States.IN_PROGRESS, State(Types.GHOST));
            Raise(Globals.PLAYER_JUMP);
            Assert.Equal(States.COMPLETED_AND_HOLD, State(Types.GHOST));
            // After Engine.Reset a new AchievementsManager is expected to report BLINKER completed
            // and FAN still in progress.
            Engine.Reset();
            Make<AchievementsManager>("AchievementsManager");
            Run(0.1f);
            Assert.Equal(States.COMPLETED_AND_HOLD, State(Types.BLINKER));
            Assert.Equal(States.IN_PROGRESS, State(Types.FAN));
        }

        [Fact]
        public void TheMillionthShotOnALateLevelCompletesItsAchievement()
        {
            StartLevelWithAchievements(9);
            // One fewer ACH_MILLION than ONE_MIL keeps ONEMILLION in progress, and the next raise
            // completes it.
            for (int i = 1; i < Globals.ONE_MIL; i++)
                Raise(Globals.ACH_MILLION);
            Assert.Equal(States.IN_PROGRESS, State(Types.ONEMILLION));
            Raise(Globals.ACH_MILLION);
            Assert.Equal(States.COMPLETED_AND_HOLD, State(Types.ONEMILLION));
        }

        // Leaderboard rows as the panels hold them: Position, Name and Score texts under each row.
        private static GameObject[] Rows(int count)
        {
            GameObject[] rows = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                rows[i] = new GameObject("Row" + i);
                foreach (string field in new[] { "Position", "Name", "Score" })
                    NewText(field).transform.SetParent(rows[i].transform);
            }
            return rows;
        }

        /// <summary>
        /// Joins the row's texts with spaces in child order (Position, Name, Score), for example "2
        /// Player 1234".
        /// </summary>
        private static string Row(GameObject row) { return string.Join(" ", Array.ConvertAll(row.GetComponentsInChildren<Text>(), t => t.text)); }

        [Fact]
        public void ReportUploadsTheScoreAndShowsTheTopEntriesAndTheOwnEntry()
        {
            // The board starts with one seeded entry of 900000 points, above anything the player
            // scores here.
            SteamAPI.Shutdown();
            SteamUserStats.AddEntry("DDLD", 7, "Vera", 900000);       // level 3's board: "DDL" + 13 in hex
            Boot();
            PlayerSettings.Instance.CreateNewSlot(0);
            GameCore.Instance.CurrentLevel = 3;
            // The core and the score manager are initialized once the slot exists and the level is
            // set.
            GameCore.Instance.Initialize();
            DDScoreManager.Instance.Initialize();
            GameObject[] rows = Rows(4);
            GameObject loading = new GameObject("Loading"), left = new GameObject("Left");
            // The report's right side holds a four-row leaderboard, a hidden-on-load loading
            // object and the level and board labels.
            HUDLevelReportLB board = Make<HUDLevelReportLB>("Right", "loadingGo", loading, "lbEntries", rows, "levelText", NewText("Level"), "lbText", NewText("LB"));
            InputHelpBTNPlatformController help = Make<InputHelpBTNPlatformController>("Help", "_keyboardButton", new GameObject("K"), "_joystickButton", new GameObject("J"));
            Make<HUDLevelReportController>("LevelReport", "_inputHelptGO", new GameObject("InputHelp"),
                "_inputHelpController", Make<HUDInputControl>("InputControl", "_continueSelector", help, "_restartSelector", help),
                "_leftGO", left, "_leftRT", left.AddComponent<RectTransform>(), "_rightGO", board.gameObject, "_rightRT", board.gameObject.AddComponent<RectTransform>(),
                "_levelReportGO", new GameObject[0], "_hudElementsGO", new GameObject[0]);
            Run(0.1f);
            // 500 points are added before SHOW_LR; the total read afterwards is expected above
            // 500.
            EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.ADD_POINTS, "500"));
            Raise(Globals.SHOW_LR);
            Run(1f);

            int total = DDScoreManager.Instance.GetTotalPoints();
            Assert.True(total > 500);
            // Row 0 holds the seeded entry, row 1 the player at rank 2, row 2 is hidden and the
            // last row repeats the player's own entry.
            Assert.Equal(new[] { "1 Vera 900000", "2 Player " + total, "2 Player " + total }, new[] { Row(rows[0]), Row(rows[1]), Row(rows[3]) });
            Assert.False(rows[2].activeSelf);
            Assert.False(loading.activeSelf);
        }

        [Fact]
        public void MenuBoardWrapsFromTheFirstLevelToTheLast()
        {
            SteamAPI.Shutdown();
            SteamUserStats.AddEntry("DDL23", 7, "Vera", 4200);        // level 13: "DDL" + 35 in hex
            Boot();
            GameObject[] rows = Rows(3);
            Text level = NewText("Level");
            Make<DimensionDrive.Secenes.MainMenu.MMLeaderboardsControl>("Leaderboards", "loadingGo", new GameObject("Loading"), "lbEntries", rows,
                "levelText", level).gameObject.AddComponent<RectTransform>();
            Run(0.1f);
            Raise(Globals.MM_LEADERBOARDS);
            Run(0.5f);
            Assert.False(rows[0].activeSelf);                           // level 1's board is empty
            // Going left from level 1 wraps to level 13, whose label ends in 3_5 and whose board
            // holds the seeded entry.
            Tap(KeyCode.LeftArrow);
            Run(0.5f);
            Assert.EndsWith("3_5", level.text);
            Assert.Equal("1 Vera 4200", Row(rows[0]));
        }

        // A cutscene's subtitle list as its scene holds it: (time from the start, localization key).
        private static Array Subtitles(Type scene, params object[] timesAndKeys)
        {
            // IntroText is a private nested type, so entries are built by reflection and filled
            // through timeToAppear and textTDD; arguments come in pairs, and integer division
            // drops an unpaired last value.
            Type entry = scene.GetNestedType("IntroText", BindingFlags.NonPublic);
            Array list = Array.CreateInstance(entry, timesAndKeys.Length / 2);
            for (int i = 0; i < list.Length; i++)
            {
                object text = Activator.CreateInstance(entry);
                entry.GetField("timeToAppear").SetValue(text, timesAndKeys[2 * i]);
                entry.GetField("textTDD").SetValue(text, timesAndKeys[2 * i + 1]);
                list.SetValue(text, i);
            }
            return list;
        }

        [Fact]
        public void EndingShowsItsSubtitlesInOrderAndASkipLeadsToTheCredits()
        {
            Boot();
            List<string> flow = Listen(Globals.CLOSE_BLINDS, Globals.FLOW_TO_CREDITS);
            Text subtitle = NewText("Subtitle");
            // Subtitles at 1 s and 3 s: 1.5 s after the blinds open the first shows, 3.5 s after
            // it the second.
            Make<EndingSceneManager>("Ending", "_subtitleText", subtitle, "_animator", new GameObject("Art").AddComponent<Animator>(),
                "_subtitlesConf", Subtitles(typeof(EndingSceneManager), 1f, "TDD_ENDING_SUB_1", 3f, "TDD_ENDING_SUB_2 "));
            Run(0.1f);
            Raise(Globals.BLINDS_OPENED);
            Run(1.5f);
            string first = subtitle.text;
            Run(2f);
            Assert.Equal(new[] { "Ending subtitle 1", "Ending subtitle 2" }, new[] { first, subtitle.text });
            // P skips the ending; the scene closes the blinds at once and raises FLOW_TO_CREDITS
            // only after BLINDS_CLOSED.
            Tap(KeyCode.P);
            Assert.Equal(new[] { Globals.CLOSE_BLINDS }, flow);
            Raise(Globals.BLINDS_CLOSED);                               // the blinds, once closed
            Assert.Equal(new[] { Globals.CLOSE_BLINDS, Globals.FLOW_TO_CREDITS }, flow);
        }

        [Fact]
        public void MissionReportConfirmClosesTheBlindsThenRunsTheOption()
        {
            Boot();
            List<string> flow = Listen(Globals.CLOSE_BLINDS, Globals.FLOW_LOAD_LEVEL);
            // These objects are made by name only, with no components, like the TDD_MISSION_REPORT
            // text and the EventSystem after them.
            foreach (string name in new[] { "Manticore", "ScoreScreen", "ContinueButton", "RestartButton", "BackToMainButton" })
                new GameObject(name);
            NewText("TDD_MISSION_REPORT");
            new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
            // OnInitialize is called directly, before the first frame runs.
            Make<DimensionDrive.Scene.MR_SceneManager>("SceneManager", "timeToEnableMenu", 30f).OnInitialize();
            Run(0.1f);
            Raise(Globals.BLINDS_OPENED);                               // focus on restart: player 1 has no lives left
            // Enter confirms the focused option, which closes the blinds before FLOW_LOAD_LEVEL.
            Tap(KeyCode.Return);
            Assert.Equal(new[] { Globals.CLOSE_BLINDS }, flow);
            Raise(Globals.BLINDS_CLOSED);
            Assert.Equal(new[] { Globals.CLOSE_BLINDS, Globals.FLOW_LOAD_LEVEL }, flow);
        }

        private static GameObject VideoMesh()
        {
            GameObject video = new GameObject("VideoMesh");
            video.SetActive(false);
            video.AddComponent<VideoPlayer>();
            return video;
        }

        [Fact]
        public void ManticoreChainsItsBundlesAndEndsAtTheMainMenu()
        {
            // With the shared bundle loaded, the scene is expected to load all five listed bundles
            // and show its skip button within one second.
            AssetsBundleManager.Instance.OnInitialize();
            AssetsBundleManager.Instance.LoadAB("shared", true);
            Boot();
            List<string> flow = Listen(Globals.CLOSE_BLINDS, Globals.FLOW_TO_MAIN_MENU);
            GameObject skip = new GameObject("Skip");
            Make<ManticoreSceneController>("Manticore", "_videoMeshStandAlone", VideoMesh(), "_videoMeshNX", new GameObject("NX"),
                "_skipBtnGO", skip, "_loadingGO", new GameObject("Loading"));
            Run(1f);
            foreach (string bundle in new[] { "main_obj1", "main_obj2", "cutscenes", "main_menu", "w3_levels" })
                Assert.True(AssetsBundleManager.Instance.IsAssetBundleLoaded(bundle), bundle);
            Assert.True(skip.activeSelf);
            Raise(Globals.BLINDS_OPENED);
            Run(2f);                                                    // the video plays to its end
            Assert.Equal(new[] { Globals.CLOSE_BLINDS }, flow);
            Raise(Globals.BLINDS_CLOSED);
            Run(0.5f);
            Assert.Equal(new[] { Globals.CLOSE_BLINDS, Globals.FLOW_TO_MAIN_MENU }, flow);
        }

        [Theory]
        [InlineData(true, "FLOW_LOAD_CONTROLLER")]                  // a new slot goes on to the controllers
        [InlineData(false, "FLOW_TO_MAIN_MENU")]
        public void IntroClosesTheBlindsWhenItsAnimationEndsAndLeadsOn(bool firstTime, string nextEvent)
        {
            Boot();
            // IsFirstTime picks the next event: true leads to FLOW_LOAD_CONTROLLER, false to
            // FLOW_TO_MAIN_MENU.
            GameCore.Instance.IsFirstTime = firstTime;
            List<string> flow = Listen(Globals.CLOSE_BLINDS, Event(nextEvent));
            Animator art = new GameObject("Art").AddComponent<Animator>();
            // The controller enters Idle and has an Intro to Idle transition; CLOSE_BLINDS is
            // expected within 2 s of the blinds opening.
            art.runtimeAnimatorController = new RuntimeAnimatorController { entryState = "Idle" };
            art.runtimeAnimatorController.AddTransition("Intro", "Idle");
            Make<IntroSceneManager>("Intro", "_subtitleText", NewText("Subtitle"), "_animator", art,
                "_subtitlesConf", Subtitles(typeof(IntroSceneManager), 0.5f, "TDD_INTRO_SUB_1"));
            Run(0.1f);
            Raise(Globals.BLINDS_OPENED);
            Run(2f);
            Raise(Globals.BLINDS_CLOSED);
            Assert.Equal(new[] { Globals.CLOSE_BLINDS, Event(nextEvent) }, flow);
        }

        [Fact]
        public void CreditsTwoSkipsEndAtTheMenuAndTheFanAchievementCompletes()
        {
            // Level 13 is set before the AchievementsManager is made.
            GameCore.Instance.CurrentLevel = 13;
            Make<AchievementsManager>("AchievementsManager");
            Boot();
            List<string> flow = Listen(Globals.CLOSE_BLINDS, Globals.FLOW_TO_MAIN_MENU);
            Make<CreditsSceneManager>("Credits", "_skipButton", new GameObject("Skip"), "_2AwesomeImage", new GameObject("Image").AddComponent<RectTransform>(),
                "_congratsText", new[] { NewText("Congrats").gameObject.AddComponent<RectTransform>() },
                "_creditsText", new[] { NewText("Credits").gameObject.AddComponent<RectTransform>() });
            Run(0.1f);
            Raise(Globals.BLINDS_OPENED);
            Run(1.5f);
            Tap(KeyCode.P);                                             // past the congratulations
            Run(2.5f);
            Tap(KeyCode.P);                                             // past the credits
            Run(1.5f);
            Assert.Equal(new[] { Globals.CLOSE_BLINDS }, flow);
            Assert.Equal(States.IN_PROGRESS, State(Types.FAN));
            Run(28f);                                                   // the fan's 30 s run on past the skip
            Assert.Equal(States.COMPLETED_AND_HOLD, State(Types.FAN));
            Raise(Globals.BLINDS_CLOSED);
            Assert.Equal(new[] { Globals.CLOSE_BLINDS, Globals.FLOW_TO_MAIN_MENU }, flow);
        }

        [Theory]
        [InlineData(false, 1)]
        [InlineData(true, 0)]                                           // a key starts the count again
        public void IdleTimeLeadsToThePromoVideo(bool keyPressed, int videos)
        {
            Boot();
            List<string> flow = Listen(Globals.FLOW_TO_VIDEO_PLAY);
            Make<VideoOnIdleManager>("VideoOnIdle");
            // Without a key, 31 s idle raises FLOW_TO_VIDEO_PLAY once; a Z tap at 20 s resets the
            // count, and the 11 s after it raise nothing.
            Run(20f);
            if (keyPressed)
                Tap(KeyCode.Z);
            Run(11f);
            Assert.Equal(videos, flow.Count);
        }

        [Theory]
        [InlineData(false, 2f)]                                         // played to its end
        [InlineData(true, 0.2f)]                                        // skipped with Enter
        public void PromoVideoClosesTheBlindsThenGoesToTheMenu(bool skip, float seconds)
        {
            Boot();
            List<string> flow = Listen(Globals.CLOSE_BLINDS, Globals.FLOW_TO_MAIN_MENU);
            GameObject video = VideoMesh();
            Make<PromoVideoController>("Promo", "_videoMeshStandAlone", video, "_videoMeshNX", new GameObject("NX"));
            Run(0.1f);
            Raise(Globals.BLINDS_OPENED);
            // Playback is checked 0.2 s after the blinds open.
            Run(0.2f);
            Assert.True(video.GetComponent<VideoPlayer>().isPlaying);
            if (skip)
                Tap(KeyCode.Return);
            Run(seconds);
            Tap(KeyCode.Return);                                        // a later press is no second exit
            Assert.Equal(new[] { Globals.CLOSE_BLINDS }, flow);
            Raise(Globals.BLINDS_CLOSED);
            Assert.Equal(new[] { Globals.CLOSE_BLINDS, Globals.FLOW_TO_MAIN_MENU }, flow);
        }

        [Fact]
        public void MoviePlayAlternatesItsTwoClipsUntilAKeyGoesToTheMenu()
        {
            Boot();
            List<string> flow = Listen(Globals.FLOW_TO_MAIN_MENU);
            // Each clip gets a MeshRenderer whose texture is a MovieTexture.
            GameObject[] clips = { new GameObject("movie_show_1_4"), new GameObject("movie_show_2_4") };
            foreach (GameObject clip in clips)
                clip.AddComponent<MeshRenderer>().material.mainTexture = new MovieTexture();
            // The scene manager goes on an object that already has an AudioSource.
            new GameObject("Movies").AddComponent<AudioSource>().gameObject.AddComponent<MoviePlaySceneManager>();
            Run(0.5f);
            // At 0.5 s only the first clip is active, by 1.5 s only the second, and then a key
            // raises FLOW_TO_MAIN_MENU once.
            Assert.Equal(new[] { true, false }, new[] { clips[0].activeSelf, clips[1].activeSelf });
            Run(1f);                                                    // the first clip has ended
            Assert.Equal(new[] { false, true }, new[] { clips[0].activeSelf, clips[1].activeSelf });
            Tap(KeyCode.Z);
            Assert.Single(flow);
        }

        [Fact]
        public void ConsoleCommandsAndHotkeysTakeEffectOnThePlayers()
        {
            // The debug build kind; the next theory shows console commands are refused in release.
            Boot("-debug");
            GameCore.Instance.Initialize();
            List<string> hud = Listen(Globals.UPDATE_PLAYER_LIVES);
            int lives = GameCore.Instance.player1.Lives;
            Make<DimensionDrive.DebugUtils.DebugConsoleManager>("DebugConsole");
            Make<TrailerController>("TrailerController");
            Run(0.1f);
            foreach (string command in new[] { "PlayerIncreaseLives 2", "PlayerInvincible", "PlayerFireRebound" })
                Assert.True(Console.RunCommand(command), command);
            Assert.Equal(lives + 2, GameCore.Instance.player1.Lives);
            Assert.Single(hud);
            Assert.True(GameCore.Instance.player1.Invincible);
            Assert.Equal(PlayerWeaponManager.PlayerWeaponsTypes.Rebound, PlayerWeaponManager.Instance.ActiveWeaponMain);
            Tap(KeyCode.I);                                             // trailer: god mode on
            // The trailer's god mode is checked on player 2.
            Assert.True(GameCore.Instance.player2.IsGoodModeEnabled);
            Tap(KeyCode.F2);                                            // trailer: slower by a step a frame
            Assert.True(Time.timeScale < 1f);
        }

        [Theory]
        [InlineData("-debug", true)]
        [InlineData("-release", false)]
        public void DebugToolsLiveOnlyInDebugBuilds(string build, bool kept)
        {
            Boot(build);
            PlayerSettings.Instance.CreateNewSlot(0);
            Make<DimensionDrive.DebugUtils.DebugConsoleManager>("DebugConsole");
            Component[] tools = { Make<DebugController>("DebugController"), Make<HUDFPS>("HUDFPS"), Make<DebugHUD>("DebugHUD") };
            GameCore.Instance.Initialize();
            Make<DebugObjectControl>("DebugObject", "goodMode", true);   // god mode set in its inspector
            // Console output is captured over one second of 1/60 s frames and restored in finally
            // even if the run throws.
            System.IO.TextWriter output = System.Console.Out;
            System.IO.StringWriter log = new System.IO.StringWriter();
            System.Console.SetOut(log);
            try { Engine.Run(1f, 1f / 60f); }
            finally { System.Console.SetOut(output); }
            Assert.Equal(kept, Console.RunCommand("UnlockAll"));
            Assert.Equal(kept, PlayerSettings.Instance.isLevelEnabled(13));
            Assert.Equal(kept, tools[0] != null && tools[1] != null && tools[2] != null);
            Assert.Equal(kept, GameCore.Instance.player1.IsGoodModeEnabled);
            // The overlay's frame-time and screen-size text reaches the captured log only in
            // debug.
            Assert.Equal(kept, log.ToString().Contains(" ms\nWidth: " + Screen.width + " Height: " + Screen.height));   // the overlay's text reaches the log
            if (!kept)
                return;
            Assert.Equal(Color.green, GUI.color);                       // 60 frames a second
            Tap(KeyCode.F5);                                            // debug: double speed
            Assert.Equal(2f, Time.timeScale);
        }

        [Fact]
        public void LevelStartIsSentWithModeDifficultyAndLevel()
        {
            // Earlier sent events are cleared so Assert.Single sees only the one from this level.
            Analytics.SentEvents.Clear();
            Boot();
            GameSettings.Instance.GameMode = GameSettings.GAME_MODES.TWO_PLAYER_COOP;
            GameSettings.Instance.difficultyMode = GameSettings.DIFFICULTY_MODES.HARD;
            GameCore.Instance.CurrentLevel = 5;
            // The controller is expected to send LevelStart within its first 0.1 s, carrying the
            // mode, difficulty and level number.
            Make<DimensionDrive.Level.LevelController>("LevelController");
            Run(0.1f);
            SentEvent sent = Assert.Single(Analytics.SentEvents);
            Assert.Equal("LevelStart", sent.Name);
            Assert.Equal(new object[] { "TWO_PLAYER_COOP", "HARD", 5 }, new[] { sent.Data["GameMode"], sent.Data["Difficulty"], sent.Data["LevelNum"] });
        }

        // Each effect as a scene holds it, with its inspector values.
        private static readonly Dictionary<string, Func<GameObject>> Effects = new Dictionary<string, Func<GameObject>>
        {
            { "ScrollRotation", () => Make<ScrollRotation>("E", "scrollSpeed", new Vector3(0, 90, 0)).gameObject },
            { "RotateAround", () => Make<RotateAround>("E", "rotationSpeed", new Vector3(0, 0, 45)).gameObject },
            { "RotateObject", () => Make<RotateObject>("E", "rotSpeed", 30f, "rotDirection", Vector3.right).gameObject },
            { "MoveDirectionMax", () => Make<MoveDirectionMax>("E", "moveDir", new Vector2(0, 3), "speed", 2f).gameObject },
            { "OrbitAround", () => Make<OrbitAround>("E", "origin", new GameObject("Origin").transform, "angle", 90f).gameObject },
            { "PulsateScale", () => Make<PulsateScale>("E", "active", true).gameObject },
            { "ScrollUV", () => new GameObject("E").AddComponent<MeshRenderer>().gameObject.AddComponent<ScrollUV>().gameObject },
        };

        /// <summary>
        /// Each case runs one second and allows 0.05 in total distance; rotation reads world Euler
        /// angles, position world position, scale local scale, and uv the offset per second.
        /// </summary>
        [Theory]
        [InlineData("ScrollRotation", "rotation", 0, 90, 0)]           // degrees a second
        [InlineData("RotateAround", "rotation", 0, 0, 45)]
        [InlineData("RotateObject", "rotation", 30, 0, 0)]
        [InlineData("MoveDirectionMax", "position", 0, 0, 2)]          // the 2D direction on x and z, normalized
        [InlineData("OrbitAround", "position", 0, 0, -1)]              // from (1, 0, 0), a quarter turn around the origin
        [InlineData("PulsateScale", "scale", 0.952f, 0.952f, 0.952f)]  // easing from 1 toward 0.5 by dt/10 a frame
        [InlineData("ScrollUV", "uv", 0.5f, 0.5f, 0)]                  // offset = time x speed
        public void EffectScriptsChangeTheirObjectsEachFrame(string script, string what, float x, float y, float z)
        {
            GameObject effect = Effects[script]();
            // Only the orbit needs a start away from its origin, one unit along x.
            if (script == "OrbitAround")
                effect.transform.position = Vector3.right;
            Run(1f);
            // Dividing the texture offset by Time.time gives its rate, which ScrollUV should make
            // (0.5, 0.5) per second.
            Vector3 got = what == "rotation" ? effect.transform.eulerAngles : what == "position" ? effect.transform.position
                : what == "scale" ? effect.transform.localScale : (Vector3)(effect.GetComponent<Renderer>().material.mainTextureOffset / Time.time);
            Assert.True(Vector3.Distance(new Vector3(x, y, z), got) < 0.05f, script + ": " + got);
        }
    }
}
