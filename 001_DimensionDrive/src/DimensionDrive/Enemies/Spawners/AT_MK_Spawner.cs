/*
 * Spawns AT enemies made of an art prefab only, each scripted by a JSON step table entered in the
 * inspector. Start performs the base setup and loads this enemy's data record. SpawnEnemies
 * allocates one control slot per enemy, spawns the art, and fills that slot and wires collisions
 * in OnInitSpawnedEnemy. It then parses the JSON against that control and passes the step table,
 * end-of-level flag and finish callback to its action manager before Initialize.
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
    public class AT_MK_Spawner : EnemySpawnerBase
    {
        #region INITIALIZATION DATA
        /// <summary>
        /// The field is private but serialized, so it is still set in the inspector.
        /// </summary>
        [SerializeField]
        [TextArea(3, 10)]
        private string jsonInput;
        private Transform codePrefab;
        private Transform artPrefab;
        private Transform initalTransform;
        private AT_MK enemyData;
        private AT_MK_Control[] controlScripts;
        #endregion

        new private void Start()
        {
            enemyName = "AT";
            enemyFullName = enemyName + "_" + type.ToString();

            OnInitializeBase();

            initalTransform = transform;
            myTransform = transform;

            numEnemies = numEnemies < 1 ? 1 : numEnemies;
            isEnemyLeft = EnemyManager.isEnemyLeft(gameObject);

            // The record is cast to AT_MK, so the data registered under this full name has to be
            // of that type.
            enemyData = (AT_MK)EnemyDataManager.Instance.GetDataForEnemy(enemyFullName).ShallowCopy();

            OnInitializeEnemyBase();
        }

        #region SPAWN METHODS
        //SPAWNING OF THE ENEMY
        protected override void SpawnEnemies()
        {
            // The array is reallocated on each spawn, and slot i holds the control of enemy i.
            controlScripts = new AT_MK_Control[numEnemies];

            for (int i = 0; i < numEnemies; i++)
            {
                artPrefab = EnemyManager.Instance.SpawnArt(enemyFullName, spawnerObject.transform);
                // This has to run before the lines below, all of which read controlScripts[i].
                OnInitSpawnedEnemy(i);

                // The JSON is parsed anew for each enemy, so no two enemies share action objects.
                Dictionary<int, List<EnemyAction>> enemyActions = EnemyActions.Data.EnemyActionBuilder.BuildActionListFromJson(jsonInput, controlScripts[i]);
                controlScripts[i].IsEndLevel = isEndLevel;
                controlScripts[i].actionManager.ActionsList = enemyActions;
                controlScripts[i].actionManager.OnManagerFinished = controlScripts[i].OnFininshActions;
                controlScripts[i].Initialize(enemyFullName, OnDespwanEnemyArt, artPrefab);
            }
        }

        private void OnInitSpawnedEnemy(int enemyCount)
        {
            controlScripts[enemyCount] = artPrefab.GetComponent<AT_MK_Control>();
            controlScripts[enemyCount].EnemyColControl.Initialize(
                controlScripts[enemyCount].OnPlayerBullets,
                OnDespwanEnemy,
                controlScripts[enemyCount].OnPlayerCollision,
                controlScripts[enemyCount].OnEnvCollision,
                codePrefab,
                artPrefab
                );
            // Only the art prefab is tracked, and codePrefab is not assigned by this class.
            artPrefabList.Add(artPrefab);
        }
        #endregion
    }
}
