using UnityEngine;
using ObdaRex;
using Rewired;
using DimensionDrive.Weapons.Player;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Input;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Audio;


namespace DimensionDrive.Player.PlayerActions
{
    /// <summary>
    /// Class that contains the player firing behaviour
    /// </summary>
    public class PlayerFire
    {
        /// <summary>
        /// Firing smart cooldown status
        /// </summary>
        private enum FIRING_STATUS
        {
            READY = 0,
            COOLING_DOWN
        }

        /// <summary>
        /// Reference to the player data
        /// </summary>
        private PlayerData playerData;

        /// <summary>
        /// Reference to the level data
        /// </summary>
        private LevelData myLevelData;

        /// <summary>
        /// Watcher to check if low energy warning is active
        /// </summary>
        private bool isEnergyWarningActive;


        private GameObject _wings;
        private Vector3 _wingsIniPos;

        private GameObject _shootFX;
        private Vector3 _shootFXIniPos;
        /// <summary>
        /// Current firing status [cooling down or not]
        /// </summary>
        private FIRING_STATUS status;


        public PlayerFire(PlayerData _playerData)
        {
            playerData = _playerData;
            myLevelData = GameCore.Instance.LeveDataInfo;
            isEnergyWarningActive = false;
            status = FIRING_STATUS.READY;

            // The ship mesh must have children named SideWings and ShootFX, or construction fails
            // here.
            _wings = Utils.getChildGameObject(_playerData.PlayerShipMesh.gameObject, "SideWings");
            _wingsIniPos = _wings.transform.localPosition;

            _shootFX = Utils.getChildGameObject(_playerData.PlayerShipMesh.gameObject, "ShootFX");
            _shootFXIniPos = _shootFX.transform.localPosition;
            _shootFX.SetActive(false);

        }

        public void OnReset()
        {
            _shootFX.SetActive(false);
            LeanTween.cancel(_wings);
            _wings.transform.localPosition = _wingsIniPos;
            _shootFX.transform.localPosition = _shootFXIniPos;
        }


        /// <summary>
        /// Method to process the OnFire in each update
        /// </summary>
        /// <param name="_playerNum">Number of the player</param>
        /// <param name="shipAnimator">Reference to ship animator to fire</param>
        public void OnFire(int _playerNum, Animator shipAnimator)
        {
            // One call per cooldown; input within FireCoolDown seconds is ignored.
            if (status != FIRING_STATUS.READY)
            {
                return;
            }
            if (playerData.energyData.CanFire(playerData.isLeftSide))
            {


                PlayerWeaponManager.Instance.Fire(_playerNum);
                playerData.energyData.OnWeaponFired(playerData.isLeftSide);

                // The wing recoil and muzzle effect restart only after the previous recoil
                // finishes, so rapid shots do not stack tweens.
                if(!LeanTween.isTweening(_wings)){
                    LeanTween.moveLocalZ(_wings, 1, 0.05f).setEase(LeanTweenType.easeInOutQuad).setLoopPingPong(1).setOnComplete(OnReset);
                    _shootFX.SetActive(true);
                    LeanTween.moveLocalZ(_shootFX, 5, 0.1f).setEase(LeanTweenType.easeInOutQuad);
                }
            }
            else
            {
                DDSoundManager.Instance.PlayGamePlayerSFX(SFX_GamePlay_GamePlayer.DD_Player_Fire_empty);
            }

            // The cooldown starts even when firing fails, which also spaces out the empty-fire
            // sound.
            LevelLoader.MakeCoroutine(new Timer(PlayerWeaponManager.Instance.FireCoolDown,false,OnWeaponCooldown).Start());
            status = FIRING_STATUS.COOLING_DOWN;
        }

        /// <summary>
        /// Method to process the OnFireUp in each update
        /// </summary>
        /// <param name="shipAnimator">Reference to ship animator to remove fire</param>
        public void OnFireUp(Animator shipAnimator)
        {

        }

        private void OnWeaponCooldown()
        {
            status = FIRING_STATUS.READY;
        }

    }
}
