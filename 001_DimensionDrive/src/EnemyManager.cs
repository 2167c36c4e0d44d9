/*
 * Persistent singleton that runs the enemy pools and the per-level enemy bookkeeping. On its first
 * LoadLevelEnemies call it builds pools named "<family>_MK<n>_ART_" for art and "<family>_CODE_"
 * for shared logic. Later calls with level roots walk the spawner hierarchy to count enemies and
 * register reset listeners. Spawn and DeSpawn rebuild pool names from the family and art names, so
 * callers must pass names that follow that convention. InitializePlayerRef must run before the
 * aiming helpers, which read the two cached PlayerData references.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PathologicalGames;
using DimensionDrive.Core;
using DimensionDrive.Core.Configuration;
using ObdaRex;


public class EnemyManager: SingletonAsComponent<EnemyManager>
{
	#region Constants

		
	/// <summary>
	/// Values start at 0 and run consecutively, grouped by family with up to three MK variants
	/// each; TU, TL and TP have only two.
	/// </summary>
	public enum EnemiesType : int{
		AS_MK1 = 0,
		AS_MK2,
		AS_MK3,
		
		AF_MK1,
		AF_MK2,
		AF_MK3,

		AB_MK1,
		AB_MK2,
		AB_MK3,
		
		SF_MK1,
		SF_MK2,
		SF_MK3,
		
		BL_MK1,
		BL_MK2,
		BL_MK3,

		TU_MK1,
		TU_MK2,
		TL_MK1,
		TL_MK2,
		TP_MK1,
		TP_MK2,
		AT_MK1,
		AT_MK2,
		AT_MK3,
		
		BOSS1_MK
	}
	
	/// <summary>
	/// Number of MK variants PoolEnemy reads from each preload array, so every preloadAmmount array
	/// needs at least three entries.
	/// </summary>
	const int ENEMY_TYPE_VARIATIOMS = 3;
	const string ENEMY_ART_RESOURCE_DIR = "Art/";
    const string ENEMY_CODE_DIR = "Code/";
	
	#endregion
	
	#region Enenemy Prefabs
	
	/// <summary>
	/// Inspector entry: enemyType is matched against the family codes in PreloadEnemies, and any
	/// unknown code is ignored. preloadAmmount[i] is the preload for MK(i+1).
	/// </summary>
	[System.Serializable]
	public struct PreloadEnemiesData{
		public string enemyType;
		public int[] preloadAmmount;
	}
	
	[SerializeField]
	PreloadEnemiesData[] _preloadConf;
	
	[SerializeField]
	GameObject[] _scoutsPrefabs = null;
	[SerializeField]
	GameObject _scoutCodePrefabs = null;
	
	[SerializeField]
	GameObject[] _fighterPrefabs = null;
	[SerializeField]
	GameObject _fighterCodePrefabs = null;

	[SerializeField]
	GameObject[] _burstPrefabs = null;
	[SerializeField]
	GameObject _burstCodePrefabs = null;

	[SerializeField]
	GameObject[] _bladePrefabs = null;
	
	[SerializeField]
	GameObject[] _starFirePrefabs = null;

	[SerializeField]
	GameObject[] _vyperPrefabs = null;

	[SerializeField]
	GameObject[] _trackerPrefabs = null;

	[SerializeField]
	GameObject[] _jumperPrefabs = null;

	[SerializeField]
	GameObject[] _turretLaserPrefab = null;

	[SerializeField]
	GameObject[] _turretPrefab = null;

	[SerializeField]
	GameObject[] _turretPulsePrefab = null;

	[SerializeField]
	GameObject[] _duoPrefab = null;

	[SerializeField]
	GameObject[] _heavyPrefab = null;
	
	[SerializeField]
	GameObject[] _bomberPrefab = null;
	
	[SerializeField]
	GameObject _healtBarBossPrefab = null;
	public GameObject HealtBarBossPrefab{
		get{ return _healtBarBossPrefab;}
		private set{;}
	}
	[SerializeField]
	GameObject _healtBarPrefab = null;
	public GameObject HealtBarPrefab{
		get{ return _healtBarPrefab;}
		private set{;}
	}
	public GameObject NoScrollLeft{ get; set; }
	public GameObject NoScrollRight{ get; set; }
	
	#endregion
	

	/// <summary>
	/// Per-level tally of enemies for each of the eleven family codes, with one counter per MK
	/// variant.
	/// </summary>
	protected class EnemiesList{
		public Dictionary<string, List<int>>lst;
		
		public EnemiesList(){
			
			lst = new Dictionary<string, List<int>>();
			lst.Add("AS", new List<int>(3));
			lst.Add("AF", new List<int>(3));
			lst.Add("AB", new List<int>(3));
			lst.Add("SF", new List<int>(3));
			lst.Add("BL", new List<int>(3));
			lst.Add("TU", new List<int>(3));
			lst.Add("TL", new List<int>(3));
			lst.Add("TP", new List<int>(3));
			lst.Add("AT", new List<int>(3));
			lst.Add("AV", new List<int>(3));
			lst.Add("AJ", new List<int>(3));
			
			// Each list gets three zeros so that indices 0..2 can be incremented directly. This
			// changes the lists, not the dictionary, which is why it is allowed inside the
			// foreach.
			foreach (KeyValuePair<string,List<int>> pair in lst){
				for (int i = 0; i < 3; i++){
					lst[pair.Key].Add(0);
				}
			}
		}
	
	}
	EnemiesList enemies_list = null;
	
	#region configurable tweaks

    
	/// <summary>
	/// Gets one pool name for every spawn call. Awake replaces it with an empty list, so inspector
	/// values are not kept.
	/// </summary>
	[SerializeField]List<string> _prefabPoolNames;
	[SerializeField]Transform enemyPools;
	
	/// <summary>
	/// Maps each pool name to its container transform; DeSpawn uses it to put despawned objects
	/// back under their pool.
	/// </summary>
	Dictionary<string,Transform> enemyPoolList;
	#endregion
	
	public static EnemyManager Instance{
		get{ return (EnemyManager)SingletonInstance;}
		set{ SingletonInstance = value;}
	}
	
	List<EnemySpawnerBase> spawnersList;
	

	PlayerData p1;
	PlayerData p2;
	
	bool isPreloaded;

	// Use this for initialization
	void Awake () 
	{
		// The manager outlives scene loads, so its pools and isPreloaded state carry over between
		// levels.
		DontDestroyOnLoad(this.gameObject);
		
		isPreloaded = false;
		_prefabPoolNames = new List<string>();
	}
	
	void Start()
	{
		// With null roots, only the one-time pool preload runs.
		LoadLevelEnemies(null, null);
	}
	
	public void OnResetEnemyPools(){}
	
	/// <summary>
	/// Spawners are reset before every registered pool is emptied. A failure in either step is only
	/// logged.
	/// </summary>
	public void OnDespawnAll(){
		try{
			foreach(EnemySpawnerBase item in spawnersList){
				item.OnInitializeBase();
			}
			foreach(string poolName in enemyPoolList.Keys){
				PoolManager.Pools[poolName].DespawnAll();
			}
		}catch(Exception e){Debug.Log("Error in despawning enemies" + e);}
	}
	
	
	/// <summary>
	/// World X below 1000 counts as the left play area, so x = 950 is left and x = 1200 is right.
	/// </summary>
	public static bool isEnemyLeft(GameObject _enemy){
		
		return _enemy.transform.position.x < 1000 ? true : false;
	}
	
	void OnEvent(ObdaRex.EventType evt)
	{
		if (evt.type.Equals(Globals.PLAYER_DIED)){
			foreach(EnemySpawnerBase item in spawnersList){
				item.OnInitializeBase();
			}
		}else if(evt.type.Equals(Globals.PLAYER_RESTART_LEVEL) || evt.type.Equals(Globals.PLAYER_RESTART_LEVEL_DIED)){
			foreach(EnemySpawnerBase item in spawnersList){
				item.OnInitializeBase();
			}
		}
		
		if (evt.type.Equals(Globals.PLAYER_EXIT)){
			foreach(EnemySpawnerBase item in spawnersList){
				item.OnInitializeBase();
			}
		}
	}
	
	/// <summary>
	/// LookAt turns the object toward the aim point, the yaw is read as an angle in degrees from 0
	/// up to 360, and then the original position and rotation are put back so the caller sees no
	/// change.
	/// </summary>
	public float AngleToPlayer(GameObject _go){
		float ret = 0;
		Vector3 storedPosition = _go.transform.position;
		Quaternion storedRotation = _go.transform.rotation;
		_go.transform.LookAt(GetClosestPlayerAim(_go));
		ret = _go.transform.rotation.eulerAngles.y;
		_go.transform.position = storedPosition;
		_go.transform.rotation = storedRotation;
		return ret;
	}
	
	public int GetClosestPlayerNum(GameObject _go){
		// Distances are compared only in two-player co-op, and a tie goes to player 2. Every other
		// mode always gives player 1.
		if (GameSettings.Instance.GameMode.Equals(GameSettings.GAME_MODES.TWO_PLAYER_COOP)){
			float dist1 = Vector3.Distance(_go.transform.position, p1.playerTransform.position);
			float dist2= Vector3.Distance(_go.transform.position, p2.playerTransform.position);
		
			return dist1 < dist2 ? 1 : 2;
		}else{
			return 1;
		
		}
	}
	
	/// <summary>
	/// _playerNum 0 picks the closest player, 1 picks player 1 and any other value picks player 2.
	/// </summary>
	public Vector3 GetClosestPlayerAim(GameObject _go, int _playerNum = 0){

		Vector3 result = new Vector3();
		
		PlayerData playerToChase;
		if (_playerNum == 0){
			playerToChase = GetClosestPlayerNum(_go) == 1 ? p1 : p2;
		}else{
			playerToChase = _playerNum == 1 ? p1 : p2;
		}
		
	
		bool isLeftEnemy = isEnemyLeft(_go);
		// An enemy on the other side from its target gets the player's position shifted 2000 on X
		// into the enemy's own half. A left enemy chasing a right-side player at x = 2400 aims at
		// x = 400.
		if((isLeftEnemy && playerToChase.isLeftSide) || (!isLeftEnemy && !playerToChase.isLeftSide)){
			result = playerToChase.playerTransform.position;
		}else{
			result = playerToChase.playerTransform.position + (isLeftEnemy ? new Vector3(-2000,0,0) : new Vector3(2000,0,0));
		}
				
		return result;
	}
	
	public void InitializePlayerRef(){
		p1 = GameCore.Instance.player1;
		p2 = GameCore.Instance.player2;
	}
	
	/// <summary>
	/// A non-null _enemiesLeft starts a new level and needs a non-null _enemiesRight as well.
	/// Listeners are added again on each such call.
	/// </summary>
	public void LoadLevelEnemies(Transform _enemiesLeft, Transform _enemiesRight)
	{
		if(_enemiesLeft != null)
		{
			spawnersList = new List<EnemySpawnerBase>();
			
			EventManager.Instance.AddEventListener(Globals.PLAYER_DIED, OnEvent);	
			EventManager.Instance.AddEventListener(Globals.PLAYER_RESTART_LEVEL, OnEvent);
			EventManager.Instance.AddEventListener(Globals.PLAYER_RESTART_LEVEL_DIED, OnEvent);
			EventManager.Instance.AddEventListener(Globals.PLAYER_EXIT, OnEvent);
			 
			
			enemies_list = new EnemiesList();

			int enemiesPerLevel = 0;
			foreach(Transform child in _enemiesLeft)
			{
                enemiesPerLevel += this.LoadEnemiesIncChild(child);
			}
			
            foreach (Transform child in _enemiesRight)
            {
                enemiesPerLevel += this.LoadEnemiesIncChild(child);
            }

            // The total is sent as a string argument of the event.
            EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.ADD_ENEMIES_COUNT, enemiesPerLevel.ToString()));
		}
		
		if (isPreloaded) return;
		
		// Order matters here: enemyPoolList must exist before PreloadEnemies, because PoolEnemy
		// adds every new pool to it.
		EnemyConfiguration.Instance.Load();
		enemyPoolList = new Dictionary<string, Transform>();
		PreloadEnemies();
		EnemyDataManager.Instance.BuildEnemies();
		isPreloaded = true;
	}
	
	/// <summary>
	/// Counts the enemies under a level node and records each active spawner whose name prefix, the
	/// text before the first '_', is a known family.
	/// </summary>
	int LoadEnemiesIncChild(Transform _childToLoad){
		int enemiesPerLevel = 0;
        EnemySpawnerBase spawner;

		foreach(Transform child in _childToLoad)
		{
			// Recursion runs before the activeSelf check, so children of an inactive node are
			// still counted.
			if (child.childCount > 0)
			{
				// The count returned from nested levels is added to the returned total, and
				// nested spawners are also added to spawnersList and enemies_list.
				enemiesPerLevel += this.LoadEnemiesIncChild(child);
			}
			
			if(child.gameObject.activeSelf)
			{
				string[] nameVal = child.name.Split('_');
				string name = nameVal[0];

				if (enemies_list.lst.ContainsKey(name)){
		
						spawner = child.GetComponent<EnemySpawnerBase>();
						if (spawner != null){
							int val = 0;
							// MK1 maps to index 0, MK2 to 1 and any other type to 2.
							if (spawner.type.Equals(EnemySpawnerBase.spawnerTypes.MK1)){
								val = 0;
							}else if (spawner.type.Equals(EnemySpawnerBase.spawnerTypes.MK2)){
								val = 1;
							}else{
								val = 2;
							}

							// numEnemies of 0 counts as one enemy. The family tally uses
							// GetNumEnemies() instead, so the two totals can differ. A spawner
							// "AF_03" of type MK2 with numEnemies 4 adds 4 to the returned total.
							enemiesPerLevel += spawner.numEnemies == 0 ? 1 : spawner.numEnemies;

							spawnersList.Add(spawner);
							enemies_list.lst[name][val] += spawner.GetNumEnemies();
						}
				}
			}
		}
		
		return enemiesPerLevel;
	}
	
	void PreloadEnemies(){
	
		for(int i = 0; i < _preloadConf.Length; i++)
		{
			if (_preloadConf[i].enemyType == "AS")
			{
				this.PreLoadAS(_preloadConf[i].preloadAmmount);
			}
			else if (_preloadConf[i].enemyType == "AF")
			{
				this.PreLoadAF(_preloadConf[i].preloadAmmount);
			}
			else if (_preloadConf[i].enemyType == "AB")
			{
				this.PreLoadAB(_preloadConf[i].preloadAmmount);
			}					
			else if (_preloadConf[i].enemyType == "SF")
			{
				this.PreLoadSF(_preloadConf[i].preloadAmmount);
			}
			else if (_preloadConf[i].enemyType == "BL")
			{
				this.PreLoadBL(_preloadConf[i].preloadAmmount);
			}
			else if (_preloadConf[i].enemyType == "AJ")
			{
				this.PreLoadAJ(_preloadConf[i].preloadAmmount);
			}
			else if (_preloadConf[i].enemyType == "AV")
			{
				this.PreLoadAV(_preloadConf[i].preloadAmmount);
			}
			else if (_preloadConf[i].enemyType == "AT")
			{
				this.PreLoadAT(_preloadConf[i].preloadAmmount);
			}
			else if (_preloadConf[i].enemyType == "TU")
			{
				this.PreLoadTU(_preloadConf[i].preloadAmmount);
			}
			else if (_preloadConf[i].enemyType == "TL")
			{
				this.PreLoadTL(_preloadConf[i].preloadAmmount);
			}
			else if (_preloadConf[i].enemyType == "TP")
			{
				this.PreLoadTP(_preloadConf[i].preloadAmmount);
			}
			
		}
	}
	
	/// <summary>
	/// The configuration lookups in these PreLoad helpers only fill locals; the pool sizes come
	/// from the inspector arrays.
	/// </summary>
	private void PreLoadAJ(int[] tpList){
		// Enemy Jumper
		int tpNormalPreloadAmmounts = EnemyConfiguration.Instance.GetEnemyData(EnemyConfiguration.CONF_TYPE.TU_CONF).preload_amount;
		this.PoolEnemy("AJ", tpList);
	}

	private void PreLoadTP(int[] tpList){
		// Enemy Turret Pulse
		int tpNormalPreloadAmmounts = EnemyConfiguration.Instance.GetEnemyData(EnemyConfiguration.CONF_TYPE.TU_CONF).preload_amount;
		this.PoolEnemy("TP", tpList);
	}
	
	private void PreLoadBL(int[] _BList){
		// Enemy Blade
		int ASPreloadAmmounts = EnemyConfiguration.Instance.GetEnemyData(EnemyConfiguration.CONF_TYPE.AS_CONF).preload_amount;

		this.PoolEnemy("BL", _BList);
	}
	
	private void PreLoadAF(int[] _AFList){
		
		// Enemy fighter
		int asPreloadAmounts = EnemyConfiguration.Instance.GetEnemyData(EnemyConfiguration.CONF_TYPE.AF_CONF).preload_amount;
		
		this.PoolEnemy("AF", _AFList);
		
	}

    private void PreLoadTU(int[] tuList)
    {
        // Enemy Turret
        int tuPreloadAmmounts = EnemyConfiguration.Instance.GetEnemyData(EnemyConfiguration.CONF_TYPE.TU_CONF).preload_amount;
        this.PoolEnemy("TU", tuList);
    }

    private void PreLoadAS(int[] _ASList){
		// Enemy scout
		int ASPreloadAmmounts = EnemyConfiguration.Instance.GetEnemyData(EnemyConfiguration.CONF_TYPE.AS_CONF).preload_amount;
		
		this.PoolEnemy("AS", _ASList);
	}

    private void PreLoadTL(int[] tlList)
    {
        // Enemy Turret
        int tlPreloadAmmounts = EnemyConfiguration.Instance.GetEnemyData(EnemyConfiguration.CONF_TYPE.TL_CONF).preload_amount;
        this.PoolEnemy("TL", tlList);
    }
	
	private void PreLoadAB(int[] _ASList){
		// Enemy burst
		int burstPreloadAmmounts = EnemyConfiguration.Instance.GetEnemyData(EnemyConfiguration.CONF_TYPE.AB_CONF).preload_amount;
		
		this.PoolEnemy("AB", _ASList);
	}
	
	private void PreLoadSF(int[] sfList){
		// Enemy Star Fire
		int sfPreloadAmmounts = EnemyConfiguration.Instance.GetEnemyData(EnemyConfiguration.CONF_TYPE.SF_CONF).preload_amount;
		
		this.PoolEnemy("SF", sfList);
	}

    private void PreLoadAT(int[] atList)
    {
        // Enemy Tracker
        int tkPreloadAmmounts = EnemyConfiguration.Instance.GetEnemyData(EnemyConfiguration.CONF_TYPE.AT_CONF).preload_amount;
        this.PoolEnemy("AT", atList);
    }

    private void PreLoadAV(int[] avList)
    {
        // Enemy Vyper
        int vyperPreloadAmmounts = EnemyConfiguration.Instance.GetEnemyData(EnemyConfiguration.CONF_TYPE.AV_CONF).preload_amount;
        this.PoolEnemy("AV", avList);
    }
	
	/// <summary>
	/// Creates an art pool for each MK variant whose preload is above zero. AS, AF and AB also get
	/// one code pool sized to the sum of all three variants. For AS with [4, 2, 0], this builds
	/// AS_MK1_ART_ (4), AS_MK2_ART_ (2) and AS_CODE_ (6).
	/// </summary>
	private void PoolEnemy(string enemyName, int[] list){

        for (int i = 0; i < ENEMY_TYPE_VARIATIOMS; i++)
        {
            if (list[i] > 0)
            {
                // Spawn asks for the prefab "<family>_MK<n>_ART" in this pool, so the art prefab
                // at index i must carry that name.
                string poolName = enemyName + "_MK" + (i+1) + "_ART_";
				if( PoolManager.Pools.ContainsKey(poolName) ) {
					PoolManager.Pools.Destroy(poolName);
				}
    
                SpawnPool poolScout = PoolManager.Pools.Create(poolName);
                poolScout.transform.parent = enemyPools;
				// Dictionary.Add throws on a repeated name, which is what happens if a family
				// appears twice in _preloadConf.
				this.enemyPoolList.Add(poolName, poolScout.transform);
                PrefabPool pool = new PrefabPool(GetArtPrefabs(enemyName)[i].transform);
                pool.preloadAmount = list[i];
                poolScout.CreatePrefabPool(pool);
            }
        }
        // The code pool is built even when all three preloads are zero; its preload is then 0.
        if (enemyName == "AS" || enemyName == "AF" || enemyName == "AB")
        {
            string poolName = enemyName + "_CODE_";
            if (PoolManager.Pools.ContainsKey(poolName))
            {
                PoolManager.Pools.Destroy(poolName);
            }

            SpawnPool poolScout = PoolManager.Pools.Create(poolName);
            poolScout.transform.parent = enemyPools;
            this.enemyPoolList.Add(poolName, poolScout.transform);
            PrefabPool pool = new PrefabPool(GetCodePrefabs(enemyName).transform);
            pool.preloadAmount = list[0] + list[1] + list[2];
            poolScout.CreatePrefabPool(pool);
        }
	}
	
	/// <summary>
	/// Returns null for an unknown family code. The returned array must have an entry at each MK
	/// index that has a preload above zero.
	/// </summary>
	private GameObject[] GetArtPrefabs(string enemyName)
	{
		if (enemyName.Equals("AV")) {
            return _vyperPrefabs;
        } else if (enemyName.Equals("AT")) {
            return _trackerPrefabs;
        } else if (enemyName.Equals("SF")) {
            return _starFirePrefabs;
        } else if (enemyName.Equals("TL")) {
            return _turretLaserPrefab;
        } else if (enemyName.Equals("TU")) {
            return _turretPrefab;
        } else if (enemyName.Equals("TP")) {
            return _turretPulsePrefab;
        } else if (enemyName.Equals("AJ")) {
            return _jumperPrefabs;
        } else if (enemyName.Equals("AS")) {
            return _scoutsPrefabs;
        } else if (enemyName.Equals("AF")) {
            return _fighterPrefabs;
        } else if (enemyName.Equals("AB")) {
            return _burstPrefabs;
        } else if (enemyName.Equals("BL")) {
            return _bladePrefabs;
        }
        return null;
	}
	
	private GameObject GetCodePrefabs(string enemyName)
	{
        if (enemyName.Equals("AS")) {
            return _scoutCodePrefabs;
        } else if (enemyName.Equals("AF")) {
            return _fighterCodePrefabs;
        } else if (enemyName.Equals("AB")) {
            return _burstCodePrefabs;
        }
        return null;
	}
	
	private PrefabPool CreatePrefabPool(string _prefab, int _preload){
        GameObject enemy = LoadPrefab(_prefab);
		
		// cullAbove equals the preload, so the pool is set to trim instances back down to the
		// preloaded count.
		return new PrefabPool(enemy.transform){preloadAmount = _preload , cullAbove = _preload};
	}
	
	private GameObject LoadPrefab(string _prefab){
		// An empty path gives a new empty GameObject; any other path is loaded through Resources
		// and cast, and the transform of whatever comes back is then reset.
		GameObject code = _prefab == string.Empty ? new GameObject() : (GameObject) Resources.Load(_prefab);
		code.transform.rotation = Quaternion.identity;
        code.transform.position = Vector3.zero;
        return code;
	}
	
	
	/// <summary>
	/// Spawns the shared code object under the spawner and the art object under the code, or only
	/// the art when isOnlyArt is set. _enemyName is a family code such as "AS", and _artPrefab is a
	/// variant such as "AS_MK1". The ref outputs are assigned only when each spawn returns an
	/// object, so a failure leaves their earlier values in place.
	/// </summary>
	public void Spawn(string _enemyName, 
                    string _artPrefab, 
                    Transform _spawner, 
                    ref Transform _code, 
                    ref Transform artTransform, bool isOnlyArt = false)
	{
		
		Transform codeTransform = null;
        Transform artChildTransform = null;
		string enemy = _enemyName + "_CODE";

		string poolname = enemy + "_";
		
		try{
			
			if (!isOnlyArt){
				codeTransform = PoolManager.Pools[poolname].Spawn(enemy, _spawner.position, _spawner.rotation);
				_prefabPoolNames.Add(poolname);
				
				if (codeTransform != null){
					codeTransform.transform.parent = _spawner;
					Utils.SetLayerRecursively(codeTransform.gameObject, LayerMask.NameToLayer("Enemies"));
					_code = codeTransform;
				}
			}

            enemy = _artPrefab + "_ART";
            poolname = enemy + "_";

            // With isOnlyArt, codeTransform stays null, so the art is not parented and stays where
            // the pool put it.
            artChildTransform = PoolManager.Pools[poolname].Spawn(enemy, _spawner.position, _spawner.rotation);
			_prefabPoolNames.Add(poolname);
			
			if (artChildTransform != null){
                if (codeTransform != null)
                {
                    artChildTransform.transform.parent = codeTransform;
                }
				Utils.SetLayerRecursively(artChildTransform.gameObject, LayerMask.NameToLayer("Enemies"));
				artTransform = artChildTransform;

			}
		}catch{
			Debug.Log("Error in Spawn Art and Code enemy: " + _enemyName);
		}
	}

    /// <summary>
    /// Art-only spawn parented directly to the spawner; returns null when the spawn fails.
    /// </summary>
    public Transform SpawnArt(string artPrefabName, Transform spawnerTransform)
    {
        Transform artChildTransform = null;
        
		try
        {
            string artEnemy = artPrefabName + "_ART";
            string artPoolname = artEnemy + "_";

            artChildTransform = PoolManager.Pools[artPoolname].Spawn(artEnemy, spawnerTransform.position, spawnerTransform.rotation);
            _prefabPoolNames.Add(artPoolname);

            if (artChildTransform != null)
            {
                artChildTransform.transform.parent = spawnerTransform;
                Utils.SetLayerRecursively(artChildTransform.gameObject, LayerMask.NameToLayer("Enemies"));
            }
        }
        catch
        {
            Debug.Log("Error in Spawn Art enemy: " + artPrefabName);
        }
        return artChildTransform;
	}
	
	/// <summary>
	/// Each despawned object is parented back under its pool's container from enemyPoolList. The
	/// IsSpawned checks let a transform that has already been returned be passed again without a
	/// second despawn.
	/// </summary>
	public void DeSpawn(string _enemny, 
                        string _enemyArt, 
                        Transform codeTransform, 
                        Transform artTransform){
		
		try{

            string poolname = _enemny + "_CODE_";
			if (codeTransform != null && PoolManager.Pools[poolname].IsSpawned(codeTransform)){
				PoolManager.Pools[poolname].Despawn(codeTransform);
				codeTransform.parent = this.enemyPoolList[poolname];
			}

            poolname = _enemyArt + "_ART_";
            if (artTransform != null && PoolManager.Pools[poolname].IsSpawned(artTransform))
            {
                PoolManager.Pools[poolname].Despawn(artTransform);
                artTransform.parent = this.enemyPoolList[poolname];
            }
		}catch{
			Debug.Log("Error in despawn Enemy: " + _enemny);
		}
	}

    /// <summary>
    /// Unlike DeSpawn, there is no try block here, so a missing pool or container makes the
    /// exception reach the caller.
    /// </summary>
    public void DeSpawnArt(string _enemyArt, Transform artTransform)
    {
        string poolname = _enemyArt + "_ART_";
        if (artTransform != null && PoolManager.Pools[poolname].IsSpawned(artTransform))
        {
            PoolManager.Pools[poolname].Despawn(artTransform);
            artTransform.parent = this.enemyPoolList[poolname];
        }
    }


    /// <summary>
    /// One name builds both pool names, so the art pool looked up is "&lt;type&gt;_ART_" with no MK
    /// part. Exceptions are not caught here.
    /// </summary>
    public void DeSpawnEnemy(string _enemyType, Transform codeTransform, Transform artTransform)
    {
        string poolname = _enemyType + "_CODE_";
        if (codeTransform != null && PoolManager.Pools[poolname].IsSpawned(codeTransform))
        {
            PoolManager.Pools[poolname].Despawn(codeTransform);
            codeTransform.parent = this.enemyPoolList[poolname];
        }

        poolname = _enemyType + "_ART_";
        if (artTransform != null && PoolManager.Pools[poolname].IsSpawned(artTransform))
        {
            PoolManager.Pools[poolname].Despawn(artTransform);
            artTransform.parent = this.enemyPoolList[poolname];
        }
    }

}
