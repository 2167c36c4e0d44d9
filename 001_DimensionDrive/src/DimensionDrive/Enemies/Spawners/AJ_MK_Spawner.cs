/*
 * Spawns AJ enemies made of an art prefab only, each driven by a step table parsed from the JSON
 * text set in the inspector. For each enemy, SpawnEnemies gets a new art prefab from EnemyManager.
 * OnInitSpawnedEnemy then takes the prefab's AJ_MK_Control and wires its collision callbacks.
 * After that, the JSON is parsed against that control, and the step table, end-of-level flag and
 * finish callback are handed to its action manager before Initialize is called.
 */
using DimensionDrive.Enemies.Control;
using Enemies;
using DimensionDrive.Enemies.Actions;
using DimensionDrive.Enemies.EnemyActions;
using DimensionDrive.Enemies.EnemyActions.Data;
using DimensionDrive.Enemies.EnemiesData;
using System.Collections.Generic;
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.Enemies.Spawners
{
    public class AJ_MK_Spawner : EnemySpawnerBase
    {
        #region INITIALIZATION DATA
        /// <summary>
        /// Shown in the inspector as a text box of 3 to 10 lines.
        /// </summary>
        [TextArea(3, 10)]
        public string jsonInput;
        private Transform codePrefab;
        private Transform artPrefab;
        private AJ_MK_Control controlScript;
        private int spawnedEnemies;
        private Coroutine coroutine;
        #endregion

        new private void Start()
        {
            enemyName = "AJ";
            enemyFullName = enemyName + "_" + type.ToString();

            OnInitializeBase();

            numEnemies = numEnemies < 1 ? 1 : numEnemies;
            isEnemyLeft = EnemyManager.isEnemyLeft(gameObject);

            OnInitializeEnemyBase();
        }

        #region SPAWN METHODS
        //SPAWNING OF THE ENEMY
        protected override void SpawnEnemies()
        {
            spawnedEnemies = 0;
            coroutine = null;

            for (int i = 0; i < numEnemies; i++)
            {
                artPrefab = EnemyManager.Instance.SpawnArt(enemyFullName, spawnerObject.transform);
                OnInitSpawnedEnemy();

                // The parse runs once per enemy, so every enemy gets its own action objects bound
                // to its own control script.
                Dictionary<int, List<EnemyAction>> enemyActions = EnemyActionBuilder.BuildActionListFromJson(jsonInput, controlScript);

                controlScript.IsEndLevel = isEndLevel;
                controlScript.actionManager.ActionsList = enemyActions;
                controlScript.actionManager.OnManagerFinished = controlScript.OnFininshActions;
                // Initialize receives OnDespwanEnemyArt as its despawn callback, while collision
                // hits are still routed to OnDespwanEnemy.
                controlScript.Initialize(enemyFullName, OnDespwanEnemyArt, artPrefab);
            }
        }

        private void OnInitSpawnedEnemy()
        {
            controlScript = artPrefab.GetComponent<AJ_MK_Control>();
            controlScript.EnemyColControl.Initialize(
                controlScript.OnPlayerBullets,
                OnDespwanEnemy,
                controlScript.OnPlayerCollision,
                controlScript.OnEnvCollision,
                codePrefab,
                artPrefab
                );
            // Only the art list grows here; no code prefab is spawned for this enemy.
            artPrefabList.Add(artPrefab);
        }
        #endregion
    }
}
