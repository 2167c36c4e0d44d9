/*
 * Enemy base that keeps health in an Enemy object and splits death into steps that other code must
 * call in turn. Hits and collisions only lower Shield, and UpdateEnemy polls it into
 * WAIT_TO_BE_DESTROYED. DestroyEnemy then raises the death event and plays effects, and
 * DespawnEnemy returns both objects through DespawnDLG. Visibility relayed from EnemyTrigger
 * toggles isActive.
 */
using UnityEngine;
using System.Collections.Generic;

using DimensionDrive.Enemies.EnergyDrops;
using DimensionDrive.Weapons.Player;
using DimensionDrive.EnemyGeneric;
using DimensionDrive.Enemies.SFX;

using ObdaRex;
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using EventType = ObdaRex.EventType;

public abstract class EnemyGameObject : TAGameObject
{
	public abstract void BuildWeapons();

	#region Variables

	protected Transform codeObj, artObj;
	
	protected Enemy enemyData;
	protected EnemyBasicStates enemyState;
	protected bool isLeftSide;
	protected List<GameObject> gunsList;
	protected GameObject canon;
	
	public DimensionDrive.EnemyGeneric.DespwanEnemy DespawnDLG;
	public bool isEndLevel = false;

	/// <summary>
	/// Chooses the explosion sound in DestroyEnemy and fills the death event's collided flag.
	/// </summary>
	private bool isDestroyedByBullet = false;
	#endregion

	#region Constructor

	public EnemyGameObject()
	{
		enemyState = EnemyBasicStates.SLEEPING;
		isEndLevel = false;
	}

	#endregion

	#region Getters / Setters

	public EnemyBasicStates EnemyState
	{
		get{ return enemyState;}
		set{ enemyState = value;}
	}

	public Enemy EnemyData
	{
		get{ return enemyData;}
	}

	#endregion

	#region MonoBehaivour Methods


	#endregion


	#region Class Methods

	protected void SetSide()
	{
		isLeftSide = transform.position.x < 1000 ? true : false;
	}
	
	public void OnBecameVisible()
	{
		isActive = true;
	}
	public void OnBecameInvisible()
	{
		isActive = false;
	}

	/// <summary>
	/// A positive _vSpeed overrides the data's vertical speed and 0 or below keeps it: 2.5 sets
	/// VSpeed to 2.5, while -1 leaves it alone.
	/// </summary>
	protected void Initialize(DimensionDrive.EnemyGeneric.DespwanEnemy _onDespawnEnemy, float _vSpeed, Transform _codeObj, Transform _artObj)
	{
		isDestroyedByBullet = false;
		DespawnDLG = _onDespawnEnemy;
		codeObj = _codeObj;
		artObj = _artObj;
		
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

		if (_vSpeed > 0)
		{
			enemyData.VSpeed = _vSpeed;
		}

		// Only the first flash controller found under the art object is used.
		if (artObj.GetComponentInChildren<MeshFlashController>() != null)
		{
			artObj.GetComponentInChildren<MeshFlashController>().Initialize();
		}
	}
	
	/// <summary>
	/// There is no state check here: shield can go below zero, and repeated hits keep lowering it
	/// until UpdateEnemy notices.
	/// </summary>
	public void OnPlayerBullets()
	{
		isDestroyedByBullet = true;
		
		enemyData.Shield -= PlayerWeaponManager.Instance.WeaponDamage;

		if (enemyData.Shield > 0)
		{
			if (artObj.GetComponentInChildren<MeshFlashController>() != null)
			{
				artObj.GetComponentInChildren<MeshFlashController>().OnStartFlash();
			}

			DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.DD_Enemy_Weapon_Impact);
		}
	}
	
	public void OnPlayerCollision(int playerNum)
	{
		PlayerData playerRef = playerNum == 1 ? GameCore.Instance.player1 : GameCore.Instance.player2;
		// An invincible player's contact is scored like a bullet kill; dashing is not considered
		// here.
		isDestroyedByBullet = playerRef.Invincible? true : false;

		enemyData.Shield = -1;

		EventManager.Instance.RaiseEvent(new EventType(Globals.PLAYER_COL_ENMEY, playerNum.ToString()));
	}
	
	public void OnEnvCollision()
	{
		isDestroyedByBullet = false;
		
		enemyData.Shield = -1;
	}
	
	public void UpdateEnemy()
	{
		if (enemyData.Shield <= 0)
		{			
			enemyState = EnemyBasicStates.WAIT_TO_BE_DESTROYED;
		}
	}
	
	public void DestroyEnemy()
	{
		// Points are always 0 here; only energy, side and cause are reported.
		EventManager.Instance.RaiseEvent(new EventEnemyDie(Globals.ENEMY_DESTROYED, 0, enemyData.EnergyGiven, isLeftSide, isDestroyedByBullet));		
		
		enemyState = EnemyBasicStates.WAIT_TO_BE_DESPAWNED;

		ExplosionsManager.Instance.AddSmallExplosion(artObj.position, Quaternion.identity);
		
		if (isDestroyedByBullet)
		{			
			DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.DD_Enemy_Explosion);
		}
		else
		{
			DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.DD_Enemy_Explosion_Rock);
		}
	}
	
	public void DespawnEnemy()
	{
		isActive = false;

		// The delegate gets the objects before the state returns to SLEEPING, and a repeat call
		// invokes it again.
		DespawnDLG(codeObj, artObj);

		enemyState = EnemyBasicStates.SLEEPING;
	}

	/// <summary>
	/// Moves an enemy under a non-scrolling container so it stops moving with the level; any layer
	/// other than LeftSideEnemies goes to the right container.
	/// </summary>
	protected void StopEnemyScroll(Transform _enemy)
	{
		if (_enemy.gameObject.layer == LayerMask.NameToLayer("LeftSideEnemies"))
		{
			_enemy.parent = EnemyManager.Instance.NoScrollLeft.transform;
		}
		else
		{
			_enemy.parent = EnemyManager.Instance.NoScrollRight.transform;
		}
		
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

	#endregion
}
