/*
 * Fires asteroid bullets from a set of spawner objects on a repeating timer. OnEnableAttack starts
 * a Timer coroutine, and its callback OnFire fires once and schedules itself again. The chain runs
 * until OnDisableAttack or OnPlayerDied stops all coroutines.
 */
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;
using System.Collections.Generic;
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.Enemies.Bosses.Boss02.Turrets
{
    public class Boss02AsteroidSpawnerController : TAGameObject, IResetableObject
    {
        [SerializeField]
        GameObject[] _spawners = null;

        [SerializeField]
        float[] _transformAttackRate = null;

        int _currentAttack = 0;

        /// <summary>
        /// Indices of spawners already used in the current round. With three spawners, a round
        /// could go 2, 0, 1 before the list is cleared.
        /// </summary>
        List<int> _shooted = null;

        private void Awake()
        {
            _shooted = new List<int>();

            GameLogic.Instance.RegisterResetableObject(this);
        }

        public void OnEnableAttack(int attackNum)
        {
            // attackNum is 1-based: attack 1 reads _transformAttackRate[0], so it must lie between
            // 1 and the array length.
            _currentAttack = attackNum - 1;
            StartCoroutine(new Timer(_transformAttackRate[_currentAttack], false, OnFire).Start());
        }

        void OnFire()
        {
            // Once every spawner has fired, the round starts over.
            if (_spawners.Length <= _shooted.Count)
            {
                _shooted.Clear();
            }

            int spawnerNum = Random.Range(0, _spawners.Length);
            while (_shooted.Contains(spawnerNum))
            {
                spawnerNum = Random.Range(0, _spawners.Length);
            }

            _shooted.Add(spawnerNum);

            EnemyWeaponsManager.Instance.Fire(_spawners[spawnerNum].transform, EnemyWeaponsManager.EnemyWeapons.AsteroidBullet);

            StartCoroutine(new Timer(_transformAttackRate[_currentAttack], false, OnFire).Start());
        }

        public void OnDisableAttack()
        {
            StopAllCoroutines();
        }

        public void OnPlayerDied()
        {
            StopAllCoroutines();
        }
    }
}
