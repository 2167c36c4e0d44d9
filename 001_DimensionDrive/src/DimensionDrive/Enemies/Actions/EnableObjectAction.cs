/*
 * An enemy action that shows or hides its target object according to the enable flag in its data,
 * then reports completion within the same start call.
 */
using DimensionDrive.Enemies.EnemyActions.Data;

namespace DimensionDrive.Enemies.Actions
{
    public class EnableObjectAction : EnemyAction
    {

        EnableObjectData enableData;

        public EnableObjectAction(EnableObjectData _data)
        {
            data = _data;
            enableData = _data;
        }
        public override void ActionStart()
        {
            // With no target object, nothing is toggled but the action still finishes.
            if (ActionObject != null)
            {
                ActionObject.SetActive(enableData.enable);
            }
            
            OnActionFinished();
        }

        public void OnActionFinished()
        {
            OnFinish();
        }

        public override void ActionReset()
        {
            
        }
    }
}
