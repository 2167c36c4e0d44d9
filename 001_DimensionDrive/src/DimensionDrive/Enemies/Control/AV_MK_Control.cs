/*
 * Sets up a single-cannon enemy whose own transform is its art. Initialize copies the enemy's
 * data, fills the life bar to the shield, starts the action manager, and, for end-level enemies,
 * listens for the end-level update event. OnDespawned cancels the actions, disables the manager,
 * unregisters from fixed updates, and stops tweens and coroutines.
 */
using UnityEngine;
using DimensionDrive.EnemyGeneric;
using DimensionDrive.Enemies;
using DimensionDrive.Core.GameLogic;

namespace DimensionDrive.Enemies.Control
{
    public class AV_MK_Control : EnemyControlBase
    {
        [SerializeField]
        private EnemyCollisionControl enemyColControl;

        public EnemyCollisionControl EnemyColControl { get => enemyColControl; set => enemyColControl = value; }

        private BasicFire basicFire;

        public void Initialize(string _name, DespwanEnemyArt _onDespawnEnemy)
        {
            // The enemy's own transform is passed as its art transform.
            InitializeArt(_name, _onDespawnEnemy, 0, transform);
            enemyData = EnemyDataManager.Instance.GetDataForEnemy(enemyName).ShallowCopy();
            EnemyState = EnemyBasicStates.ACTIVE;
            _lifeBarController.TotalLife = enemyData.shield;
            actionManager.OnManagerFinished = OnFininshActions;
            actionManager.EnableEnemyManager();
            _lifeBarController.TotalLife = enemyData.shield;

            // The bar starts full, so a copied shield of 200 gives a total of 200 and a bar
            // showing 200.
            _lifeBarController.UpdateBar(enemyData.shield);
            actionManager.OnManagerStart();
            if (IsEndLevel)
            {
                ObdaRex.EventManager.Instance.AddEventListener(Globals.END_LEVEL_ENEMY_UPDATE, OnEvent);
            }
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
