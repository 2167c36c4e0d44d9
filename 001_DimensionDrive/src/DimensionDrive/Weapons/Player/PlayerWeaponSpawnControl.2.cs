/*
 * Base for pooling the bullets a player fires, built on PathologicalGames PoolManager. A caller
 * sets poolName, WeaponPrefab and ParentGO, a subclass may set preloadAmount, and then
 * BuildSpawnPool is called. BuildSpawnPool puts the player number in place of '#', reuses or
 * creates the named SpawnPool with a preloaded PrefabPool, and parents it under ParentGO.
 * Subclasses fire through SpawnBullet, and DespawnBullet returns a bullet to the pool.
 */
using System;
using PathologicalGames;
using UnityEngine;

namespace DimensionDrive.Weapons.Player
{   
    public abstract class PlayerWeaponSpawnControl
    {
        /// <summary>
        /// Each name holds a '#' that BuildSpawnPool replaces with the player number, so
        /// "P#FlakWeapon" for player 1 becomes "P1FlakWeapon" and every player gets a separate
        /// pool.
        /// </summary>
        public const string REBOUND_POOL_NAME = "P#ReboumdWeapon";
        public const string REBOUND_EVOLVED_POOL_NAME = "P#RebounEvolveddWeapon";
        public const string FLAK_POOL_NAME = "P#FlakWeapon";
        public const string FLAK_EVOLVED_POOL_NAME = "P#FlakEvolvedWeapon";

        protected Transform _weaponTransform;
        protected SpawnPool _weaponSpawnPool;
        /// <summary>
        /// GameObject where we would like to save this weapon spawn pool 
        /// </summary>
        private GameObject _parentGO;
        /// <summary>
        /// Prefab to be pooled
        /// </summary>
        protected GameObject _weaponPrefab;

        public string poolName;
        /// <summary>
        /// This stays 0 unless a subclass sets it before BuildSpawnPool creates the pool.
        /// </summary>
        protected int preloadAmount;

        protected PlayerWeaponSpawnControl()
        {
        }

        public abstract void SpawnBullet(PlayerWeaponsCannons[] cannons, int playerNum, Transform parent);

        public GameObject ParentGO
        {
            get { return _parentGO; }
            set { _parentGO = value; }
        }

        public GameObject WeaponPrefab
        {
            get { return _weaponPrefab; }
            set { _weaponPrefab = value; }
        }

        /// <summary>
        /// Build the spawn pool that hold storaged the pulling shoots that the player shoots
        /// </summary>
        public void BuildSpawnPool(int playerNum)
        {
            // poolName is overwritten in place, so it must be set beforehand; a second call finds
            // no '#' left and keeps the first player number.
            poolName = poolName.Replace("#", playerNum.ToString());
            BuildBulletsSpawnPool(poolName);
            // ParentGO must be assigned before this call, because the pool is reparented under its
            // transform.
            _weaponSpawnPool.transform.parent = _parentGO.transform;
        }

        private void BuildBulletsSpawnPool(string _playerPoolName)
        {
            // When the pool already exists it is only fetched, so _weaponTransform and
            // preloadAmount are applied only when the pool is first created.
            if (!PoolManager.Pools.ContainsKey(_playerPoolName))
            {
                _weaponSpawnPool = PoolManager.Pools.Create(_playerPoolName);
                _weaponTransform = _weaponPrefab.transform;

                var prefabPool = new PrefabPool(_weaponPrefab.transform);
                prefabPool.preloadAmount = preloadAmount;
                _weaponSpawnPool.CreatePrefabPool(prefabPool);
            }
            else
            {
                _weaponSpawnPool = PoolManager.Pools[_playerPoolName];
            }
        }

        /// <summary>
        /// Despawn the weapon shoot and return back to the pulling where this is going to be hold 
        /// </summary>
        public void DespawnBullet(Transform weaponToDespawn)
        {
            // The bullet is moved back under the pool's transform before despawning, which undoes
            // any parent it had while in flight.
            weaponToDespawn.parent = _weaponSpawnPool.transform;
            // The lookup uses the player-specific poolName set by BuildSpawnPool, so the spawn
            // pool must already be built.
            PoolManager.Pools[poolName].Despawn(weaponToDespawn);
            // The prefab's scale is restored so the next reuse of this instance starts at prefab
            // size.
            weaponToDespawn.localScale = _weaponPrefab.transform.localScale;

        }
    }

    /// <summary>
    /// Holds the cannon and pulse emitter objects that SpawnBullet receives as an array.
    /// </summary>
    public class PlayerWeaponsCannons
    {
        public GameObject leftEvolvedCannon;
        public GameObject leftCannon;
        public GameObject rightCannon;
        public GameObject rightEvolvedCannon;
        public GameObject pulseTop;
        public GameObject pulseRight;
        public GameObject pulseLeft;

        public PlayerWeaponsCannons()
        {
        }
    }
}
