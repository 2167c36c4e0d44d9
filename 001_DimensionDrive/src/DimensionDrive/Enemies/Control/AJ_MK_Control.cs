/*
 * Sets up a single-cannon enemy around an art transform. Initialize copies the enemy's data,
 * enables and starts its action manager, sizes its health bar to the shield and, for end-level
 * enemies, listens for the end-level update event. OnDespawned cancels the actions, disables the
 * manager, unregisters from fixed updates, and stops tweens and coroutines.
 */
using UnityEngine;
using DimensionDrive.EnemyGeneric;
using DimensionDrive.Effects;
using DimensionDrive.Core.Configuration;

namespace DimensionDrive.Enemies.Control
{
    public class AJ_MK_Control : EnemyControlBase
    {
        [SerializeField]
        private EnemyCollisionControl enemyColControl;

        public EnemyCollisionControl EnemyColControl { get => enemyColControl; set => enemyColControl = value; }

        private BasicFire basicFire;

        public void Initialize(string _name, DespwanEnemyArt _onDespawnEnemy, Transform artTransform)
        {
            InitializeArt(_name, _onDespawnEnemy, 0, artTransform);
            enemyData = EnemyDataManager.Instance.GetDataForEnemy(enemyName).ShallowCopy();
            EnemyState = EnemyBasicStates.ACTIVE;
            actionManager.OnManagerFinished = OnFininshActions;
            actionManager.EnableEnemyManager();

            // A missing health bar ends setup here. The manager is then enabled but OnManagerStart
            // is never called, and no end-level listener is added.
            if (healthBarGO == null)
                return;
            healthBarGO.SetActive(false);
            // The bar's total is the copied shield, so in two-player mode it holds the scaled
            // value.
            _lifeBarController.TotalLife = enemyData.shield;
            _lifeBarController.UpdateBar(enemyData.shield);

            actionManager.OnManagerStart();
            if (IsEndLevel)
            {
                ObdaRex.EventManager.Instance.AddEventListener(Globals.END_LEVEL_ENEMY_UPDATE, OnEvent);
            }
        }

        public override void BuildWeapons()
        {
            // The guard means repeated calls keep the cannon in the list only once.
            if (gunsList.Count != 0)
                return;
            gunsList.Add(cannon);
        }

        private void OnDespawned()
        {
            base.OnDespawned();
            actionManager.OnCancelAllActions();
            actionManager.DisableEnemyManager();
            DimensionDrive.Core.GameLogic.GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
            LeanTween.cancel(gameObject);
            StopAllCoroutines();
        }
    }
}
