/*
 * An enemy action that, once started, hands its object straight to the environment-collision
 * handling of its EnemyControlBase component.
 */
using DimensionDrive.Enemies.EnemyActions.Data;

namespace DimensionDrive.Enemies.Actions
{
    public class EnemyDieAction : EnemyAction
    {
        public EnemyDieAction(EnemyDieData _data)
        {
            data = _data;
        }
        public override void ActionStart()
        {
    		OnActionFinished();
        }
        public void OnActionFinished()
        {
    		// The object must carry an EnemyControlBase component.
    		ActionObject.GetComponent<EnemyControlBase>().OnEnvCollision();
        }

        public override void ActionReset()
        {
            
        }
    }
}
