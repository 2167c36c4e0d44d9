/*
 * Spawns TP turrets. Start builds the "TP_" plus type name and forces at least one enemy.
 * SpawnEnemies then repeats the same steps numEnemies times. It spawns the art under spawnerObject
 * and wires its collision control to the control's handlers and this spawner's despawn handler. It
 * then records the art and initializes the control.
 */
using UnityEngine;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Enemies.Actions;
using ObdaRex;
using DimensionDrive.EnemyGeneric;
using DimensionDrive.Core.GameLogic.Interfaces;

namespace DimensionDrive.Enemies.TP {
    public class TP_MK_Spawner : EnemySpawnerBase {

        [SerializeField]
        private GameObject attachTo;

        [SerializeField]
        private TP_MK_Control_Data data;

        private TP_MK_Control controlScript;
        private Transform artPrefab;
        private int spawnedEnemies;

        void Start() {
            myTransform = transform;
            enemyName = "TP";
            // With type MK3 the full name is "TP_MK3".
            enemyFullName = enemyName + "_" + type;
            OnInitializeBase();
            // Zero or negative counts become 1.
            numEnemies = numEnemies < 1 ? 1 : numEnemies;
            isEnemyLeft = EnemyManager.isEnemyLeft(gameObject);
            OnInitializeEnemyBase();
        }        

        #region Spawn Enemies
        protected override void SpawnEnemies() {
            spawnedEnemies = 0;
            for (int i = 0; i < numEnemies; i++) {
                artPrefab = EnemyManager.Instance.SpawnArt(enemyFullName, spawnerObject.transform);
                // Must run first: it sets controlScript from the freshly spawned artPrefab.
                OnInitSpawnedEnemy();
                controlScript.IsEndLevel = isEndLevel;
                // Every spawned turret gets the same data object and attachTo parent.
                controlScript.Initialize(enemyFullName, OnDespwanEnemyArt, type, data, artPrefab, attachTo);
            }
        }

        private void OnInitSpawnedEnemy() {
            controlScript = artPrefab.GetComponent<TP_MK_Control>();
            // Handlers are passed for player bullets, despawn, player collision and the bottom
            // collider; the other slots are null.
            controlScript.EnemyColControl.Initialize(controlScript.OnPlayerBullets, OnDespwanEnemy, controlScript.OnPlayerCollision, null, null, artPrefab, null, null, controlScript.OnBottomCollider);
            artPrefabList.Add(artPrefab);
        }
        #endregion
    }
}
