/*
 * Drives whole levels from loading to the report through the event bus, scene loading and
 * simulated keys, and checks the scenes, events and player state that result. Each test calls
 * StartLevel, which initializes the singleton managers, raises FLOW_LOAD_CONTROLLER and runs six
 * seconds so the loading, loader and level scenes come up in turn. OnSceneLoaded answers each of
 * those scenes by building the objects it holds, and for the level scene it builds the rig the
 * tests read. Tests then feed input through Hold, hits through Shot and HitWall and events through
 * Raise, and compare the raised and scenes lists. finalEnemies is read when the level scene loads,
 * so a test must set it before StartLevel.
 */
using System.Collections.Generic;
using System.Linq;
using DimensionDrive.Cameras;
using DimensionDrive.Core.AssetBundles;
using DimensionDrive.Core.Configuration;
using DimensionDrive.LevelElements;
using ObdaRex;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using EventType = ObdaRex.EventType;
using Keys = UnityEngine.Input;
using Modes = DimensionDrive.Core.Configuration.GameSettings.DIFFICULTY_MODES;

namespace DimensionDrive.Tests
{
    /// <summary>
    /// Builds on GameTest, whose Make, Run, Engine and Dispose the tests use; the constructor and
    /// Dispose pair the sceneLoaded subscription with its removal.
    /// </summary>
    public class LevelTests : GameTest
    {
        /// <summary>
        /// Event types in the order the listeners added by Track received them; tests compare it to
        /// exact sequences, so order and repeats both count.
        /// </summary>
        private readonly List<string> raised = new List<string>();
        /// <summary>
        /// Names of the scenes loaded during the test, in load order, as OnSceneLoaded records
        /// them.
        /// </summary>
        private readonly List<string> scenes = new List<string>();
        /// <summary>
        /// Assigned only when the level scene loads, so it is null until StartLevel has run.
        /// </summary>
        private LevelRig rig;
        /// <summary>
        /// End-level enemy count passed to LevelRig.Build; the end-enemy theory raises it to 2.
        /// </summary>
        private int finalEnemies = 1;

        public LevelTests()
        {
            // Subscribing here means the loads started inside StartLevel are already seen.
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        public override void Dispose()
        {
            // sceneLoaded is a static event and holds the delegate, so without this removal later
            // tests would still call this instance's handler.
            SceneManager.sceneLoaded -= OnSceneLoaded;
            base.Dispose();
        }

        private void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, LoadSceneMode mode)
        {
            scenes.Add(scene.name);
            // The loading scene gets a LoadingController with three objects in loadingObjects, the
            // async loader gets the shell rig, and the scene named by GetLevelName(-1) gets the
            // full rig; any other scene is only recorded.
            if (scene.name == "Loading")
                Make<LoadingController>("Loading", "loadingObjects", new[] { new GameObject("W1"), new GameObject("W2"), new GameObject("W3") });
            else if (scene.name == "LevelAsyncLoader")
                LevelRig.Shell();
            else if (scene.name == GameSettings.Instance.GetLevelName(-1))
                rig = LevelRig.Build(finalEnemies);
        }

        /// <summary>
        /// From the load controller through the loading scene to the level running (story skipped).
        /// </summary>
        private PlayerData StartLevel(int level, Modes difficulty = Modes.NORMAL, int skipStory = 1)
        {
            // Skip-story, difficulty and level are written after the managers' OnInitialize calls,
            // so they are the last values in place when the flow starts.
            AssetsBundleManager.Instance.OnInitialize();
            FlowControl.Instance.Initialize(false);
            GameSettings.Instance.OnInitialize();
            GameSettings.Instance.SetSkipStory(skipStory);
            GameSettings.Instance.difficultyMode = difficulty;
            GameCore.Instance.CurrentLevel = level;
            LevelRig.Managers();
            // Raising FLOW_LOAD_CONTROLLER starts the flow; the six seconds let all three scenes
            // load and the level reach its running state before the caller checks anything.
            Raise(Globals.FLOW_LOAD_CONTROLLER);
            Run(6f);
            // Player 1's data is returned so tests can read shield, lives and energy directly.
            return GameCore.Instance.player1;
        }

        private void Track(params string[] events)
        {
            // Each listener appends the event's type, so an event raised twice is recorded twice.
            foreach (string e in events)
                EventManager.Instance.AddEventListener(e, evt => raised.Add(evt.type));
        }

        /// <summary>
        /// Data defaults to an empty string; the enemy-collision case passes "1" for player 1.
        /// </summary>
        private static void Raise(string type, string data = "") => EventManager.Instance.RaiseEvent(new EventType(type, data));

        // What an enemy bullet and a wall report when they hit player 1.
        private static void Shot() => EventManager.Instance.RaiseEvent(new WeaponColEvent(Globals.PLAYER_COL_WEAPON, "1", 1, Vector3.zero));

        /// <summary>
        /// Sends OnTriggerEnter to player 1's ship with a BoxCollider on a new object tagged
        /// Environment, as the physics engine would on contact; the tests expect it to cost a life.
        /// </summary>
        private static void HitWall() =>
            LevelRig.Ship(1).SendMessage("OnTriggerEnter", new GameObject("Wall") { tag = "Environment" }.AddComponent<BoxCollider>());

        /// <summary>
        /// Counts transforms whose names start with Bullet under NoScrollLeft, so only bullets
        /// parented to the left side count.
        /// </summary>
        private static int Bullets() => GameObject.Find("NoScrollLeft").GetComponentsInChildren<Transform>().Count(t => t.name.StartsWith("Bullet"));

        /// <summary>
        /// Presses, runs, releases, then runs 0.1 s more so the release is seen; a default Hold
        /// therefore takes 0.2 s of game time.
        /// </summary>
        private static void Hold(KeyCode key, float seconds = 0.1f)
        {
            Keys.SetKey(key, true);
            Run(seconds);
            Keys.SetKey(key, false);
            Run(0.1f);
        }

        [Fact]
        public void LevelRunsFromLoadingToReport()
        {
            // These five events must arrive in exactly this order over the whole run, from the
            // blinds opening to the level report.
            Track(Globals.BLINDS_OPENED, Globals.PLAYER_LEVEL_ENTER, Globals.START_SCROLL, Globals.PLAYER_LEVEL_EXIT, Globals.SHOW_LR);
            StartLevel(6);
            Assert.Equal(new[] { "Loading", "LevelAsyncLoader", "2_2" }, scenes);
            Assert.True(AssetsBundleManager.Instance.IsAssetBundleLoaded("w2_levels"));
            Assert.Equal(PlayerData.PLAYING_STATES.PLAYING, GameCore.Instance.player1.PlayingState);
            // With finalEnemies at 1, one kill ends the level; the six seconds cover the exit and
            // the report.
            Raise(Globals.PLAYER_KILL_END_LEVEL_ENEMY);
            Run(6f);
            Assert.Equal(new[] { Globals.BLINDS_OPENED, Globals.PLAYER_LEVEL_ENTER, Globals.START_SCROLL, Globals.PLAYER_LEVEL_EXIT, Globals.SHOW_LR }, raised);
        }

        [Fact]
        public void ShipMovesFiresJumpsAndTakesHits()
        {
            PlayerData data = StartLevel(1);
            // Movement is read on the ship object's parent, which is what moves and what a jump
            // re-parents.
            Transform ship = LevelRig.Ship(1).transform.parent;
            float x = ship.localPosition.x;
            Keys.SetKey(KeyCode.RightArrow, true);
            Run(0.2f);
            // After 0.2 s holding right the mesh banks to 330 degrees about z, 30 degrees below
            // zero.
            Assert.Equal(330f, data.PlayerShipMesh.localEulerAngles.z, 0);
            Hold(KeyCode.RightArrow);
            Assert.True(ship.localPosition.x > x);
            // A 0.1 s fire hold gives two bullets and takes 0.1 of the left energy, leaving 0.9.
            Hold(KeyCode.Z);
            Assert.Equal(2, Bullets());
            Assert.Equal(0.9f, data.energyData.leftEnergy, 3);
            // X jumps to the other side: isLeftSide turns false and the ship's node moves under
            // NoScrollRight.
            Hold(KeyCode.X);
            Assert.False(data.isLeftSide);
            Assert.Same(GameObject.Find("NoScrollRight").transform, ship.parent);
            // The shield reads 3 after one bullet, and lives read 2 after one wall hit.
            Shot();
            Assert.Equal(3, data.shield);
            HitWall();
            Assert.Equal(2, data.Lives);
        }

        [Fact]
        public void CamerasScrollAtTheLevelSpeed()
        {
            StartLevel(3);
            Transform ship = LevelRig.Ship(1).transform;
            // One second later both game groups and the ship have moved 30 units along z, the
            // level's scroll speed.
            float z = rig.LeftGameGroup.transform.position.z, shipZ = ship.position.z;
            Run(1f);
            Assert.Equal(z + 30f, rig.LeftGameGroup.transform.position.z, 0);
            Assert.Equal(z + 30f, rig.RightGameGroup.transform.position.z, 0);
            Assert.Equal(shipZ + 30f, ship.position.z, 0);
        }

        [Fact]
        public void WithTheStoryOnComicsFrameThePlay()
        {
            Track(Globals.START_ANIMATION_INIT_LEVEL, Globals.PLAYER_LEVEL_ENTER, Globals.LEVEL_ENDED, Globals.START_ANIMATION_END_LEVEL);
            StartLevel(2, Modes.NORMAL, 0);
            // With skipStory 0 the level waits at the opening comic, so only its start event has
            // been raised.
            Assert.Equal(new[] { Globals.START_ANIMATION_INIT_LEVEL }, raised);
            // The comics (their own job) end with these events.
            Raise(Globals.ANIM_INIT_LEVEL_ENDED);
            Run(3f);
            Raise(Globals.PLAYER_KILL_END_LEVEL_ENEMY);
            Run(4f);
            Assert.Equal(new[] { Globals.START_ANIMATION_INIT_LEVEL, Globals.PLAYER_LEVEL_ENTER, Globals.LEVEL_ENDED, Globals.START_ANIMATION_END_LEVEL }, raised);
            // Once the ending comic starts, the left camera's scroll speed is 0.
            Assert.Equal(0f, CameraManager.Instance.eCamLeftSpeed);
        }

        [Theory]
        [InlineData(2, false, true)]
        [InlineData(1, false, false)]
        [InlineData(2, true, false)]
        public void LevelEndsOnItsEndEnemiesKilledWithoutADeath(int kills, bool dieBetween, bool ends)
        {
            // With two end enemies the level ends only when both die in one life: the first case
            // kills both, the second only one, the third dies between kills.
            finalEnemies = 2;
            Track(Globals.PLAYER_LEVEL_EXIT);
            StartLevel(1);
            for (int i = 0; i < kills; i++)
            {
                if (dieBetween && i == 1)
                {
                    // The five seconds let the respawn finish before the second kill is raised.
                    HitWall();
                    Run(5f);
                }
                Raise(Globals.PLAYER_KILL_END_LEVEL_ENEMY);
            }
            Run(4f);
            Assert.Equal(ends, raised.Contains(Globals.PLAYER_LEVEL_EXIT));
        }

        [Theory]
        [InlineData(0, "START_TUTORIAL")]
        [InlineData(20, "START_SCROLL")]
        public void TutorialAndWeeklyLevelsStart(int level, string start)
        {
            Track(start);
            StartLevel(level);
            Assert.Contains(start, raised);
            // Both the tutorial (level 0) and the weekly level (20) scroll the camera at 30 and
            // have a ship for player 1.
            Assert.Equal(30f, GameCore.Instance.LeveDataInfo.enCamScroll);
            Assert.NotNull(LevelRig.Ship(1));
        }

        [Theory]
        [InlineData(0, "PAUSE_ENDED")]
        [InlineData(1, "PLAYER_RESTART_LEVEL")]
        [InlineData(2, "FLOW_LEVEL_ENDED")]
        public void PauseMenuContinuesRestartsOrExits(int downs, string result)
        {
            Track(result);
            StartLevel(2);
            // P pauses and drops the time scale near zero; downs then picks the option: 0
            // continue, 1 restart, 2 exit.
            Hold(KeyCode.P);
            Assert.True(GameCore.Instance.IsGamePaused);
            Assert.True(Time.timeScale < 0.001f);
            for (int i = 0; i < downs; i++)
                Hold(KeyCode.DownArrow);
            Hold(KeyCode.Return);
            Run(0.5f);
            if (downs > 0)
            {
                // The blinds close over the level, then open again on a restart.
                rig.BlindsEvents.SendMessage("OnAnimationEnded", "");
                // Blind closing and opening are reported by hand through OnAnimationEnded and
                // OnAnimationStarted; between them a restart has put the left group back at z 0
                // and an exit has not.
                Assert.Equal(downs == 1, rig.LeftGameGroup.transform.position.z == 0f);
                rig.BlindsEvents.SendMessage("OnAnimationStarted", "");
            }
            Run(5f);
            Assert.Equal(new[] { result }, raised);
            Assert.False(GameCore.Instance.IsGamePaused);
            Assert.Equal(1f, Time.timeScale);
            // Continuing must leave firing working, exiting must reach MainMenu, and restarting is
            // checked through the shield regen.
            if (downs == 0)
            {
                Hold(KeyCode.Z);
                Assert.Equal(2, Bullets());
            }
            else if (downs == 2)
                Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            else
            {
                GameCore.Instance.player1.shield = 0;
                Run(10f);
                Assert.Equal(1, GameCore.Instance.player1.shield);   // one regen timer after the restart
            }
        }

        [Theory]
        [InlineData(Modes.NORMAL, 0, 3, 5)]
        [InlineData(Modes.NORMAL, 1, 3, 5)]
        [InlineData(Modes.WTF, 0, 1, 1)]
        [InlineData(Modes.WTF, 1, 3, 1)]
        public void DeathScreenRetriesOrLeaves(Modes difficulty, int downs, int level, int maxLevel)
        {
            // A new slot with level 4 as the next enabled; after the death screen the max enabled
            // level is expected at 5 on NORMAL and 1 on WTF.
            PlayerSettings.Instance.CreateNewSlot(0);
            PlayerSettings.Instance.SetNextEnabledLevel(4);
            Track(Globals.PLAYER_DIED_ENDED, Globals.PLAYER_RESTART_LEVEL_DIED, Globals.FLOW_TO_MAIN_MENU, Globals.FLOW_LOAD_WARP);
            PlayerData data = StartLevel(3, difficulty);
            // Three wall hits, five seconds apart, use up every life; by then only
            // PLAYER_DIED_ENDED has been raised.
            for (int i = 0; i < 3; i++)
            {
                HitWall();
                Run(5f);
            }
            Assert.Equal(new[] { Globals.PLAYER_DIED_ENDED }, raised);
            rig.DeadBlindsEvents.SendMessage("OnAnimationEnded", "");
            for (int i = 0; i < downs; i++)
                Hold(KeyCode.DownArrow);
            Hold(KeyCode.Return);
            // Option 1 leaves for the main menu; option 0 retries, which on WTF raises
            // FLOW_LOAD_WARP and sets CurrentLevel to 1, and otherwise restarts level 3.
            string expected = downs == 1 ? Globals.FLOW_TO_MAIN_MENU : difficulty == Modes.WTF ? Globals.FLOW_LOAD_WARP : Globals.PLAYER_RESTART_LEVEL_DIED;
            Assert.Equal(new[] { Globals.PLAYER_DIED_ENDED, expected }, raised);
            Assert.Equal(level, GameCore.Instance.CurrentLevel);
            Assert.Equal(maxLevel, PlayerSettings.Instance.GetMaxLevelEnabled());
            if (expected == Globals.PLAYER_RESTART_LEVEL_DIED)
                rig.DeadBlindsEvents.SendMessage("OnAnimationStarted", ""); // the blinds open on the restarted level
            Run(4f);
            // A restart refills lives to 3; leaving keeps them at 0.
            Assert.Equal(expected == Globals.PLAYER_RESTART_LEVEL_DIED ? 3 : 0, data.Lives);
        }

        [Theory]
        [InlineData(Modes.NORMAL, "weapon", 3, 3)]
        [InlineData(Modes.NORMAL, "enemy", 3, 3)]
        [InlineData(Modes.NORMAL, "env", -2, 2)]
        [InlineData(Modes.EXTREME, "weapon", -1, 2)]
        [InlineData(Modes.WTF, "enemy", -1, 2)]
        public void HitsTakeShieldThenLivesAndShakeTheCameras(Modes difficulty, string kind, int shield, int lives)
        {
            PlayerData data = StartLevel(1, difficulty);
            // Expected values: on NORMAL a bullet or an enemy ram leaves shield 3 and lives 3, a
            // wall leaves shield -2 and lives 2; on EXTREME and WTF the hit leaves shield -1 and
            // lives 2.
            if (kind == "weapon")
            {
                Shot();
                Shot(); // within the second the shield stays up after a bullet: no damage
            }
            else if (kind == "enemy")
                Raise(Globals.PLAYER_COL_ENMEY, "1");
            else
                HitWall();
            Assert.Equal(shield, data.shield);
            Assert.Equal(lives, data.Lives);
            // One frame after the hit the left camera is off zero on z; half a second later the
            // shake is over.
            Engine.Step(1f / 30f);
            Assert.NotEqual(0f, rig.LeftGameCam.transform.localPosition.z);
            Run(0.5f);
            Assert.Equal(0f, rig.LeftGameCam.transform.localPosition.z);
        }

        [Theory]
        [InlineData(KeyCode.RightArrow, 0, 80f)]
        [InlineData(KeyCode.LeftArrow, 0, -80f)]
        [InlineData(KeyCode.UpArrow, 1, 80f)]
        [InlineData(KeyCode.DownArrow, 1, -80f)]
        public void ShipStaysInsideItsMargins(KeyCode key, int axis, float limit)
        {
            StartLevel(1);
            Transform ship = LevelRig.Ship(1).transform.parent;
            // Two seconds is enough to reach the edge: left and right clamp x at ±80, up and down
            // clamp y at ±80.
            Hold(key, 2f);
            // The left camera's size less the level's 20 % margin.
            Assert.Equal(limit, ship.localPosition[axis], 3);
        }

        [Fact]
        public void FiringDrainsTheShipsSideUntilEmpty()
        {
            Track(Globals.ENERGY_WARNING);
            PlayerData data = StartLevel(1);
            // Three seconds of fire gives 18 bullets, empties the left energy, leaves the right
            // full and raises ENERGY_WARNING.
            Hold(KeyCode.Z, 3f);
            Assert.Equal(18, Bullets());
            Assert.Equal(0f, data.energyData.leftEnergy);
            Assert.Equal(1f, data.energyData.rightEnergy);
            Assert.Contains(Globals.ENERGY_WARNING, raised);
        }

        [Theory]
        [InlineData(Modes.NORMAL, 580f)]
        [InlineData(Modes.WTF, 0f)]
        public void ShipRespawnsAtTheLastCheckpoint(Modes difficulty, float z)
        {
            PlayerData data = StartLevel(2, difficulty);
            // A checkpoint at z 500 with both animators; the contact is sent after 0.1 s, and only
            // if the checkpoint is active.
            CheckPointControl cp = Make<CheckPointControl>("CheckPoint", "leftAnimator", new GameObject("L").AddComponent<Animator>(),
                "rightAnimator", new GameObject("R").AddComponent<Animator>());
            cp.transform.position = new Vector3(0f, 0f, 500f);
            Run(0.1f);
            // The engine reports the contact to a live checkpoint only.
            if (cp.isActiveAndEnabled)
                cp.SendMessage("OnTriggerEnter", LevelRig.Ship(1).gameObject.AddComponent<BoxCollider>());
            // On NORMAL the wall death puts the group and ship back at z 580 after 2.1 s, on WTF
            // at 0; three seconds later the player is playing with 2 lives and the group has
            // scrolled past that point.
            HitWall();
            Run(2.1f);
            Assert.Equal(z, rig.LeftGameGroup.transform.position.z);
            Assert.Equal(z, LevelRig.Ship(1).transform.position.z);
            Run(3f);
            Assert.Equal(2, data.Lives);
            Assert.Equal(PlayerData.PLAYING_STATES.PLAYING, data.PlayingState);
            Assert.True(rig.LeftGameGroup.transform.position.z > z);
        }

        [Theory]
        [InlineData(1, 30f, 4f)]
        [InlineData(5, 5f, 4f)]
        [InlineData(9, 5f, 65f)]
        public void ReverseAndDashOpenByLevel(int level, float reversedSpeed, float moved)
        {
            // Level 1 has neither reverse nor dash (scroll stays 30, a dash moves 4), level 5 has
            // reverse (scroll 5) but no dash, and level 9 has both (a dash moves 65).
            StartLevel(level);
            Transform ship = LevelRig.Ship(1).transform.parent;
            float x = ship.localPosition.x;
            Hold(KeyCode.V);
            Assert.Equal(reversedSpeed, CameraManager.Instance.eCamLeftSpeed);
            // Facing down, the down key starts the main engine and its release stops it, so the next press starts it again.
            Animator engine = LevelRig.Ship(1).transform.Find("MainThruster").GetComponent<Animator>();
            Hold(KeyCode.DownArrow);
            Run(0.5f);
            Hold(KeyCode.DownArrow);
            // Past level 1 the second press restarts the engine animation, so its normalized time
            // is below 0.5.
            Assert.Equal(level > 1, engine.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.5f);
            Hold(KeyCode.V);
            Assert.Equal(30f, CameraManager.Instance.eCamLeftSpeed);
            // A dash is left plus C held for a single 1/30 s frame, then 0.2 s to settle.
            System.Action dashLeft = () =>
            {
                Keys.SetKey(KeyCode.LeftArrow, true);
                Keys.SetKey(KeyCode.C, true);
                Engine.Step(1f / 30f);
                Keys.SetKey(KeyCode.LeftArrow, false);
                Keys.SetKey(KeyCode.C, false);
                Run(0.2f);
            };
            dashLeft();
            Assert.Equal(moved, x - ship.localPosition.x, 0);
            Transform effect = LevelRig.Ship(1).transform.Find("DashEffect");
            float facing = effect.localEulerAngles.y;
            dashLeft();
            Assert.Equal(facing, effect.localEulerAngles.y, 1);     // a second dash the same way faces the same way
        }

        [Fact]
        public void TutorialEndGoesStraightToTheFirstLevel()
        {
            Track(Globals.SHOW_LR);
            // Once the closing comic ends and the blinds close, level 1 loads through the loading
            // and loader scenes again, with no level report.
            StartLevel(0);
            Raise(Globals.ANIM_END_LEVEL_ENDED); // the tutorial's closing comic ends
            Run(3f);
            rig.BlindsEvents.SendMessage("OnAnimationEnded", "");
            Run(6f);
            Assert.Equal(new[] { "Loading", "LevelAsyncLoader", "1_0", "Loading", "LevelAsyncLoader", "1_1" }, scenes);
            Assert.Equal(1, GameCore.Instance.CurrentLevel);
            Assert.Single(Object.FindObjectsOfType<PlayerControl>());  // the tutorial's ship left with its scene
            Assert.Empty(raised);
        }
    }
}
