/*
 * Spawns BL enemies made of an art prefab only, each scripted by JSON text set in the inspector.
 * For each enemy, SpawnEnemies spawns the art through EnemyManager. OnInitSpawnedEnemy then picks
 * up the prefab's BL_MK_Control and wires bullet, player and environment collisions to it.
 * Finally, the JSON is parsed against that control, and the step table, end-of-level flag and
 * finish handler are loaded into its action manager before Initialize receives the name, the art
 * despawn callback and the art prefab.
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
    public class BL_MK_Spawner : EnemySpawnerBase
    {
        #region INITIALIZATION DATA
        /// <summary>
        /// Shown in the inspector as a text box of 3 to 10 lines.
        /// </summary>
        [TextArea(3, 10)]
        public string jsonInput;
        private Transform codePrefab;
        private Transform artPrefab;
        private BL_MK_Control controlScript;
        private int spawnedEnemies;
        private Coroutine coroutine;
        #endregion

        new private void Start()
        {
            enemyName = "BL";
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
                OnInitSpawnedEnemy(i);
                // The parse runs once per enemy, after OnInitSpawnedEnemy, so the actions bind to
                // the control of the art just spawned.
                Dictionary<int, List<EnemyAction>> enemyActions = EnemyActions.Data.EnemyActionBuilder.BuildActionListFromJson(jsonInput, controlScript);
                
                controlScript.IsEndLevel = isEndLevel;
                controlScript.actionManager.ActionsList = enemyActions;
                controlScript.actionManager.OnManagerFinished = controlScript.OnFininshActions;
                // OnDespwanEnemyArt becomes the control's despawn callback, while collision hits
                // still go to OnDespwanEnemy.
                controlScript.Initialize(enemyFullName, OnDespwanEnemyArt, artPrefab);
            }
        }

        private void OnInitSpawnedEnemy(int enemyCount)
        {
            controlScript = artPrefab.GetComponent<BL_MK_Control>();
            controlScript.EnemyColControl.Initialize(
                controlScript.OnPlayerBullets,
                OnDespwanEnemy,
                controlScript.OnPlayerCollision,
                controlScript.OnEnvCollision,
                codePrefab,
                artPrefab
                );
            // Only the art list grows; no code prefab is created by this class.
            artPrefabList.Add(artPrefab);
        }
        #endregion
    }
}
