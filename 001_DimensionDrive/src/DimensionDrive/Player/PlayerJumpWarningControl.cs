using UnityEngine;

namespace DimensionDrive.Player
{
    /// <summary>
    /// Class that controls the player jump center core behaviour warning.
    /// Contains information about is center core on screen to enable or disable the warning.
    /// </summary>
    public class PlayerJumpWarningControl
    {
        private PlayerData _playerData;

        /// <summary>
        /// Must be assigned through JumpWarning before any of the methods below run, since they use
        /// it without a null check.
        /// </summary>
        private GameObject _jumpWarning;

        public PlayerJumpWarningControl()
        {

        }

        /// <summary>
        /// Jump Warning Getter and Setter
        /// </summary>
        public GameObject JumpWarning
        {
            get
            {
                return _jumpWarning;
            }
            set
            {
                _jumpWarning = value;
            }
        }

        /// <summary>
        /// Initializes the PlayerJumpWarningController saving player data info
        /// </summary>
        /// <param name="playerData"></param>
        public void OnInitialize(PlayerData playerData)
        {
            // Must be called before OnEnableWarning or OnDisableWarning, which read the player
            // state.
            _playerData = playerData;
        }

        /// <summary>
        /// When reset the player or game, the jumpe warning is disabled
        /// </summary>
        public void OnReset()
        {
            _jumpWarning.SetActive(false);
        }

        /// <summary>
        /// Enables the center core jump warning during idle playing state of the player
        /// </summary>
        public void OnEnableWarning()
        {
        
            // The warning changes only while the player is idle; in other states the current
            // visibility stays as it was.
            if (_playerData.PlayingState == PlayerData.PLAYING_STATES.IDLE)
            {
                _jumpWarning.SetActive(true);
            }
        }
    
        /// <summary>
        /// Disables the center core jump warning during idle playing state of the player
        /// </summary>
        public void OnDisableWarning()
        {
            if (_playerData.PlayingState == PlayerData.PLAYING_STATES.IDLE)
            {
                _jumpWarning.SetActive(false);
            }
        }
    }
}
