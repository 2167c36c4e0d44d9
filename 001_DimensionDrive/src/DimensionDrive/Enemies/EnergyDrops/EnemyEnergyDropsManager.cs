/*
 * Builds one PathologicalGames spawn pool per energy-drop prefab and spawns drops around an enemy
 * to add up to a given energy amount. Awake caches each prefab's EnergyDropsController and builds
 * the pools. Registration with GameLogic lets OnInitializeBase despawn every drop when a reset
 * runs. Callers spawn through OnSpawnEnergyDrop and return a drop through OnDeSpawnEnergyDrop,
 * naming the pool, which is the prefab's name.
 */
using UnityEngine;
using PathologicalGames;
using DimensionDrive.Core;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;

namespace DimensionDrive.Enemies.EnergyDrops
{
    public class EnemyEnergyDropsManager : SingletonAsComponent<EnemyEnergyDropsManager>, IInitializableObject
    {
        /// <summary>
        /// Drop prefabs; index i of this array lines up with index i of _energyControllers and
        /// _energyDropsPreload.
        /// </summary>
        [SerializeField]
        GameObject[] _energyDrops = null;
        /// <summary>
        /// Container whose transform becomes the parent of every drop pool.
        /// </summary>
        [SerializeField]
        GameObject _energyPools = null;
        /// <summary>
        /// Half-width of the random X and Z scatter around the enemy; a value of 5 spreads drops
        /// across -5..5 on each axis.
        /// </summary>
        [SerializeField]
        float xRandom = 5;
        [SerializeField]
        float zRandom = 5;

        /// <summary>
        /// Preload count per prefab, read by index, so it needs at least as many entries as
        /// _energyDrops.
        /// </summary>
        [SerializeField]
        int[] _energyDropsPreload = null;

        EnergyDropsController[] _energyControllers;

        public static EnemyEnergyDropsManager Instance
        {
            get { return (EnemyEnergyDropsManager)SingletonInstance; }
            set { SingletonInstance = value; }
        }

        bool isPreloaded;

        void Awake()
        {
            // Reset here so that pools are built once for each instance of this component.
            isPreloaded = false;
            _energyControllers = new EnergyDropsController[_energyDrops.Length];
            for (int i = 0; i < _energyDrops.Length; i++)
            {
                _energyControllers[i] = _energyDrops[i].GetComponentInChildren<EnergyDropsController>();
            }

            this.OnInitializeEnergyDrops();
        }

        public void OnInitializeBase()
        {
            try
            {
                for (int i = 0; i < _energyDrops.Length; i++)
                {
                    PoolManager.Pools[_energyDrops[i].name].DespawnAll();
                }
            }
            catch (System.Exception e) { Debug.Log("Error in despawning enemies" + e); }
        }

        /// <summary>
        /// Registration runs before the isPreloaded guard, so it happens on every call, while the
        /// pools are built only once.
        /// </summary>
        public void OnInitializeEnergyDrops()
        {
            GameLogic.Instance.RegisterInitializableObject(this);

            if (isPreloaded) return;

            for (int i = 0; i < _energyDrops.Length; i++)
            {
                // A pool left under the same name is destroyed first, so Create never meets a name
                // that is already taken.
                if (PoolManager.Pools.ContainsKey(_energyDrops[i].name))
                {
                    PoolManager.Pools.Destroy(_energyDrops[i].name);
                }

                SpawnPool pool = PoolManager.Pools.Create(_energyDrops[i].name);
                PrefabPool poolData = new PrefabPool(_energyDrops[i].transform);
                poolData.preloadAmount = _energyDropsPreload[i];
                pool.transform.parent = _energyPools.transform;
                pool.CreatePrefabPool(poolData);
            }
            isPreloaded = true;
        }

        /// <summary>
        /// Greedy breakdown from the last prefab index down: each prefab is spawned while it still
        /// fits in the remaining energy. With EnergyGiven values 1, 5 and 10 and a quantity of 17,
        /// this spawns 10, 5, 1 and 1. Any remainder below the value at index 0 produces no drop.
        /// </summary>
        public void OnSpawnEnergyDrop(Transform enemy, float quantity)
        {
            float energyLeft = quantity;
            int j = _energyDrops.Length - 1;
            while (j >= 0 && energyLeft > 0)
            {
                if (energyLeft >= _energyControllers[j].EnergyGiven)
                {
                    energyLeft -= _energyControllers[j].EnergyGiven;
                    Vector3 position = new Vector3(enemy.position.x + Random.Range(xRandom * -1, xRandom),
                                                   enemy.position.y,
                                                   enemy.position.z + Random.Range(zRandom * -1, zRandom));
                    PoolManager.Pools[_energyDrops[j].name].Spawn(_energyDrops[j].name, position, enemy.rotation);
                }
                // The index moves down only once the current value no longer fits, so the same
                // prefab can be spawned several times in a row.
                if (energyLeft < _energyControllers[j].EnergyGiven)
                {
                    j--;
                }
            }
        }

        public void OnDeSpawnEnergyDrop(Transform energyTransform, string poolName)
        {
            // IsSpawned keeps a transform that is already back in its pool from being despawned a
            // second time.
            if (energyTransform != null && PoolManager.Pools[poolName].IsSpawned(energyTransform))
            {
                PoolManager.Pools[poolName].Despawn(energyTransform);
            }
        }
    }
}
