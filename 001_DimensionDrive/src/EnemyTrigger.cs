/*
 * Sits on an enemy's collider and turns trigger contacts into calls on the handlers given by
 * Initialize. It also forwards child visibility changes to the EnemyGameObject on the code object.
 */
using System;
using UnityEngine;
using Enemies;
using ObdaRex;

public class EnemyTrigger : TAGameObject
{
	#region Variables

	public OnDespwanEnemy	OnDespwanEnemyDLG;
	public Action			OnPlayerBulletsDLG;
	public Action<int>		OnPlyerCollisionDLG;
	public Action			OnEnvCollisionDLG;

	private Transform codeObj, artObj;

	private EnemyVisible visibleTrigger;

	#endregion

	public void Initialize(Action _OnPlayerBullets, OnDespwanEnemy _OnDespwanEnemy, Action<int> _OnPlayerCollision, Action _OnEnvCollision, Transform _code, Transform _art)
	{
		codeObj = _code;
		artObj = _art;

		OnPlayerBulletsDLG		= _OnPlayerBullets;
		OnDespwanEnemyDLG		= _OnDespwanEnemy;
		OnPlyerCollisionDLG		= _OnPlayerCollision;
		OnEnvCollisionDLG		= _OnEnvCollision;

		visibleTrigger = gameObject.GetComponentInChildren<EnemyVisible>();

		if (visibleTrigger != null)
		{
			visibleTrigger.Initialize(OnBecameVisible, OnBecameInvisible);
		}
	}

	/// <summary>
	/// Needs an EnemyGameObject on codeObj, which is looked up on each change.
	/// </summary>
	private void OnBecameVisible()
	{
		this.codeObj.GetComponent<EnemyGameObject>().OnBecameVisible();
	}
	private void OnBecameInvisible()
	{
		this.codeObj.GetComponent<EnemyGameObject>().OnBecameInvisible();	
	}

	/// <summary>
	/// Tag checks exclude each other, but the collider-name checks run on their own. Player contact
	/// always reports player 1, and only the environment handler may be absent.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "PlayerWeapons")
		{
			OnPlayerBulletsDLG();
		}
		else if (other.tag == "Player")
		{
			OnPlyerCollisionDLG(1);
		}
		else if (other.tag == "Environment")
		{
			if (OnEnvCollisionDLG != null)
			{
				OnEnvCollisionDLG();
			}
		}

		// Touching a left, right or bottom camera-edge collider of either side hands both objects
		// to the despawn handler.
		if (other.name == "LBottomCameraCollider" || other.name == "RBottomCameraCollider")
		{
			OnDespwanEnemyDLG(codeObj, artObj);
		}
		else if (other.name == "LLeftCameraCollider" || other.name == "RLeftCameraCollider")
		{
			OnDespwanEnemyDLG(codeObj, artObj);
		}
		else if (other.name == "LRightCameraCollider" || other.name == "RRightCameraCollider")
		{
			OnDespwanEnemyDLG(codeObj, artObj);
		}

	}
}
