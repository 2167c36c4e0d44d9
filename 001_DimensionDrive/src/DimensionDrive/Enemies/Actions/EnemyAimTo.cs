using DimensionDrive.Cameras;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.Enemies.EnemyActions.Data;
using ObdaRex;


namespace DimensionDrive.Enemies.Actions
{
    /// <summary>
    /// Enemy aim to data for a certain time
    /// </summary>
    public class EnemyAimTo : EnemyAction, IUpdatableObject
    {
        private Timer _timer;

        public EnemyAimTo(AimTo data)
        {
            this.data = data;
        }
        /// <summary>
        /// Update on fixed update
        /// </summary>
        /// <param name="dt"></param>
        public void OnUpdate(float dt)
        {
            float x = ActionObject.transform.localRotation.x;
            float z = ActionObject.transform.localRotation.z;

            // Re-aims at the camera center on every fixed step. The flag is true when world x is
            // below 1000: x = 950 passes true, while x = 1200 passes false.
            ActionObject.transform.LookAt(CameraManager.Instance.GetCameraCenterPos(ActionObject.transform.position.x < 1000 ? true : false));
        }
        /// <summary>
        /// Start the action and the timer
        /// </summary>
        public override void ActionStart()
        {
            // After data.time seconds, the timer calls OnActionFinished, which unregisters the
            // update and reports completion.
            _timer = new Timer(data.time, false, OnActionFinished);
            GameLogic.Instance.StartCoroutine(_timer.Start());
            GameLogic.Instance.RegisterFixedUpdatableObject(this);
        }
        /// <summary>
        /// Finish the action
        /// </summary>
        public void OnActionFinished()
        {
            GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
            OnFinish();
        }
        /// <summary>
        /// Reset the action
        /// </summary>
        public override void ActionReset()
        {
            // The null check allows a reset before ActionStart. Unregistering stops the per-step
            // re-aim.
            if(_timer != null) _timer.Stop();
            GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
            _timer = null;
        }
    }
}
