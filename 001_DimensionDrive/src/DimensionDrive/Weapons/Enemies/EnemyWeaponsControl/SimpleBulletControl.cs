/*
 * Spawning caches this enemy bullet's parent and transform, marks it active and registers it with
 * GameLogic; despawning restores that parent, marks it inactive, unregisters it and stops its
 * coroutines.
 */
using DimensionDrive.Core.GameLogic;
using UnityEngine;

namespace DimensionDrive.Weapons.Enemies.EnemyWeaponsControl
{
    public class SimpleBulletControl : EnemyBulletsControl
    {
        Transform parent;
        private void OnSpawned()
        {
            parent = transform.parent;
            isActive = true;
            myTransform = transform;
            GameLogic.Instance.RegisterFixedUpdatableObject(this);
        }

        void OnDespawned()
        {
            transform.parent = parent;
            isActive = false;
            GameLogic.Instance.UnRegisterFixedUpdatableObject(this);

            StopAllCoroutines();
        }
    }
}
