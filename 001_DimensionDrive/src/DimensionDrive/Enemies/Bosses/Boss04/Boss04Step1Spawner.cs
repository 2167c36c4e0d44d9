/*
 * Invokes the OnSpawnBoss callback, which a boss controller assigns in Awake, when a collider
 * whose name contains "Top" enters this trigger.
 */
using DimensionDrive.Enemies.Actions;
using DimensionDrive.Enemies.EnemyActions.Data;
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.Enemies.Bosses.Boss04
{
    public class Boss04Step1Spawner : TAGameObject
    {
        #region gets and sets

        public System.Action OnSpawnBoss { get; set;}
        #endregion
        private void OnTriggerEnter(Collider other)
        {
            if (!other.name.Contains("Top"))
                return;

            OnSpawnBoss();
        }
    }
}
