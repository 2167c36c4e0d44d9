/*
 * Sets up an enemy that runs a given table of actions, and tears it down on despawn. Initialize
 * wires the action list and the finish callback into the action manager before starting it.
 * OnDespawned then undoes each registration that the enemy relies on.
 */
using UnityEngine;
using System.Collections.Generic;
using DimensionDrive.EnemyGeneric;
using DimensionDrive.Enemies;
using DimensionDrive.Core.GameLogic;

public class AF_MK_Control : EnemyControlBase
{
    public void Initialize(string _name, Dictionary<int, List<EnemyAction>> _enemyActions,
                            DespwanEnemy _onDespawnEnemy, Transform _codeObj, Transform _artObj)
    {
        Initialize(_name, _onDespawnEnemy, 0,_codeObj,_artObj);
        // Each spawn gets its own copy, so the two-player scaling in ShallowCopy never touches the
        // shared record.
        enemyData = EnemyDataManager.Instance.GetDataForEnemy(enemyName).ShallowCopy();
        EnemyState = EnemyBasicStates.ACTIVE;
        actionManager.ActionsList = _enemyActions;
        actionManager.OnManagerFinished = OnFininshActions;
        // Reset is called before Start, so the manager is put back in order before it begins
        // running the new list.
        actionManager.OnManagerReset();
        actionManager.OnManagerStart();
    }

    private void OnDespawned()
    {
        base.OnDespawned();
        actionManager.OnCancelAllActions();
        actionManager.DisableEnemyManager();
        GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
        // Tweens and coroutines on this object are stopped last, so none of them keeps moving or
        // calling back on a despawned enemy.
        LeanTween.cancel(gameObject);
        StopAllCoroutines();
    }

    public override void BuildWeapons()
    {
    }
}
