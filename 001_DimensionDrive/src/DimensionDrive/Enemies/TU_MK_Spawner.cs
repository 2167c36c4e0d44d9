/*
 * Spawns static TU turrets. Start builds the "TU_" plus type name, forces at least one enemy and
 * marks the spawner static. SpawnEnemies spawns each art object and wires its collision control.
 * It then copies the end-level flag, aim flag and inspector weapon type, BlastBullet0 by default,
 * into the control before initializing it.
 */
using UnityEngine;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Enemies.Actions;
using ObdaRex;
using DimensionDrive.EnemyGeneric;
using DimensionDrive.Core.GameLogic.Interfaces;

namespace DimensionDrive.Enemies {
    public class TU_MK_Spawner : EnemySpawnerBase {

        public bool isAimed;

        [SerializeField]
        private EnemyWeaponsManager.EnemyWeapons WeaponType = EnemyWeaponsManager.EnemyWeapons.BlastBullet0;

        private Transform codePrefab;
        private Transform artPrefab;
        private TU_MK_Control controlScript;

        void Start() {
            enemyName = "TU";
            enemyFullName = enemyName + "_" + type;
            OnInitializeBase();
            // Zero or negative counts become 1.
            numEnemies = numEnemies < 1 ? 1 : numEnemies;
            isEnemyLeft = EnemyManager.isEnemyLeft(gameObject);
            // TU spawners always set isStatic to true, ahead of OnInitializeEnemyBase.
            isStatic = true;
            OnInitializeEnemyBase();
        }  

        #region Spawn Enemies
        protected override void SpawnEnemies() {
            for (int i = 0; i < numEnemies; i++) {
                artPrefab = EnemyManager.Instance.SpawnArt(enemyFullName, spawnerObject.transform);
                // Must run before controlScript is used, since it fetches the control from the new
                // artPrefab.
                OnInitSpawnedEnemy();
                controlScript.IsEndLevel = isEndLevel;
                // Has to come before Initialize, which builds the BasicFire from WeaponType.
                controlScript.WeaponType = WeaponType;
                controlScript.Initialize(enemyFullName, isAimed, OnDespwanEnemyArt, artPrefab);
            }
        }

        private void OnInitSpawnedEnemy() {
            controlScript = artPrefab.GetComponent<TU_MK_Control>();
            // Handlers are passed for bullets, despawn, player collision and the bottom collider;
            // the other slots are null.
            controlScript.EnemyColControl.Initialize(controlScript.OnPlayerBullets, OnDespwanEnemy, controlScript.OnPlayerCollision, null, null, artPrefab, null, null, controlScript.OnBottomCollider);
            artPrefabList.Add(artPrefab);
        }
        #endregion
    }

}
