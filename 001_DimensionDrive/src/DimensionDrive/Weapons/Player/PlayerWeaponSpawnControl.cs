/*
 * Base for the per-player weapon spawners. BuildSpawnPool creates a PoolManager pool preloaded
 * with WeaponPrefab, subclasses spawn bullets from it in SpawnBullet, and DespawnBullet returns
 * them. ParentGO, WeaponPrefab, poolName and preloadAmount must be set before BuildSpawnPool runs.
 */
using UnityEngine;
using PathologicalGames;

namespace DimensionDrive.Weapons.Player
{
    public abstract class PlayerWeaponSpawnControl 
    {

        #region Attributes
        protected int preloadAmount;
        public GameObject ParentGO;
        public GameObject WeaponPrefab;
        public string poolName;


        public Transform _weaponTransform { get; protected set; }
        protected SpawnPool _weaponSpawnPool { get; set; }

        #endregion

        public virtual void BuildSpawnPool(int playerNum)
        {

            // 'P#PulseWeapon' for player 2 becomes 'P2PulseWeapon'. The name keeps no '#'
            // afterwards, so a second call would reuse the same name.
            poolName = poolName.Replace("#", playerNum.ToString());

            _weaponSpawnPool = PoolManager.Pools.Create(poolName);
            _weaponSpawnPool.group.parent = ParentGO.transform;

            PrefabPool _playerWeaponPool = new PrefabPool(WeaponPrefab.transform);
            _playerWeaponPool.preloadAmount = preloadAmount;
            _playerWeaponPool.spawnMethod = PrefabPool.PrefabPoolOptions.CullDespawned;
            _playerWeaponPool.limitInstances = false;

            _weaponSpawnPool.CreatePrefabPool(_playerWeaponPool);

            // The pool's prefab transform is what subclasses pass to Spawn to pick this prefab.
            _weaponTransform = _playerWeaponPool.prefab;
        }


        public abstract void SpawnBullet(PlayerWeaponsCannons[] playerCannons, int playerNum, Transform parent);

        public void DespawnBullet(Transform weapon)
        {
            _weaponSpawnPool.Despawn(weapon);

        }

    }
}
