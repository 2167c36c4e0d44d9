/*
 * Sets up an enemy that only runs action lists. Initialize calls the base initializer with 0.0f,
 * loads the enemy's data through ShallowCopy, marks it ACTIVE, and starts its action manager with
 * a finish callback. OnDespawned stops the actions, fixed updates, tweens and coroutines.
 */
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.Enemies.Actions;
using DimensionDrive.Enemies.EnemyActions.Data;
using DimensionDrive.EnemyGeneric;
using DimensionDrive.Weapons.Player;
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.Enemies.Control
{
    public class AB_MK_Control : EnemyControlBase
    {
		
		#region public methods
		public void Initialize(string _name, DespwanEnemy _onDespawnEnemy,Transform _codeObj, Transform _artObj)
        {
            Initialize(_name, _onDespawnEnemy, 0.0f, _codeObj, _artObj);
            enemyData = EnemyDataManager.Instance.GetDataForEnemy(enemyName).ShallowCopy();

            EnemyState = EnemyBasicStates.ACTIVE;
            
            // The finish callback has to be set before OnManagerStart so that the end of the
            // action list is reported.
            actionManager.OnManagerFinished = OnFininshActions;
            actionManager.EnableEnemyManager();
            actionManager.OnManagerStart();
        }

        private void OnDespawned()
        {
            base.OnDespawned();
            // Cancels running actions before disabling the manager, so none of them keeps acting
            // on the despawned object.
            actionManager.OnCancelAllActions();
            actionManager.DisableEnemyManager();

            GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
            // Cancels any LeanTween tweens on this object so none keeps moving it after despawn.
            LeanTween.cancel(gameObject);
            StopAllCoroutines();
        }

        #endregion
        #region Weapon Methods
        public override void BuildWeapons()
        {
           
        }

        #endregion
    }
}
