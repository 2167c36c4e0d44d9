using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;
using ObdaRex;
using UnityEngine;
using EventType = ObdaRex.EventType;

namespace DimensionDrive.Player.PlayerActions
{
    /// <summary>
    /// Class that contains the player jump behaviour
    /// </summary>
    public class PlayerJump : IInitializableObject, IUpdatableObject
    {

        #region Private Properties

        /// <summary>
        /// Reference to the player data
        /// </summary>
        private PlayerData _playerDataRef;

        /// <summary>
        /// Reference to the jump animator
        /// </summary>
        private Animator _landAnimator;

        private Transform _myTransform;

        private GameObject _centerPointGO;

        private MeshRenderer _jumpMeshRenderer;

        /// <summary>
        /// Flag that indicates if jump is pressed
        /// </summary>
        private bool _isJumpPressed = false;

        /// <summary>
        /// Flag that indicates if the jump animation is finished
        /// </summary>
        private bool _isJumpAnimFinished = false;

        #endregion

        /// <summary>
        /// Constructor of the player jumper
        /// </summary>
        public PlayerJump(PlayerData playerData, GameObject playerHintGO, Transform playerTransform)
        {
            _myTransform = playerTransform;
            _playerDataRef = playerData;

            _isJumpPressed = false;
            _isJumpAnimFinished = false;

            // The hint is mirrored in x and z once at construction and again on each jump, so it
            // sits on the far side from the ship.
            _playerDataRef.PlayerHint.transform.localPosition = Vector3.Scale(_playerDataRef.PlayerHint.transform.localPosition, new Vector3(-1, 1, -1));
            _centerPointGO = playerHintGO.transform.Find("CenterPoint").gameObject;
            // The hint object must contain CenterPoint and LandEffect with a child Plane008
            // holding a MeshRenderer.
            _jumpMeshRenderer = playerHintGO.transform.Find("LandEffect").Find("Plane008").gameObject.GetComponent<MeshRenderer>();
            _landAnimator = playerHintGO.transform.Find("LandEffect").GetComponentInChildren<Animator>();
            _landAnimator.enabled = true;
        }

        /// <summary>
        /// Method to disable Player Jump animator
        /// </summary>
        public void OnDisableAnimator()
        {
            // Leaves the update list as well, so a jump still running never reaches its finish
            // check.
            GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
            _landAnimator.enabled = false;
        }

        public void OnEnabeAnimator()
        {
            _landAnimator.enabled = true;
        }

        /// <summary>
        /// Method to initialize all default
        /// </summary>
        public void OnInitializeBase()
        {
            _isJumpPressed = false;
            _isJumpAnimFinished = false;

            // Starts the land animation from the waiting state.
            _landAnimator.Play("Waiting", -1);
        }

        /// <summary>
        /// Method update in each frame to check the jump animation
        /// </summary>
        public void OnUpdate(float dt)
        {
            IsJumpFinished();

            if (_isJumpAnimFinished)
            {
                // Unregisters from the fixed-update list, while OnJump registers on the plain
                // update list.
                GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
            }
        }

        /// <summary>
        /// Method to place the ship in the proper container depending its side
        /// </summary>
        public void OnPlaceShip()
        {
            if (!_playerDataRef.isLeftSide)
            {
                _myTransform.parent = EnemyManager.Instance.NoScrollRight.transform;
            }
            else
            {
                _myTransform.parent = EnemyManager.Instance.NoScrollLeft.transform;
            }
        }

        /// <summary>
        /// Method when the jump key is released
        /// </summary>
        public void OnJumpUp()
        {
            // The release counts only while idle and with jump allowed, otherwise the pressed flag
            // stays as it was.
            if (_playerDataRef.PlayingState != PlayerData.PLAYING_STATES.IDLE || !_playerDataRef.AvailabeActions.Contains(PlayerData.PLAYER_ACTIONS.JUMP))
            {
                return;
            }

            _isJumpPressed = false;
        }

        /// <summary>
        /// Method when the jump key is pressed
        /// </summary>
        public void OnJump()
        {
            // Does nothing unless idle, jump allowed and the flag clear; the flag is never set to
            // true in this code.
            if (_playerDataRef.PlayingState != PlayerData.PLAYING_STATES.IDLE || !_playerDataRef.AvailabeActions.Contains(PlayerData.PLAYER_ACTIONS.JUMP) || _isJumpPressed)
                return;

            _landAnimator.Play("Jump", -1);

            DDSoundManager.Instance.PlayGamePlayerSFX(SFX_GamePlay_GamePlayer.DD_Player_Jump);

            // Shifts the ship by half the screen width toward the other half, then flips its side.
            SwapPosition(Screen.width / 2, _playerDataRef);
            // The local position is saved before reparenting and restored after, so the ship keeps
            // its coordinates inside the new half's container.
            Vector3 lp = _myTransform.localPosition;
            OnPlaceShip();
            _myTransform.localPosition = lp;
            _playerDataRef.PlayerHint.transform.localPosition = Vector3.Scale(_playerDataRef.PlayerHint.transform.localPosition, new Vector3(-1, 1, -1));
            EventManager.Instance.RaiseEvent(new EventType(Globals.PLAYER_JUMP, string.Empty));

            _isJumpAnimFinished = false;
            // Polled every frame until the jump animation leaves its Jump-tagged state.
            GameLogic.Instance.RegisterUpdatableObject(this);

            _centerPointGO.SetActive(false);
        }

        /// <summary>
        /// Method to swap position when jump
        /// </summary>
        /// <param name="screenWidth">Width of the screen [half]</param>
		public void SwapPosition(float screenWidth, PlayerData _playerData)
		{
            Vector3 screenPos = _playerData.PlayerPosScreen;
			
            if (_playerData.isLeftSide)
            {
                screenPos.x += screenWidth;
            }
            else
            {
                screenPos.x -= screenWidth;
            }
           
            
            // The side flag is flipped on the stored player data while the offset uses the
            // parameter; both are the same only when passed the stored data.
            _playerDataRef.isLeftSide = !_playerDataRef.isLeftSide;
            _playerData.PlayerPosScreen = screenPos;
		}

        #region Private Methods

        /// <summary>
        /// Method to check if jump animation is finished
        /// </summary>
        private void IsJumpFinished()
        {
            // Skips the check while the animator is missing, disabled or its parent is inactive,
            // so the jump never counts as finished then.
            if (_landAnimator == null || !_landAnimator.enabled || !_landAnimator.gameObject.transform.parent.gameObject.activeSelf)
            {
                return;
            }


            // The jump is done once the base layer is no longer in a state tagged Jump; the
            // landing mark then shows and the land mesh hides.
            if (!_landAnimator.GetCurrentAnimatorStateInfo(0).IsTag("Jump"))
            {
                _landAnimator.SetBool("isJumping", false);
                _isJumpAnimFinished = true;
                _centerPointGO.SetActive(true);
                _jumpMeshRenderer.enabled = false;
            }
        }

        #endregion

    }
}
