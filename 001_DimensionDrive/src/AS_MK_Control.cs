/*
 * Sets up an enemy that runs a given table of actions, and tears it down on despawn. The setup
 * matches AF_MK_Control's, except that the manager is started without a reset call first.
 */
using UnityEngine;
using System.Collections.Generic;
using DimensionDrive.EnemyGeneric;
using DimensionDrive.Enemies;
using DimensionDrive.Core.GameLogic;

public class AS_MK_Control : EnemyControlBase
{
    public void Initialize(string _name, EnemySpawnerBase.spawnerTypes _type, Dictionary<int, List<EnemyAction>> _enemyActions,
        DespwanEnemy _onDespawnEnemy, Transform _codeObj, Transform _artObj)
    {
        Initialize(_name,  _onDespawnEnemy, 0, _codeObj, _artObj);
        enemyData = EnemyDataManager.Instance.GetDataForEnemy(enemyName).ShallowCopy();
        EnemyState = EnemyBasicStates.ACTIVE;
        actionManager.ActionsList = _enemyActions;
        actionManager.OnManagerFinished = OnFininshActions;
        // Unlike AF_MK_Control, OnManagerReset is not called before the manager starts.
        actionManager.OnManagerStart();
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

    public override void BuildWeapons()
    {
    }
}
