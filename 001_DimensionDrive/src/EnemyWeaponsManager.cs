/*
 * Builds one PathologicalGames spawn pool per enemy weapon from inspector-set prefab arrays, then
 * spawns enemy shots on request and returns them to their pools. Initialize, run from Start, fills
 * poolsList once under the isPreloaded guard, while OnInitializeBase despawns everything in every
 * pool. Fire is the dispatcher: it picks a family-specific Fire method by EnemyWeapons value. Each
 * of those methods looks up the pool in poolsList, takes a prefab from the matching array by
 * variant index, then may reparent the new shot and play a sound. Shots left free of their firer
 * go under noScrollLeft or noScrollRight, chosen by x position.
 */
using UnityEngine;
using DimensionDrive.Core;
using System.Collections.Generic;
using PathologicalGames;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;

public class EnemyWeaponsManager : SingletonAsComponent<EnemyWeaponsManager>, IInitializableObject
{
	/// <summary>
	/// Casts the base class's shared SingletonInstance; assigning to it replaces the singleton.
	/// </summary>
	public static EnemyWeaponsManager Instance { get { return SingletonInstance as EnemyWeaponsManager; } set { SingletonInstance = value; } }
	
	public enum EnemyWeapons
	{
		SimpleBullet0,
		SimpleBullet1,
		SimpleBullet2,
		SlowBullet0,
		SlowBullet1,
		LaserThin0,
		LaserThin1,
		LaserThin2,
		LaserWide,
		LaserMedium,
		/// <summary>
		/// Explicit values leave gaps: LaserMedium is 9, BlastBullet0 restarts at 16 so VBullet0 is
		/// 19 and SimpleBulletTrail0 is 25, and SimpleBulletTrail1 jumps to 32 with AsteroidBullet
		/// at 33.
		/// </summary>
		BlastBullet0 = 16,
		BlastBullet1,
		BlastBullet2,
		VBullet0,
		CircularBullet0,
		CircularBullet1,
		CircularBullet2,
		PulseBullet0,
		PulseBullet1,
		SimpleBulletTrail0,
		SimpleBulletTrail1 = 32,
		AsteroidBullet,
		/// <summary>
		/// None gets no pool, so Fire returns null for it and a DespawnEnemyWeapon call with it
		/// fails its dictionary lookup.
		/// </summary>
		None = -1
	}

	[System.Serializable]
	struct BulletsData
	{
		public GameObject weaponPreab;
		public int preloadAmount;		
	}

	/// <summary>
	/// Every pool created by GetEnemyWeaponPool is parented under this object.
	/// </summary>
	[SerializeField] private GameObject weaponPoolsGO;
	/// <summary>
	/// Used as the parent only for LaserThin1 lasers, in place of the firing transform.
	/// </summary>
	[SerializeField] private GameObject realNoScrollGO;

	/// <summary>
	/// Each array is read by fixed index in InitializeEnemiesWeaponPools and the Fire methods, so
	/// its inspector length must cover those indices. That means three simple, two slow, three
	/// circle, three blast, one V, three thin-laser, one medium, one wide, two pulse, two trail and
	/// one asteroid entry.
	/// </summary>
	[Header ("Simple Bullets Data")]
	[SerializeField] private BulletsData[] simpleBulletsData;
	
	[Header ("Slow Bullets Data")]
	[SerializeField] private BulletsData[] slowBulletsData;
	
	[Header ("Circle Bullets Data")]
	[SerializeField] private BulletsData[] circleBulletsData;

	[Header ("Blast Bullets Data")]
	[SerializeField] private BulletsData[] blastBulletsData;
	
	[Header ("V Bullets Data")]
	[SerializeField] private BulletsData[] vBulletsData;

	[Header ("LaserThin Data")]
	[SerializeField] private BulletsData[] laserThinData;
	
	[Header ("LaserMedium Data")]
	[SerializeField] private BulletsData[] laserMediumData;
	
	[Header ("LaserWide Data")]
	[SerializeField] private BulletsData[] laserWideData;
	
	[Header ("Pulse weapon Data")]
	[SerializeField] private BulletsData[] pulseWeaponsData;

	[Header ("Trail weapon Data")]
	[SerializeField] private BulletsData[] trailWeaponsData;
	
	[Header("Boss02 Asteroids Weapon Data")]
	[SerializeField] private BulletsData[] asteroidsWeaponsData;
	
	/// <summary>
	/// InitializeEnemiesWeaponPools overwrites both fields with GameObject.Find results, so values
	/// set here in the inspector do not survive initialization.
	/// </summary>
	public GameObject noScrollLeft;
	public GameObject noScrollRight;
	
	/// <summary>
	/// Maps each weapon to its pool. It is filled only by InitializeEnemiesWeaponPools and read by
	/// every Fire method, by OnInitializeBase and by DespawnEnemyWeapon.
	/// </summary>
	private Dictionary<EnemyWeapons, SpawnPool> poolsList;
	private Dictionary<EnemyWeapons, GameObject> transformParents;
	
	/// <summary>
	/// Created at the end of Initialize. FireSimple and FireAsteroid need it whenever
	/// rotationFactor is nonzero.
	/// </summary>
	private System.Random rndEngine;
	
	/// <summary>
	/// Set once the pools are built, so later Initialize calls skip rebuilding; a rebuild would
	/// make poolsList.Add throw on keys already present.
	/// </summary>
	private bool isPreloaded;
	
	
	private void Awake()
	{
		isPreloaded = false;
		// Keeps this manager and its poolsList alive across scene loads.
		DontDestroyOnLoad(this.gameObject);
	}
	
	private void Start ()
	{	
		Initialize();			
	}
	
	public void Initialize()
	{
		// Registration comes before the isPreloaded guard, so each call registers this object with
		// GameLogic even when the pools already exist.
		GameLogic.Instance.RegisterInitializableObject(this);
		
		if(isPreloaded) return;
		
		// The dictionaries are created only when missing, so contents from an earlier run are
		// kept.
		if(poolsList == null)
		{			
			poolsList = new Dictionary<EnemyWeapons, SpawnPool>();
		}
		
		if(transformParents == null)
		{
			transformParents = new Dictionary<EnemyWeapons, GameObject>();
		}
		
		// Pools are built before rndEngine and the flag are set. If building throws, for example
		// on a short data array, isPreloaded stays false.
		InitializeEnemiesWeaponPools();

		rndEngine = new System.Random();
		
		isPreloaded = true;
	}
	
	/// <summary>
	/// Returns every spawned shot of each pool to that pool. Any exception, including a null
	/// poolsList when Initialize has not run, is logged rather than propagated, and the pools after
	/// a failing one are skipped.
	/// </summary>
	public void OnInitializeBase()
	{
		try
		{
			foreach(KeyValuePair<EnemyWeapons, SpawnPool> objs in poolsList)
			{
				objs.Value.DespawnAll();
			}
		}catch(System.Exception e)
		{
			Debug.Log("Error despawning enemy weapons "+e);
		}
	}
	
	public void InitializeEnemiesWeaponPools()
	{
		// GameObject.Find returns null when no active object has the name, and SetNoScrollLayer
		// later reads .transform from these two fields.
		noScrollLeft = GameObject.Find("NoScrollLeft");
		noScrollRight = GameObject.Find("NoScrollRight");
		
		// Each pool is named by its enum member's ToString, such as "SimpleBullet0", so renaming a
		// member changes which pool name is looked up or created. Dictionary.Add throws on a key
		// already present, so this method may run only once per poolsList.
		poolsList.Add(EnemyWeapons.SimpleBullet0, GetEnemyWeaponPool(EnemyWeapons.SimpleBullet0.ToString(), simpleBulletsData[0].weaponPreab, simpleBulletsData[0].preloadAmount));
		poolsList.Add(EnemyWeapons.SimpleBullet1, GetEnemyWeaponPool(EnemyWeapons.SimpleBullet1.ToString(), simpleBulletsData[1].weaponPreab, simpleBulletsData[1].preloadAmount));
		poolsList.Add(EnemyWeapons.SimpleBullet2, GetEnemyWeaponPool(EnemyWeapons.SimpleBullet2.ToString(), simpleBulletsData[2].weaponPreab, simpleBulletsData[2].preloadAmount));
		
		poolsList.Add(EnemyWeapons.SlowBullet0, GetEnemyWeaponPool(EnemyWeapons.SlowBullet0.ToString(), slowBulletsData[0].weaponPreab, slowBulletsData[0].preloadAmount));
		poolsList.Add(EnemyWeapons.SlowBullet1, GetEnemyWeaponPool(EnemyWeapons.SlowBullet1.ToString(), slowBulletsData[1].weaponPreab, slowBulletsData[1].preloadAmount));
		
		poolsList.Add(EnemyWeapons.CircularBullet0, GetEnemyWeaponPool(EnemyWeapons.CircularBullet0.ToString(), circleBulletsData[0].weaponPreab, circleBulletsData[0].preloadAmount));
		poolsList.Add(EnemyWeapons.CircularBullet1, GetEnemyWeaponPool(EnemyWeapons.CircularBullet1.ToString(), circleBulletsData[1].weaponPreab, circleBulletsData[1].preloadAmount));
		poolsList.Add(EnemyWeapons.CircularBullet2, GetEnemyWeaponPool(EnemyWeapons.CircularBullet2.ToString(), circleBulletsData[2].weaponPreab, circleBulletsData[2].preloadAmount));
		
		poolsList.Add(EnemyWeapons.BlastBullet0, GetEnemyWeaponPool(EnemyWeapons.BlastBullet0.ToString(), blastBulletsData[0].weaponPreab, blastBulletsData[0].preloadAmount));
		poolsList.Add(EnemyWeapons.BlastBullet1, GetEnemyWeaponPool(EnemyWeapons.BlastBullet1.ToString(), blastBulletsData[1].weaponPreab, blastBulletsData[1].preloadAmount));
		poolsList.Add(EnemyWeapons.BlastBullet2, GetEnemyWeaponPool(EnemyWeapons.BlastBullet2.ToString(), blastBulletsData[2].weaponPreab, blastBulletsData[2].preloadAmount));
		
		poolsList.Add(EnemyWeapons.VBullet0, GetEnemyWeaponPool(EnemyWeapons.VBullet0.ToString(), vBulletsData[0].weaponPreab, vBulletsData[0].preloadAmount));
		
		poolsList.Add(EnemyWeapons.LaserThin0, GetEnemyWeaponPool(EnemyWeapons.LaserThin0.ToString(), laserThinData[0].weaponPreab, laserThinData[0].preloadAmount));
		poolsList.Add(EnemyWeapons.LaserThin1, GetEnemyWeaponPool(EnemyWeapons.LaserThin1.ToString(), laserThinData[1].weaponPreab, laserThinData[1].preloadAmount));
		poolsList.Add(EnemyWeapons.LaserThin2, GetEnemyWeaponPool(EnemyWeapons.LaserThin2.ToString(), laserThinData[2].weaponPreab, laserThinData[2].preloadAmount));
		
		poolsList.Add(EnemyWeapons.LaserMedium, GetEnemyWeaponPool(EnemyWeapons.LaserMedium.ToString(), laserMediumData[0].weaponPreab, laserMediumData[0].preloadAmount));
		
		poolsList.Add(EnemyWeapons.LaserWide, GetEnemyWeaponPool(EnemyWeapons.LaserWide.ToString(), laserWideData[0].weaponPreab, laserWideData[0].preloadAmount));
		
		poolsList.Add(EnemyWeapons.PulseBullet0, GetEnemyWeaponPool(EnemyWeapons.PulseBullet0.ToString(), pulseWeaponsData[0].weaponPreab, pulseWeaponsData[0].preloadAmount));
		poolsList.Add(EnemyWeapons.PulseBullet1, GetEnemyWeaponPool(EnemyWeapons.PulseBullet1.ToString(), pulseWeaponsData[1].weaponPreab, pulseWeaponsData[1].preloadAmount));
		
		poolsList.Add(EnemyWeapons.SimpleBulletTrail0, GetEnemyWeaponPool(EnemyWeapons.SimpleBulletTrail0.ToString(), trailWeaponsData[0].weaponPreab, trailWeaponsData[0].preloadAmount));
		poolsList.Add(EnemyWeapons.SimpleBulletTrail1, GetEnemyWeaponPool(EnemyWeapons.SimpleBulletTrail0.ToString(), trailWeaponsData[1].weaponPreab, trailWeaponsData[1].preloadAmount));
		
		poolsList.Add(EnemyWeapons.AsteroidBullet, GetEnemyWeaponPool(EnemyWeapons.AsteroidBullet.ToString(), asteroidsWeaponsData[0].weaponPreab, asteroidsWeaponsData[0].preloadAmount));
	}
	
	/// <summary>
	/// Reuses a pool already registered in PoolManager under _poolName, such as one left from an
	/// earlier initialization, and creates one only otherwise. On reuse the prefab and preload
	/// arguments are ignored.
	/// </summary>
	private SpawnPool GetEnemyWeaponPool(string _poolName,GameObject prefab,int preloadAmoun)
	{
		SpawnPool pool;
		if(!PoolManager.Pools.ContainsKey(_poolName))
		{
			pool=PoolManager.Pools.Create( _poolName );
			GameObject prefab1 = prefab;
			
			// Each spawn pool gets one prefab pool whose preloadAmount and cullAbove are set to
			// the same number. For example, an entry of 20 preloads 20 instances and sets
			// cullAbove to 20.
			PrefabPool prefabPool = new PrefabPool( prefab1.transform );
			prefabPool.preloadAmount = preloadAmoun;
			prefabPool.cullAbove = preloadAmoun;
			
			// The new pool's GameObject goes under weaponPoolsGO before the prefab pool is added,
			// so weaponPoolsGO must be assigned.
			pool.transform.parent=weaponPoolsGO.transform;
			pool.CreatePrefabPool( prefabPool );
		}
		else
			pool=PoolManager.Pools[_poolName];
		
		return pool;
	}
	
	public Transform FireSimple( Transform fireTransform, EnemyWeapons weaponToFire,int rotationFactor=0 )
	{
		Transform _newBullet=null;
		// Any value other than SimpleBullet0 or SimpleBullet1 maps to index 2, so only simple
		// bullets should reach this method, as Fire ensures.
		int index = (weaponToFire.Equals(EnemyWeapons.SimpleBullet0)) ? 0: (weaponToFire.Equals(EnemyWeapons.SimpleBullet1))?1:2;
		
		_newBullet = poolsList[weaponToFire].Spawn( simpleBulletsData[index].weaponPreab, fireTransform.position, fireTransform.rotation );
		if(rotationFactor != 0){
			// Adds a random yaw in [-f, f) degrees, where f is rotationFactor. Next yields an
			// integer from -f to f-1 and NextDouble a fraction in [0, 1); for f = 5, Next = -5
			// plus 0.3 gives -4.7. A negative factor makes Next throw, because its lower bound
			// then exceeds the upper.
			_newBullet.Rotate(Vector3.up,(float)(rndEngine.Next(rotationFactor *-1,rotationFactor) +rndEngine.NextDouble()));
		}		
		// The shot is reparented under noScrollLeft or noScrollRight, depending on its spawn x
		// position.
		SetNoScrollLayer(_newBullet);

		DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.DD_Enemy_Fire_Basic);
		return _newBullet;
	}
	
	public Transform FireSlow( Transform fireTransform, EnemyWeapons weaponToFire )
	{
		Transform _newBullet=null;
		// Only SlowBullet0 gives index 0; every other value uses slowBulletsData[1].
		int index = (weaponToFire.Equals(EnemyWeapons.SlowBullet0)) ? 0: 1;
		
		_newBullet = poolsList[weaponToFire].Spawn( slowBulletsData[index].weaponPreab, fireTransform.position, fireTransform.rotation );
		SetNoScrollLayer(_newBullet);

		DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.DD_Enemy_Fire_Slow);
		
		return _newBullet;
	}
	
	public Transform FireBlast( Transform fireTransform, EnemyWeapons weaponToFire )
	{
		Transform _newBullet=null;
		int index = (weaponToFire.Equals(EnemyWeapons.BlastBullet0)) ? 0: (weaponToFire.Equals(EnemyWeapons.BlastBullet1))?1:2;
		
		_newBullet = poolsList[weaponToFire].Spawn( blastBulletsData[index].weaponPreab, fireTransform.position, fireTransform.rotation );
		
		SetNoScrollLayer(_newBullet);

		// Blast shots use the same basic fire sound as simple bullets.
		DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.DD_Enemy_Fire_Basic);
		
		return _newBullet;
	}
	
	public Transform FireCircle( Transform fireTransform, EnemyWeapons weaponToFire )
	{
		Transform _newBullet=null;
		int index = (weaponToFire.Equals(EnemyWeapons.CircularBullet0))?0: (weaponToFire.Equals(EnemyWeapons.CircularBullet1))?1:2;
		
		// Unlike most Fire methods, FireCircle plays no sound.
		_newBullet = poolsList[weaponToFire].Spawn( circleBulletsData[index].weaponPreab, fireTransform.position, fireTransform.rotation );
		
		SetNoScrollLayer(_newBullet);
		return _newBullet;
	}

	public Transform FireLaserThin( Transform fireTransform, EnemyWeapons weaponToFire )
	{
		Transform _newBullet=null;
		int index = (weaponToFire.Equals(EnemyWeapons.LaserThin0)) ? 0: (weaponToFire.Equals(EnemyWeapons.LaserThin1))?1:2;
		
		_newBullet = poolsList[weaponToFire].Spawn( laserThinData[index].weaponPreab, fireTransform.position, fireTransform.rotation );
		
		// LaserThin1 goes under realNoScrollGO. The other thin lasers become children of
		// fireTransform, so they move and turn with it.
		_newBullet.parent = weaponToFire.Equals(EnemyWeapons.LaserThin1)? realNoScrollGO.transform: fireTransform;
		
		// Only LaserThin1 gets the no-scroll laser sound.
		DDSoundManager.Instance.PlayGameEnemySFX(weaponToFire == EnemyWeapons.LaserThin1 ? SFX_GamePlay_GameEnemy.DD_Enemy_Fire_Laser_NoScroll: SFX_GamePlay_GameEnemy.DD_Enemy_Fire_Laser); 
		return _newBullet;
	}
	
	public Transform FireLaserMedium( Transform fireTransform, EnemyWeapons weaponToFire )
	{
		Transform _newBullet=null;
		// There is only one medium prefab, so the index is fixed at 0.
		int index=0;
		
		_newBullet = poolsList[weaponToFire].Spawn( laserMediumData[index].weaponPreab, fireTransform.position, fireTransform.rotation );
		
		_newBullet.parent = fireTransform;

		DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.DD_Enemy_Fire_Laser);
		return _newBullet;
	}
	
	public Transform FireLaserWide( Transform fireTransform, EnemyWeapons weaponToFire )
	{
		Transform _newBullet=null;
		int index=0;
		
		// Works like FireLaserMedium, childing the laser to fireTransform, but plays no sound.
		_newBullet = poolsList[weaponToFire].Spawn( laserWideData[index].weaponPreab, fireTransform.position, fireTransform.rotation );
		
		_newBullet.parent = fireTransform;
		return _newBullet;
	}

	/// <summary>
	/// Private, so only Fire can reach this method.
	/// </summary>
	private Transform FireVBullet( Transform fireTransform, EnemyWeapons weaponToFire )
	{
		Transform _newBullet=null;
		int index=0;
		
		_newBullet = poolsList[weaponToFire].Spawn( vBulletsData[index].weaponPreab, fireTransform.position, fireTransform.rotation );
		SetNoScrollLayer(_newBullet);

		DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.DD_EnemyWeapons_Vyper);
		
		return _newBullet;
	}
	
	private Transform FirePulseBullet( Transform fireTransform, EnemyWeapons weaponToFire )
	{
		Transform _newBullet=null;
		int index = (weaponToFire.Equals(EnemyWeapons.PulseBullet0))?0:1;
		
		// Pulse shots are not reparented; they stay wherever the pool's Spawn places them.
		_newBullet = poolsList[weaponToFire].Spawn( pulseWeaponsData[index].weaponPreab, fireTransform.position, fireTransform.rotation );
		
		DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.DD_EnemyWeapons_Pulse);
		
		return _newBullet;
	}
	
	private Transform FireTrailBullet( Transform fireTransform, EnemyWeapons weaponToFire )
	{
		Transform _newBullet=null;
		// SimpleBulletTrail0 gives index 0; any other value uses trailWeaponsData[1].
		int index = (weaponToFire.Equals(EnemyWeapons.SimpleBulletTrail0)) ? 0: 1;	

		_newBullet = poolsList[weaponToFire].Spawn( trailWeaponsData[index].weaponPreab, fireTransform.position, fireTransform.rotation );
		
		SetNoScrollLayer(_newBullet);
		
		DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.DD_EnemyWeapons_Jumper);
		
		return _newBullet;
	}
	
	public Transform FireAsteroid(Transform fireTransform, EnemyWeapons weaponToFire,int rotationFactor=0)
	{
		Transform _newBullet=null;		
		
		// Always uses asteroidsWeaponsData[0]. The random yaw follows the same rule as in
		// FireSimple, and no sound plays.
		_newBullet = poolsList[weaponToFire].Spawn( asteroidsWeaponsData[0].weaponPreab, fireTransform.position, fireTransform.rotation );
		if(rotationFactor != 0){
			_newBullet.Rotate(Vector3.up,(float)(rndEngine.Next(rotationFactor *-1,rotationFactor) +rndEngine.NextDouble()));
		}			
		
		SetNoScrollLayer(_newBullet);
		
		return _newBullet;
		
	}
	
	/// <summary>
	/// Dispatches by weapon family, and only the simple and asteroid families receive
	/// rotationFactor. A value with no branch, such as None, returns null without spawning. A
	/// matched value whose pool is absent throws KeyNotFoundException from poolsList.
	/// </summary>
	public Transform Fire( Transform fireTransform, EnemyWeapons weaponToFire,int rotationFactor=0 )
	{
		
		Transform	_newBullet=null;
		
		if( weaponToFire.Equals(EnemyWeapons.SimpleBullet0) || weaponToFire.Equals(EnemyWeapons.SimpleBullet1) ||weaponToFire.Equals(EnemyWeapons.SimpleBullet2))
		{
			_newBullet=FireSimple(fireTransform,weaponToFire,rotationFactor);
		}
		else if(weaponToFire.Equals(EnemyWeapons.SlowBullet0) || weaponToFire.Equals(EnemyWeapons.SlowBullet1))
		{
			_newBullet=FireSlow(fireTransform,weaponToFire);
		}
		else if(weaponToFire.Equals(EnemyWeapons.BlastBullet0) || weaponToFire.Equals(EnemyWeapons.BlastBullet1) || weaponToFire.Equals(EnemyWeapons.BlastBullet2))
		{
			_newBullet=FireBlast(fireTransform,weaponToFire);
		}
		else if(weaponToFire.Equals(EnemyWeapons.CircularBullet0) || weaponToFire.Equals(EnemyWeapons.CircularBullet1) || weaponToFire.Equals(EnemyWeapons.CircularBullet2))
		{
			_newBullet=FireCircle(fireTransform,weaponToFire);
		}
		else if(weaponToFire.Equals(EnemyWeapons.LaserThin0) || weaponToFire.Equals(EnemyWeapons.LaserThin1) || weaponToFire.Equals(EnemyWeapons.LaserThin2))
		{
			_newBullet=FireLaserThin(fireTransform,weaponToFire);
		}
		else if(weaponToFire.Equals(EnemyWeapons.LaserMedium))
		{
			_newBullet=FireLaserMedium(fireTransform,weaponToFire);
		}
		else if(weaponToFire.Equals(EnemyWeapons.LaserWide))
		{
			_newBullet=FireLaserWide(fireTransform,weaponToFire);
		}
		else if(weaponToFire.Equals(EnemyWeapons.VBullet0))
		{
			_newBullet=FireVBullet(fireTransform,weaponToFire);
		}
		else if(weaponToFire.Equals(EnemyWeapons.PulseBullet0) || weaponToFire.Equals(EnemyWeapons.PulseBullet1))
		{
			_newBullet=FirePulseBullet(fireTransform,weaponToFire);
		}
		else if(weaponToFire.Equals(EnemyWeapons.SimpleBulletTrail0) || weaponToFire.Equals(EnemyWeapons.SimpleBulletTrail1))
		{
			_newBullet=FireTrailBullet(fireTransform,weaponToFire);
		}
		else if(weaponToFire.Equals(EnemyWeapons.AsteroidBullet))
		{
			_newBullet=FireAsteroid(fireTransform,weaponToFire,rotationFactor);
		}
		
		return _newBullet;
	}
	
	private void SetNoScrollLayer(Transform _newBullet)
	{
		// Shots are reparented so they no longer sit under the spawn pool, with the side chosen by
		// IsLeft.
		if( IsLeft(_newBullet))
			_newBullet.transform.parent = noScrollLeft.transform;
		else
			_newBullet.transform.parent = noScrollRight.transform;		
	}
	
	private bool IsLeft(Transform _newBullet)
	{
		// Splits at world x = 1500: x = 1499.9 counts as left, while exactly 1500 or more counts
		// as right.
		if( _newBullet.transform.position.x < 1500 )
			return true;
		else
			return false;
	}
	
	public void DespawnEnemyWeapon( Transform weaponTransform, EnemyWeapons weaponType )
	{
		// A null transform is ignored.
		if(weaponTransform==null) return;
		
		// The shot goes back under its pool's GameObject before despawning. Despawn runs only
		// while the pool still counts it as spawned, so a second call for the same shot only
		// reparents it.
		weaponTransform.parent = poolsList[weaponType].transform;
		if(poolsList[weaponType].IsSpawned(weaponTransform))
			poolsList[weaponType].Despawn( weaponTransform );
	}
}
