/*
 * Base for trigger-driven spawners. It tracks spawned code and art prefabs in two parallel lists
 * and despawns a pair when that enemy is destroyed. If the player dies, it despawns all tracked
 * enemies. The PLAYER_DIED listener that subclasses add is removed when the last tracked code
 * prefab is gone or when the event arrives.
 */
using Enemies;
using DimensionDrive.Enemies;
using DimensionDrive.Enemies.Spawners;
using DimensionDrive.Enemies.EnemyActions.Data;
using DimensionDrive.Enemies.EnemyActions;
using System.Collections.Generic;
using ObdaRex;
using UnityEngine;

public class EnemySpawner : TAGameObject
{
    #region INIT DATA
    protected Transform codePrefab;
    protected Transform artPrefab;
    protected string enemyName;
    public float speed;
    public bool isEndLevel;
    /// <summary>
    /// Parallel lists: index i of each belongs to the same enemy. Both must exist before any
    /// despawn runs, since neither handler checks for null.
    /// </summary>
    protected List<Transform> codePrefabList;
    protected List<Transform> artPrefabList;
    protected EnemyGameObject controlScript;
    #endregion

    protected void OnDespwanEnemy(Transform _code, Transform _art)
    {
        // When this spawner is flagged as end of level, every despawn raises
        // PLAYER_KILL_END_LEVEL_ENEMY before the enemy is removed.
        if(isEndLevel)
            EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.PLAYER_KILL_END_LEVEL_ENEMY, string.Empty));
        
        EnemyManager.Instance.DeSpawnEnemy(enemyName, _code, _art);
        codePrefabList.Remove(_code);
        artPrefabList.Remove(_art);

        // Once the last code prefab is gone, the death listener is dropped.
        if (codePrefabList.Count == 0)
        {
            (EventManager.Instance as EventManager).RemoveEventListener(Globals.PLAYER_DIED, OnEvent);
            codePrefabList.Clear();
            artPrefabList.Clear();
        }
    }

    #region EVENT HANDLING

    public void OnEvent(ObdaRex.EventType _e)
    {
        if (_e.type == Globals.PLAYER_DIED)
        {
            (EventManager.Instance as EventManager).RemoveEventListener(Globals.PLAYER_DIED, OnEvent);
            OnPlayerDiedDespawn();
        }
    }

    private void OnPlayerDiedDespawn()
    {
        // One index is used on both lists, so they must have the same length and matching order.
        for (int i = 0; i < codePrefabList.Count; i++)
        {
            EnemyManager.Instance.DeSpawnEnemy(enemyName, codePrefabList[i], artPrefabList[i]);
        }
        codePrefabList.Clear();
        artPrefabList.Clear();
    }
    #endregion
}
