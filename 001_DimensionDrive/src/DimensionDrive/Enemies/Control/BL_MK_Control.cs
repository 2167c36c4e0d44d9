/*
 * Sets up a single-cannon enemy around an art transform. Initialize copies the enemy's data, hides
 * and fills its health bar, adds the end-level listener when needed, and then starts the action
 * manager. OnDespawned cancels the actions, disables the manager, unregisters from fixed updates,
 * and stops tweens and coroutines.
 */
using UnityEngine;
using DimensionDrive.EnemyGeneric;
using DimensionDrive.Enemies;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Effects;
using DimensionDrive.Core.Configuration;

namespace DimensionDrive.Enemies.Control
{
    public class BL_MK_Control : EnemyControlBase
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

            // A missing health bar ends setup here, before the listener is added and before
            // OnManagerStart runs.
            if (healthBarGO == null)
                return;
            healthBarGO.SetActive(false);
            _lifeBarController.TotalLife = enemyData.shield;
            _lifeBarController.UpdateBar(enemyData.shield);
            // The listener is added before the manager starts, which is the reverse of the order
            // in AJ_MK_Control.
            if (IsEndLevel)
            {
                ObdaRex.EventManager.Instance.AddEventListener(Globals.END_LEVEL_ENEMY_UPDATE, OnEvent);
            }
            actionManager.OnManagerStart();
        }

        public override void BuildWeapons()
        {
            if (gunsList.Count != 0)
                return;
            // The guard means repeated calls keep the cannon in the list only once.
            gunsList.Add(cannon);
        }

        private void OnDespawned()
        {
            base.OnDespawned();
            actionManager.OnCancelAllActions();
            actionManager.DisableEnemyManager();
            GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
            LeanTween.cancel(gameObject);
            StopAllCoroutines();
        }
    }
}
