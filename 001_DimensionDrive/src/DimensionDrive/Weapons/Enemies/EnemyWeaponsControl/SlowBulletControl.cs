/*
 * Handles an enemy bullet with a glow child. Spawning caches the parent, the transform and the
 * glow's current scale, then registers with GameLogic; despawning reverses those steps and puts
 * the glow back to the recorded scale.
 */
using DimensionDrive.Core.GameLogic;
using UnityEngine;

namespace DimensionDrive.Weapons.Enemies.EnemyWeaponsControl
{
    public class SlowBulletControl : EnemyBulletsControl
    {
        Transform parent;

        [SerializeField]
        GameObject BulletGlowGO;

        Vector3 originalScale;
        private void OnSpawned()
        {
            parent = transform.parent;
            originalScale = BulletGlowGO.transform.localScale;
            isActive = true;
            myTransform = transform;
            GameLogic.Instance.RegisterFixedUpdatableObject(this);
        }

        void OnDespawned()
        {
            transform.parent = parent;
            isActive = false;
            GameLogic.Instance.UnRegisterFixedUpdatableObject(this);

            // Any scale change made to the glow during flight is undone here, so it does not carry
            // into the next spawn.
            BulletGlowGO.transform.localScale = originalScale;
            StopAllCoroutines();
        }
    }
}
