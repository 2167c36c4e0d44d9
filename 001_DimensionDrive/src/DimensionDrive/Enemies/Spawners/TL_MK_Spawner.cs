/*
 * Spawns TL enemies from an art prefab only, with no JSON step table. Their behaviour comes from
 * the serialized TL_MK_Control_Data and an optional object to attach to, both passed to
 * TL_MK_Control.Initialize along with the spawner type. Each enemy's collision control is wired
 * first, so bullet hits, player contact and the bottom collider report to its control script, and
 * despawns go through the base handlers.
 */
using DimensionDrive.Enemies.Control;
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.Enemies.Spawners
{
    public class TL_MK_Spawner : EnemySpawnerBase
    {
        #region INITIALIZATION DATA
        [SerializeField]
        private GameObject attachTo;
        [SerializeField]
        private TL_MK_Control_Data data;
        /// <summary>
        /// This value is copied onto every spawned control before Initialize.
        /// </summary>
        [SerializeField]
        private bool isKillingPlayer;
        private TL_MK_Control controlScript;
        private Transform artPrefab;
        private int spawnedEnemies;
        #endregion

        new private void Start()
        {
            myTransform = transform;

            enemyName = "TL";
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
            for (int i = 0; i < numEnemies; i++)
            {
                artPrefab = EnemyManager.Instance.SpawnArt(enemyFullName, spawnerObject.transform);
                OnInitSpawnedEnemy();
                controlScript.IsEndLevel = isEndLevel;
                controlScript.IsKillingPlayer = isKillingPlayer;
                // The same data asset and attach target are passed to every enemy spawned in this
                // loop.
                controlScript.Initialize(enemyFullName, OnDespwanEnemyArt, type, data, artPrefab, attachTo);
            }
        }

        private void OnInitSpawnedEnemy()
        {
            controlScript = artPrefab.GetComponent<TL_MK_Control>();
            // Compared with the six-argument calls in the other spawners, the
            // environment-collision and code-prefab positions get null here. Three more arguments
            // follow, the last being OnBottomCollider.
            controlScript.EnemyColControl.Initialize(
                            controlScript.OnPlayerBullets,
                            OnDespwanEnemy,
                            controlScript.OnPlayerCollision,
                            null,
                            null,
                            artPrefab,
                            null,
                            null,
                            controlScript.OnBottomCollider
                            );
            // Only the art list grows here.
            artPrefabList.Add(artPrefab);
        }
        #endregion
    }
}
