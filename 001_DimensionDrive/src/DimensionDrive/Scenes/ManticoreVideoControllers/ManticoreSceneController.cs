/*
 * Runs an intro scene that shows a loading indicator while asset bundles load in a fixed chain,
 * then plays a video from StreamingAssets once the blinds open. Awake registers for the blind
 * events and starts CheckSharedAssets, which waits for the "shared" bundle and then chains the
 * main-object, cutscene and main-menu bundle loads through callbacks. At the end of the chain the
 * loading indicator gives way to the skip button and the skip keys are bound. Start builds the
 * video player that the update, skip and pre-render paths all call. The video ending or a skip
 * press raises CLOSE_BLINDS and stops fixed updates, and the BLINDS_CLOSED handler then carries
 * the flow on to the main menu.
 */
using DimensionDrive.Audio;
using DimensionDrive.Core;
using DimensionDrive.Core.AssetBundles;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.Input;
using DimensionDrive.Scene;
using DimensionDrive.Scenes.VideoControllers;
using System.Collections;
using ObdaRex;
using UnityEngine;
using UnityEngine.SceneManagement;
using EventType = ObdaRex.EventType;

namespace DimensionDrive.Scenes.ManticoreVideoControllers
{
    public class ManticoreSceneController : TAGameObject, IUpdatableObject
    {

        [SerializeField]
        private GameObject movieClipGO;

        [SerializeField]
        private GameObject _videoMeshStandAlone;

        [SerializeField]
        private GameObject _videoMeshNX;

        [SerializeField]
        private GameObject _skipBtnGO;

        [SerializeField]
        private GameObject _loadingGO;

        /// <summary>
        /// Set once the player reports playing. OnUpdate needs it to tell "not started yet" from
        /// "finished", because IsPlaying is false in both cases.
        /// </summary>
        bool isVideoStarted;

        /// <summary>
        /// Assigned in Start. OnStartVideo, OnUpdate, OnButtonPressed and OnPreRender all call
        /// through it.
        /// </summary>
        IVideoBase _manticoreVideo;
        Camera _mainCamera;

        //adding game lgic updates
        private void Awake()
        {
            // Initializes game logic before OnStartVideo registers this object with it for fixed
            // updates.
            GameLogic.Instance.OnInitializeLogic();

            // Both blind events go to the same OnEvent, which tells them apart by type.
            EventManager.Instance.AddEventListener(Globals.BLINDS_OPENED, OnEvent);
            EventManager.Instance.AddEventListener(Globals.BLINDS_CLOSED, OnEvent);

            //LOAD main object 
            if (!DDSceneManager.IsMainObjectLoader())
            {
                // Starts the main-object load only when IsMainObjectLoader returns false.
                StartCoroutine(DDSceneManager.LoadMainObject(null));
            }

            // The skip button stays hidden, and the skip keys stay unbound, until
            // OnMainMenuIsLoaded runs at the end of the bundle chain.
            _skipBtnGO.SetActive(false);
            _loadingGO.SetActive(true);
            StartCoroutine(CheckSharedAssets());

            _mainCamera = base.gameObject.GetComponent<Camera>();
        }

        private IEnumerator CheckSharedAssets()
        {
            // Polls once per frame until the "shared" bundle is loaded, because every load below
            // is started only after that.
            while ( !AssetsBundleManager.Instance.IsAssetBundleLoaded("shared") )
            {
                yield return null;
            }

            OnStartObj2Load();
            // The three world-level bundles are requested right after the chain is kicked off, and
            // each reports completion to GameCore rather than to this controller.
            AssetsBundleManager.Instance.LoadAbSyncLocally("w1_levels", GameCore.Instance.OnW1Loaded);
            AssetsBundleManager.Instance.LoadAbSyncLocally("w2_levels", GameCore.Instance.OnW2Loaded);
            AssetsBundleManager.Instance.LoadAbSyncLocally("w3_levels", GameCore.Instance.OnW3Loaded);

        }

        /// <summary>
        /// First link of a callback chain: main-object-2 bundle, then OnMainObjetLoaded loads
        /// cutscenes, then BundleReady loads the main menu, then OnMainMenuIsLoaded. Each step
        /// starts only when the previous load calls back.
        /// </summary>
        private void OnStartObj2Load()
        {
            StartCoroutine(DDSceneManager.LoadMainObjec2tBunndle(OnMainObjetLoaded));
        }

        private void OnMainObjetLoaded()
        {
            StartCoroutine(DDSceneManager.LoadCustScenesBunndle(BundleReady));
        }

        private void BundleReady()
        {
            StartCoroutine(DDSceneManager.LoadMainMenuBunndle(OnMainMenuIsLoaded));
        }

        private void OnMainMenuIsLoaded()
        {
           
            // End of the load chain: hide the indicator, show the skip button, then bind the skip
            // keys.
            _loadingGO.SetActive(false);
            _skipBtnGO.SetActive(true);

            OnAddControl();
        }

        /// <summary>
        /// BLINDS_OPENED starts the video and BLINDS_CLOSED begins the move to the main menu. Any
        /// other event type is ignored.
        /// </summary>
        private void OnEvent(EventType evt)
        {
            if (evt.type.Equals(Globals.BLINDS_OPENED))
            {
                //start video
                OnStartVideo();
            }
            else if (evt.type.Equals(Globals.BLINDS_CLOSED))
            {
                StartCoroutine(OnBlindsClosed());
            }
        }

        private IEnumerator OnBlindsClosed()
        {
            // Waits frame by frame until the "main_menu" bundle is loaded, so that the second
            // main-object load never starts before it. Once that load calls back,
            // OnLoadObjectsEnded raises FLOW_TO_MAIN_MENU.
            while ( !AssetsBundleManager.Instance.IsAssetBundleLoaded("main_menu") )
            {
                yield return null;
            }

            StartCoroutine(DDSceneManager.LoadMainObject2(OnLoadObjectsEnded));
        }

        private void OnLoadObjectsEnded()
        {
            //main objects loaded, go to main menu
            EventManager.Instance.RaiseEvent(new EventType(Globals.FLOW_TO_MAIN_MENU, string.Empty));
            
        }

        /// <summary>
        /// Registering after OnStart makes GameLogic begin calling OnUpdate, which watches for the
        /// video to finish.
        /// </summary>
        private void OnStartVideo()
        {
            try
            {
                _manticoreVideo.OnStart();
            }
            catch
            {

            }
           

            //hook to game logic update
            GameLogic.Instance.RegisterFixedUpdatableObject(this);
        }

        // Start is called before the first frame update
        void Start()
        {
            // Announces that the level has loaded before the player and input are set up.
            EventManager.Instance.RaiseEvent(new EventType(Globals.ON_LEVEL_HAS_LOADED, string.Empty));

            isVideoStarted = false;
            // Only the standalone player is built; it renders on the standalone mesh and reads the
            // mp4 from the StreamingAssets folder.
            _manticoreVideo = new ManticoreVideoStandalone()
            {
                PlaybackGO = _videoMeshStandAlone,
                FileName = Application.streamingAssetsPath + "/DD_Manticore_Animation.mp4"
            };

            // The NX mesh is destroyed because nothing in this class plays through it.
            Destroy(_videoMeshNX);


            // Ensures the input manager exists and clears its bindings, so nothing is bound until
            // OnAddControl runs.
            DDSceneManager.LoadInputManager();
            DDInputManager.Instance.CleanUpInput();

            DDSoundManager.Instance.UpdateMasterVolume();

        }



        /// <summary>
        /// Binds ENTER, ESCAPE and PAUSE for both player control IDs to the same skip handler, each
        /// firing on key down.
        /// </summary>
        void OnAddControl()
        {
            //Press the skip button on any key or button 
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, OnButtonPressed, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ESCAPE, OnButtonPressed, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.PAUSE, OnButtonPressed, IOController.Instance.Player1ControlID, INPUT_TYPES.ON_KEY_DOWN);

            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, OnButtonPressed, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.ESCAPE, OnButtonPressed, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);
            DDInputManager.Instance.AddControl(INPUT_ACTIONS.PAUSE, OnButtonPressed, IOController.Instance.Player2ControlID, INPUT_TYPES.ON_KEY_DOWN);

        }

        void OnButtonPressed()
        {
            // Clears input, fades the video song and stops playback before hiding the UI and
            // closing the blinds.
            DDInputManager.Instance.CleanUpInput();
            DDSoundManager.Instance.FadeOutVideoSong();

            try
            {
                _manticoreVideo.OnStopVideo();
            }
            catch
            {

            }


            _loadingGO.SetActive(false);
            _skipBtnGO.SetActive(false);

            // Raises CLOSE_BLINDS. When BLINDS_CLOSED arrives, OnEvent starts OnBlindsClosed.
            OnExitScene();

            //remove update
            GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
        }

        void OnExitScene()
        {
            EventManager.Instance.RaiseEvent(new EventType(Globals.CLOSE_BLINDS, string.Empty));
        }

        /// <summary>
        /// Called by GameLogic on each fixed update after registration. Trace: early calls see
        /// IsPlaying false with isVideoStarted false and return. Once playing, the flag is set. The
        /// first call after playback stops runs the exit sequence and unregisters, so that sequence
        /// happens once.
        /// </summary>
        public void OnUpdate(float dt)
        {

            // Makes sure the standalone mesh is visible while the video is being updated.
            if (!_videoMeshStandAlone.activeSelf)
            {
                _videoMeshStandAlone.SetActive(true);
            }

            _manticoreVideo.OnUpdate();

            // While the player reports playing, only the flag is set and nothing else runs.
            if ( _manticoreVideo.IsPlaying() )
            {
                isVideoStarted = true;
                return;
            }

            if (!isVideoStarted)
            {
                //dont run this code 
                return;
            }
            //if video is not playing
            

            DDInputManager.Instance.CleanUpInput();

            // Fades the cutscene song, whereas a skip fades the video song, then closes the blinds
            // the same way a skip does.
            DDSoundManager.Instance.FadeOutCutSceneSong();

            EventManager.Instance.RaiseEvent(new EventType(Globals.CLOSE_BLINDS, string.Empty));
            

            //remove update
            GameLogic.Instance.UnRegisterFixedUpdatableObject(this);

        }

        /// <summary>
        /// Forwards the camera's pre-render step to the player. Unity calls OnPreRender only on
        /// scripts attached to a Camera.
        /// </summary>
        void OnPreRender()
        {
            _manticoreVideo.OnPreRender();
           
        }
    }
}
