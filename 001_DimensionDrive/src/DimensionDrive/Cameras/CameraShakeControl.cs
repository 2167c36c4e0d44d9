/*
 * Shakes the left and right game and background cameras by tweening a strength value from a
 * configured amount down to zero with LeanTween and, on each update, placing the selected cameras
 * at a random offset scaled by that strength and a per-effect direction. Each effect kind keeps
 * one tween handle in tweensData; a new request cancels that kind's running tween before starting
 * another, so repeats restart rather than stack, while different kinds can run together and each
 * writes the camera positions on its own updates. Bit flags pick game cameras, background cameras
 * or both.
 */
using System;
using UnityEngine;
using DimensionDrive.Core;

namespace DimensionDrive.Cameras
{
    public class CameraShakeControl : ObdaRex.TAGameObject
    {
        [SerializeField]
        enum CAMERA_TYPES
        {
            HUD,
            GAME,
            BACKGROUND,
            ALL = 0x0004
        }

        /// <summary>
        /// One LeanTween handle per effect kind, null until that effect first runs; it lets the
        /// next request of the same kind find and cancel its own tween.
        /// </summary>
        struct CameraTweens
        {
            public LTDescr playerShakeTween;
            public LTDescr playerDiedTween;
            public LTDescr sEnemyExplosionTween;
            public LTDescr mEnemyExplosionTween;
            public LTDescr bEnemyExplosionTween;
        }

        [SerializeField]
        GameObject  leftBGCameraGO;
        [SerializeField]
        GameObject  rightBGCameraGO;
        [SerializeField]
        GameObject  leftGameCameraGO;
        [SerializeField]
        GameObject  rightGameCameraGO;
        [SerializeField]
        LeanTweenType   impactShakeType;

        private CameraTweens tweensData;

        [Header("Player Impact Shake configuration")]
        [SerializeField]
        float   impactAmount = 0.1f;
        [SerializeField]
        float   impactTime = 0.1f;
        [SerializeField]
        Vector3 impactDirection = Vector3.forward;
        [SerializeField]
        [BitMask(typeof (CAMERA_TYPES))]
        CAMERA_TYPES    impactCams = CAMERA_TYPES.GAME | CAMERA_TYPES.BACKGROUND;

        [Header("Player Die shake configurations")]
        [SerializeField]
        float   dieAmount = 0.1f;
        [SerializeField]
        float   dieTime = 0.1f;
        [SerializeField]
        Vector3 dieDirection = new Vector3(1,0,1);
        [SerializeField]
        [BitMask(typeof (CAMERA_TYPES))]
        CAMERA_TYPES    dieCams = CAMERA_TYPES.GAME | CAMERA_TYPES.BACKGROUND;

        [SerializeField]
        LeanTweenType dieShakeType = LeanTweenType.easeInOutQuad;

        [Header("Enemies Explosion shake configuration")]
        [SerializeField]
        float   bigEnemyAmount = 0.1f;
        [SerializeField]
        float   bigEnemyTime = 0.1f;
        [SerializeField]
        float mediumEnemyAmount = 0.1f;
        [SerializeField]
        float mediumEnemyTime = 0.1f;
        [SerializeField]
        float smallEnemyAmount = 0.1f;
        [SerializeField]
        float smallEnemyTime = 0.1f;
        [SerializeField]
        Vector3 enemyDirection = new Vector3(1, 0, 1);
        [SerializeField]
        [BitMask(typeof(CAMERA_TYPES))]
        CAMERA_TYPES enemyExplosionCams = CAMERA_TYPES.GAME | CAMERA_TYPES.BACKGROUND;

        [SerializeField]
        LeanTweenType enemyExplosionShakeType = LeanTweenType.easeInOutQuad;

        void Awake()
        {
            tweensData = new CameraTweens();
        }

        public void AddPlayerImpact()
        {
            // Cancels only while this kind's previous tween is still running, and by its uniqueId,
            // so other kinds' tweens on this gameObject keep going.
            if(tweensData.playerShakeTween != null && LeanTween.isTweening(tweensData.playerShakeTween.uniqueId))
            {
                LeanTween.cancel(gameObject, tweensData.playerShakeTween.uniqueId);
            }
            // Strength runs from impactAmount down to 0 over impactTime seconds with the chosen
            // easing, so the shake fades out.
            tweensData.playerShakeTween = LeanTween.value(gameObject, OnUpdatePlayerImpact, impactAmount, 0, impactTime).setEase(impactShakeType);
        }

        public void AddPlayerDied()
        {
            if (tweensData.playerDiedTween != null && LeanTween.isTweening(tweensData.playerDiedTween.uniqueId))
            {
                LeanTween.cancel(gameObject, tweensData.playerDiedTween.uniqueId);
            }
            tweensData.playerDiedTween = LeanTween.value(gameObject, OnUpdatePlayerDie, dieAmount, 0, dieTime).setEase(dieShakeType);
        }

        public void AddSEnemyExplosionShake()
        {
            if (tweensData.sEnemyExplosionTween != null && LeanTween.isTweening(tweensData.sEnemyExplosionTween.uniqueId))
            {
                LeanTween.cancel(gameObject, tweensData.sEnemyExplosionTween.uniqueId);
            }
            // Small, medium and big explosions share the update callback, direction and camera
            // flags and differ only in amount and time; each size has its own handle, so a small
            // blast never cancels a big one.
            tweensData.sEnemyExplosionTween = LeanTween.value(gameObject, OnUpdateEnemyExplosion, smallEnemyAmount, 0, smallEnemyTime).setEase(enemyExplosionShakeType);
        }

        public void AddMEnemyExplosionShake()
        {
            if (tweensData.mEnemyExplosionTween != null && LeanTween.isTweening(tweensData.mEnemyExplosionTween.uniqueId))
            {
                LeanTween.cancel(gameObject, tweensData.mEnemyExplosionTween.uniqueId);
            }
            tweensData.mEnemyExplosionTween = LeanTween.value(gameObject, OnUpdateEnemyExplosion, mediumEnemyAmount, 0, mediumEnemyTime).setEase(enemyExplosionShakeType);
        }
        public void AddBEnemyExplosionShake()
        {
            if (tweensData.bEnemyExplosionTween != null && LeanTween.isTweening(tweensData.bEnemyExplosionTween.uniqueId))
            {
                LeanTween.cancel(gameObject, tweensData.bEnemyExplosionTween.uniqueId);
            }
            tweensData.bEnemyExplosionTween = LeanTween.value(gameObject, OnUpdateEnemyExplosion, bigEnemyAmount, 0, bigEnemyTime).setEase(enemyExplosionShakeType);
        }

        private void OnUpdatePlayerDie(float val)
        {
            // With both flags set, both rigs shake, each from its own random point.
            if ((dieCams & CAMERA_TYPES.GAME) != 0)
            {
                OnUpdateGameCam(val, dieDirection);
            }
            if ((dieCams & CAMERA_TYPES.BACKGROUND) != 0)
            {
                OnUpdateBGCam(val, dieDirection);
            }
        }

        private void OnUpdatePlayerImpact(float val)
        {
            if ((impactCams & CAMERA_TYPES.GAME) != 0)
            {
                OnUpdateGameCam(val, impactDirection);
            }
            if ((impactCams & CAMERA_TYPES.BACKGROUND) != 0)
            {
                OnUpdateBGCam(val, impactDirection);
            }
        }

        private void OnUpdateEnemyExplosion(float val)
        {
            if ((enemyExplosionCams & CAMERA_TYPES.GAME) != 0)
            {
                OnUpdateGameCam(val, enemyDirection);
            }
            if ((enemyExplosionCams & CAMERA_TYPES.BACKGROUND) != 0)
            {
                OnUpdateBGCam(val, enemyDirection);
            }
        }

        /// <summary>
        /// Takes a random point inside a sphere of radius val and scales it per axis by direction,
        /// so a zero component locks that axis: direction (1,0,1) with val 0.1 keeps X and Z within
        /// 0.1 and Y at 0. Offsets replace localPosition rather than add to it; the left camera
        /// takes all three axes, the right keeps its current local Z.
        /// </summary>
        private void OnUpdateGameCam(float val,Vector3 direction)
        {
            Vector3 point = UnityEngine.Random.insideUnitSphere * val;

            Vector3 inPosition = leftGameCameraGO.transform.localPosition;
            Vector3 outPosition = new Vector3(direction.x * point.x,direction.y * point.y,direction.z * point.z);
            leftGameCameraGO.transform.localPosition = outPosition;

            inPosition = rightGameCameraGO.transform.localPosition;
            outPosition = new Vector3(direction.x * point.x, direction.y * point.y, direction.z * point.z);
            rightGameCameraGO.transform.localPosition = new Vector3(outPosition.x,outPosition.y,inPosition.z);
        }
        /// <summary>
        /// Same offset scheme for the background pair, with its own random point.
        /// </summary>
        private void OnUpdateBGCam(float val, Vector3 direction)
        {
            Vector3 point = UnityEngine.Random.insideUnitSphere * val;

            Vector3 inPosition = leftBGCameraGO.transform.localPosition;
            Vector3 outPosition = new Vector3(direction.x * point.x,direction.y * point.y,direction.z * point.z);
            leftBGCameraGO.transform.localPosition = outPosition;

            inPosition = rightBGCameraGO.transform.localPosition;
            outPosition = new Vector3(direction.x * point.x, direction.y * point.y, direction.z * point.z);
            rightBGCameraGO.transform.localPosition = new Vector3(outPosition.x,outPosition.y, inPosition.z);
        }
    }
}
