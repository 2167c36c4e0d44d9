/*
 * Glowing bullet built on EnemyBulletsControl, which supplies movement and collisions; this class
 * only handles spawn and despawn. Despawn cancels LeanTween tweens on this object, resets the glow
 * child to the scale recorded at spawn and stops coroutines.
 */
using UnityEngine;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Effects;

namespace DimensionDrive.Weapons.Enemies.EnemyWeaponsControl
{
    public class CircularBulletControl : EnemyBulletsControl
    {
        [SerializeField]
        private Vector3 glowAxis = new Vector3(1, 0, 1);

        [SerializeField]
        private GameObject BulletGlowGO;

        private Vector3 originalScale;

        private Transform parent;
        /// <summary>
        /// Sets all the neccesary data to make work this bullet. Registers the bullet
        /// in fixedUpdate.
        /// </summary>
        private void OnSpawned()
        {
            parent = this.transform.parent;
            // Recorded at every spawn, so it holds whatever scale the glow has at that moment.
            originalScale = BulletGlowGO.transform.localScale;
            isActive = true;
            myTransform = this.transform;
            GameLogic.Instance.RegisterFixedUpdatableObject(this);
        }

        private void OnDespawned()
        {
            transform.parent = parent;
            isActive = false;
            GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
            LeanTween.cancel(this.gameObject);
            BulletGlowGO.transform.localScale = originalScale;
            StopAllCoroutines();
        }
    }
}
