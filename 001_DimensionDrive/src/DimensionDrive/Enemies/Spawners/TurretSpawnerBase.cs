/*
 * A scene object that spawns a turret enemy when a top camera collider leaves its trigger, leaving
 * the actual spawning to subclasses. It registers with GameLogic for re-initialisation, and each
 * initialisation despawns a turret whose code and art prefabs are both still held, then forgets
 * them. Subclasses fill the name and prefab fields; despawning raises the end-level kill event
 * when flagged.
 */
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;
using UnityEngine;


namespace DimensionDrive.Enemies.Spawners
{

    public abstract class TurretSpawnerBase : ObdaRex.TAGameObject, IInitializableObject
    {
        #region Members

        public enum TurretTypes { MK1, MK2, MK3 }
        protected EnemyControlBase controlScript;
        public TurretTypes turretType;
        public GameObject attachTo;
        protected Transform codePrefab, artPrefab;
        protected string enemyName, enemyFullName;
        public bool isEndLevel = false;
        #endregion

        #region API

        protected abstract void SpawnEnemy();
        #endregion

        #region Unity Events

        void Start()
        {
            // Clearing first means the initial OnInitializeBase call despawns nothing.
            codePrefab = null; artPrefab = null;
            GameLogic.Instance.RegisterInitializableObject(this);
            OnInitializeBase();
        }
        #endregion

        #region Interface IInitializableBJ

        public void OnInitializeBase()
        {
            // Only a pair with both halves set is despawned; a half-set pair is left as it is.
            if (codePrefab != null && artPrefab != null)
            {
                EnemyManager.Instance.DeSpawn(enemyName, enemyFullName, codePrefab, artPrefab);
                codePrefab = null; artPrefab = null;
            }
        }
        #endregion

        #region Collisions

        public void OnTriggerExit(Collider other)
        {
            if (other.name == "LTopCameraCollider" || other.name == "RTopCameraCollider")
            {
                SpawnEnemy();
            }
        }

        protected void OnDespwanEnemy(Transform _code, Transform _art)
        {
            if (isEndLevel) ObdaRex.EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.PLAYER_KILL_END_LEVEL_ENEMY));
            EnemyManager.Instance.DeSpawn(enemyName, enemyFullName, codePrefab, artPrefab);
            codePrefab = null; artPrefab = null;
        }
        #endregion
    }
}
