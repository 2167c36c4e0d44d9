/*
 * Waits data.time seconds with a Timer coroutine run on GameLogic's persistent object, then calls
 * OnFinish. The coroutine handle is kept so that ActionReset can stop a wait that is still
 * pending.
 */
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Enemies.EnemyActions.Data;
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.Enemies.Actions
{
    /// <summary>
    /// Does nothing for data.time seconds, then reports finished.
    /// </summary>
    public class EnemyWaitAction : EnemyAction
    {
        private Coroutine coroutine;

        public EnemyWaitAction(WaitData _data)
        {
            data = _data;
        }

        public override void ActionStart()
        {
            coroutine = GameLogic.Instance.StartCoroutine(new Timer(data.time, false, OnActionFinished).Start());
        }

        private void OnActionFinished()
        {
            // The handle is cleared before finishing, so a later ActionReset finds nothing to
            // stop.
            coroutine = null;
            OnFinish();
        }

        public override void ActionReset()
        {
            if (coroutine == null)
                return;

            GameLogic.Instance.StopCoroutine(coroutine);
            coroutine = null;
        }
    }
}
