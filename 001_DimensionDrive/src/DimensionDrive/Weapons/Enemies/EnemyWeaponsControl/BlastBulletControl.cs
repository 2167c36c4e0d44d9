using UnityEngine;
using ObdaRex;
using DimensionDrive.Core.GameLogic;

namespace DimensionDrive.Weapons.Enemies.EnemyWeaponsControl
{
    /// <summary>
    /// Simple BlastBullet behaviour wich inherits from EnemyBulletsControls
    /// </summary>
    public class BlastBulletControl : EnemyBulletsControl
    {
        /// <summary>
        /// Parent at spawn time, restored on despawn.
        /// </summary>
        private Transform parent;

        #region Mono Behaviours

        /// <summary>
        /// Sets all the neccesary data to make work this bullet. Registers the bullet
        /// in fixedUpdate.
        /// </summary>
        private void OnSpawned()
        {
            // Must register for fixed updates, because movement in the base class only runs
            // through OnUpdate.
            parent = this.transform.parent;
            isActive = true;
            myTransform = this.transform;
            GameLogic.Instance.RegisterFixedUpdatableObject(this);
        }

        private void OnDespawned()
        {
            transform.parent = parent;
            isActive = false;
            GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
            StopAllCoroutines();
        }

        #endregion //Mono Behaviours
    }
}
