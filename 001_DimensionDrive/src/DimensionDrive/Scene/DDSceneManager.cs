/*
 * Gathers the scene-loading helpers shared by the game's scenes. Most members are static: they map
 * a level to its asset bundle, load bundles and the scenes inside them through
 * AssetsBundleManager, and create prefabs from Resources under fixed object names. The
 * scene-loading iterators do nothing until a caller runs them as coroutines, and they report
 * completion through an optional callback. The instance survives scene changes and sets up the
 * level managers before announcing ON_LEVEL_LOADED.
 */
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Core;
using DimensionDrive.Core.Achievements;
using DimensionDrive.Core.AssetBundles;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Core.Language;
using DimensionDrive.Weapons.Player;
using System.Collections;
using System.Collections.Generic;
using ObdaRex;
using UnityEngine;
using UnityEngine.SceneManagement;


namespace DimensionDrive.Scene
{
    public class DDSceneManager : SingletonAsComponent<DDSceneManager>
    {
        /// <summary>
        /// Casts the stored base-class singleton to this type; the setter replaces it.
        /// </summary>
        public static DDSceneManager Instance
        {
            get { return ((DDSceneManager)SingletonInstance); }
            set { SingletonInstance = value; }
        }

        System.Action _asyncCallback;

        void Awake()
        {

            // Keeps the manager alive across scene loads, including the non-additive ones.
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Prepares weapons, explosions, enemy weapons and enemies with default or null arguments.
        /// Only after these four are initialized does it raise ON_LEVEL_LOADED and load the
        /// language chosen in the settings.
        /// </summary>
        public void OnInitialElements()
        {
            PlayerWeaponManager.Instance.Initialize(PlayerWeaponManager.PlayerWeaponsTypes.None);
            ExplosionsManager.Instance.InitializeLevelExplosions();
            EnemyWeaponsManager.Instance.Initialize();
            EnemyManager.Instance.LoadLevelEnemies(null, null);

            EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.ON_LEVEL_LOADED, string.Empty));
            LocalizationManager.Instance.LoadLanguage(GameSettings.Instance.Language);

        }

        /// <summary>
        /// Chooses the world bundle by level: below 5 is w1, 5 to 8 is w2, and 9 and above is w3.
        /// For example, level 7 gives w2_levels, and a negative level still gives w1_levels.
        /// LoadingController uses the same limits for its artwork.
        /// </summary>
        static public string GetABForLevel(int level)
        {
            if (level < 5)
            {
                return "w1_levels";
            }
            else if (level < 9)
            {
                return "w2_levels";
            }

            return "w3_levels";
        }

        /// <summary>
        /// The bundle loaders pass on the enumerator from LoadABAsync as it is, so the caller has
        /// to run it, for instance with StartCoroutine.
        /// </summary>
        static public IEnumerator LoadMainMenuBunndle(System.Action async_callback)
        {

            return AssetsBundleManager.Instance.LoadABAsync("main_menu", async_callback, true);

        }

        static public IEnumerator LoadLevelsBunndle(System.Action async_callback)
        {
            return AssetsBundleManager.Instance.LoadABAsync("levels", async_callback, true);

        }

        static public IEnumerator LoadCustScenesBunndle(System.Action async_callback)
        {

            return AssetsBundleManager.Instance.LoadABAsync("cutscenes", async_callback, true);

        }

        /// <summary>
        /// Loads the bundle with LoadAB, then starts the scene load without waiting for it and
        /// without a callback. Additive mode keeps the open scenes; otherwise they are replaced. A
        /// failed bundle load only writes a log line.
        /// </summary>
        static public void LoadScene(string ab_name, string scene_name, bool is_aditive = true)
        {
            if (AssetsBundleManager.Instance.LoadAB(ab_name, true))
            {
                AsyncOperation asyncLoadLevel;
                if (is_aditive)
                {
                    asyncLoadLevel = SceneManager.LoadSceneAsync(AssetsBundleManager.Instance.GetSceneFromAB(ab_name, scene_name), LoadSceneMode.Additive);
                }
                else
                {
                    asyncLoadLevel = SceneManager.LoadSceneAsync(AssetsBundleManager.Instance.GetSceneFromAB(ab_name, scene_name));
                }

            }
            else
            {
                Debug.Log("Scene not loaded(LoadScene) : " + scene_name + " -- AB: " + ab_name);
            }
        }

        /// <summary>
        /// Same loading steps as LoadScene, but as an iterator: it yields one frame at a time until
        /// the scene operation is done, then calls the callback if one was given. Nothing happens
        /// until the caller starts it as a coroutine, and when the bundle fails to load, the
        /// callback is never called.
        /// </summary>
        static public IEnumerator LoadSceneAsync(string ab_name, string scene_name, System.Action async_callback, bool is_aditive = true)
        {
            if (AssetsBundleManager.Instance.LoadAB(ab_name, true))
            {
                AsyncOperation asyncLoadLevel;
                if (is_aditive)
                {
                    asyncLoadLevel = SceneManager.LoadSceneAsync(AssetsBundleManager.Instance.GetSceneFromAB(ab_name, scene_name), LoadSceneMode.Additive);
                }
                else
                {
                    asyncLoadLevel = SceneManager.LoadSceneAsync(AssetsBundleManager.Instance.GetSceneFromAB(ab_name, scene_name));
                }
                while (!asyncLoadLevel.isDone)
                {
                    yield return null;
                }
                if (async_callback != null)
                { 
                    async_callback();
                }
            }

            else
            {
                Debug.Log("Scene not loaded(LoadSceneAsync) : " + scene_name + " -- AB: " + ab_name);
            }
        }

        /// <summary>
        /// Lets callers check whether the main_obj1 bundle is already loaded before loading it.
        /// </summary>
        static public bool IsMainObjectLoader()
        {
            return AssetsBundleManager.Instance.IsAssetBundleLoaded("main_obj1");
        }


        static public IEnumerator LoadMainObjectBunndle(System.Action async_callback)
        {

            return AssetsBundleManager.Instance.LoadABAsync("main_obj1", async_callback, true);

        }

        /// <summary>
        /// Always loads the MainObjects scene from main_obj1 additively and calls the callback once
        /// it is done. If the bundle does not load, nothing is logged and the callback is not
        /// called.
        /// </summary>
        static public IEnumerator LoadMainObject(System.Action async_callback)
        {

            if (AssetsBundleManager.Instance.LoadAB("main_obj1", true))
            {
                AsyncOperation asyncLoadLevel = SceneManager.LoadSceneAsync(AssetsBundleManager.Instance.GetSceneFromAB("main_obj1", "MainObjects"), LoadSceneMode.Additive);
                while (!asyncLoadLevel.isDone)
                {
                    yield return null;
                }
                if (async_callback != null)
                {
                    async_callback();
                }
            }
        }

        static public bool IsMainObject2Loader()
        {
            return AssetsBundleManager.Instance.IsAssetBundleLoaded("main_obj2");
        }

        static public IEnumerator LoadMainObjec2tBunndle(System.Action async_callback)
        {

            return AssetsBundleManager.Instance.LoadABAsync("main_obj2", async_callback, true);

        }


        /// <summary>
        /// Same steps as LoadMainObject, for the MainObjects2 scene of main_obj2.
        /// </summary>
        static public IEnumerator LoadMainObject2(System.Action async_callback)
        {

            if (AssetsBundleManager.Instance.LoadAB("main_obj2", true))
            {
               
                AsyncOperation asyncLoadLevel = SceneManager.LoadSceneAsync(AssetsBundleManager.Instance.GetSceneFromAB("main_obj2", "MainObjects2"), LoadSceneMode.Additive);

                while (!asyncLoadLevel.isDone)
                {
                    yield return null;
                }
                if (async_callback != null)
                {
                    async_callback();
                }
            }
        }



        /// <summary>
        /// Renames the clone to the prefab's name, dropping the suffix Unity adds to cloned
        /// objects, so it can be found by that name.
        /// </summary>
        public GameObject InstantiatePlayer(GameObject playerPrefab)
        {
            GameObject player = (GameObject)Instantiate(playerPrefab);
            player.transform.name = playerPrefab.name;

            return player;
        }



        /// <summary>
        /// Loads the prefab by its path under a Resources folder, clones it and gives the clone the
        /// requested name. The cast requires the resource to be a GameObject.
        /// </summary>
        static public GameObject InstantiatePrefab(string _prefabName, string _name)
        {
            GameObject obj = (GameObject)Instantiate(Resources.Load(_prefabName));
            obj.name = _name;
            return obj;
        }

        static public GameObject InstantiatePrefab(GameObject obj)
        {
            GameObject prefab = (GameObject)Instantiate(obj);
            return prefab;
        }

        /// <summary>
        /// Creates the input manager only when GameCore has no input controller yet, so every scene
        /// manager can call this in Awake. A null result means one already existed.
        /// </summary>
        static public GameObject LoadInputManager()
        {
           
            if (GameCore.Instance.inputController != null)
            {
                return null;
            }
            
            return InstantiatePrefab("InputManager", "InputManager");

        }
        /// <summary>
        /// Instantiates the side-spawner prefab and hands its NoScrollLeft and NoScrollRight
        /// children to the player weapon, enemy weapon and enemy managers, so all three share the
        /// same two objects.
        /// </summary>
        static public GameObject LoadNoScroll()
        {


            GameObject noScrollPrefab = InstantiatePrefab("NoScrollObjects", "NoScrollObjects");
            GameObject noScrollLeft = ObdaRex.Utils.getChildGameObject(noScrollPrefab, "NoScrollLeft");
            PlayerWeaponManager.Instance.LeftSpawner = noScrollLeft;

            EnemyWeaponsManager.Instance.noScrollLeft = noScrollLeft;
            EnemyManager.Instance.NoScrollLeft = noScrollLeft;
            GameObject noScrollRight = ObdaRex.Utils.getChildGameObject(noScrollPrefab, "NoScrollRight");
            PlayerWeaponManager.Instance.RightSpawner = noScrollRight;
            EnemyManager.Instance.NoScrollRight = noScrollRight;
            EnemyWeaponsManager.Instance.noScrollRight = noScrollRight;

            return noScrollPrefab;
        }
        /// <summary>
        /// Groups the music and SFX clones under a new Audio object; the music clone is always
        /// named Music. The value returned is the SFX clone, whose parent is the Audio object.
        /// </summary>
        static public GameObject LoadAudio(string _musicName, string _sfxName, string _sfxGOName)
        {
            GameObject parent = new GameObject("Audio");
            Transform parentTransform = parent.transform;
           

            parent = InstantiatePrefab(_musicName, "Music");
            parent.transform.parent = parentTransform;
            parent = InstantiatePrefab(_sfxName, _sfxGOName);
            parent.transform.parent = parentTransform;

            return parent;
        }
        static public GameObject LoadHud(string _goName = "HUD", string _hudName = "HUD")
        {
            return InstantiatePrefab(_hudName, _goName);
        }

        static public GameObject LoadSceneBlinds(string _blindOpenEvent, string _blindCloseEvent, string _blindCloseEventDead, string _cameraName, bool _isOpeningText = false, bool _isClosingText = false)
        {
            return null;
        }



        /// <summary>
        /// Returns the VideoOnIdle object only in a show build, and null otherwise.
        /// </summary>
        static public GameObject LoadVideoOnIdle()
        {
            GameObject vdi = null;

            if (GameSettings.Instance.IsShowBuild())
            {
                vdi = InstantiatePrefab("VideoOnIdle", "VideoOnIdle");
            }

            return vdi;

        }
    }
}
