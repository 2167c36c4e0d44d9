/*
 * Flips the player's ship between facing up and facing down by tweening its mesh 180 degrees about
 * Y. The flip moves through a four-step reverse state stored in PlayerData. OnSwitchReverse is the
 * entry point: it acts only from a resting state and picks the reverse or un-reverse branch from a
 * local flag. Each tween's completion callback sets the resting state and aligns the cannons it
 * was handed. OnResetReverse snaps everything back to facing up and cancels tweens on the mesh.
 */
using System;
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using DimensionDrive.Cameras;
using UnityEngine;

namespace DimensionDrive.Player.PlayerActions {
    public class PlayerReverse
    {
        const float REVERSE_COOLDOWN = 0.2f;

        PlayerData playerData;
        Transform thruster;
        bool isReversed; 

        /// <summary>
        /// Holds the running flip tween; the completion callbacks clear it.
        /// </summary>
        LTDescr _tween;
        /// <summary>
        /// Cannons passed in by the last flip call, kept so the completion callback can rotate them
        /// after the tween ends.
        /// </summary>
        GameObject _cannons;

         public PlayerReverse (PlayerData _playerData) {
            playerData = _playerData;
            // Starts in the resting facing-up state so the first OnSwitchReverse is accepted.
            playerData.reverseState = PlayerData.REVERSE_STEPS.FACING_UP;
            
            thruster = playerData.PlayerShipMesh.Find("Thursters").transform.Find("ThrusterEffect"); 
            isReversed = false;
        }

        public void OnResetReverse (Animator shipAnimator, GameObject cannons) {
            isReversed = false;

            cannons.transform.rotation = Quaternion.identity; 
            playerData.PlayerShipMesh.rotation = Quaternion.identity;

            playerData.reverseState = PlayerData.REVERSE_STEPS.FACING_UP;
            
            // Cancels any flip in flight so its completion callback cannot later overwrite the
            // reset state.
            LeanTween.cancel(playerData.PlayerShipMesh.gameObject);
        }

        /// <summary>
        /// Ignored while REVERSING_DOWN or REVERSING_UP, so rapid presses cannot start a second
        /// flip before the 0.1 s tween completes.
        /// </summary>
        public void OnSwitchReverse(Animator shipAnimator, GameObject cannons) {
            if(!playerData.reverseState.Equals(PlayerData.REVERSE_STEPS.FACING_UP) && 
                !playerData.reverseState.Equals(PlayerData.REVERSE_STEPS.FACING_DOWN)) {
                return;
            }

            if(isReversed) {
                OnUnReverse (shipAnimator, cannons);
            }
            else {
                OnReverse (shipAnimator, cannons);
            }

            isReversed = !isReversed;
        }

        void OnReverse (Animator shipAnimator, GameObject cannons) {
            if(!playerData.reverseState.Equals(PlayerData.REVERSE_STEPS.FACING_UP) ) {
                return;
            }
            DDSoundManager.Instance.PlayGamePlayerSFX(SFX_GamePlay_GamePlayer.DD_Player_Reverse);
            _cannons = cannons;
            // Stops any tween already on the mesh first, so two Y rotations do not run against
            // each other.
            LeanTween.cancel(playerData.PlayerShipMesh.gameObject);

            // Cannons are not rotated here; they turn to 180 degrees only once OnFinishReversing
            // runs.
            _tween = LeanTween.rotateY(playerData.PlayerShipMesh.gameObject, 180f, 0.1f).setEase(LeanTweenType.easeInOutBack).setOnComplete(OnFinishReversing);

            // Set right after starting the tween; this state blocks OnSwitchReverse and
            // PlayerRotation's banking until the tween completes.
            playerData.reverseState = PlayerData.REVERSE_STEPS.REVERSING_DOWN;
            CameraManager.Instance.SwapCameraScrollSpeed(false);
        }

        void OnUnReverse (Animator shipAnimator, GameObject cannons) {
            DDSoundManager.Instance.PlayGamePlayerSFX(SFX_GamePlay_GamePlayer.DD_Player_Reverse);
            _cannons = cannons;
            LeanTween.cancel(playerData.PlayerShipMesh.gameObject);

            _tween = LeanTween.rotateY(playerData.PlayerShipMesh.gameObject, 0f, 0.1f).setEase(LeanTweenType.easeInOutBack).setOnComplete(OnFinishUnReversing);

            playerData.reverseState = PlayerData.REVERSE_STEPS.REVERSING_UP;
            CameraManager.Instance.SwapCameraScrollSpeed(true);
        }

        void OnFinishReversing() {
            playerData.reverseState = PlayerData.REVERSE_STEPS.FACING_DOWN;
            _tween = null;
            _cannons.transform.rotation = Quaternion.Euler(new Vector3(0f, 180f, 0f)); 
        }

        void OnFinishUnReversing() {
             
            // Both cannons and mesh are set to identity, which also discards any roll or pitch
            // left on the mesh by banking.
            _cannons.transform.rotation = Quaternion.identity; 
            playerData.PlayerShipMesh.rotation = Quaternion.identity;

            playerData.reverseState = PlayerData.REVERSE_STEPS.FACING_UP;
            _tween = null;
        }
    }
}
