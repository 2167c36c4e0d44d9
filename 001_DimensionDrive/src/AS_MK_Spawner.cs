/*
 * Spawns one or more AS enemies that each follow a single LeanTween curve, taken either from a
 * custom path object on the spawner or from a named curve in PathManager. Start resolves the full
 * name, the speed and the path once. SpawnEnemies then handles each enemy in turn: it gets a code
 * and art pair from EnemyManager and wires collisions and list bookkeeping in OnInitSpawnedEnemy.
 * Only after that does it build the action table, because the table reads the control script and
 * code prefab just set. Enemies differ only in start delay, so they trail one another along the
 * same curve.
 */
using Enemies;
using DimensionDrive.Enemies.EnemyActions;
using DimensionDrive.Enemies.EnemyActions.Data;
using DimensionDrive.Enemies.EnemiesData;
using System.Collections.Generic;
using ObdaRex;
using UnityEngine;

public class AS_MK_Spawner : EnemySpawnerBase
{
    //OVERRIDE DEFAULT PATH 
    public GameObject customPath;
    public float customSpeed;
    public PathManager.CurveNames defaultPath;

    #region INITIALIZATION DATA
    private Transform codePrefab;
    private Transform artPrefab;
    private AS_MK_Control controlScript;
    #endregion

    new private void Start()
    {
        enemyName = "AS";
        // With a type of MK1 this gives "AS_MK1", the key used both for the data lookup and for
        // spawning.
        enemyFullName = enemyName + "_" + type.ToString();

        OnInitializeBase();

        // A speed of zero or less in the inspector falls back to the speed stored for this enemy
        // in EnemyDataManager.
        customSpeed = customSpeed > 0 ? customSpeed : EnemyDataManager.Instance.GetDataForEnemy(enemyFullName).speed;

        if (customPath)
        {
            customPath.transform.position = Vector3.zero;
        }
        // A custom path object takes precedence over defaultPath and has to carry a LeanTweenPath
        // component.
        path = customPath == null ? PathManager.Instance.GetPath(defaultPath) : customPath.GetComponent<LeanTweenPath>();

        // A count of zero or less is raised to one.
        numEnemies = numEnemies < 1 ? 1 : numEnemies;
        isEnemyLeft = EnemyManager.isEnemyLeft(gameObject);
    }

    #region SPAWN METHODS
    //SPAWNING OF THE ENEMY
    protected override void SpawnEnemies()
    {
        for (int i = 0; i < numEnemies; i++)
        {
            EnemyManager.Instance.Spawn(enemyName, enemyFullName, spawnerObject.transform, ref codePrefab, ref artPrefab, false);
            OnInitSpawnedEnemy();
            // OnInitializeActions(i) runs after OnInitSpawnedEnemy, so it reads this enemy's
            // controlScript and codePrefab rather than the previous one's.
            controlScript.Initialize(enemyFullName, type, OnInitializeActions(i), OnDespwanEnemy, codePrefab, artPrefab);
        }
    }

    private Dictionary<int, List<EnemyAction>> OnInitializeActions(int enemyNum, LeanTweenType _ease = LeanTweenType.notUsed)
    {
        // Exactly one of pathName and pathObject is filled, matching the choice made in Start, and
        // the other is left empty.
        MoveToLTActionData a1MoveLT = new MoveToLTActionData()
        {
            ease = _ease.ToString(),
            objName = string.Empty,
            orientedToPath = true,
            pathName = customPath == null ? defaultPath.ToString() : string.Empty,
            pathObject = customPath != null ? customPath.name : string.Empty,
            speed = customSpeed,
            stepNum = 0,
            stepType = "MoveLTCurve",
            time = 0
        };

        // Each enemy waits spawnRate times its index: with spawnRate 0.5, enemy 0 starts at once
        // and enemy 2 starts after 1.0.
        EnemyMoveLTCurve enemyActionMove = new EnemyMoveLTCurve(a1MoveLT)
        {
            OnFinish = controlScript.actionManager.OnActionFinished,
            ActionObject = codePrefab.gameObject,
            startDelay = spawnRate * enemyNum
        };

        List<EnemyAction> enemyStepActions = new List<EnemyAction>();
        enemyStepActions.Add(enemyActionMove);
        Dictionary<int, List<EnemyAction>> actions = new Dictionary<int, List<EnemyAction>>();
        // The single move is stored under step key 0, matching its stepNum.
        actions.Add(0, enemyStepActions);

        return actions;
    }

    private void OnInitSpawnedEnemy()
    {
        controlScript = codePrefab.GetComponent<AS_MK_Control>();
        artPrefab.GetComponentInChildren<EnemyCollisionControl>().Initialize(
            controlScript.OnPlayerBullets,
            OnDespwanEnemy,
            controlScript.OnPlayerCollision,
            controlScript.OnEnvCollision,
            codePrefab,
            artPrefab
            );
        // Code and art are appended together so that the same index in both lists refers to the
        // same enemy.
        codePrefabList.Add(codePrefab);
        artPrefabList.Add(artPrefab);
    }
    #endregion
}
