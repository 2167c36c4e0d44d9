// Stand-in for PathologicalGames' PoolManager (pooling): a spawn pool, an engine object holding prefab pools. Spawn
// reuses a despawned instance of the prefab (else Instantiate clones the prefab), places
// and activates it and sends it OnSpawned; Despawn sends OnDespawned and deactivates it (culling instances beyond
// cullAbove when the prefab pool culls). Instances are created under the pool's object (group).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        readonly List<PrefabPool> prefabPools = new List<PrefabPool>();

        public string poolName;
        public Transform group { get { return transform; } }

        void OnDestroy() { PoolManager.Pools.Forget(this); }

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            if (prefabPool == null || prefabPool.prefab == null) return;
            if (prefabPools.Any(p => p.prefab == prefabPool.prefab))
            {
                Debug.LogWarning("PoolManager: " + poolName + " already pools " + prefabPool.prefab.name);
                return;
            }
            prefabPool.spawnPool = this;
            prefabPools.Add(prefabPool);
            prefabPool.Preload();
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            if (prefab == null) return null;
            var prefabPool = prefabPools.FirstOrDefault(p => p.prefab == prefab);
            if (prefabPool == null)
            {
                prefabPool = new PrefabPool(prefab);
                CreatePrefabPool(prefabPool);
            }
            return prefabPool.Spawn(pos, rot);
        }

        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
        {
            return prefab == null ? null : Spawn(prefab.transform, pos, rot);
        }

        // By the prefab's name, among the prefabs this pool already holds.
        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            var prefabPool = prefabPools.FirstOrDefault(p => p.prefab != null && p.prefab.name == prefabName);
            if (prefabPool == null)
            {
                Debug.LogError("PoolManager: " + poolName + " has no prefab named " + prefabName);
                return null;
            }
            return prefabPool.Spawn(pos, rot);
        }

        public void Despawn(Transform instance)
        {
            var prefabPool = prefabPools.FirstOrDefault(p => p.IsSpawned(instance));
            if (prefabPool == null)
            {
                Debug.LogError("PoolManager: " + (instance == null ? "null" : instance.name) + " was not spawned by " + poolName);
                return;
            }
            prefabPool.Despawn(instance);
        }

        public void DespawnAll()
        {
            foreach (var p in prefabPools) p.DespawnAll();
        }

        public bool IsSpawned(Transform instance)
        {
            return instance != null && prefabPools.Any(p => p.IsSpawned(instance));
        }
    }
}
