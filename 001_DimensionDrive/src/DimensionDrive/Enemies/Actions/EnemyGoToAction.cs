using DimensionDrive.Enemies.EnemyActions.Data;

namespace DimensionDrive.Enemies.Actions
{
    /// <summary>
    /// Ends a loop: once the step holding it is done, EnemyActionManager goes back to step
    /// StepToGo, RepeatNum times, and then carries on past it. The action itself finishes as soon
    /// as it starts.
    /// </summary>
    public class EnemyGoToAction : EnemyAction
    {
        public EnemyGoToAction(GoToData _data)
        {
            data = _data;
            // actionNum holds the step number as text, e.g. "2".
            StepToGo = int.Parse(_data.actionNum);
            RepeatNum = _data.repeatNum;
        }

        public int StepToGo { get; private set; }
        public int RepeatNum { get; private set; }

        public override void ActionStart()
        {
            OnFinish();
        }

        public override void ActionReset()
        {
        }
    }
}
