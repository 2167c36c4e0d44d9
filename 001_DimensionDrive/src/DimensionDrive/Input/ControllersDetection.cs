/*
 * Watches controller disconnects through Rewired and, after a delay, shows the two-player
 * controller widget through IOController if a needed controller is still missing. Start hands this
 * component to IOController, OnInitialize subscribes to the Rewired events, and OnUnRegisterEvents
 * or OnDestroy removes them. A disconnect records the active scene and starts a timer. When the
 * timer ends, the check runs only if the scene is unchanged. In the LevelAsyncLoader scene it
 * pauses the game first, unless a comic is playing.
 */
using UnityEngine;
using Rewired;
using ObdaRex;
using UnityEngine.SceneManagement;
using DimensionDrive.Core.Configuration;

namespace DimensionDrive.Input
{
    public class ControllersDetection : TAGameObject
    {
        /// <summary>
        /// Scene that was active at the last disconnect; the delayed check compares against it, and
        /// OnWidgetEnded resets it.
        /// </summary>
        string _sceneName;
        // Use this for initialization
        void Start()
        {
            IOController.Instance.ControllerDetection = this;
        }

        public void OnInitialize() {
            // Each call adds these handlers again, so a second call without unsubscribing makes
            // one disconnect start two timers.
            ReInput.ControllerConnectedEvent += OnControllerConnected;
            ReInput.ControllerDisconnectedEvent += OnControllerDisconnected;
            ReInput.ControllerPreDisconnectEvent += OnControllerPreDisconnect;    		
        }

        void OnControllerConnected(ControllerStatusChangedEventArgs args)
        {
        }

        void OnControllerDisconnected (ControllerStatusChangedEventArgs args)
        {
            _sceneName = SceneManager.GetActiveScene().name;
            // The duration passed is 5 multiplied by the time scale read at this moment, for
            // example 2.5 when timeScale is 0.5.
            StartCoroutine(new ObdaRex.Timer( 5f * Time.timeScale,false,()=> OnDisconnectedWaitEnded() ).Start());
        }

        void OnDisconnectedWaitEnded() {
			if (_sceneName != SceneManager.GetActiveScene().name)
				return;
			
			if (_sceneName != "LevelAsyncLoader" && !IOController.Instance.IsControllerConnected(1)){
				IOController.Instance.OnShowOnShow2PWidget(OnWidgetEnded, 1 );
			}
			else if (_sceneName == "LevelAsyncLoader") {
            	// In two-player coop, either missing controller brings up the widget for 2
            	// players; in other modes only player 1 is checked.
            	if (GameSettings.Instance.GameMode == GameSettings.GAME_MODES.TWO_PLAYER_COOP) {
            		if (!IOController.Instance.IsControllerConnected(1)
            			|| !IOController.Instance.IsControllerConnected(2)) {
                        if (!GameCore.Instance.IsGameComic) {
                            EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.PAUSE_GAME, string.Empty));
                        }
                        IOController.Instance.OnShowOnShow2PWidget(OnWidgetEnded, 2 );
            		}
            	}
				else  if (!IOController.Instance.IsControllerConnected(1)){
                    if (!GameCore.Instance.IsGameComic) {
                        EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.PAUSE_GAME, string.Empty));
                    }

                    IOController.Instance.OnShowOnShow2PWidget(OnWidgetEnded, 1 );
                }
            }
        }

        void OnWidgetEnded ()
        {
			_sceneName = string.Empty;
        }

        void OnControllerPreDisconnect(ControllerStatusChangedEventArgs args)
        {
        }

		public void OnUnRegisterEvents(){
			UnsuscribeEvents ();
		}	

		void UnsuscribeEvents() {
            ReInput.ControllerConnectedEvent -= OnControllerConnected;
            ReInput.ControllerDisconnectedEvent -= OnControllerDisconnected;
            ReInput.ControllerPreDisconnectEvent -= OnControllerPreDisconnect;			
		}

		void OnDestroy() {
			UnsuscribeEvents ();
		}

    }
}
