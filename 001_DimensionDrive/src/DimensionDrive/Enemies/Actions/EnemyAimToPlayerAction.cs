/*
 * An enemy action that keeps its object turned toward the nearest player's aim point for the
 * data's time. Starting it launches a timer coroutine and registers for fixed updates; each update
 * re-aims, and when the timer fires the action unregisters and calls the finish callback.
 */
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.Enemies.EnemyActions.Data;
using ObdaRex;

namespace DimensionDrive.Enemies.Actions
{
    //Modified: 05/06/2019 generic data
    public class EnemyAimToPlayerAction : EnemyAction, IUpdatableObject
    {
        private Timer timer;

        public EnemyAimToPlayerAction(AimToPlayer _data)
        {
            data = _data;
        }
        public void OnUpdate(float dt)
        {
    		ActionObject.transform.LookAt(EnemyManager.Instance.GetClosestPlayerAim(ActionObject));
        }
        public override void ActionStart()
        {
            timer = new Timer(data.time, false, OnActionFinished);
            GameLogic.Instance.StartCoroutine(timer.Start());

            GameLogic.Instance.RegisterFixedUpdatableObject(this);

        }

        public void OnActionFinished()
        {
            GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
            OnFinish();
        }
        public override void ActionReset()
        {
            if (timer != null)
                timer.Stop();
            // Reset stops both the timer and the per-update aiming, so an interrupted action stops
            // turning and never finishes.
            GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
            timer = null;
        }
    }
}
