// Stand-in for PathologicalGames' PoolManager (pooling): PoolManager.Pools, the spawn pools by name. Create makes a
// pool's engine object ("<name>Pool"); a pool whose object was destroyed (scene change, engine reset) drops out.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public sealed class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool Create(string poolName)
        {
            if (ContainsKey(poolName))
            {
                Debug.LogError("PoolManager: a pool named " + poolName + " already exists");
                return null;
            }
            var go = new GameObject(poolName + "Pool");
            var pool = go.AddComponent<SpawnPool>();
            pool.poolName = poolName;
            pools[poolName] = pool;
            return pool;
        }

        public bool ContainsKey(string poolName)
        {
            SpawnPool pool;
            if (!pools.TryGetValue(poolName, out pool)) return false;
            if (pool != null) return true;
            pools.Remove(poolName);
            return false;
        }

        // Destroys the pool's object, and with it every instance parented under it.
        public bool Destroy(string poolName)
        {
            if (!ContainsKey(poolName)) return false;
            var pool = pools[poolName];
            pools.Remove(poolName);
            Object.Destroy(pool.gameObject);
            return true;
        }

        public SpawnPool this[string poolName]
        {
            get
            {
                if (!ContainsKey(poolName)) throw new KeyNotFoundException("A SpawnPool named " + poolName + " is not in PoolManager.Pools");
                return pools[poolName];
            }
        }

        internal void Forget(SpawnPool pool)
        {
            SpawnPool current;
            if (pool.poolName != null && pools.TryGetValue(pool.poolName, out current) && ReferenceEquals(current, pool))
                pools.Remove(pool.poolName);
        }
    }
}
