/*
 * Flies a trailed enemy bullet along one of two editor-set LeanTween paths, shifted to where it
 * spawned, and calls OnCollider when the tween completes. Despawning cancels the tween and clears
 * the trail so a reused bullet shows no leftover streak.
 */
using DimensionDrive.Core.GameLogic;
using UnityEngine;

namespace DimensionDrive.Weapons.Enemies.EnemyWeaponsControl
{
    public class SimpleTrailBulletControl : EnemyBulletsControl
    {
        [SerializeField]
        private LeanTweenPath _leftPath;
        [SerializeField]
        private LeanTweenPath _rightPath;
        [SerializeField]
        private TrailRenderer _trailRenderer;

        Transform parent;

        void OnSpawned()
        {
            parent = transform.parent;
            _trailRenderer.Clear();
            isActive = true;
            myTransform = transform;

            // speed is passed as the tween's duration, so a larger value gives a slower flight;
            // the in-circ ease starts slow and speeds up.
            LeanTween.move(gameObject, GetAdjustedPath(), speed)
                      .setOrientToPath(true)
                      .setEase(LeanTweenType.easeInCirc)
                      .setOnComplete(OnBulletEnded);
        }

        private void OnDespawned()
        {
            transform.parent = parent;
            _trailRenderer.Clear();
            isActive = false;
            LeanTween.cancel(gameObject);

            StopAllCoroutines();
        }

        private void OnBulletEnded()
        {
            _trailRenderer.Clear();
            OnCollider();
        }

        private Vector3[] GetAdjustedPath()
        {
            // Only SimpleBulletTrail1 takes the left path and every other weapon type takes the
            // right one. Each point is an offset, so local position (0,0,5) plus point (1,0,0)
            // gives (1,0,5).
            Vector3[] vec3Path = weaponType == EnemyWeaponsManager.EnemyWeapons.SimpleBulletTrail1 ? _leftPath.vec3 : _rightPath.vec3;
            Vector3[] adjustedPath = new Vector3[vec3Path.Length];
            for (int i = 0; i < vec3Path.Length; ++i)
            {
                adjustedPath[i] = gameObject.transform.localPosition + vec3Path[i];
            }

            return adjustedPath;
        }
    }
}
