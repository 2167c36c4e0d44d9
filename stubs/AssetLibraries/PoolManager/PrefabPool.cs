// Stand-in for PathologicalGames' PoolManager (pooling): a prefab pool, the spawned and despawned instances of one
// prefab. preloadAmount instances are made (inactive) when the pool is added to a SpawnPool. Culling is done at
// despawn: with cullDespawned a despawned instance beyond cullAbove instances in all is destroyed.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class PrefabPool
    {
        readonly List<Transform> spawned = new List<Transform>();
        readonly List<Transform> despawned = new List<Transform>();

        public Transform prefab;
        public int preloadAmount = 1;
        public bool cullDespawned;
        public int cullAbove = 50;

        internal SpawnPool spawnPool;

        public PrefabPool(Transform prefab) { this.prefab = prefab; }

        int TotalCount { get { Purge(); return spawned.Count + despawned.Count; } }

        // Instances destroyed by someone else leave the pool.
        void Purge()
        {
            spawned.RemoveAll(t => t == null);
            despawned.RemoveAll(t => t == null);
        }

        internal bool IsSpawned(Transform instance) { return instance != null && spawned.Contains(instance); }

        internal void Preload()
        {
            for (int i = TotalCount; i < preloadAmount; i++)
            {
                var inst = NewInstance(prefab.position, prefab.rotation);
                inst.gameObject.SetActive(false);
                despawned.Add(inst);
            }
        }

        Transform NewInstance(Vector3 pos, Quaternion rot)
        {
            var inst = (Transform)Object.Instantiate(prefab, pos, rot);
            inst.name = prefab.name + (TotalCount + 1).ToString("000");
            inst.SetParent(spawnPool.group, true);
            return inst;
        }

        internal Transform Spawn(Vector3 pos, Quaternion rot)
        {
            Purge();
            Transform inst;
            if (despawned.Count > 0)
            {
                inst = despawned[0];
                despawned.RemoveAt(0);
                inst.position = pos;
                inst.rotation = rot;
            }
            else inst = NewInstance(pos, rot);
            spawned.Add(inst);
            inst.gameObject.SetActive(true);
            inst.gameObject.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
            return inst;
        }

        internal void Despawn(Transform inst)
        {
            spawned.Remove(inst);
            inst.gameObject.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
            inst.gameObject.SetActive(false);
            if (cullDespawned && TotalCount + 1 > cullAbove) Object.Destroy(inst.gameObject);
            else despawned.Add(inst);
        }

        internal void DespawnAll()
        {
            Purge();
            foreach (var inst in spawned.ToArray()) Despawn(inst);
        }
    }
}
