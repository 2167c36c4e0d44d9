/*
 * Drives an enemy bullet that grows from initScale to endScale over time seconds while sliding
 * backward along its own axis. Collision reporting is split across child BulletColControl
 * components. Spawning enables the collider group, wires each child's callbacks by layer and
 * registers with GameLogic for OnUpdate. Despawning disables the children, unregisters the bullet
 * and cancels the scale tween.
 */
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;
using UnityEngine;

namespace DimensionDrive.Weapons.Enemies.EnemyWeaponsControl
{
    public class VBulletControl : EnemyBulletsControl, IUpdatableObject
    {
        [SerializeField] private float time = 1f;

        [SerializeField]
        private Vector3 initScale;
        [SerializeField]
        private Vector3 endScale;

        [SerializeField]
        private GameObject collidersGO;
        [SerializeField]
        private BulletColControl[] collisionControl;

        int collidersLayer;
        int playerLayer;
        int environmentLayer;

        Transform parent;

        private void Awake()
        {
            // The layer named "Cameras" is stored as the colliders layer; leaving it triggers
            // OnCollider through the exit callback below.
            collidersLayer = LayerMask.NameToLayer("Cameras");
            playerLayer = LayerMask.NameToLayer("Player");
            environmentLayer = LayerMask.NameToLayer("Environment");
        }

        private void OnSpawned()
        {
            parent = transform.parent;

            isActive = true;
            // The collider group is switched on before its children are set active and given
            // callbacks.
            collidersGO.SetActive(true);
            for (int i = 0; i < collisionControl.Length; i++)
            {
                collisionControl[i].SetIsActive(true);
                collisionControl[i].AddOnCollisionEnterExceptions(playerLayer, "JumpWarningCollider");
                collisionControl[i].AddOnCollisionEnterCallback(environmentLayer, OnEnvironment);
                collisionControl[i].AddOnCollisionEnterWithParamsCallback(playerLayer, OnPlayer);
                collisionControl[i].AddOnCollisionExitCallback(collidersLayer, OnCollider);
            }

            myTransform = transform;
            GameLogic.Instance.RegisterFixedUpdatableObject(this);
            // Scale is reset before tweening so every spawn grows from the same starting size.
            myTransform.localScale = initScale;
            LeanTween.scale(gameObject, endScale, time);
        }

        #region IUpdatableObject Implementation
        public void OnUpdate(float dt)
        {
            // Moves along local back by speed units per second; with speed 20 and dt 0.02 the step
            // is 0.4 units.
            Vector3 incrementalDirection = Vector3.back * dt * speed;

            myTransform.Translate(incrementalDirection, Space.Self);
        }
        #endregion

        void OnDespawned()
        {
            transform.parent = parent;
            isActive = false;
            for (int i = 0; i < collisionControl.Length; i++)
            {
                collisionControl[i].SetIsActive(false);
            }
            collidersGO.SetActive(false);
            GameLogic.Instance.UnRegisterFixedUpdatableObject(this);

            LeanTween.cancel(gameObject);
            StopAllCoroutines();
        }
    }
}
