/*
 * Keeps pooled bullet-splash effects for player 1, player 2 and enemies, and survives scene loads.
 * Awake creates three PoolManager pools under this object and records, for each pool, the prefab
 * to spawn and that prefab's own rotation. Spawn calls place a splash at a target with the stored
 * rotation. The splash objects hand themselves back through the DeSpawn methods when their
 * animation ends.
 */
using System;
using System.Collections.Generic;
using DimensionDrive.Core;
using PathologicalGames;
using ObdaRex;
using UnityEngine;

public class EffectsManager : SingletonAsComponent<EffectsManager>
{

	public static EffectsManager Instance { 
		get { return (EffectsManager) SingletonInstance; }
		set{ SingletonInstance = value; }
	}

	/// <summary>
	/// Maps each pool name to its prefab name; Spawn reads it to choose what each pool spawns.
	/// </summary>
	private Dictionary<string,string> pools_list;
	/// <summary>
	/// Keyed by prefab name but read with pool names, so each pool and its prefab must share a
	/// name, as they do in Initialize.
	/// </summary>
	private Dictionary<string,Quaternion> effectsRotations;

	public Transform P1Pool { get; set; }
	public Transform P2Pool { get; set; }
	public Transform EnemyPool { get; set; }

	[SerializeField]private GameObject _splashPlayer1;
	[SerializeField]private GameObject _splashPlayer2;
	[SerializeField]private GameObject _splashEnemies;
	
	private void Awake()
	{
		DontDestroyOnLoad(gameObject);

		Initialize();

	}

	private void Test1()
	{
		// Spawns 19 splashes of each kind, since i runs from 1 to 19.
		for( int i = 1; i < 20; i++ ) {

			SpawnEnemySplash(transform);
			SpawnPlayerSplash(transform, 1);
			SpawnPlayerSplash(transform, 2);
		}
	}

	private void Test2()
	{
		OnInitializeBase();
	}
		
	public void Initialize()
	{
		pools_list = new Dictionary<string, string>();
		effectsRotations = new Dictionary<string, Quaternion>();
		
		// Preload counts are 30 for each player pool and 50 for enemies.
		P1Pool = AddPoolEffect("BulletSplash_Player1", "BulletSplash_Player1", _splashPlayer1, 30);
		P2Pool = AddPoolEffect("BulletSplash_Player2", "BulletSplash_Player2", _splashPlayer2, 30);
		EnemyPool =	AddPoolEffect("BulletSplash_Enemy", "BulletSplash_Enemy", _splashEnemies, 50);
	}
		
	public void OnInitializeBase()
	{
		try {
			PoolManager.Pools["BulletSplash_Player1"].DespawnAll();
			PoolManager.Pools["BulletSplash_Player2"].DespawnAll();
			PoolManager.Pools["BulletSplash_Enemy"].DespawnAll();
		} catch ( Exception e ) {
			Debug.Log("Error in despawning effects" + e);
		}
	}
	
	public Transform AddPoolEffect(string _poolName, string _prefabName, GameObject prefab, int _poolSize)
	{
		// If a pool with this name already exists, no dictionary entries are added and null is
		// returned, so the matching property becomes null.
		if (!PoolManager.Pools.ContainsKey(_poolName )) {
			SpawnPool pool = PoolManager.Pools.Create(_poolName );
			
			// Parenting the pool under this DontDestroyOnLoad object keeps the pools alive across
			// scene loads.
			pool.transform.parent = transform;
			effectsRotations.Add(_prefabName, prefab.transform.rotation);
			PrefabPool prefabPool = new PrefabPool(prefab.transform);
			prefabPool.preloadAmount = _poolSize;
			prefabPool.cullDespawned = true;
			pool.CreatePrefabPool(prefabPool);
			
			if (!pools_list.ContainsKey(_poolName)) {
				pools_list.Add(_poolName,_prefabName);
			}
			
			return pool.transform;
		}

		return null;
		
	}

	public Transform Spawn(string _poolName,Vector3 _position, Quaternion _identity)
	{
		Transform _t = null;
		_t = PoolManager.Pools[_poolName].Spawn(pools_list[_poolName], _position, _identity);

		return _t;
	}

	public void SpawnPlayerSplash(Transform _enemy, int _playerNum)
	{
		// For example, playerNum 2 gives BulletSplash_Player2. A number with no such pool throws
		// KeyNotFoundException from effectsRotations.
		string _pName = "BulletSplash_Player" + _playerNum;
		Spawn(_pName, _enemy.transform.position, effectsRotations[_pName]);
	}
	
	public void SpawnEnemySplash(Transform _enemy)
	{
		Spawn("BulletSplash_Enemy", _enemy.transform.position, effectsRotations["BulletSplash_Enemy"]);
	}

	public void DeSpawnEnemySplash(Transform _player)
	{
		DeSpawnEnemySplash(_player, "BulletSplash_Enemy");
	}
	
	public void DeSpawnPlayerSplash(Transform _enemySplash, int _playerNum)
	{
		DeSpawnEnemySplash(_enemySplash, "BulletSplash_Player"+_playerNum);
	}
	
	public void DeSpawnEnemySplash(Transform _enemySplash, string _poolName)
	{
		PoolManager.Pools[_poolName].Despawn(_enemySplash);
	}
}
