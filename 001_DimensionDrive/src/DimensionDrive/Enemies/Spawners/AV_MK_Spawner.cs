/*
 * Spawns AV enemies made of an art prefab only, each driven by a step table parsed from the JSON
 * text set in the inspector. For each enemy, SpawnEnemies spawns the art through EnemyManager.
 * OnInitSpawnedEnemy then takes the prefab's AV_MK_Control and wires collision callbacks to it.
 * Finally, the JSON is parsed against that control, and the table, end-of-level flag and finish
 * callback go to its action manager before Initialize.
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
    public class AV_MK_Spawner : EnemySpawnerBase
    {
        #region INITIALIZATION DATA
        /// <summary>
        /// Shown in the inspector as a text box of 3 to 10 lines.
        /// </summary>
        [TextArea(3, 10)]
        public string jsonInput;
        private Transform codePrefab;
        private Transform artPrefab;
        private AV_MK_Control controlScript;
        private int spawnedEnemies;
        private Coroutine coroutine;
        #endregion

        new private void Start()
        {
            enemyName = "AV";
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
                
                // The parse runs per enemy, after controlScript has been set for the art prefab
                // just spawned.
                Dictionary<int, List<EnemyAction>> enemyActions = EnemyActions.Data.EnemyActionBuilder.BuildActionListFromJson(jsonInput, controlScript);

                controlScript.IsEndLevel = isEndLevel;
                controlScript.actionManager.ActionsList = enemyActions;
                controlScript.actionManager.OnManagerFinished = controlScript.OnFininshActions;
                // Unlike the AJ and BL spawners, only the full name and the art despawn callback
                // are passed here, not the art prefab.
                controlScript.Initialize(enemyFullName, OnDespwanEnemyArt);
            }
        }

        private void OnInitSpawnedEnemy()
        {
            controlScript = artPrefab.GetComponent<AV_MK_Control>();
            controlScript.EnemyColControl.Initialize(
                controlScript.OnPlayerBullets,
                OnDespwanEnemy,
                controlScript.OnPlayerCollision,
                controlScript.OnEnvCollision,
                codePrefab,
                artPrefab
                );
            // Only the art list grows; no code prefab is spawned for this enemy.
            artPrefabList.Add(artPrefab);
        }
        #endregion
    }
}
