/*
 * Spawns enemies when a top camera collider leaves this spawner's trigger. It does so only while
 * player one is in the normal playing state and no enemy from an earlier spawn is still tracked.
 * Subclasses supply the spawning itself. Circular move types go to SpawnCircularEnemy with a sign
 * for the direction. Every other type goes to SpawnEnemy, after which the EnemyTrigger on the
 * newest art prefab is wired to the control script and to the despawn handler.
 */
using Enemies;
using DimensionDrive.Enemies;
using DimensionDrive.Enemies.Spawners;
using System;
using System.Collections.Generic;
using ObdaRex;
using UnityEngine;

public abstract class BasicEnemySpawner : EnemySpawner
{
    #region INIT DATA
    public Move.BASIC_MOVE_TYPES moveType;

    public int circularNum;
    public int circularRadius;
    #endregion

    public void OnTriggerExit(Collider other)
    {
        if (GameCore.Instance.player1.PlayingState == PlayerData.PLAYING_STATES.NORMAL)//NEED TO HAVE PLAYER ON PLAY STATE TO SPAWN ENEMY
        {
            // A null or empty list means nothing from this spawner is alive, so a second exit
            // while enemies remain does nothing.
            if (codePrefabList == null || codePrefabList.Count == 0)
            {

                codePrefabList = new List<Transform>();
                artPrefabList = new List<Transform>();

                if (other.name == "LTopCameraCollider" || other.name == "RTopCameraCollider")
                {
                    (EventManager.Instance as EventManager).AddEventListener(Globals.PLAYER_DIED, OnEvent);
                    if (moveType == Move.BASIC_MOVE_TYPES.CIRCULAR_LEFT || moveType == Move.BASIC_MOVE_TYPES.CIRCULAR_RIGHT)
                    {
                        // CIRCULAR_LEFT passes -1 and CIRCULAR_RIGHT passes 1.
                        SpawnCircularEnemy(moveType == Move.BASIC_MOVE_TYPES.CIRCULAR_LEFT ? -1 : 1);
                    }
                    else
                    {
                        SpawnEnemy();

                        // This relies on SpawnEnemy having appended to both lists and set
                        // controlScript. An empty list or a missing EnemyTrigger throws here, and
                        // the catch only logs it.
                        try
                        {
                            //SET ENEMY TRIGGER
                            artPrefabList[artPrefabList.Count - 1].GetComponentInChildren<EnemyTrigger>().Initialize(controlScript.OnPlayerBullets,
                                             OnDespwanEnemy,
                                             controlScript.OnPlayerCollision,
                                             controlScript.OnEnvCollision,
                                             codePrefabList[codePrefabList.Count - 1],
                                             artPrefabList[artPrefabList.Count - 1]);
                        }
                        catch (Exception)
                        {
                            Debug.Log("Error on basicEnemySpawner");
                        }
                    }
                }
            }
        }
    }

    protected abstract void SpawnEnemy();
    protected abstract void SpawnCircularEnemy(float _rotation);
}
