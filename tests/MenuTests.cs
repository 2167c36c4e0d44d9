/*
 * Drives the main menu with simulated key presses and checks the game state, settings, save files
 * and raised events that result. The constructor registers a sceneLoaded handler and one listener
 * per menu event, so each test collects event type names in raised, and Dispose removes the
 * handler. OpenMenu repeats the boot steps and raises FLOW_TO_MAIN_MENU. When the MainMenu scene
 * loads, OnSceneLoaded builds its canvas with Panel: every panel sits under an inactive root until
 * all its fields are set, and then the root is activated. NewRun clears the two settings
 * singletons, so any later assertions only see what was written to disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DarkTonic.MasterAudio;
using DimenionDrive.Level;
using DimensionDrive.Audio;
using DimensionDrive.Core.AssetBundles;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Core.Language;
using DimensionDrive.Core.Score;
using DimensionDrive.Core.TextUtils;
using DimensionDrive.Core.Utils;
using DimensionDrive.Input;
using DimensionDrive.Secenes.MainMenu;
using DimensionDrive.UI;
using DimensionDrive.UI.HUD;
using DimensionDrive.UI.HUDLevelReport;
using DimensionDrive.Weapons.Player;
using ObdaRex;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.KeyCode;

namespace DimensionDrive.Tests
{
    public class MenuTests : GameTest
    {
        /// <summary>
        /// Field types that Panel fills when they are left null. A RectTransform field gets the
        /// panel's own RectTransform, and every other type listed here gets a new child panel with
        /// that script.
        /// </summary>
        private static readonly Type[] Blanks = { typeof(Text), typeof(Image), typeof(Animator), typeof(RectTransform), typeof(TextLocalizer), typeof(InputHelpBTNPlatformController), typeof(HUDInputControl) };
        /// <summary>
        /// Parent for every object Panel makes. It is set only while OnSceneLoaded builds the
        /// MainMenu canvas and is null otherwise, so Panel calls made by tests put their objects at
        /// the scene root.
        /// </summary>
        private static Transform root;
        /// <summary>
        /// Event type names in the order they were raised, filled by the listeners added in the
        /// constructor. Tests check its last entry or whether it contains a given name.
        /// </summary>
        private readonly List<string> raised = new List<string>();

        public MenuTests()
        {
            // Every scene loaded during a test passes through OnSceneLoaded, including the
            // MainMenu scene that FLOW_TO_MAIN_MENU loads.
            SceneManager.sceneLoaded += OnSceneLoaded;
            // Only these six events are recorded. Other events raised in between leave raised
            // unchanged, so raised.Last() is the most recent of these six.
            foreach (string evt in new[] { Globals.MM_SHOW_MAIN, Globals.MM_SHOW_DIFFS, Globals.MM_SHOW_WEAPONS, Globals.CLOSE_BLINDS, Globals.REFRESH_TEXT, Globals.FLOW_LOAD_CONTROLLER })
                EventManager.Instance.AddEventListener(evt, e => raised.Add(e.type));
        }

        public override void Dispose()
        {
            // The handler is removed before base.Dispose, so scenes loaded by a later test are not
            // built by this instance.
            SceneManager.sceneLoaded -= OnSceneLoaded;
            base.Dispose();
        }

        [Fact]
        public void KeysWalkFromTheTitleToTheLevelLoad()
        {
            ToSlots();
            Press(Return, DownArrow, Return);   // empty slot 1: a new game on HARD
            Press(Return, Return, Return);      // level 1; the jump panel shows and closes; Basic
            // Sending OnAnimationEnded to the BlindsEvents object made in OnSceneLoaded tells the
            // flow that the closing blinds have finished, which lets it go on to load the next
            // scene.
            GameObject.Find("BlindsEvents").SendMessage("OnAnimationEnded", "");
            Run(1f);

            Assert.Contains(Globals.FLOW_LOAD_CONTROLLER, raised);
            Assert.Equal(1, GameCore.Instance.CurrentLevel);
            Assert.Equal(PlayerWeaponManager.PlayerWeaponsTypes.Basic, GameCore.Instance.ActiveWeaponMain);
            Assert.Equal(GameSettings.GAME_MODES.ONE_PLAYER, GameSettings.Instance.GameMode);
            Assert.Equal(GameSettings.DIFFICULTY_MODES.HARD, GameSettings.Instance.difficultyMode);
            Assert.Equal("Intro", SceneManager.GetActiveScene().name);   // a new slot sees the intro first
        }

        [Fact]
        public void ProgressIsSavedAndReadBackByTheNextRun()
        {
            ToSlots();
            Press(RightArrow, Return, DownArrow, DownArrow, Return);   // empty slot 2 on EXTREME
            Press(Return);   // level 1: the jump panel shows
            // Level 1 is played with two data cubes and its report shows: the level scene holds it and its music.
            SceneManager.LoadScene("1_1");
            Run(0.1f);
            Make<DDSoundManager>("DDSoundManager", "_levelMusicPLC", Make<PlaylistController>("Level"), "_levelBossPLC", Make<PlaylistController>("Boss"));
            Panel<HUDLevelReportController>("Report", "_rightGO", Panel<HUDLevelReportLB>("LB", "lbEntries", Rows(1)).gameObject,
                "_levelReportGO", Gos(0), "_hudElementsGO", Gos(0));
            // Both singletons are initialized after the level scene has loaded and before the two
            // PU_DATA_CUBE events are raised.
            GameCore.Instance.Initialize();
            DDScoreManager.Instance.Initialize();
            EventManager.Instance.RaiseEvent(new EventType(Globals.PU_DATA_CUBE));
            EventManager.Instance.RaiseEvent(new EventType(Globals.PU_DATA_CUBE));
            Run(0.1f);
            EventManager.Instance.RaiseEvent(new EventType(Globals.SHOW_LR));
            Run(1f);
            // The total is read before Return leaves the report, and it is compared later as a
            // string with the saved level score.
            string score = DDScoreManager.Instance.GetTotalPoints().ToString();
            Press(Return);   // on to the next level

            // Slot 2 in the menu is index 1, so its file is player_slot_1.dd. The file must exist
            // before NewRun drops the settings held in memory.
            Assert.True(File.Exists(Path.Combine(SaveFolder, "Save", "player_slot_1.dd")));
            NewRun();
            PlayerSettings saved = PlayerSettings.Instance;
            saved.CurrentSlot = 1;
            Assert.Equal(new[] { false, true, true }, new[] { saved.isSlotEnabled(0), saved.isSlotEnabled(1), saved.isJumpWatched() });
            Assert.Equal(GameSettings.DIFFICULTY_MODES.EXTREME, saved.GetSlotDifficulty(1));
            Assert.Equal(2, saved.GetMaxLevelEnabled(1));
            Assert.Equal(new[] { score, "2", "4" }, new[] { saved.GetLevelScore(1), saved.GetLevelDataCubes(1), saved.GetLevelRank(1) });
            Assert.True(saved.GetPlayedTime(1) > 0f);
        }

        [Fact]
        public void OptionsAreSavedOnBackAndReadByTheNextRun()
        {
            OpenMenu();
            Press(Return, DownArrow, Return, Return);   // title, Options, Video
            Press(DownArrow, DownArrow, LeftArrow, LeftArrow, LeftArrow, UpArrow, LeftArrow,   // quality Low, windowed
                UpArrow, LeftArrow, LeftArrow, LeftArrow, DownArrow, DownArrow, DownArrow, LeftArrow,   // 1280 x 720, no vsync
                DownArrow, RightArrow, RightArrow, RightArrow, Escape);   // anti-aliasing 8X
            Press(DownArrow, Return, LeftArrow, LeftArrow, LeftArrow, DownArrow, LeftArrow, DownArrow, LeftArrow, LeftArrow, Escape);   // 5, 7, 6
            Press(DownArrow, Return, RightArrow, DownArrow, RightArrow, DownArrow, RightArrow, DownArrow, RightArrow, Escape);   // all switched

            // The expected decibels match 5 × step − 40: master step 5 gives −15 and music step 7
            // gives −5. The volume theory below gives −35 for step 1 and −80 for step 0.
            Assert.Equal(-15f, Mixer("Menus_Audio_mixer", "MasterVolume"));
            Assert.Equal(-5f, Mixer("GamePlay_Audio_mixer", "MusicVolume"));
            Assert.Equal(Globals.REFRESH_TEXT, raised.Last());
            Assert.Equal("Elegir", GameObject.Find("SelectText").GetComponent<TextLocalizer>().TextObject.text);   // Spanish
            NewRun();
            GameSettings saved = GameSettings.Instance;
            // The fresh instance is initialized before its getters are used, just as OpenMenu does
            // during the boot.
            saved.OnInitialize();
            Assert.Equal("1280 x 720", saved.GetCurrentResolution());
            Assert.Equal(new[] { 0, 0, 0, 3 }, new[] { saved.GetCurrentFullScreenPosition(), saved.GetCurrentQualityPosition(), saved.GetCurrentVSyncPosition(), saved.GetCurrentAAPosition() });
            Assert.Equal(new[] { 5, 7, 6 }, new[] { saved.GetCurrentMasterVolume(), saved.GetCurrentMusicVolume(), saved.GetCurrentSFXVolume() });
            Assert.Equal(new[] { false, true, true }, new[] { saved.IsVibEnabled(), saved.GetAutoRestart(), saved.IsSkipStoryEnabled() });
            Assert.Equal(LocalizationManager.Languages.SPANISH, saved.Language);
        }

        /// <summary>
        /// After the title and Play, one Down selects co-op and two select weekly. Co-op moves on
        /// to the slots and leaves the level at 0, while weekly sets level 20 and closes the
        /// blinds.
        /// </summary>
        [Theory]
        [InlineData(1, GameSettings.GAME_MODES.TWO_PLAYER_COOP, "MM_SHOW_DIFFS", 0)]
        [InlineData(2, GameSettings.GAME_MODES.WEEKLY, "CLOSE_BLINDS", 20)]   // weekly plays its level at once
        public void ModeSetsTheGameModeAndItsNextStep(int downs, GameSettings.GAME_MODES mode, string next, int level)
        {
            OpenMenu();
            Press(Return, Return);
            // The sequence is downs Down presses followed by Return; downs = 2 gives Down, Down,
            // Return.
            Press(Enumerable.Repeat(DownArrow, downs).Append(Return).ToArray());

            Assert.Equal(mode, GameSettings.Instance.GameMode);
            Assert.Equal(next, raised.Last());
            Assert.Equal(level, GameCore.Instance.CurrentLevel);
        }

        [Theory]
        [InlineData(1, "Options")]
        [InlineData(2, "Vera")]
        [InlineData(3, "Leaderboards")]
        public void MainMenuItemOpensItsPanelAndBackGoesToTheMainMenu(int downs, string panel)
        {
            OpenMenu();
            // The first Return leaves the title, then the Downs move to the item and the last
            // Return opens it. For example, downs = 1 gives Return, Down, Return for Options.
            Press(Enumerable.Repeat(DownArrow, downs).Prepend(Return).Append(Return).ToArray());
            Assert.NotNull(GameObject.Find(panel));
            // The list is cleared here, so the assertion after Escape only sees what Back raises.
            raised.Clear();

            Press(Escape);
            // GameObject.Find skips inactive objects, so null means the panel was deactivated or
            // removed.
            Assert.Null(GameObject.Find(panel));
            Assert.Equal(new[] { Globals.MM_SHOW_MAIN }, raised);
        }

        [Fact]
        public void ExitQuitsTheGame()
        {
            OpenMenu();
            // Four Downs from the first entry reach the fifth of the five buttons that Main is
            // given.
            Press(Return, DownArrow, DownArrow, DownArrow, DownArrow, Return);

            Assert.True(Engine.QuitRequested);
        }

        [Theory]
        [InlineData(Return)]
        [InlineData(Delete)]   // the mirror button, with the mirror levels open
        public void LockedLevelIsRefused(KeyCode key)
        {
            PlayerSettings.Instance.SetSlotCompleted();
            PlayerSettings.Instance.SetMirorAsWwatched();
            ToSlots();
            Press(Return, Return);   // a new slot on NORMAL: level 1 is the only one open
            // Level 2, one Right from level 1, is locked on a new slot. Neither key may raise
            // MM_SHOW_WEAPONS or change CurrentLevel from 0.
            Press(RightArrow, key);

            Assert.DoesNotContain(Globals.MM_SHOW_WEAPONS, raised);
            Assert.Equal(0, GameCore.Instance.CurrentLevel);
        }

        [Theory]
        [InlineData(9, false)]
        [InlineData(10, true)]   // Pulse costs 10 data cubes
        public void WeaponNeedsItsDataCubes(int dataCubes, bool accepted)
        {
            // SavedSlot writes index 0, which the menu shows as slot 1.
            SavedSlot(dataCubes);
            ToSlots();
            Press(Return, Return, RightArrow, Return);   // slot 1, level 1, Pulse

            Assert.Equal(PlayerWeaponManager.PlayerWeaponsTypes.Pulse, GameCore.Instance.ActiveWeaponMain);
            // The two panel texts are joined as current/needed; for example, 9 cubes gives "9/10".
            // Pulse becomes the active weapon either way, and only CLOSE_BLINDS depends on the
            // count.
            Assert.Equal(dataCubes + "/10", TextOf("_currentDataCubes") + "/" + TextOf("_neededDataCubes"));
            Assert.Equal(accepted, raised.Contains(Globals.CLOSE_BLINDS));
        }

        [Theory]
        [InlineData(Return, true)]
        [InlineData(Escape, false)]
        public void SlotIsDeletedOnlyWhenTheDialogSaysYes(KeyCode answer, bool deleted)
        {
            SavedSlot(0);
            ToSlots();
            // Delete opens the yes/no dialog for slot 1 (file index 0). Return answers yes, and
            // Escape backs out without deleting.
            Press(Delete, answer);

            Assert.Equal(deleted, !File.Exists(Path.Combine(SaveFolder, "Save", "player_slot_0.dd")));
            Assert.Equal(deleted, !PlayerSettings.Instance.isSlotEnabled(0));
        }

        [Theory]
        [InlineData(7, -35f, 0f)]      // step 1
        [InlineData(8, -80f, -80f)]    // step 0 mutes, and a muted master mutes the music too
        public void VolumeStepReachesTheMixersInDecibels(int lefts, float master, float music)
        {
            OpenMenu();
            Press(Return, DownArrow, Return, DownArrow, Return);   // Options, Audio
            // Each LeftArrow lowers the master volume by one step: 7 presses reach step 1 and 8
            // presses reach step 0.
            Press(Enumerable.Repeat(LeftArrow, lefts).ToArray());

            // Reading the cutscenes mixer checks that the step also reaches a mixer other than the
            // menus one.
            Assert.Equal(master, Mixer("CutScenes_Audio_mixer", "MasterVolume"));
            Assert.Equal(music, Mixer("CutScenes_Audio_mixer", "MusicVolume"));
        }

        // What the boot has done before the menu: settings read and applied, the menu and cutscene bundles loaded.
        private void OpenMenu()
        {
            DDInputManager.Instance.CleanUpInput();   // it outlives a test: a new run starts with no bindings
            AssetsBundleManager.Instance.OnInitialize();
            GameSettings.Instance.OnInitialize();
            GameSettings.Instance.ApplyGameSettings();
            AssetsBundleManager.Instance.LoadAB("cutscenes", true);
            FlowControl.Instance.Initialize(false);
            EventManager.Instance.RaiseEvent(new EventType(Globals.FLOW_TO_MAIN_MENU));
            // The three-second run lets FLOW_TO_MAIN_MENU load the MainMenu scene, so
            // OnSceneLoaded builds it and its objects wake.
            Run(3f);
        }

        // The title, Play and one player: the save slots show.
        private void ToSlots()
        {
            OpenMenu();
            // The three Returns pass the title, choose Play and choose one player.
            Press(Return, Return, Return);
        }

        // A previous run saved slot 1 with data cubes from level 1 and the jump panel seen.
        private static void SavedSlot(int dataCubes)
        {
            PlayerSettings.Instance.CreateNewSlot(0);
            PlayerSettings.Instance.SetLevelDataCubes(1, dataCubes);
            PlayerSettings.Instance.SetIJumpAsWwatched();
            PlayerSettings.Instance.SavePlayerSettings(0);
            // NewRun comes last, so the menu in the test gets its player settings from the save
            // just written.
            NewRun();
        }

        private static void NewRun()
        {
            // Each type's private static instance field is set to null.
            foreach (Type type in new[] { typeof(GameSettings), typeof(PlayerSettings) })
                type.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }

        private static void Press(params KeyCode[] keys)
        {
            foreach (KeyCode key in keys)
            {
                // The key is down for one 1/30 s step only, so it counts as a single press. The 2
                // s run after the release lets the panels' 0.2 s transitions finish before the
                // next key.
                UnityEngine.Input.SetKey(key, true);
                Engine.Step(1f / 30f);
                UnityEngine.Input.SetKey(key, false);
                Run(2f);
            }
        }

        private static float Mixer(string mixer, string parameter)
        {
            float value;
            // AudioMixer.GetFloat returns false for a parameter that is not exposed. The assertion
            // then fails the test instead of returning 0.
            Assert.True(Resources.Load<AudioMixerGroup>(mixer).audioMixer.GetFloat(parameter, out value));
            return value;
        }

        private static string TextOf(string name)
        {
            // Find only returns active objects, so a text on a hidden panel makes this line throw.
            return GameObject.Find(name).GetComponent<Text>().text;
        }

        private void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, LoadSceneMode mode)
        {
            // MMArt only gets an OnLevelWasLoaded object, and every scene other than MainMenu
            // returns after that check.
            if (scene.name == "MMArt")
                new GameObject("OnLevelWasLoaded").AddComponent<OnLevelWasLoaded>();
            if (scene.name != "MainMenu")
                return;
            // root is still null here, so the EnemyManager sits at the scene root and not under
            // the Canvas.
            Panel<EnemyManager>("EnemyManager", "_preloadConf", new EnemyManager.PreloadEnemiesData[0]);   // kept across loads
            // The MainMenu scene: its objects wake together, the manager first.
            root = new GameObject("Canvas").transform;
            // With the root inactive, no panel script wakes until the root is activated at the end
            // of this method, after every field is set.
            root.gameObject.SetActive(false);
            Panel<MainMenuManager>("MainMenuManager");
            Panel<IOController>("InputManager").gameObject.AddComponent<ControllersDetection>();
            Panel<DDSoundManager>("DDSoundManager", "_mainMenuPLC", Panel<PlaylistController>("PlaylistControllerMenus"));
            Panel<MMBGControl>("BG");
            MMInputHelpControl inputHelp = Panel<MMInputHelpControl>("InputHelp");
            Panel<MMLogoControl>("Logo");
            Animator blinds = Panel<Animator>("BlindsArt");
            // The blinds animator moves from OpenAnim to Opened, which BlindOpenControl below
            // drives.
            blinds.runtimeAnimatorController = new RuntimeAnimatorController();
            blinds.runtimeAnimatorController.AddTransition("OpenAnim", "Opened");
            Panel<MainMenuController>("MainMenu", "_blindOpenControl", Panel<BlindOpenControl>("BlindsOpen", "eventName", Globals.BLINDS_OPENED, "blindsAnimator", blinds));
            Panel<BlindCloseControl>("Blinds", "_eventDefaultName", Globals.BLINDS_CLOSED,   // the MainObjects scene's
                "blindsEvents", new GameObject("BlindsEvents").AddComponent<BlindCloseEventsControl>());
            Panel<MMMainControl>("Main", "MainMenuObjects", Buttons(5), "TransitionTime", 0.2f);
            Panel<MMModeSelControl>("Modes", "MainMenuObjects", Buttons(3), "TransitionTime", 0.2f);
            // The two slots are numbered 1 and 2, and each slot has four selector positions.
            Panel<MMDiffSelectControl>("Slots", "TransitionTime", 0.2f, "YesNoController", Panel<MMYesNoController>("YesNo"),
                "SlotsControlObjects", new[] { 1, 2 }.Select(n => Panel<MMDiffSlotControl>("Slot" + n, "_slotNumber", n, "_selectorPos", Gos(4), "_diffTextGO", Gos(0))).ToArray());
            Panel<MMWorldSelControl>("Worlds", "TransitionTime", 0.2f, "worldsIcons", Gos(3).Select(go => go.AddComponent<RectTransform>()).ToArray(),
                "WorldTitleTDDs", Keys(1), "WorldSubTitleTDDs", Keys(1), "PlanetNameTDDs", Keys(1), "PlanetDescriptionTDDs", Keys(1));
            Panel<MMLevelSelControl>("Levels", "worldLevels", Gos(1), "levelSelectController", Panel<MMLevelStatsController>("Stats"),
                "LevelButtons", new[] { new MainButtonSelectArray { mainButtonSelectArray = Buttons(5) } },
                "selectedObjects", new[] { new GameObjectsArray { gameObjectsArray = Gos(5) } },
                "levelLocksGO", new[] { new GameObjectsArray { gameObjectsArray = Gos(5) } },
                "levelTitleTDDS", new[] { new StringsArray { stringsArray = Keys(5) } },
                "levelDescriptionTDDs", new[] { new StringsArray { stringsArray = Keys(5) } });
            // No weapon slot controls are given, so the weapon panel works with an empty list.
            Panel<MMWeaponsSelectControl>("Weapons", "TransitionTime", 0.2f, "_slotsControl", new MMWeaponSlotControl[0],
                "_weaponDCControl", Panel<MMWeaponDCPanelControl>("DataCubes"), "_weaponDescriptionTDDs", Keys(4), "_weaponNameTDDs", Keys(4),
                "weaponSelectTopRowP1", Gos(4), "weaponSelectFXTopRowP1", Gos(4),
                "_newAbilitiesPanels", new[] { "Jump", "Reverse", "Drift" }.Select(n => Panel<MMNewAbilityController>("AbilityPanel_" + n).gameObject).ToArray());
            Panel<MMOptionsControl>("Options", "OptionsMenuObjects", Buttons(4), "TransitionTime", 0.2f,
                "VideoOptionsControl", Panel<MMOptionsVideoControl>("Video", "OptionMenuObjects", Options(5)),
                "AudioOptionsControl", Panel<MMOptionsAudioControl>("Audio", "OptionMenuObjects", Options(3)),
                "GameOptionsControl", Panel<MMOptionsGameControl>("Game", "OptionMenuObjects", Options(4)));
            // Asleep gives components on inactive objects outside the canvas, so they do not wake
            // when the menu does.
            Panel<MMVeraControl>("Vera", "_inputHelpControl", inputHelp, "_veraMenuObjects", Buttons(2), "_shipsControl", Asleep<MMVeraShipsControl>(), "_DCControl", Asleep<MMVeraDCControl>());
            Panel<MMLeaderboardsControl>("Leaderboards", "lbEntries", Rows(1));
            root.gameObject.SetActive(true);
            // root is cleared, so Panel calls made later by tests are not parented to this canvas.
            root = null;
        }

        private static T Panel<T>(string name, params object[] fieldsAndValues) where T : Component
        {
            return (T)Panel(typeof(T), name, fieldsAndValues);
        }

        // A UI object with the script: its inspector fields as given, its other references blank objects of their types.
        private static Component Panel(Type type, string name, params object[] fieldsAndValues)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(root);
            // The object stays inactive while its fields are set, so the script cannot wake with
            // missing references.
            go.SetActive(false);
            // RectTransform replaces the plain Transform, and a RectTransform field left empty is
            // filled with this one.
            go.AddComponent<RectTransform>();
            Component script = go.AddComponent(type);
            // The arguments come in name and value pairs, so an odd count fails on the missing
            // value.
            for (int i = 0; i < fieldsAndValues.Length; i += 2)
                SetField(script, (string)fieldsAndValues[i], fieldsAndValues[i + 1]);
            // The walk goes up the base types while they belong to the game's assembly, so engine
            // fields such as MonoBehaviour's are never touched.
            for (Type t = type; t.Assembly == typeof(GameCore).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(script) == null && (f.FieldType == typeof(GameObject) || Blanks.Contains(f.FieldType)))
                        f.SetValue(script, f.FieldType == typeof(GameObject) ? new GameObject(f.Name)
                            : f.FieldType == typeof(RectTransform) ? go.GetComponent<RectTransform>() : Panel(f.FieldType, f.Name));
            // Under an inactive root, the script still waits until the root itself is activated.
            go.SetActive(true);
            return script;
        }

        private static T Asleep<T>() where T : Component
        {
            GameObject go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            return go.AddComponent<T>();
        }

        private static MainButtonSelect[] Buttons(int count) { return Enumerable.Range(0, count).Select(i => Panel<MainButtonSelect>("Button" + i)).ToArray(); }
        private static MainButtonOptionsSelect[] Options(int count) { return Enumerable.Range(0, count).Select(i => Panel<MainButtonOptionsSelect>("Row" + i)).ToArray(); }
        /// <summary>
        /// Gos(0) gives an empty array, and Panel leaves array fields as they are given.
        /// </summary>
        private static GameObject[] Gos(int count) { return Enumerable.Range(0, count).Select(i => new GameObject("Item" + i)).ToArray(); }
        /// <summary>
        /// These are placeholder text keys such as TDD_0, one per requested entry.
        /// </summary>
        private static string[] Keys(int count) { return Enumerable.Range(0, count).Select(i => "TDD_" + i).ToArray(); }

        // Leaderboard rows: position, name and score texts.
        private static GameObject[] Rows(int count)
        {
            // Each row gets three Text children in the order Position, Name, Score.
            GameObject[] rows = Gos(count);
            foreach (GameObject row in rows)
                foreach (string column in new[] { "Position", "Name", "Score" })
                    new GameObject(column).AddComponent<Text>().transform.SetParent(row.transform);
            return rows;
        }
    }
}
