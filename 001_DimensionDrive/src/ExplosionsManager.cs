/*
 * Persistent singleton that owns PoolManager spawn pools for explosion effects: one pool for each
 * prefab in the small, medium and big arrays, plus single pools for the player and the boss. Pools
 * are created once, on Start, and the manager survives scene loads; later calls only re-register
 * with GameLogic. The Add methods spawn an effect, choosing a random variant for small, medium and
 * big, and pass the index to its control component. That component later calls the matching
 * Despawn method with the same index. OnInitializeBase despawns every explosion in the pools.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core;
using DimensionDrive.Explosions;

public class ExplosionsManager : SingletonAsComponent<ExplosionsManager>, IInitializableObject {

	/// <summary>
	/// The index of each prefab also names its pool; for example, smallExplosions[2] lives in the
	/// pool "smallExplosion2".
	/// </summary>
	[SerializeField]
	private GameObject[] smallExplosions;
	
	[SerializeField]
	private GameObject[] medExplosions;
	
	[SerializeField]
	private GameObject[] bigExplosions;
	
	[SerializeField]
	private GameObject bossExplosion;
	
	[SerializeField]
	private GameObject playerExplosion;
	
	/// <summary>
	/// Newly created pools are parented under this object's transform.
	/// </summary>
	[SerializeField]
	private GameObject explosionsPoolsGO;
	
	/// <summary>
	/// These lists are index-aligned with the prefab arrays, and the Add and Despawn methods rely
	/// on that.
	/// </summary>
	private List<SpawnPool> smallExplosionPools;
	private List<SpawnPool> medExplosionPools;
	private List<SpawnPool> bigExplosionPools;
	private SpawnPool bossExplosionPool;
	private SpawnPool playerExplosionPool;

	/// <summary>
	/// The layer index of "Player", looked up once; NameToLayer gives -1 when no such layer exists.
	/// </summary>
	private int playerLayer;
	
	/// <summary>
	/// Once true, later InitializeLevelExplosions calls skip pool creation.
	/// </summary>
	private bool isPreloaded;
	
	/// <summary>
	/// Hides the base Instance so that callers get the ExplosionsManager type directly.
	/// </summary>
	public static new ExplosionsManager Instance {
		get {return SingletonInstance as ExplosionsManager;}
		set {SingletonInstance = value;}
	}

    void Awake()
    {
		this.isPreloaded = false;
		DontDestroyOnLoad(this.gameObject);
    }
    void Start()
    {
        InitializeLevelExplosions();
    }
    
    public void InitializeLevelExplosions()
    {
		// Registration comes before the preload check, so every call registers with GameLogic,
		// including calls after the pools exist.
		GameLogic.Instance.RegisterInitializableObject(this);
		
		if (isPreloaded) {
			return;
		}

		InitializeSmallExplosions();	
		InitializeMediumExplosions();
		InitializeBigExplosions();
		InitializePlayerExplosions();
		InitializeBossExplosions();
		playerLayer = LayerMask.NameToLayer("Player");
		this.isPreloaded = true;
    }

	public void OnInitializeBase()
	{
		// Pools are looked up by the same names GetExplosionPool creates. Any exception is logged
		// and skips the pools that come after it.
		try
		{
			for (int i = 0; i < smallExplosions.Length; i++)
			{
				PoolManager.Pools["smallExplosion" + i].DespawnAll();			
			}
			
			for (int i = 0; i < medExplosions.Length; i++)
			{
				PoolManager.Pools["medExplosion" + i].DespawnAll();			
			}
			
			for (int i = 0; i < bigExplosions.Length; i++)
			{
				PoolManager.Pools["bigExplosion" + i].DespawnAll();			
			}
			
			PoolManager.Pools["playerExplosion"].DespawnAll();
			PoolManager.Pools["bossExplosion"].DespawnAll();
		}
		catch (Exception exception)
		{
			Debug.Log ("Error in despawning explosions"+ exception);		
		}
	}
	
	#region Explosions Logic
	private void InitializeSmallExplosions()
	{
		smallExplosionPools = new List<SpawnPool>();
		
		for (int i = 0; i < smallExplosions.Length; i++)
		{
			smallExplosionPools.Add(GetExplosionPool("smallExplosion"+i, smallExplosions[i], 20));			
		}
	}
	
	public void AddSmallExplosion(Vector3 position, Quaternion rotation)
	{
		Transform tmp = null;		

		// The int overload of Random.Range excludes its upper bound, so value runs from 0 to
		// Count-1 and picks both the prefab and the pool at that index.
		int value = UnityEngine.Random.Range(0, smallExplosionPools.Count);		

		tmp = smallExplosionPools [value].Spawn (smallExplosions [value], position, rotation);		

		// Passing the index lets the effect despawn into the same pool it came from.
		tmp.GetComponent<EnemyExpSmallControl>().Initialize (value);
	}

	public void DespawnSmallExplosion(Transform explosionToDespawn, int explosionNum)
	{
		// explosionNum must be the index the effect was spawned with, or the transform goes to a
		// pool that does not own it.
		smallExplosionPools [explosionNum].Despawn (explosionToDespawn);	
	}
		
	private void InitializeMediumExplosions()
	{
		medExplosionPools = new List<SpawnPool>();
		
		for (int i = 0; i < medExplosions.Length; i++)
		{
			medExplosionPools.Add(GetExplosionPool("medExplosion"+i, medExplosions[i], 20));			
		}
	}
	
	public void AddMedExplosion(Vector3 position, Quaternion rotation)
	{
		Transform tmp = null;
		int value = UnityEngine.Random.Range(0, medExplosionPools.Count);
		tmp = medExplosionPools[value].Spawn(medExplosions[value], position, rotation);
		tmp.GetComponent<EnemyExpMedControl>().Initialize(value);		
	}
	
	public void DespawnMedExplosion(Transform explosionToDespawn, int explosionNum)
	{
		medExplosionPools[explosionNum].Despawn(explosionToDespawn);		
	}
	
	private void InitializeBigExplosions()
	{
		bigExplosionPools = new List<SpawnPool>();
		
		for (int i = 0; i < bigExplosions.Length; i++)
		{
			// Big pools preload 10 instances each, compared with 20 for small and medium.
			bigExplosionPools.Add(GetExplosionPool("bigExplosion"+i, bigExplosions[i], 10));			
		}
	}
	
	public void AddBigExplosion(Vector3 position, Quaternion rotation)
	{
		Transform tmp = null;
		int value = UnityEngine.Random.Range(0, bigExplosionPools.Count);
		tmp = bigExplosionPools[value].Spawn(bigExplosions[value], position, rotation);
		tmp.GetComponent<EnemyExpBigControl>().Initialize(value);	
	}
	
	public void DespawnBigExplosion(Transform explosionToDespawn, int explosionNum)
	{
		bigExplosionPools[explosionNum].Despawn(explosionToDespawn);		
	}
	
	private void InitializePlayerExplosions()
	{
		// Player and boss pools preload 2 instances each.
		playerExplosionPool = GetExplosionPool("playerExplosion", playerExplosion, 2);
	}

	public void AddPlayerExplosion(Vector3 position, Quaternion rotation)
	{
		Transform tmp = null;
		tmp = playerExplosionPool.Spawn(playerExplosion, position, rotation);		
		// The index is 0 because player and boss effects despawn into single pools and ignore it.
		tmp.GetComponent<PlayerExpControl>().Initialize(0);	
	}

	public void DespawnPlayerExplosion(Transform explosionToDespawn)
	{
		playerExplosionPool.Despawn (explosionToDespawn);		
	}
	
	private void InitializeBossExplosions()
	{
		bossExplosionPool = GetExplosionPool("bossExplosion", bossExplosion, 2);
	}
	
	public void AddBossExplosion(Vector3 position, Quaternion rotation)
	{
		Transform tmp = null;
		tmp = bossExplosionPool.Spawn(bossExplosion, position, rotation);		
		tmp.GetComponent<BossExpControl>().Initialize(0);	
	}

	public void DespawnBossExplosion(Transform explosionToDespawn)
	{
		bossExplosionPool.Despawn (explosionToDespawn);		
	}
	
	/// <summary>
	/// A pool is created only when no pool with that name exists, so repeated calls reuse it; the
	/// prefab and preload amount matter only on creation. A new pool gets one PrefabPool for the
	/// prefab's transform, preloads preloadAmount instances, and is parented under
	/// explosionsPoolsGO.
	/// </summary>
	private SpawnPool GetExplosionPool(string poolName, GameObject explosionPrefab, int preloadAmount)
	{
		SpawnPool tmpPool;
		if (!PoolManager.Pools.ContainsKey (poolName))
		{
			tmpPool = PoolManager.Pools.Create (poolName);
			
			PrefabPool tmpPrefabPool = new PrefabPool(explosionPrefab.transform);
			tmpPrefabPool.preloadAmount = preloadAmount;		
			tmpPool.CreatePrefabPool (tmpPrefabPool);			
			
			tmpPool.transform.parent = explosionsPoolsGO.transform;
		}
		else
		{
			tmpPool = PoolManager.Pools [poolName];
		}
		
		return tmpPool;
	}

	#endregion
}
