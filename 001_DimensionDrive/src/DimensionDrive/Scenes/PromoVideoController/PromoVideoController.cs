/*
 * Plays the promo trailer between blind transitions, then hands control back to the main menu.
 * Awake initialises game logic and listens for the blinds events. Start builds the standalone
 * video object and binds Enter, Escape and Pause for both players to a skip handler. When the
 * blinds open, the video starts and the component registers itself with GameLogic as a
 * fixed-updatable object. OnUpdate, its IUpdatableObject callback, waits for playback to begin and
 * then to stop before closing the blinds. A later BLINDS_CLOSED event raises the main-menu flow
 * event.
 */
using DimensionDrive.Audio;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.Input;
using DimensionDrive.Scene;
using DimensionDrive.Scenes.VideoControllers;
using ObdaRex;
using UnityEngine;
using EventType = ObdaRex.EventType;

namespace DimensionDrive.Scenes.PromoVideoController{
	public class PromoVideoController : TAGameObject, IUpdatableObject
    {
		[SerializeField]
		private GameObject movieClipGO;

		/// <summary>
		/// Set once the player reports playing, so OnUpdate can tell "not started yet" apart from
		/// "finished"; without it, the frames before playback begins would end the scene at once.
		/// </summary>
		bool isVideoStarted;

        [SerializeField]
        private GameObject _videoMeshStandAlone;
        [SerializeField]
        private GameObject _videoMeshNX;

		/// <summary>
		/// Created in Start but only started when the blinds open, so Start must have run before
		/// BLINDS_OPENED arrives.
		/// </summary>
		private IVideoBase _manticoreVideo;

		void Awake()
		{
			GameLogic.Instance.OnInitializeLogic();

			//Make sure there is no control on
			DDInputManager.Instance.CleanUpInput();

            EventManager.Instance.AddEventListener(Globals.BLINDS_OPENED, OnEvent);
			EventManager.Instance.AddEventListener(Globals.BLINDS_CLOSED, OnEvent);
		}

		void OnEvent(EventType evt)
		{
			if (evt.type.Equals(Globals.BLINDS_OPENED))
			{
				OnStartVideo();
			}
			else if (evt.type.Equals(Globals.BLINDS_CLOSED))
			{
				EventManager.Instance.RaiseEvent(new EventType(Globals.FLOW_TO_MAIN_MENU, string.Empty));
			}
		}

		void OnStartVideo()
		{
			_manticoreVideo.OnStart();          
			GameLogic.Instance.RegisterFixedUpdatableObject(this);
         }
        
    	// Use this for initialization
		void Start ()
		{
			
			EventManager.Instance.RaiseEvent(new EventType(Globals.ON_LEVEL_HAS_LOADED, string.Empty));

			isVideoStarted = false;
			// ManticoreVideoStandalone passes FileName to VideoPlayer.url unchanged, so it holds the
			// full path.
			_manticoreVideo = new ManticoreVideoStandalone
			{
				PlaybackGO = _videoMeshStandAlone,
				FileName = Application.streamingAssetsPath + "/DD_trailer_in_build.mp4"
			};
            // Only the standalone mesh is used for playback, so the other video mesh is removed.
            Destroy(_videoMeshNX);
			DDSceneManager.LoadInputManager();
			// Clears input again after the input manager is loaded so that only the bindings added
			// below are active.
			DDInputManager.Instance.CleanUpInput();
			DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, OnButtonPressed, IOController.Instance.Player1ControlID,INPUT_TYPES.ON_KEY_DOWN);
			DDInputManager.Instance.AddControl(INPUT_ACTIONS.ESCAPE, OnButtonPressed, IOController.Instance.Player1ControlID,INPUT_TYPES.ON_KEY_DOWN);
			DDInputManager.Instance.AddControl(INPUT_ACTIONS.PAUSE, OnButtonPressed, IOController.Instance.Player1ControlID,INPUT_TYPES.ON_KEY_DOWN);

			DDInputManager.Instance.AddControl(INPUT_ACTIONS.ENTER, OnButtonPressed, IOController.Instance.Player2ControlID,INPUT_TYPES.ON_KEY_DOWN);
			DDInputManager.Instance.AddControl(INPUT_ACTIONS.ESCAPE, OnButtonPressed, IOController.Instance.Player2ControlID,INPUT_TYPES.ON_KEY_DOWN);
			DDInputManager.Instance.AddControl(INPUT_ACTIONS.PAUSE, OnButtonPressed, IOController.Instance.Player2ControlID,INPUT_TYPES.ON_KEY_DOWN);

			DDSoundManager.Instance.UpdateMasterVolume();
		}

        public void OnUpdate(float dt)
		{
            // The playback mesh is activated on the first update that finds it inactive.
            if(!_videoMeshStandAlone.activeSelf){
                _videoMeshStandAlone.SetActive(true);
            }
            _manticoreVideo.OnUpdate();
            
            // While the player is playing, mark the video as started and keep waiting. The first
            // update that finds it started but no longer playing treats the trailer as over: music
            // fades, input clears, the blinds close and the object unregisters, so this tail runs
            // once.
            if (_manticoreVideo.IsPlaying())
			{
				isVideoStarted = true;
				return;
			}

			if(!isVideoStarted){
				return;
			}
			
			DDSoundManager.Instance.FadeOutCutSceneSong();
			DDInputManager.Instance.CleanUpInput();
            EventManager.Instance.RaiseEvent(new EventType(Globals.CLOSE_BLINDS, string.Empty));

			GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
		}
        void OnPreRender()
		{
            _manticoreVideo.OnPreRender();
		}

		/// <summary>
		/// Skip handler for any bound button of either player. It clears input first, stops the
		/// video, closes the blinds and unregisters from fixed updates, the same exit as a natural
		/// end plus stopping playback.
		/// </summary>
		void OnButtonPressed()
		{
			DDInputManager.Instance.CleanUpInput();
			DDSoundManager.Instance.FadeOutCutSceneSong();
			_manticoreVideo.OnStopVideo();
            OnExitScene();
			GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
			
		}


		void OnExitScene(){
			EventManager.Instance.RaiseEvent(new EventType(Globals.CLOSE_BLINDS, string.Empty));
		}

	}
}
