/*
 * Drives a pooled enemy's life on the game side: it takes hits and collisions, keeps health in
 * enemyData.shield and moves the enemy from alive to exploding and back to sleep. Hits count only
 * in ACTIVE. Once shield reaches zero or below, OnCheckShield sets WAIT_TO_BE_DESTROYED and
 * registers with GameLogic's fixed updates, so OnUpdate runs DestroyEnemy on one tick and
 * DespawnEnemy on the next. DespawnEnemy then unregisters and hands the transforms to a despawn
 * delegate. End-level copies share their shield through END_LEVEL_ENEMY_UPDATE events.
 */
using UnityEngine;
using System.Collections.Generic;
using DimensionDrive.Enemies.SFX;
using DimensionDrive.EnemyGeneric;
using DimensionDrive.Enemies.EnergyDrops;
using DimensionDrive.Weapons.Player;
using ObdaRex;
using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.Enemies.Actions;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Cameras;
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using EventType = ObdaRex.EventType;

public abstract class EnemyControlBase : TAGameObject, IUpdatableObject, IInitializableObject
{
	/// <summary>
	/// When set, player contact raises an environment-style event and leaves the enemy alive, and
	/// despawning drops the shared-shield listener; OnReset clears it.
	/// </summary>
	public bool IsEndLevel { get; set; }
	public bool IsKillingPlayer { get; set; }

	public abstract void BuildWeapons();

	[SerializeField]
	private EXPLOSION_SIZE explosionSize;

	#region Variables

	/// <summary>
	/// Anchor for the health bar made in Awake; when unset, no bar exists and shield updates skip
	/// it.
	/// </summary>
	[SerializeField]
	protected GameObject healthBarGO;
	
	/// <summary>
	/// codeObjRef stays null for art-only enemies set up by InitializeArt, and DespawnEnemy uses
	/// that to choose between the two despawn delegates.
	/// </summary>
	protected Transform codeObjRef, artObjRef;
	/// <summary>
	/// Filled from the art object's active children by Initialize or InitializeArt; hit feedback
	/// walks it without a null check, so one of them must run before any hit.
	/// </summary>
	protected MeshFlashController[] meshFlashController;

	/// <summary>
	/// Made fresh on each OnSpawned; the spawner then fills its action list and points its finish
	/// callback at OnFininshActions.
	/// </summary>
	public EnemyActionManager actionManager;

	protected DimensionDrive.Enemies.EnemyDataBase enemyData;
	protected EnemyBasicStates enemyState;
	protected bool isLeftSide;
	protected List<GameObject> gunsList;
	[SerializeField]
	protected GameObject cannon;
	
	public DimensionDrive.EnemyGeneric.DespwanEnemy DespawnDLG;
	public DimensionDrive.EnemyGeneric.DespwanEnemyArt DespawnArtDLG;

	protected Transform _parent;

	/// <summary>
	/// Last cause of damage, reset to NONE on initialize; only BULLET and PLAYER earn points and an
	/// energy drop in DestroyEnemy.
	/// </summary>
	private DESTROYED_BY destroyedBy;
	protected string enemyName;
	protected EnemyHealhBarController _lifeBarController;

	#endregion


	#region Getters / Setters

	public EnemyBasicStates EnemyState
	{
		get{ return enemyState;}
		set{ enemyState = value;}
	}



	#endregion


	#region MonoBehaivour Methods

	/// <summary>
	/// Runs once per pooled object, so the bar is made once; its local transform is reset so it
	/// sits on the anchor at unit scale whatever the prefab held.
	/// </summary>
	private void Awake()
	{
		if(healthBarGO == null)
		{
			return;
		}

		GameObject healthBar = Instantiate(EnemyManager.Instance.HealtBarPrefab);
		healthBar.transform.parent = healthBarGO.transform;
		healthBar.transform.localScale = Vector3.one;
		healthBar.transform.localPosition = Vector3.zero;
		healthBar.transform.localRotation = Quaternion.identity;

		_lifeBarController = healthBar.GetComponentInChildren<EnemyHealhBarController>();

		IsKillingPlayer = false;
	}

	#endregion


	#region Class Methods


	protected void OnSpawned()
	{
		_parent = transform.parent;
		actionManager = EnemyActionManager.create();
		GameLogic.Instance.RegisterInitializableObject(this);

		if(this.meshFlashController != null)
		{
			for(int i = 0; i< this.meshFlashController.Length; ++i)
			{
				this.meshFlashController[i].OnReset();
			}
		}
	}

	/// <summary>
	/// Returning to SLEEPING makes a later DespawnEnemy call do nothing; end-level enemies also
	/// stop hearing shield updates from their copies.
	/// </summary>
	protected void OnDespawned()
	{
		_parent = transform.parent;

		enemyState = EnemyBasicStates.SLEEPING;
		if(this.meshFlashController != null)
		{
			for(int i = 0; i< this.meshFlashController.Length; ++i)
			{
				this.meshFlashController[i].OnReset();
			}
		}

		if (IsEndLevel) 
		{
			EventManager.Instance.RemoveEventListener(Globals.END_LEVEL_ENEMY_UPDATE, OnEvent);
		}
		
	}
	
	public void OnReset()
	{
		enemyState = EnemyBasicStates.SLEEPING;
		IsEndLevel = false;
		GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
	}

	/// <summary>
	/// Splits the playfield at x = 1000: an enemy at x = 950 is on the left side, and one at
	/// exactly 1000 is on the right.
	/// </summary>
	protected void SetSide()
	{
		isLeftSide = transform.position.x < 1000 ? true : false;
	}
	
	protected void Initialize(string _name, DimensionDrive.EnemyGeneric.DespwanEnemy _onDespawnEnemy, float _vSpeed, Transform _codeObj, Transform _artObj)
	{
		enemyName = _name;
		this.destroyedBy = DESTROYED_BY.NONE;
		DespawnDLG = _onDespawnEnemy;
		codeObjRef = _codeObj;
		artObjRef = _artObj;
		
		// Clearing the reused list lets BuildWeapons start from an empty list on every spawn of a
		// pooled enemy.
		if (gunsList == null)
		{
			gunsList = new List<GameObject>();
		}
		else
		{
			gunsList.Clear();
		}
		
		BuildWeapons();
		
		SetSide();
		
		meshFlashController = artObjRef.GetComponentsInChildren<MeshFlashController>();
		
		for(int i =0; i< meshFlashController.Length; ++i)
		{
			if(meshFlashController[i] != null)
			{
				meshFlashController[i].Initialize();
			}	
		}
	}
	
	protected void InitializeArt(string _name, DimensionDrive.EnemyGeneric.DespwanEnemyArt _onDespawnEnemy, float _vSpeed, Transform _artObj)
	{
		
		enemyName = _name;
		this.destroyedBy = DESTROYED_BY.NONE;
		DespawnArtDLG = _onDespawnEnemy;
		codeObjRef = null;
		artObjRef = _artObj;
		
		if (gunsList == null)
		{
			gunsList = new List<GameObject>();
		}
		else
		{
			gunsList.Clear();
		}
		
		BuildWeapons();
		
		SetSide();
		
		
		meshFlashController = artObjRef.GetComponentsInChildren<MeshFlashController>();
		
		for(int i =0; i< meshFlashController.Length; ++i)
		{
			if(meshFlashController[i] != null)
			{
				meshFlashController[i].Initialize();
			}	
		}	
	}
	
	
	/// <summary>
	/// Takes a shield value broadcast by another end-level copy; evt.data must parse as a float,
	/// and then feedback and the death check run as for a hit.
	/// </summary>
	protected void OnEvent(EventType evt)
	{
		enemyData.shield = float.Parse(evt.data);
		OnCheckPlayerBullets();
	}
	

	public void OnPlayerBullets()
	{
		if (enemyState != EnemyBasicStates.ACTIVE)
		{
			return;
		}
		
		this.destroyedBy = DESTROYED_BY.BULLET;
		
		// Example: shield 10 and weapon damage 4 leave 6, which flashes and updates the bar; a
		// further 7 leaves -1 and starts destruction.
		enemyData.shield -= PlayerWeaponManager.Instance.WeaponDamage;
		
		OnCheckPlayerBullets();
		
		if (this.IsEndLevel)
		{
			if(this.enemyName.Contains("SF") || this.enemyName.Contains("BL") || this.enemyName.Contains("AV")  || this.enemyName.Contains("AJ"))
			{
				// ESTO SOLO ES PARA ENEMIGOS QUE SE REPLICAN DURANTE EL ENDLVL, ASI QUE LOS BUSCO POR SUS INICIALE EN EL NOMBRE
				EventManager.Instance.RaiseEvent(new EventType(Globals.END_LEVEL_ENEMY_UPDATE, enemyData.shield.ToString()));
				
			}
		}
		
	}
		
	/// <summary>
	/// Feedback plays only while shield stays above zero; the death check runs either way, so zero
	/// counts as dead.
	/// </summary>
	protected void OnCheckPlayerBullets()
	{
		if (enemyData.shield > 0)
		{
			if(_lifeBarController != null)
			{
				_lifeBarController.UpdateBar(enemyData.shield);
			}
			
			
			for(int i =0; i< meshFlashController.Length; ++i)
			{
				meshFlashController[i].OnStartFlash();
			}
			
			DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.DD_Enemy_Weapon_Impact);
		}
		
		OnCheckShield();
	}
	
	public void OnPlayerCollision(int playerNum)
	{
		if (enemyState != EnemyBasicStates.ACTIVE)
		{
			return;
		}

		// End-level or player-killing enemies take no harm from contact; they report the player
		// number as an environment hit instead.
		if (IsEndLevel || IsKillingPlayer)
		{
			EventManager.Instance.RaiseEvent(new EventType(Globals.PLAYER_COL_ENV, playerNum.ToString()));
		}
		else
		{
			PlayerData playerRef = playerNum == 1 ? GameCore.Instance.player1 : GameCore.Instance.player2;
			
			
			// An invincible or dashing player's kill counts as BULLET, so points are awarded and
			// the death event marks it collided.
			if ((playerNum == 2 && (playerRef.Invincible || GameCore.Instance.IsPlayer2Dashing)) ||
				(playerNum == 1 && (playerRef.Invincible || GameCore.Instance.IsPlayer1Dashing)))
			{
				this.destroyedBy = DESTROYED_BY.BULLET;
			}
			else
			{
				this.destroyedBy = DESTROYED_BY.PLAYER;
			}
			
			enemyData.shield = -1;
			
			EventManager.Instance.RaiseEvent(new EventType(Globals.PLAYER_COL_ENMEY, playerNum.ToString()));
			
			OnCheckShield();
		}

	}


	public void OnEnvCollision()
	{
		if (enemyState != EnemyBasicStates.ACTIVE)
		{
			return;
		}
		
		this.destroyedBy = DESTROYED_BY.ENVIRONMENT;
			
		enemyData.shield = -1;

		OnCheckShield();
	}

	protected void OnCheckShield()
	{
		if (enemyData.shield <= 0)
		{
			enemyState = EnemyBasicStates.WAIT_TO_BE_DESTROYED;
			// This registration is what makes OnUpdate run for the destroy and despawn steps.
			GameLogic.Instance.RegisterFixedUpdatableObject(this);
		}
	}

	/// <summary>
	/// Each call moves one step: destroying sets WAIT_TO_BE_DESPAWNED, so the despawn follows on
	/// the next update.
	/// </summary>
	public virtual void OnUpdate (float dt)
	{
		switch(EnemyState)
		{
		case EnemyBasicStates.WAIT_TO_BE_DESTROYED:
			DestroyEnemy();
			break;
		
		case EnemyBasicStates.WAIT_TO_BE_DESPAWNED:
			DespawnEnemy();
			break;
		
		default:
			break;
		
		}
	}

	/// <summary>
	/// Only marks the state and does not register for fixed updates, so the destroy step waits
	/// until something else registers the enemy.
	/// </summary>
	public void UpdateEnemy()
	{
		if (enemyData.shield <= 0)
		{			
			enemyState = EnemyBasicStates.WAIT_TO_BE_DESTROYED;
			
		}
	}
	
	public void DestroyEnemy()
	{
		

		if (this.destroyedBy.Equals(DESTROYED_BY.PLAYER) || this.destroyedBy.Equals(DESTROYED_BY.BULLET))
		{
			// The last argument is true only for a BULLET cause, which includes contact from an
			// invincible or dashing player.
			EventManager.Instance.RaiseEvent(new EventEnemyDie(Globals.ENEMY_DESTROYED, enemyData.pointsGiven, 0, isLeftSide, this.destroyedBy.Equals(DESTROYED_BY.BULLET)? true : false));
			EnemyEnergyDropsManager.Instance.OnSpawnEnergyDrop(transform, enemyData.energyGiven);
		}
		
		enemyState = EnemyBasicStates.WAIT_TO_BE_DESPAWNED;

		if (this.destroyedBy.Equals(DESTROYED_BY.ENVIRONMENT))
		{
			AddCameraShake();
		}
		else
		{
			AddCameraShake();
		}

	}

	/// <summary>
	/// TINY plays a sound and a small explosion with no shake; each other size adds a matching
	/// shake, all at the art object's position.
	/// </summary>
	private void AddCameraShake()
	{
		switch(explosionSize)
		{
		case EXPLOSION_SIZE.TINY:
			DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.DD_Enemy_Explosion_Tiny);
			ExplosionsManager.Instance.AddSmallExplosion(artObjRef.position, Quaternion.identity);
			break;
			
		case EXPLOSION_SIZE.SMALL:
			CameraManager.Instance.AddSEnemyExplosionShake();
			DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.DD_Enemy_Explosion_Small);
			ExplosionsManager.Instance.AddSmallExplosion(artObjRef.position, Quaternion.identity);
			break;
			
		case EXPLOSION_SIZE.MEDIUM:
			CameraManager.Instance.AddMEnemyExplosionShake();
			DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.DD_Enemy_Explosion_Medium);
			ExplosionsManager.Instance.AddMedExplosion(artObjRef.position, Quaternion.identity);
			break;
			
		case EXPLOSION_SIZE.BIG:
			CameraManager.Instance.AddBEnemyExplosionShake();
			DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.DD_Enemy_Explosion_Big);
			ExplosionsManager.Instance.AddBigExplosion(artObjRef.position, Quaternion.identity);
			break;
		}
	}
	
	public void DespawnEnemy()
	{
		// The guard makes repeat calls harmless; enemyState defaults to SLEEPING, so a
		// never-spawned enemy returns here at once.
		if (enemyState.Equals(EnemyBasicStates.SLEEPING))
		{
			return;
		}
		
		GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
		
		enemyState = EnemyBasicStates.SLEEPING;

		if (codeObjRef == null)
		{
			DespawnArtDLG(artObjRef);
		}
		else
		{
			DespawnDLG(codeObjRef, artObjRef);
		}

	}
	
	enum DESTROYED_BY
	{
		NONE,
		BULLET,
		PLAYER,
		ENVIRONMENT
	}
	

	/// <summary>
	/// Unity stores serialized enum fields by value, so reordering these members would change
	/// explosionSize on existing prefabs.
	/// </summary>
	protected enum EXPLOSION_SIZE
	{
		SMALL,
		MEDIUM,
		BIG,
		TINY
	}

	#endregion

	#region States

	public enum EnemyBasicStates
	{
		SLEEPING,
		ACTIVE,
		WAIT_TO_BE_DESTROYED,
		DESTROYED,
		WAIT_TO_BE_DESPAWNED
	}

	/// <summary>
	/// Called when the action script ends: an active enemy cancels its leftover actions and goes
	/// straight to despawn, skipping the destroy step and its rewards.
	/// </summary>
	public void OnFininshActions()
	{
		if (!enemyState.Equals(EnemyBasicStates.ACTIVE))
		{
			return;
		}
		
		if (actionManager != null)
		{
			actionManager.OnCancelAllActions(0);
		}

		GameLogic.Instance.RegisterFixedUpdatableObject(this);
		EnemyState = EnemyBasicStates.WAIT_TO_BE_DESPAWNED;
	}

	#endregion

	public void OnInitializeBase() 
	{
		DespawnEnemy();
	}
}
