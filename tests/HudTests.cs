using System.Collections.Generic;
using System.Linq;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Core.Language;
using DimensionDrive.Core.Score;
using DimensionDrive.EnemyGeneric;
using DimensionDrive.HUD;
using DimensionDrive.UI;
using DimensionDrive.UI.BossComic;
using DimensionDrive.UI.HUD;
using DimensionDrive.UI.HUDLevelReport;
using ObdaRex;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using DIFF = DimensionDrive.Core.Configuration.GameSettings.DIFFICULTY_MODES;

namespace DimensionDrive.Tests
{
    public class HudTests : GameTest
    {
        /// <summary>
        /// Event types in the order they arrived, from listeners added by Track. It is never
        /// cleared within a test, so the asserts see everything since tracking began.
        /// </summary>
        private readonly List<string> raised = new List<string>();

        public HudTests() { SceneManager.sceneLoaded += OnSceneLoaded; }

        public override void Dispose() { SceneManager.sceneLoaded -= OnSceneLoaded; base.Dispose(); }

        // The tutorial level as its scenes hold it: the level rig, the HUD, the tutorial's comic and its manager.
        private void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, LoadSceneMode mode)
        {
            // The three scenes the tutorial's load goes through, matched by name. LoadTutorial's
            // FLOW_LOAD_CONTROLLER is expected to load them in this order.
            if (scene.name == "Loading")
                Make<LoadingController>("Loading", "loadingObjects", NewObjects("World", 3));
            else if (scene.name == "LevelAsyncLoader")
                LevelRig.Shell();
            else if (scene.name == "1_0")
            {
                LevelRig.Build();
                // The EventSystem is made before the HUD and the tutorial, so it already exists
                // when they wake.
                new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
                MakeHud();
                GameObject comic = new GameObject("TutorialComic");
                // MakeComicPanel names the panel's text "LeftAnimationText". The tutorial test
                // finds the dialog with GameObject.Find under that name.
                MakeComicPanel("LeftAnimation").transform.SetParent(comic.transform);
                MakeComicPanel("RightAnimation").transform.SetParent(comic.transform);
                Make<DimensionDrive.Tutorial.TutorialManager>("TutorialManager", "tutorialComic", comic);
            }
        }

        // What the level loader sets up before the level's HUD, report and comics wake.
        private static void StartLevel(int level, DIFF difficulty = DIFF.NORMAL)
        {
            DimensionDrive.Core.AssetBundles.AssetsBundleManager.Instance.OnInitialize();
            GameSettings.Instance.OnInitialize();
            // Difficulty is set after OnInitialize, so the test's value is the one in place when
            // the level's systems start.
            GameSettings.Instance.difficultyMode = difficulty;
            LocalizationManager.Instance.LoadLanguage(LocalizationManager.Languages.ENGLISH);
            IOController.Instance.OnInitialize();
            // The level is set before GameCore and the score manager initialise, so both start on
            // that level.
            GameCore.Instance.CurrentLevel = level;
            GameCore.Instance.Initialize();
            DDScoreManager.Instance.Initialize();
        }

        /// <summary>
        /// Adds one listener per type, none ever removed. A type tracked twice would be recorded
        /// twice for each raise.
        /// </summary>
        private void Track(params string[] types) => types.ToList().ForEach(t => EventManager.Instance.AddEventListener(t, e => raised.Add(e.type)));

        /// <summary>
        /// Raises the same event, with the same data, times times in a row. For example,
        /// Raise(PU_DATA_CUBE, 4) stands for four cubes picked up.
        /// </summary>
        private static void Raise(string type, int times = 1, string data = "") =>
            Enumerable.Range(0, times).ToList().ForEach(i => EventManager.Instance.RaiseEvent(new ObdaRex.EventType(type, data)));

        /// <summary>
        /// Each call raises ENEMY_DESTROYED with the given points. byBullet false is what the
        /// multiplier theory uses as a kill by collision.
        /// </summary>
        private static void Kill(float points, int times = 1, bool byBullet = true) =>
            Enumerable.Range(0, times).ToList().ForEach(i => EventManager.Instance.RaiseEvent(new EventEnemyDie(Globals.ENEMY_DESTROYED, points, 0, true, byBullet)));

        /// <summary>
        /// The key is held for hold seconds of frames, then released. The extra tenth of a second
        /// lets controllers see the key up, so the next Press starts from a released key.
        /// </summary>
        private static void Press(KeyCode key, float hold = 0f)
        {
            UnityEngine.Input.SetKey(key, true);
            Run(hold);
            UnityEngine.Input.SetKey(key, false);
            Run(0.1f);
        }

        // Each line is read to its end, then Enter goes on.
        private static void ReadDialog(int lines = 1) => Enumerable.Range(0, lines).ToList().ForEach(i => { Run(2f); Press(KeyCode.Return); });

        private static Text NewText(string name) => new GameObject(name).AddComponent<Text>();

        /// <summary>
        /// Names are name plus index, so NewObjects("World", 3) gives World0 to World2. Each object
        /// gets one Text child per entry of texts, named by that entry, so the child names repeat
        /// across objects.
        /// </summary>
        private static GameObject[] NewObjects(string name, int count, params string[] texts)
        {
            GameObject[] objects = Enumerable.Range(0, count).Select(i => new GameObject(name + i)).ToArray();
            foreach (GameObject go in objects)
                foreach (string text in texts)
                    NewText(text).transform.SetParent(go.transform);
            return objects;
        }

        /// <summary>
        /// The keyboard and pad buttons are named after the helper, such as ContinueKey and
        /// ContinuePad.
        /// </summary>
        private static InputHelpBTNPlatformController NewInputHelp(string name) =>
            Make<InputHelpBTNPlatformController>(name, "_keyboardButton", new GameObject(name + "Key"), "_joystickButton", new GameObject(name + "Pad"));

        // The level report as its scene holds it; the texts by element.
        private static Dictionary<string, Text> MakeReport()
        {
            // Keyed by the report element, as the score test reads them. Cubes is the count text
            // of the data cubes and Drives is the points text of the drive cores.
            var texts = new[] { "Total", "Points", "Rank", "Cubes", "Drives" }.ToDictionary(n => n, n => NewText(n));
            GameObject[] elements =
            {
                Make<HUDLevelReportScore>("Score", "_totalScoreTxt", texts["Total"]).gameObject,
                Make<HUDLevelReportPoints>("LevelPoints", "_levelPointsTxt", texts["Points"]).gameObject,
                Make<HUDLevelReportRank>("LevelRank", "_rankTxt", texts["Rank"]).gameObject,
                Make<HUDLevelReportCubes>("DataCubes", "_dataCubesNumTxt", texts["Cubes"], "_dataCubesPointsTxt", NewText("CubesPoints")).gameObject,
                Make<HUDLevelReportDrives>("DriveCores", "_driveCoresNumTxt", NewText("DrivesNum"), "_driveCoresPointsTxt", texts["Drives"]).gameObject,
            };
            // A leaderboard of ten entries, each with Position, Name and Score texts.
            HUDLevelReportLB board = Make<HUDLevelReportLB>("Right", "loadingGo", new GameObject("Loading"),
                "lbEntries", NewObjects("Entry", 10, "Position", "Name", "Score"), "levelText", NewText("Level"), "lbText", NewText("LB"));
            GameObject left = new GameObject("Left");
            // The field names are given as the controller spells them, "_inputHelptGO" included. A
            // name that does not match would not set the field.
            Make<HUDLevelReportController>("LevelReport", "_inputHelptGO", new GameObject("InputHelp"),
                "_inputHelpController", Make<HUDInputControl>("InputControl", "_continueSelector", NewInputHelp("Continue"), "_restartSelector", NewInputHelp("Restart")),
                "_leftGO", left, "_leftRT", left.AddComponent<RectTransform>(), "_rightGO", board.gameObject, "_rightRT", board.gameObject.AddComponent<RectTransform>(),
                "_levelReportGO", elements, "_hudElementsGO", new[] { new GameObject("HUDScore") });
            return texts;
        }

        [Fact]
        public void KillsPointsAndCubesGiveTheReportStoredWithTheSlot()
        {
            // The slot exists before the level starts, so the report has a slot to store its
            // result in, which the test reads back below.
            PlayerSettings.Instance.CreateNewSlot(0);
            StartLevel(3, DIFF.HARD);
            var report = MakeReport();
            Run(0.1f);

            // The level counts two enemies, and both are killed below, so every kill is made.
            Raise(Globals.ADD_ENEMIES_COUNT, 1, "2");
            Kill(100, 2);                                   // 100 x1 x1.25, then 100 x2 x1.25
            Raise(Globals.NEW_RESPAWN_POS, 1, "500");       // the checkpoint banks the kills
            Raise(Globals.PU_DATA_CUBE, 4);
            // Showing the report sets the texts, which are read after a second of frames.
            Raise(Globals.SHOW_LR);
            Run(1f);

            // 375, cubes 200000, no warnings 200000, three drives 100000 x1.25
            Assert.Equal(new[] { "375", "4", "125000", "525375", "S" }, new[] { "Points", "Cubes", "Drives", "Total", "Rank" }.Select(n => report[n].text));
            // Clears PlayerSettings' private static instance field by reflection, so the next
            // Instance access builds a new object. If the field is renamed, GetField gives null
            // and SetValue throws.
            typeof(PlayerSettings).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            PlayerSettings saved = PlayerSettings.Instance;                 // as a new run reads it back
            // The stored rank "1" is the S shown in the report; the rank theory below maps S to 1
            // through C to 4. Finishing level 3 is expected to unlock level 4.
            Assert.Equal(new[] { "525375", "4", "1" }, new[] { saved.GetLevelScore(3), saved.GetLevelDataCubes(3), saved.GetLevelRank(3) });
            Assert.True(saved.isLevelEnabled(4));
        }

        /// <summary>
        /// Two kills of 100 give 100 at multiplier 1 plus 200 at multiplier 2, so 300 on NORMAL.
        /// Scaled by difficulty that is 375 on HARD (×1.25), 450 on EXTREME (×1.5) and 600 on WTF
        /// (×2).
        /// </summary>
        [Theory]
        [InlineData(DIFF.NORMAL, 2, "", 300, 3)]
        [InlineData(DIFF.HARD, 2, "", 375, 3)]
        [InlineData(DIFF.EXTREME, 2, "", 450, 3)]
        [InlineData(DIFF.WTF, 2, "", 600, 3)]
        [InlineData(DIFF.NORMAL, 120, "", 0, 99)]               // the multiplier stops at 99
        [InlineData(DIFF.NORMAL, 2, "crash", 0, 1)]             // a kill by collision resets it
        [InlineData(DIFF.NORMAL, 2, "SC_RESET_MULTI", 0, 1)]    // so does a hit on the ship
        [InlineData(DIFF.NORMAL, 2, "ENERGY_WARNING", 0, 1)]    // and an energy warning
        public void PointsScaleByMultiplierAndDifficulty(DIFF difficulty, int kills, string then, float points, int multiplier)
        {
            StartLevel(1, difficulty);
            Kill(100, kills);
            if (then == "crash")
                Kill(0, 1, false);
            else if (then != "")
                Raise(then);
            // Points of 0 mark the rows that check only the multiplier.
            if (points > 0)
                Assert.Equal(points, DDScoreManager.Instance.GetCurrentPoints());
            Assert.Equal(multiplier, DDScoreManager.Instance.IntForKey(DDScoreManager.SC_MULTIPLIER));
        }

        [Theory]
        [InlineData(10, 4, 0, 3, false, 1, 100000)]    // S: all kills, four cubes, no warning
        [InlineData(10, 3, 0, 2, false, 2, 50000)]     // A: over 90 without the fourth cube; the bonus follows the lives
        [InlineData(10, 4, 1, 1, false, 2, 10000)]     // A: a warning
        [InlineData(8, 2, 0, 3, false, 3, 100000)]     // B: 80 + 10 - 5
        [InlineData(6, 2, 0, 3, false, 4, 100000)]     // C: 60 + 10 - 5
        [InlineData(10, 4, 0, 3, true, 4, 100000)]     // kills not yet banked are lost with the ship
        [InlineData(10, 4, 0, 0, false, 4, 0)]         // no lives left: C and no bonus
        public void RankAndDriveBonusFollowKillsCubesWarningsAndLives(int kills, int cubes, int warnings, int lives, bool diedFirst, int rank, int drivePoints)
        {
            StartLevel(1);
            // Ten enemies in the level, so kills out of ten set the share of kills the rank is
            // judged on.
            Raise(Globals.ADD_ENEMIES_COUNT, 1, "10");
            Kill(10, kills);
            // A death before the checkpoint comes before the kills are banked, which the test
            // expects to lose them.
            if (diedFirst)
                Raise(Globals.PLAYER_DIED);
            // The checkpoint banks the kills counted so far.
            Raise(Globals.NEW_RESPAWN_POS, 1, "0");
            Raise(Globals.PU_DATA_CUBE, cubes);
            Raise(Globals.ENERGY_WARNING, warnings);
            // Lives are set directly after the events and before the rank is read. The rows expect
            // 100000 for three lives, 50000 for two, 10000 for one and 0 for none.
            GameCore.Instance.player1.Lives = lives;
            Assert.Equal(rank, DDScoreManager.Instance.GetRank());
            Assert.Equal(drivePoints, DDScoreManager.Instance.GetDrivesPoints());
        }

        // The HUD as the level scene holds it: "HUD" and under it each part by the name the tutorial looks up.
        private class Hud
        {
            /// <summary>
            /// The parts of the HUD the HUD test reads back.
            /// </summary>
            public Text Score, Multi, Lives, Energy;
            public Image Bar;
            public GameObject[] Shields, Cubes;
        }

        private static Hud MakeHud()
        {
            Hud hud = new Hud { Score = NewText("ScoreText"), Multi = NewText("MultiText"), Lives = NewText("LivesText"), Energy = NewText("EnergyText"),
                Bar = new GameObject("LeftBar").AddComponent<Image>(), Shields = NewObjects("Shield", 4), Cubes = NewObjects("Cube", 4) };
            GameObject root = new GameObject("HUD");
            // The root stays inactive while parts are added and fields filled. Made active at the
            // end, the HUD then wakes with every field already set.
            root.SetActive(false);
            Component[] parts =
            {
                Make<HUDDataCubesController>("DataCubes", "DataCubesContainer", new GameObject("CubesBox"), "IconsGO", hud.Cubes, "fxGO", NewObjects("CubeFx", 4)),
                Make<HUDShieldController>("Shields", "ShieldsContainer", new GameObject("ShieldsBox"), "IconsGO", hud.Shields, "fxGO", NewObjects("ShieldFx", 4), "ShieldObjectsGO", NewObjects("ShieldSlot", 4)),
                Make<HUDLivesController>("Lives", "livesContainer", new GameObject("LivesBox"), "livesText", hud.Lives),
                Make<HUDScoreController>("Score_Multi", "scoreContainer", new GameObject("ScoreBox"), "scoreText", hud.Score, "multiContainer", new GameObject("MultiBox"), "multiText", hud.Multi, "multiEffectTime", 0.1f, "multiEffectScale", 1.5f),
                Make<HUDEnergyBarsController>("EnergyBars", "leftEnergyGO", new GameObject("LeftBox"), "rigthEnergyGO", new GameObject("RightBox"),
                    "leftEnergyBar", hud.Bar, "rightEnergyBar", new GameObject("RightBar").AddComponent<Image>(), "leftEnergyText", hud.Energy, "rigthEnergyText", NewText("RightText")),
                Make<YesNoDialogControl>("YesNo", "YesButton", new GameObject("Yes"), "NoButton", new GameObject("No"),
                    "textLocalizer", Make<DimensionDrive.Core.TextUtils.TextLocalizer>("YesNoText", "TextField", NewText("Question"))),
            };
            // Parented under the inactive root, each part is inactive in the hierarchy until the
            // root turns on.
            foreach (Component part in parts)
                part.transform.SetParent(root.transform);
            HUDController controller = root.AddComponent<HUDController>();
            // Field order must match parts. The first five fields get the component itself (i <
            // 5); YesNoGO at index 5 gets parts[5].gameObject, the YesNo object.
            string[] fields = { "dataCubesController", "shieldController", "livesController", "scoreController", "energyBarsController", "YesNoGO" };
            for (int i = 0; i < fields.Length; i++)
                SetField(controller, fields[i], i < 5 ? (object)parts[i] : parts[i].gameObject);
            root.SetActive(true);
            return hud;
        }

        [Fact]
        public void HudFollowsScoreLivesShieldEnergyAndCubeEvents()
        {
            StartLevel(1);
            Hud hud = MakeHud();
            Run(0.1f);
            // Raised once the HUD components exist, as the ship's entry would be; the six seconds
            // that follow let the HUD show.
            Raise(Globals.PLAYER_LEVEL_ENTER_ENDED);                       // the ship is in: the HUD shows
            Run(6f);

            // A tenth of the left energy, which the asserts expect to read as "10%" and a fill of
            // 0.1.
            GameCore.Instance.player1.energyData.SetLeftEnergy(0.1f);
            GameCore.Instance.player1.energyData.OnReloadEnergy(true);     // the right side recharges
            Kill(100);
            Raise(Globals.ADD_POINTS, 1, "50");
            GameCore.Instance.player1.RemoveLives(1);
            Raise(Globals.PLAYER_DIED);
            // One point of damage; the asserts expect the last of the four shield icons scaled to
            // 0.
            GameCore.Instance.player1.AbsorveDamage(1);
            Raise(Globals.PU_DATA_CUBE);
            // Four seconds let the HUD's transitions settle before the texts and icons are read.
            Run(4f);

            Assert.Equal(new[] { "200", "2", "x2", "10%" }, new[] { hud.Score.text, hud.Multi.text, hud.Lives.text, hud.Energy.text });
            Assert.Equal(new[] { 1f, 1f, 1f, 0f }, hud.Shields.Select(s => s.transform.localScale.x));
            Assert.Equal(new[] { true, false, false, false }, hud.Cubes.Select(c => c.activeSelf));
            Assert.Equal(0.1f, hud.Bar.fillAmount);
            Assert.True(LeanTween.isTweening(hud.Bar.gameObject));     // under the warning level the bar pulses
        }

        /// <summary>
        /// With no text given, the panel makes its own, named name plus "Text". It gets eight
        /// portraits and waits half a second.
        /// </summary>
        private static GameComicController MakeComicPanel(string name, Text text = null) =>
            Make<GameComicController>(name, "comicText", text ?? NewText(name + "Text"), "portraits", NewObjects(name + "Portrait", 8),
                "_inputController", NewInputHelp(name + "Input"), "waitingTime", 0.5f);

        // The level's comic; the texts of its big left and right panels.
        private static Text[] MakeComic()
        {
            // Only the big panels' texts are made here and returned for reading; the small panels
            // make their own.
            Text[] texts = { NewText("LeftText"), NewText("RightText") };
            Make<GameComicManager>("GameComic", "comicCamera", new GameObject("ComicCamera").AddComponent<Camera>(),
                "leftObject", new GameObject("LeftPanel").AddComponent<RectTransform>(), "rightObject", new GameObject("RightPanel").AddComponent<RectTransform>(),
                "leftObjectSmall", new GameObject("LeftSmall").AddComponent<RectTransform>(), "rightObjectSmall", new GameObject("RightSmall").AddComponent<RectTransform>(),
                "leftController", MakeComicPanel("Left", texts[0]), "rightController", MakeComicPanel("Right", texts[1]),
                "leftControllerSmall", MakeComicPanel("LeftS"), "rightControllerSmall", MakeComicPanel("RightS"));
            return texts;
        }

        [Fact]
        public void LevelDialogIsTypedLineByLineToItsEndEvent()
        {
            StartLevel(1);
            Text[] panels = MakeComic();
            Track(Globals.ANIM_INIT_LEVEL_ENDED);
            Run(0.1f);

            Raise(Globals.START_ANIMATION_INIT_LEVEL);
            Run(1.2f);                                  // the left panel slides in, then types
            // xUnit's StartsWith takes the expected start first. Here the partly typed text is the
            // start, so this checks that the full line begins with what has been typed so far.
            Assert.StartsWith(panels[0].text, "Jack, the drive is charged. Keep both ships alive.");
            // After 1.2 seconds the line must be partly typed: between 1 and 20 characters.
            Assert.InRange(panels[0].text.Length, 1, 20);
            Run(2f);
            Assert.Equal(new[] { "Jack, the drive is charged. Keep both ships alive.", "" }, panels.Select(t => t.text));
            Press(KeyCode.Return);                      // the right panel slides in and types the next line
            Run(2f);
            Assert.Equal("Copy that, Vera. Going in.", panels[1].text);
            // ANIM_INIT_LEVEL_ENDED must not come while a line is still on screen.
            Assert.Empty(raised);
            Press(KeyCode.Return);
            Run(1.5f);

            Assert.Equal(new[] { Globals.ANIM_INIT_LEVEL_ENDED }, raised);
            Assert.False(GameCore.Instance.IsGameComic);
        }

        [Fact]
        public void BossCheckpointShowsTheBossComicUntilConfirmed()
        {
            StartLevel(4);
            LevelRig.Manager<DimensionDrive.Audio.DDSoundManager>();
            // The level controller is given thirteen zero counts in finalEnemiesCount.
            Make<DimensionDrive.Level.LevelController>("LevelController", "finalEnemiesCount", new int[13]);
            GameObject leftPanel = new GameObject("BossLeft"), rightPanel = new GameObject("BossRight");
            Make<BossComicController>("BossComic", "_leftPanelGO", leftPanel, "_rightPanelGO", rightPanel,
                "_bossComicInputType", Make<BossComicInputType>("BossInput", "_NXInput", new GameObject("NX"),
                    "_PCControllerInput", new GameObject("Pad"), "_PCKeyboardInput", new GameObject("Keys"), "_PS4Input", new GameObject("PS4")));
            BossComicCPController checkpoint = Make<BossComicCPController>("BossCP",
                "leftAnimator", new GameObject("CPLeft").AddComponent<Animator>(), "rightAnimator", new GameObject("CPRight").AddComponent<Animator>());
            Track(Globals.SHOW_BOSS_COMIC, Globals.SHOW_BOSS_COMIC_ENDED, Globals.START_SCROLL);
            Run(0.1f);

            // The ship leaving the checkpoint's trigger starts the boss comic. A fresh object with
            // a BoxCollider stands for the ship each time.
            checkpoint.SendMessage("OnTriggerExit", new GameObject("Ship").AddComponent<BoxCollider>());
            Run(1f);
            Assert.True(leftPanel.activeSelf && rightPanel.activeSelf);
            // A panel at local position zero has finished sliding in.
            Assert.Equal(Vector3.zero, leftPanel.transform.localPosition);
            // During the comic the game is in comic mode and the player in good mode; both must
            // clear once it is confirmed.
            Assert.True(GameCore.Instance.IsGameComic && GameCore.Instance.player1.IsGoodModeEnabled);
            Press(KeyCode.Return);
            Run(1f);

            Assert.False(leftPanel.activeSelf || rightPanel.activeSelf);
            Assert.Equal(new[] { Globals.SHOW_BOSS_COMIC, Globals.SHOW_BOSS_COMIC_ENDED, Globals.START_SCROLL }, raised);
            Assert.False(GameCore.Instance.IsGameComic || GameCore.Instance.player1.IsGoodModeEnabled);
            // Without a restart, a second exit must not show the comic again.
            checkpoint.SendMessage("OnTriggerExit", new GameObject("Ship").AddComponent<BoxCollider>());
            Raise(Globals.PLAYER_RESTART_LEVEL);
            checkpoint.SendMessage("OnTriggerExit", new GameObject("Ship").AddComponent<BoxCollider>());
            // No Run is needed: the count expects the checkpoint to raise SHOW_BOSS_COMIC during
            // the trigger exit itself.
            Assert.Equal(2, raised.Count(e => e == Globals.SHOW_BOSS_COMIC));   // once, and again after a restart
        }

        // Level 0 loads as from the menu and its ship enters: the tutorial asks whether to play it.
        private void LoadTutorial()
        {
            DimensionDrive.Core.AssetBundles.AssetsBundleManager.Instance.OnInitialize();
            FlowControl.Instance.Initialize(false);
            GameSettings.Instance.OnInitialize();
            GameSettings.Instance.SetSkipStory(1);
            GameCore.Instance.CurrentLevel = 0;
            // Adds the level's managers before the flow event, so they exist when the scenes load.
            LevelRig.Managers();
            Track(Globals.START_TUTORIAL, Globals.START_ANIMATION_END_LEVEL);
            Raise(Globals.FLOW_LOAD_CONTROLLER);
            // Six seconds cover the three scene loads of the tutorial and the ship's entry, after
            // which START_TUTORIAL is expected.
            Run(6f);
        }

        [Fact]
        public void TutorialStepsAdvanceOnThePlayersActionsToTheLevelEnd()
        {
            LoadTutorial();
            Text dialog = GameObject.Find("LeftAnimationText").GetComponent<Text>();
            // lines is the number of dialog lines read with Enter before the step's action.
            var steps = new (int lines, System.Action action)[]
            {
                (1, () => Press(KeyCode.Z, 1.2f)),                                  // fire for a second
                (2, () => { Run(11f); Kill(100); Run(10f); }),                      // no kill in ten seconds gives ten more; a kill then
                (2, () => Press(KeyCode.Z, 2.2f)),                                  // fire for two seconds
                (1, () => Raise(Globals.ENERGY_WARNING)),                           // run the energy low
                (2, () => Press(KeyCode.X)),                                        // jump
                (3, () => EventManager.Instance.RaiseEvent(new WeaponColEvent(Globals.PLAYER_COL_WEAPON, "1", 1, Vector3.zero))),   // take a hit
                (3, () => Raise(Globals.PU_DATA_CUBE)),                             // pick a data cube
                (3, () => { Raise(Globals.PU_ADD_SHIELD, 1, "1"); Raise(Globals.PU_ADD_WEAPON); }),   // and both power-ups
                (3, () => Raise(Globals.NEW_RESPAWN_POS, 1, "100")),                // cross a checkpoint
            };
            // So far only the question whether to play the tutorial.
            Assert.Equal(new[] { Globals.START_TUTORIAL }, raised);

            Press(KeyCode.Return);                                                  // yes, play the tutorial
            foreach (var step in steps)
            {
                // Nothing else is raised while the steps run, so each step starts with just
                // START_TUTORIAL recorded.
                Assert.Single(raised);
                ReadDialog(step.lines);
                step.action();
            }
            Run(2f);

            Assert.Equal("You restart at the last one.", dialog.text);
            ReadDialog();
            // The last line read ends the tutorial with the level's end animation.
            Assert.Equal(new[] { Globals.START_TUTORIAL, Globals.START_ANIMATION_END_LEVEL }, raised);
        }

        [Theory]
        [InlineData(false)]     // "no" to playing the tutorial
        [InlineData(true)]      // "no" on a step's pause prompt
        public void AnsweringNoEndsTheTutorialAtOnce(bool inAStep)
        {
            LoadTutorial();
            if (inAStep)
            {
                Press(KeyCode.Return);
                ReadDialog();
                // P opens the step's pause prompt.
                Press(KeyCode.P);
            }
            // LeftArrow moves the choice to "no" before Return confirms it.
            Press(KeyCode.LeftArrow);
            Press(KeyCode.Return);
            Assert.Equal(new[] { Globals.START_TUTORIAL, Globals.START_ANIMATION_END_LEVEL }, raised);
            // Whichever prompt was answered, the test expects the time scale back at 1.
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
