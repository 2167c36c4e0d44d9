using System.Collections;
using DimensionDrive.Core.AssetBundles;
using DimensionDrive.Scene;
using UnityEngine.SceneManagement;

namespace ObdaRex
{
    /// <summary>
    /// The game flow: turns each FLOW_* event into the scene, and the bundle holding it, that the
    /// event leads to. Its listeners stay registered across scene loads, and the loads run on
    /// DDSceneManager, which survives them.
    /// </summary>
    public class FlowControl
    {
        private const string MAIN_MENU_AB = "main_menu";
        private const string MAIN_MENU_SCENE = "MainMenu";

        private const string CUTSCENES_AB = "cutscenes";
        private const string INTRO_SCENE = "Intro";
        private const string ENDING_SCENE = "Ending";
        private const string CREDITS_SCENE = "Credits";
        private const string VIDEO_SCENE = "PromoVideo";

        private const string LEVELS_AB = "levels";
        private const string LOADING_SCENE = "Loading";
        private const string WARP_SCENE = "Warp";
        /// <summary>
        /// The level shell: its LevelAsyncLoader adds the level's own scene from the world bundle.
        /// </summary>
        private const string LEVEL_SCENE = "LevelAsyncLoader";

        /// <summary>
        /// The intro video scene is in the build, not in a bundle: it loads the bundles the menu
        /// needs while it plays.
        /// </summary>
        private const string MANTICORE_SCENE = "Manticore";

        private static FlowControl instance;

        /// <summary>
        /// Set when the loading or warp scene is loaded: the level follows once that scene is up.
        /// </summary>
        private bool isLevelPending;

        public static FlowControl Instance
        {
            get
            {
                if (instance == null)
                    instance = new FlowControl();
                return instance;
            }
        }

        /// <summary>
        /// Called by the scenes the flow runs through as they wake; the listeners are added once,
        /// since the event manager ignores a second copy. _continueFlow is true in the scenes the
        /// flow passes on from (splash, loading, warp, mission report): a level the flow is heading
        /// for is loaded now. The main menu passes false: there the flow waits for the player and
        /// drops anything pending.
        /// </summary>
        public void Initialize(bool _continueFlow)
        {
            EventManager.Instance.AddEventListener(Globals.FLOW_SPLASH_END, OnEvent);
            EventManager.Instance.AddEventListener(Globals.FLOW_TO_MAIN_MENU, OnEvent);
            EventManager.Instance.AddEventListener(Globals.FLOW_LEVEL_ENDED, OnEvent);
            EventManager.Instance.AddEventListener(Globals.FLOW_LOAD_CONTROLLER, OnEvent);
            EventManager.Instance.AddEventListener(Globals.FLOW_LOAD_LEVEL, OnEvent);
            EventManager.Instance.AddEventListener(Globals.FLOW_LOAD_WARP, OnEvent);
            EventManager.Instance.AddEventListener(Globals.FLOW_TO_ENDING, OnEvent);
            EventManager.Instance.AddEventListener(Globals.FLOW_TO_CREDITS, OnEvent);
            EventManager.Instance.AddEventListener(Globals.FLOW_TO_VIDEO_PLAY, OnEvent);

            if (_continueFlow && isLevelPending)
            {
                DDSceneManager.Instance.StartCoroutine(LoadLevel());
            }
            isLevelPending = false;
        }

        /// <summary>
        /// The level ending's choice (LR_ENDED's data: to the menu or to the ending) arrives here
        /// as its own FLOW_* event once LevelController has closed the blinds.
        /// </summary>
        private void OnEvent(EventType _evt)
        {
            if (_evt.type.Equals(Globals.FLOW_SPLASH_END))
            {
                SceneManager.LoadScene(MANTICORE_SCENE);
            }
            else if (_evt.type.Equals(Globals.FLOW_TO_MAIN_MENU) || _evt.type.Equals(Globals.FLOW_LEVEL_ENDED))
            {
                LoadScene(MAIN_MENU_AB, MAIN_MENU_SCENE);
            }
            else if (_evt.type.Equals(Globals.FLOW_LOAD_CONTROLLER) && GameCore.Instance.IsFirstTime)
            {
                // A new save slot sees the intro first; the intro clears the flag and comes back
                // here.
                LoadScene(CUTSCENES_AB, INTRO_SCENE);
            }
            else if (_evt.type.Equals(Globals.FLOW_LOAD_CONTROLLER) || _evt.type.Equals(Globals.FLOW_LOAD_LEVEL))
            {
                isLevelPending = true;
                LoadScene(LEVELS_AB, LOADING_SCENE);
            }
            else if (_evt.type.Equals(Globals.FLOW_LOAD_WARP))
            {
                isLevelPending = true;
                LoadScene(LEVELS_AB, WARP_SCENE);
            }
            else if (_evt.type.Equals(Globals.FLOW_TO_ENDING))
            {
                LoadScene(CUTSCENES_AB, ENDING_SCENE);
            }
            else if (_evt.type.Equals(Globals.FLOW_TO_CREDITS))
            {
                LoadScene(CUTSCENES_AB, CREDITS_SCENE);
            }
            else if (_evt.type.Equals(Globals.FLOW_TO_VIDEO_PLAY))
            {
                LoadScene(CUTSCENES_AB, VIDEO_SCENE);
            }
        }

        /// <summary>
        /// Replaces the current scenes with one from a bundle, loading the bundle first if needed.
        /// </summary>
        private void LoadScene(string _abName, string _sceneName)
        {
            DDSceneManager.Instance.StartCoroutine(DDSceneManager.LoadSceneAsync(_abName, _sceneName, null, false));
        }

        /// <summary>
        /// Loads the current level's world bundle if it is not loaded yet, then the level shell.
        /// </summary>
        private IEnumerator LoadLevel()
        {
            yield return AssetsBundleManager.Instance.LoadABAsync(DDSceneManager.GetABForLevel(GameCore.Instance.CurrentLevel), null, true);
            yield return DDSceneManager.LoadSceneAsync(LEVELS_AB, LEVEL_SCENE, null, false);
        }
    }
}
