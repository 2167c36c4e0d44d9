/*
 * A spawner that, while player one is running, creates a turret whenever a top camera collider
 * leaves its trigger, then wires the newest art prefab's EnemyTrigger to the control script's
 * handlers and to despawning.
 */
using DimensionDrive.Enemies;
using System.Collections.Generic;
using ObdaRex;
using UnityEngine;

public abstract class TurretsSpawner : EnemySpawner
{
	protected abstract void SpawnEnemy();

	public void OnTriggerExit(Collider other)
	{
		if (GameCore.Instance.player1.PlayingState == DimensionDrive.Core.GameLogic.GameLogic.PLAYING_STATE.RUNNING)
		{
			if (other.name == "LTopCameraCollider" || other.name == "RTopCameraCollider")
			{
				codePrefabList = new List<Transform>();
				artPrefabList = new List<Transform>();
				ObdaRex.EventManager.Instance.AddEventListener(Globals.PLAYER_DIED, OnEvent);
				SpawnEnemy();
				// SpawnEnemy must add an entry to each fresh list, since the last entries are read
				// here.
				artPrefabList[artPrefabList.Count - 1].GetComponentInChildren<EnemyTrigger>().Initialize(controlScript.OnPlayerBullets, OnDespwanEnemy, controlScript.OnPlayerCollision, null, codePrefabList[codePrefabList.Count - 1], artPrefabList[artPrefabList.Count - 1]);
			}
		}
	}
}
