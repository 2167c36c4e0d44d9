/*
 * Holds the split-screen camera rigs and the scroll speeds other components read each frame.
 * InitializeCameras must run before any event or speed change: it builds the speedValues table of
 * nominal background and enemy speeds from the level data, zeroes all speeds, subscribes to
 * scroll, respawn and restart events, and swaps the viewports on mirror levels. Start-scroll
 * copies the stored speeds into the public properties, stop-scroll zeroes them, and respawn or
 * restart move the four camera groups along Z and reload the table. ChangeCamSpeed and
 * SwapCameraScrollSpeed rewrite speeds mid-level, and shake requests pass through to
 * CameraShakeControl.
 */
using UnityEngine;
using System.Collections.Generic;
using ObdaRex;
using DimensionDrive.Core;
using DimensionDrive.Core.Configuration;

namespace DimensionDrive.Cameras
{
    public class CameraManager : SingletonAsComponent<CameraManager>
    
    {
        #region Parameters
        /// <summary>
        /// Keys for speedValues and targets for ChangeCamSpeed; ChangeCamSpeed changes speeds only
        /// for BACKGROUND, ENEMIES and ALL, and any other member changes no speed there but still
        /// switches the speed effect off.
        /// </summary>
        public enum CAMERAS
        {
            BACKGROUND = 0,
            ENEMIES,
            BACKGROUND_LEFT,
            BACKGROUND_RIGHT,
            ENEMIES_LEFT,
            ENEMIES_RIGHT,
            ALL
        }

        [SerializeField]
        private CameraShakeControl  cameraShakeControl;

        #region BGC Cameras

        [Header("BackGround Cameras")]

        [SerializeField]
        private Camera  leftBGCamera;
        [SerializeField]
        private GameObject leftBGCameraGO;
        [SerializeField]
        private GameObject leftBGCamsGroupGO;
        [SerializeField]
        private Camera  rightBGCamera;
        [SerializeField]
        private GameObject rightBGCameraGO;
        [SerializeField]
        private GameObject rightBGCamsGroupGO;

        #endregion

        #region Game Cameras

        [Header("Game Cameras")]

        [SerializeField]
        private Camera  leftGameCamera;
        [SerializeField]
        private GameObject leftGameCameraGO;
        [SerializeField]
        private GameObject leftGameGroupCameraGO;
        [SerializeField]
        private Camera  rightGameCamera;
        [SerializeField]
        private GameObject rightGameCameraGO;
        [SerializeField]
        private GameObject rightGameGroupCameraGO;

        #endregion

        /// <summary>
        /// Effect objects that OnChangeCamSpeedEffect turns on for an enemy speed boost, and only
        /// when CurrentLevel is 8.
        /// </summary>
        [SerializeField]
        GameObject leftCamSpeedObj;
        [SerializeField]
        GameObject rightCamSpeedObj;
        #endregion

        #region Properties

        /// <summary>
        /// Nominal speed per camera kind, keyed BACKGROUND and ENEMIES; start-scroll and facing-up
        /// swaps index it directly, so both keys must be present or the lookup throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<CAMERAS, float> speedValues;

        #endregion

        #region Accesors
        public static CameraManager Instance
        {
            get { return (CameraManager)SingletonAsComponent<CameraManager>.SingletonInstance; }
            set { SingletonAsComponent<CameraManager>.SingletonInstance = value; }
        }

        public Camera leftCamera
        {
            get
            {
                return leftGameCamera;
            }
        }
        public Camera rightCamera
        {
            get
            {
                return rightGameCamera;
            }
        }
        public GameObject LeftBGCameraGO
        {
            get
            {
                return leftBGCameraGO;
            }
        }
        public GameObject RightBGCameraGO
        {
            get
            {
                return rightBGCameraGO;
            }
        }
        public GameObject LeftGameCameraGO
        {
            get
            {
                return leftGameCameraGO;
            }
        }
        public GameObject RightGameCameraGO
        {
            get
            {
                return rightGameCameraGO;
            }
        }
        /// <summary>
        /// Enemy-camera speeds read every frame by CameraScroll; every method in this class sets
        /// the left and right values together.
        /// </summary>
        public float eCamLeftSpeed { get; set; }
        public float eCamRightSpeed { get; set; }
        /// <summary>
        /// Background scroll speed, matched to speedValues[BACKGROUND] by start-scroll and
        /// ChangeCamSpeed.
        /// </summary>
        public float scrollSpeed { get; set; }        
        #endregion
        #region Methods
        /// <summary>
        /// Initializes cameras in current scene
        /// </summary>
        public void InitializeCameras()
        {
            speedValues = new Dictionary<CAMERAS, float>();
            speedValues.Add(CAMERAS.BACKGROUND, GameCore.Instance.LeveDataInfo.bgCamScroll);
            speedValues.Add(CAMERAS.ENEMIES, GameCore.Instance.LeveDataInfo.enCamScroll);

            leftCamSpeedObj.SetActive(false);
            rightCamSpeedObj.SetActive(false);

            // Everything starts stopped; movement begins only on a START_SCROLL event.
            scrollSpeed = 0;
            OnStopScroll();

            EventManager.Instance.AddEventListener(Globals.JUMP_TO_RESPAWN, OnEvent);
            EventManager.Instance.AddEventListener(Globals.START_SCROLL, OnEvent);
            EventManager.Instance.AddEventListener(Globals.STOP_SCROLL, OnEvent);
            EventManager.Instance.AddEventListener(Globals.PLAYER_RESTART_LEVEL, OnEvent);
            EventManager.Instance.AddEventListener(Globals.PLAYER_RESTART_LEVEL_DIED, OnEvent);

			// check if current level is a mirror level and rearrange the cameras viewport accordingly.
			if(GameCore.Instance.IsMirrorLevel)
			{
				// Mirror levels draw the left rigs on the right half of the screen and the right
				// rigs on the left half; Rect is (x, y, width, height) in normalized viewport
				// units.
				leftBGCamera.rect = new Rect(0.5f,0,0.5f,1);
				rightBGCamera.rect = new Rect(0,0,0.5f,1);
				rightGameCamera.rect = new Rect(0,0,0.5f,1);
				leftGameCamera.rect = new Rect(0.5f,0,0.5f,1);
			}
        }
        /// <summary>
        /// World point under the centre of one side's screen half, flattened to y = 0. For example, on
        /// 1920x1080 outside mirror levels the left side uses screen point (480, 540) and the right side (960 + 480, 540)
        /// = (1440, 540).
        /// </summary>
        public Vector3 GetCameraCenterPos(bool isLeft)
        {
            var cam = isLeft? leftGameCamera: rightGameCamera;
            // The offset is zero when isLeft differs from IsMirrorLevel, so on a mirror level the
            // right side, drawn on the left half, uses the left centre and the left side gets the
            // half-screen offset. Screen.width / 2 is integer division, so an odd width of 1921
            // gives 960.
            float extraWidthForRightSide = (isLeft != GameCore.Instance.IsMirrorLevel)? 0.0f: Screen.width/2;
            // Using nearClipPlane as z yields the point on the camera's near plane; y is then
            // zeroed to drop it onto the ground plane.
            var target = cam.ScreenToWorldPoint(new Vector3(extraWidthForRightSide+Screen.width / 4, Screen.height / 2, cam.nearClipPlane));
            target.y = 0f;
            return target;
        }

        /// <summary>
        /// Shake requests are forwarded unchanged to the serialized CameraShakeControl.
        /// </summary>
        public void AddPlayerImpact()
        {
            cameraShakeControl.AddPlayerImpact();
        }
        public void AddPlayerDied()
        {
            cameraShakeControl.AddPlayerDied();
        }
        public void AddSEnemyExplosionShake()
        {
            cameraShakeControl.AddSEnemyExplosionShake();
        }
        public void AddMEnemyExplosionShake()
        {
            cameraShakeControl.AddMEnemyExplosionShake();
        }
        public void AddBEnemyExplosionShake()
        {
            cameraShakeControl.AddBEnemyExplosionShake();
        }
        /// <summary>
        /// Restores nominal speeds when facing up and switches to the level's reverse speed
        /// otherwise. In two-player co-op the argument is ignored and facing up means both players
        /// are in FACING_UP or REVERSING_UP, so one player in any other state is enough to switch
        /// to reverse speed.
        /// </summary>
        public void SwapCameraScrollSpeed(bool _isFacingUp)
        {
            var _gameSettings = GameSettings.Instance;
            if (_gameSettings.GameMode.Equals(GameSettings.GAME_MODES.TWO_PLAYER_COOP))
            {
                if ((GameCore.Instance.player1.reverseState.Equals(PlayerData.REVERSE_STEPS.FACING_UP) ||
                        GameCore.Instance.player1.reverseState.Equals(PlayerData.REVERSE_STEPS.REVERSING_UP))
                    && (GameCore.Instance.player2.reverseState.Equals(PlayerData.REVERSE_STEPS.FACING_UP) ||
                        GameCore.Instance.player2.reverseState.Equals(PlayerData.REVERSE_STEPS.REVERSING_UP)))
                {
                    scrollSpeed = speedValues[CAMERAS.BACKGROUND];
                    eCamLeftSpeed = speedValues[CAMERAS.ENEMIES];
                    eCamRightSpeed = speedValues[CAMERAS.ENEMIES];
                }
                else
                {
                    // Only speeds already above zero are switched, so a stopped scroll stays
                    // stopped; the enemy pair is judged by the left speed alone, and both enemy
                    // sides take the background reverse value.
                    if (scrollSpeed > 0)
                    {
                        scrollSpeed = GameCore.Instance.LeveDataInfo.bgCamScrollReverse;
                    }
                    if (eCamLeftSpeed > 0)
                    {
                        eCamLeftSpeed = GameCore.Instance.LeveDataInfo.bgCamScrollReverse;
                        eCamRightSpeed = GameCore.Instance.LeveDataInfo.bgCamScrollReverse;
                    }
                }
            }
            else
            {
                if (_isFacingUp)
                {
                    scrollSpeed = speedValues[CAMERAS.BACKGROUND];
                    eCamLeftSpeed = speedValues[CAMERAS.ENEMIES];
                    eCamRightSpeed = speedValues[CAMERAS.ENEMIES];
                }
                else
                {
                    if (scrollSpeed > 0)
                    {
                        scrollSpeed = GameCore.Instance.LeveDataInfo.bgCamScrollReverse;
                    }
                    if (eCamLeftSpeed > 0)
                    {
                        eCamLeftSpeed = GameCore.Instance.LeveDataInfo.bgCamScrollReverse;
                        eCamRightSpeed = GameCore.Instance.LeveDataInfo.bgCamScrollReverse;
                    }
                }
            }
        }
        #endregion
        #region Handlers

        /// <summary>
        /// Dispatches by evt.type and ignores any other type; both restart events share
        /// OnJumpToInit.
        /// </summary>
        public void OnEvent(ObdaRex.EventType evt)
        {
            if (evt.type == Globals.JUMP_TO_RESPAWN)
            {
                OnJumpBackToRespawn();
            }
            else if (evt.type == Globals.START_SCROLL)
            {
                OnStartScroll();
            }
            else if (evt.type == Globals.STOP_SCROLL)
            {
                OnStopScroll();
            }
            else if (evt.type == Globals.PLAYER_RESTART_LEVEL || evt.type == Globals.PLAYER_RESTART_LEVEL_DIED)
            {
                OnJumpToInit();
            }
        }

        #endregion

        #region Privates
        /// <summary>
        /// Puts the four camera groups back at Z = 0 keeping X and Y, and reloads the stored speeds
        /// from level data, dropping any ChangeCamSpeed values. Current speeds are not touched;
        /// they take the stored values on the next START_SCROLL.
        /// </summary>
        private void OnJumpToInit()
        {
            // Transform.position returns a Vector3 copy, so the edited vector has to be assigned
            // back.
            Vector3 tempPos = leftGameGroupCameraGO.transform.position;
            tempPos = new Vector3(tempPos.x, tempPos.y, 0);
            leftGameGroupCameraGO.transform.position = tempPos;

            tempPos = leftBGCamsGroupGO.transform.position;
            tempPos = new Vector3(tempPos.x, tempPos.y, 0);
            leftBGCamsGroupGO.transform.position = tempPos;

            tempPos = rightGameGroupCameraGO.transform.position;
            tempPos = new Vector3(tempPos.x, tempPos.y, 0);
            rightGameGroupCameraGO.transform.position = tempPos;

            tempPos = rightBGCamsGroupGO.transform.position;
            tempPos = new Vector3(tempPos.x, tempPos.y, 0);
            rightBGCamsGroupGO.transform.position = tempPos;

            // Cleared first because Dictionary.Add throws on a key that already exists.
            speedValues.Clear();
            speedValues.Add(CAMERAS.BACKGROUND, GameCore.Instance.LeveDataInfo.bgCamScroll);
            speedValues.Add(CAMERAS.ENEMIES, GameCore.Instance.LeveDataInfo.enCamScroll);
        }

        private void OnStopScroll()
        {
            scrollSpeed = 0;
            eCamLeftSpeed = 0;
            eCamRightSpeed = 0;
        }
       
        private void OnStartScroll()
        {
            scrollSpeed = speedValues[CAMERAS.BACKGROUND];
            eCamLeftSpeed = speedValues[CAMERAS.ENEMIES];
            eCamRightSpeed = speedValues[CAMERAS.ENEMIES];
        }

        /// <summary>
        /// Same steps as OnJumpToInit, but every group goes to player one's RespawnZ, so both sides
        /// use player one's respawn point.
        /// </summary>
        private void OnJumpBackToRespawn()
        {
            Vector3 tempPos = leftGameGroupCameraGO.transform.position;
            tempPos = new Vector3(tempPos.x, tempPos.y, GameCore.Instance.player1.RespawnZ);
            leftGameGroupCameraGO.transform.position = tempPos;

            tempPos = leftBGCamsGroupGO.transform.position;
            tempPos = new Vector3(tempPos.x, tempPos.y, GameCore.Instance.player1.RespawnZ);
            leftBGCamsGroupGO.transform.position = tempPos;

            tempPos = rightGameGroupCameraGO.transform.position;
            tempPos = new Vector3(tempPos.x, tempPos.y, GameCore.Instance.player1.RespawnZ);
            rightGameGroupCameraGO.transform.position = tempPos;

            tempPos = rightBGCamsGroupGO.transform.position;
            tempPos = new Vector3(tempPos.x, tempPos.y, GameCore.Instance.player1.RespawnZ);
            rightBGCamsGroupGO.transform.position = tempPos;

            speedValues.Clear();
            speedValues.Add(CAMERAS.BACKGROUND, GameCore.Instance.LeveDataInfo.bgCamScroll);
            speedValues.Add(CAMERAS.ENEMIES, GameCore.Instance.LeveDataInfo.enCamScroll);
        }

        /// <summary>
        /// _speed multiplies the level's nominal speed, not the current one, so repeated triggers
        /// don't compound: bgCamScroll 4 with _speed 0.5 gives 2 whatever the speed was before. The
        /// result is applied at once, even if scrolling was stopped, and stored in speedValues, so
        /// later START_SCROLL or facing-up swaps keep it until a restart or respawn reloads the
        /// table.
        /// </summary>
        public void ChangeCamSpeed(CAMERAS _cam, float _speed)
        {
            switch (_cam)
            {
                case CAMERAS.BACKGROUND:
                    scrollSpeed = GameCore.Instance.LeveDataInfo.bgCamScroll * _speed;

                    if (speedValues.ContainsKey(CAMERAS.BACKGROUND))
                    {
                        speedValues[CAMERAS.BACKGROUND] = scrollSpeed;
                    }
                    else
                    {
                        speedValues.Add(CAMERAS.BACKGROUND, scrollSpeed);
                    }
                    break;
                case CAMERAS.ENEMIES:
                    eCamLeftSpeed = GameCore.Instance.LeveDataInfo.enCamScroll * _speed;
                    eCamRightSpeed = GameCore.Instance.LeveDataInfo.enCamScroll * _speed;

                    if (speedValues.ContainsKey(CAMERAS.ENEMIES))
                    {
                        speedValues[CAMERAS.ENEMIES] = eCamLeftSpeed;
                    }
                    else
                    {
                        speedValues.Add(CAMERAS.ENEMIES, eCamLeftSpeed);
                    }
                    break;
                case CAMERAS.ALL:
                    scrollSpeed = GameCore.Instance.LeveDataInfo.bgCamScroll * _speed;
                    eCamLeftSpeed = GameCore.Instance.LeveDataInfo.enCamScroll * _speed;
                    eCamRightSpeed = GameCore.Instance.LeveDataInfo.enCamScroll * _speed;

                    // ALL rebuilds the table, leaving exactly the two keys.
                    speedValues.Clear();
                    speedValues.Add(CAMERAS.BACKGROUND, scrollSpeed);
                    speedValues.Add(CAMERAS.ENEMIES, eCamLeftSpeed);
                    break;
            }
            
            // The effect objects turn on only for an ENEMIES or ALL change with _speed above 1;
            // any other call, including a slowdown or a background-only change, turns them off.
            if (_speed > 1 &&
                (_cam.Equals(CAMERAS.ENEMIES) ||
                   _cam.Equals(CAMERAS.ALL)))
            {
                OnChangeCamSpeedEffect(true);
            }
            else
            {
                OnChangeCamSpeedEffect(false);
            }


        }
        /// <summary>
        /// Outside level 8 this returns early, so the effect objects stay as InitializeCameras left
        /// them, inactive.
        /// </summary>
        private void OnChangeCamSpeedEffect(bool _state)
        {
            if (GameCore.Instance.CurrentLevel != 8) //Skrit Factory level
            {
                return;
            }
            leftCamSpeedObj.SetActive(_state);
            rightCamSpeedObj.SetActive(_state);
        }
        #endregion
    }
}
