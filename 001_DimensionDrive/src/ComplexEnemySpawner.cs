/*
 * Uses the same trigger rule as BasicEnemySpawner, minus the circular case. When a top camera
 * collider exits during normal play, it starts fresh prefab lists and listens for player death. It
 * then spawns through the subclass and wires the EnemyTrigger on the last spawned pair.
 */
using Enemies;
using DimensionDrive.Enemies;
using DimensionDrive.Enemies.Spawners;
using ObdaRex;
using UnityEngine;

public abstract class ComplexEnemySpawner : EnemySpawner
{

    public void OnTriggerExit(Collider other)
    {

        if (GameCore.Instance.player1.PlayingState == PlayerData.PLAYING_STATES.NORMAL)//NEED TO HAVE PLAYER ON PLAY STATE TO SPAWN ENEMY
        {
            if (other.name == "LTopCameraCollider" || other.name == "RTopCameraCollider")
            {
                // The lists are rebuilt on every qualifying exit, with no check for enemies still
                // tracked.
                codePrefabList = new System.Collections.Generic.List<Transform>();
                artPrefabList = new System.Collections.Generic.List<Transform>();

                (EventManager.Instance as EventManager).AddEventListener(Globals.PLAYER_DIED, OnEvent);
                SpawnEnemy();

                // There is no try block here, so a failure in this wiring propagates out of
                // OnTriggerExit.
                artPrefabList[artPrefabList.Count - 1].GetComponentInChildren<EnemyTrigger>().Initialize(controlScript.OnPlayerBullets,
                    OnDespwanEnemy,
                    controlScript.OnPlayerCollision,
                    controlScript.OnEnvCollision,
                    codePrefabList[codePrefabList.Count - 1],
                    artPrefabList[artPrefabList.Count - 1]);
            }
        }
    }

    protected abstract void SpawnEnemy();
}
