/*
 * Drives an asteroid projectile. On spawn it registers for fixed updates, picks a travel direction
 * from its x position, randomizes the mesh's tilt, scale and spin, and arms a 15 second despawn
 * timer. OnUpdate moves it along that direction at speed and spins the mesh. Trigger contact with
 * the two side camera colliders, a player or the environment ends it through EnemyWeaponsManager.
 * OnDespawned unregisters it, stops the timer and restores the mesh rotation and scale captured in
 * Awake.
 */
using UnityEngine;
using System;
using ObdaRex;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;

namespace DimensionDrive.Weapons.Enemies.EnemyWeaponsControl
{
    public class AsteroidBulletControl : TAGameObject, IUpdatableObject
    {
        private float _rotationSpeed;

        public EnemyWeaponsManager.EnemyWeapons weaponType;

        [SerializeField]
        protected float speed = 100.0f;

        [SerializeField]
        private int damage = 1;
        [SerializeField]
        private float coolDown = 0.5f;
        [SerializeField]
        private GameObject _meshGO;
        [SerializeField]
        private EnemyCollisionControl _enemyColControl;

        /// <summary>
        /// Captured once in Awake, before any spawn randomizes the mesh, so each despawn returns
        /// the mesh to this pose.
        /// </summary>
        private Quaternion _originalRotation;
        private Vector3 _originlScale;

        private Vector3 _direction;

        /// <summary>
        /// Parent at spawn time. OnDespawned reattaches the object to it.
        /// </summary>
        private Transform parent;

        private void Awake()
        {
            _originalRotation = _meshGO.transform.rotation;
            _originlScale = _meshGO.transform.localScale;
        }

        private void OnSpawned()
        {
            parent = this.transform.parent;
            isActive = true;
            myTransform = this.transform;
            GameLogic.Instance.RegisterFixedUpdatableObject(this);

            // Asteroids spawned left of x = 1500 fly right and the rest fly left. For example, x =
            // 200 gives Vector3.right and x = 1500 gives Vector3.left.
            _direction = (transform.position.x < 1500f) ? Vector3.right : Vector3.left;

            _meshGO.transform.Rotate(new Vector3(1, 1, 1),UnityEngine.Random.Range(0f,180f));
            
            float scale = UnityEngine.Random.Range(0.5f, 1.1f);
            _meshGO.transform.localScale = new Vector3(scale, scale, scale);

            // Spin rate in degrees per second, used in OnUpdate.
            _rotationSpeed = UnityEngine.Random.Range(50f, 100f);

            // Lifetime cap. StopAllCoroutines in OnDespawned cancels this timer if the asteroid
            // ends earlier.
            StartCoroutine(
                (new Timer(15f, false, OnDespawnBullet)).Start()
            );

        }

        private void OnDespawned()
        {
            transform.parent = parent;
            StopAllCoroutines();
            isActive = false;
            GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
            _meshGO.transform.rotation = _originalRotation;
            _meshGO.transform.localScale = _originlScale;
        }

        /// <summary>
        /// Update function called by the fixed rate, this function will be called
        /// if the register function was called. For this script this function is called from OnSpawned
        /// </summary>
        /// <param name="dt"></param>
        public void OnUpdate(float dt)
        {

            // Distance per step is speed × dt. With the default speed of 100 and dt of 0.02, that
            // is 2 units.
            Vector3 offset = _direction * dt * speed;
            myTransform.Translate(offset, Space.World);
            _meshGO.transform.Rotate(new Vector3(1, 0, 1), dt * _rotationSpeed, Space.World);

        }

        private void OnTriggerEnter(Collider other)
        {
            if (isActive)
            {
                // Only the two named side camera colliders count. Other objects tagged Colliders
                // are ignored.
                if (other.tag.Equals("Colliders") &&
                (other.name == "LRightCameraCollider" || other.name == "RLeftCameraCollider"))
                {
                    OnCollider();
                }
                // if the collision is with the player
                else if (other.tag.Equals("Player") && !other.gameObject.name.Equals("JumpWarningCollider"))
                {
                    // The player's root object is two parents up. OnPlayer maps the name "Player1"
                    // to "1" and any other name to "2".
                    OnPlayer(other.transform.parent.parent.name);
                }
                // the bullet has collider with the environment (it exploded)
                else if (other.tag.Equals("Environment"))
                {
                    OnEnvironment();
                }
            }
        }

        /// <summary>
        /// Handle the logic when the enemy has collide with;
        /// </summary>
        protected void OnCollider()
        {
            // The isActive check in each handler means a second trigger after the first has ended
            // the asteroid does not despawn it again.
            if (isActive)
            {
                EnemyWeaponsManager.Instance.DespawnEnemyWeapon(myTransform, weaponType);

                isActive = false;
            }
        }

        /// <summary>
        /// Handle the logic when the bullet has collide with the player colider
        /// </summary>
        protected void OnPlayer(string _player)
        {
            if (isActive)
            {
                isActive = false;

                EventManager.Instance.RaiseEvent(
                    new WeaponColEvent(Globals.PLAYER_COL_WEAPON,
                    _player.Equals("Player1") ? "1" : "2",
                    damage,
                    myTransform.position)
                );
                OnDespawnBullet();
            }
        }

        /// <summary>
        /// Handle the logic when the bullets has colider with the environment.
        /// </summary>
        protected void OnEnvironment()
        {
            if (isActive)
            {
                isActive = false;
                EffectsManager.Instance.SpawnEnemySplash(myTransform);
                OnDespawnBullet();
            }
        }

        private void OnDespawnBullet()
        {
            EnemyWeaponsManager.Instance.DespawnEnemyWeapon(myTransform, weaponType);
        }

    }
}
