using System.Collections.Generic;
using DimensionDrive.Core.AssetBundles;
using DimensionDrive.UI;
using ObdaRex;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace DimensionDrive.Tests
{
    public class FlowTests : GameTest
    {
        /// <summary>
        /// Scene names in delivery order, additive loads included.
        /// LevelSceneComesFromTheBundleOfItsLevel compares the whole sequence, so an extra or
        /// missing load fails it.
        /// </summary>
        private readonly List<string> scenesLoaded = new List<string>();

        public FlowTests()
        {
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        /// <summary>
        /// Runs inside SceneManager's load, while World.LoadingScene points at the new scene and
        /// before the load's AsyncOperation completes, so the objects made here belong to the scene
        /// being loaded.
        /// </summary>
        private void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, LoadSceneMode mode)
        {
            scenesLoaded.Add(scene.name);
            // What the scenes hold, as far as these jobs need it.
            if (scene.name == "MainObjects")
            {
                // The boot test finds this object by name later, to send it the end of the close
                // animation.
                GameObject events = new GameObject("BlindsEvents");
                // The boot test expects Globals.BLINDS_CLOSED as the data of the single
                // CLOSE_BLINDS event.
                Make<BlindCloseControl>("Blinds",
                    "_panel", new GameObject("Panel"),
                    "_spinner", new GameObject("Spinner"),
                    "_blindsAnimator", new GameObject("BlindsArt").AddComponent<Animator>(),
                    "blindsEvents", events.AddComponent<BlindCloseEventsControl>(),
                    "_eventDefaultName", Globals.BLINDS_CLOSED);
            }
            else if (scene.name == "Loading")
            {
                Make<LoadingController>("Loading", "loadingObjects",
                    new[] { new GameObject("W1"), new GameObject("W2"), new GameObject("W3") });
            }
            else if (scene.name == "LevelAsyncLoader")
            {
                Make<LevelAsyncLoader>("LevelAsyncLoader");
            }
        }

        public override void Dispose()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
            base.Dispose();
        }

        [Fact]
        public void BootRunsFromSplashToTheNextScene()
        {
            List<EventType> closeBlinds = new List<EventType>();
            EventManager.Instance.AddEventListener(Globals.CLOSE_BLINDS, closeBlinds.Add);
            GameObject logo = new GameObject("Logo");
            Make<SplashController>("Splash", "_imgLogo", logo);

            // Eight seconds of frames are expected to take the splash through the shared and
            // main_obj1 bundles to MainObjects and one request to close the blinds.
            Run(8f);

            Assert.True(AssetsBundleManager.Instance.IsAssetBundleLoaded("shared"));
            Assert.True(AssetsBundleManager.Instance.IsAssetBundleLoaded("main_obj1"));
            Assert.Contains("MainObjects", scenesLoaded);
            Assert.NotNull(DimensionDrive.Core.Configuration.GameSettings.Instance.LevelsConf);
            Assert.Single(closeBlinds);
            Assert.Equal(Globals.BLINDS_CLOSED, closeBlinds[0].data);

            // The close animation's last frame sends its event, as the engine would.
            GameObject.Find("BlindsEvents").SendMessage("OnAnimationEnded", "");
            // A single-mode load finishes at the end of a frame, or after two frames if
            // asynchronous, so one second of frames is ample for the next scene.
            Run(1f);

            Assert.Equal("Manticore", SceneManager.GetActiveScene().name);

            // The splash scene is gone: a later scene's closed blinds do not end the splash again.
            List<EventType> splashEnds = new List<EventType>();
            // Listening starts after the flow has moved on, so any FLOW_SPLASH_END here would come
            // from a splash handler still alive.
            EventManager.Instance.AddEventListener(Globals.FLOW_SPLASH_END, splashEnds.Add);
            EventManager.Instance.RaiseEvent(new EventType(Globals.BLINDS_CLOSED));
            Assert.Empty(splashEnds);
        }

        [Theory]
        [InlineData("FLOW_TO_MAIN_MENU", "MainMenu")]
        [InlineData("FLOW_LEVEL_ENDED", "MainMenu")]
        [InlineData("FLOW_TO_ENDING", "Ending")]
        [InlineData("FLOW_TO_CREDITS", "Credits")]
        [InlineData("FLOW_TO_VIDEO_PLAY", "PromoVideo")]
        [InlineData("FLOW_LOAD_WARP", "Warp")]
        public void EachFlowEventLoadsItsScene(string flowEvent, string scene)
        {
            AssetsBundleManager.Instance.OnInitialize();
            FlowControl.Instance.Initialize(false);

            // The InlineData holds the name of a public static field of Globals, and reflection
            // reads its value. For example, "FLOW_TO_CREDITS" gives the string in
            // Globals.FLOW_TO_CREDITS. A name with no such field makes GetField return null and
            // the call throw.
            EventManager.Instance.RaiseEvent(new EventType((string)typeof(Globals).GetField(flowEvent).GetValue(null)));
            Run(1f);

            Assert.Equal(scene, SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void LevelSceneComesFromTheBundleOfItsLevel()
        {
            AssetsBundleManager.Instance.OnInitialize();
            FlowControl.Instance.Initialize(false);
            // With IsFirstTime off and level 6, the test expects the flow to go through Loading
            // and LevelAsyncLoader to scene 2_2 from the w2_levels bundle only.
            GameCore.Instance.IsFirstTime = false;
            GameCore.Instance.CurrentLevel = 6;
            DimensionDrive.Core.Configuration.GameSettings.Instance.OnInitialize();

            EventManager.Instance.RaiseEvent(new EventType(Globals.FLOW_LOAD_CONTROLLER));
            // Three scene loads in turn, each of at least one frame, fit within two seconds.
            Run(2f);

            Assert.Equal(new[] { "Loading", "LevelAsyncLoader", "2_2" }, scenesLoaded.ToArray());
            Assert.True(AssetsBundleManager.Instance.IsAssetBundleLoaded("w2_levels"));
            Assert.False(AssetsBundleManager.Instance.IsAssetBundleLoaded("w1_levels"));
        }
    }
}
