using System;
using System.Collections.Generic;
using System.Linq;

namespace DimensionDrive.Enemies.Actions
{
    /// <summary>
    /// Runs an enemy's scripted steps in step-number order: the actions of a step start together,
    /// and the next step starts once each of them has reported through OnActionFinished. A GoTo in
    /// a finished step sends the run back to an earlier step. Everything happens inside the
    /// calls: a step whose actions all finish at once is passed within OnManagerStart.
    /// </summary>
    public class EnemyActionManager
    {
        /// <summary>
        /// The actions of each step, keyed by step number.
        /// </summary>
        public Dictionary<int, List<EnemyAction>> ActionsList { get; set; }

        /// <summary>
        /// Called once the last step is done.
        /// </summary>
        public Action OnManagerFinished;

        /// <summary>
        /// The step running, or the one the next OnManagerStart runs from (the first step with a
        /// number at least this one).
        /// </summary>
        private int currentStep;
        private int finishedActions;
        private bool isRunning;
        private bool isStartingStep;
        private bool isEnabled;

        /// <summary>
        /// Jumps each GoTo has made since its loop was last left.
        /// </summary>
        private Dictionary<EnemyGoToAction, int> jumpsDone;

        public static EnemyActionManager create()
        {
            return new EnemyActionManager
            {
                ActionsList = new Dictionary<int, List<EnemyAction>>(),
                currentStep = int.MinValue,
                isEnabled = true,
                jumpsDone = new Dictionary<EnemyGoToAction, int>()
            };
        }

        public void OnManagerStart()
        {
            if (!isEnabled)
                return;

            isRunning = true;
            StartStep(currentStep);
        }

        /// <summary>
        /// The callback every action of the list is given as OnFinish.
        /// </summary>
        public void OnActionFinished()
        {
            if (!isRunning || !isEnabled)
                return;

            finishedActions++;
            // While the step is still starting its actions, StartStep checks the count itself.
            if (!isStartingStep && finishedActions == ActionsList[currentStep].Count)
            {
                OnStepFinished();
            }
        }

        /// <summary>
        /// Stops the run and resets every action (timers, tweens and updates stop); the next
        /// OnManagerStart runs the step that was running again.
        /// </summary>
        public void OnCancelAllActions()
        {
            OnCancelAllActions(currentStep);
        }

        /// <summary>
        /// Stops the run and resets every action; the next OnManagerStart runs from step _stepNum.
        /// </summary>
        public void OnCancelAllActions(int _stepNum)
        {
            isRunning = false;
            currentStep = _stepNum;
            jumpsDone.Clear();
            ResetActions(int.MinValue, int.MaxValue);
        }

        /// <summary>
        /// Stops the run, resets every action and goes back before the first step.
        /// </summary>
        public void OnManagerReset()
        {
            OnCancelAllActions(int.MinValue);
        }

        /// <summary>
        /// While disabled, finishing actions move nothing on and OnManagerStart does nothing.
        /// </summary>
        public void DisableEnemyManager()
        {
            isEnabled = false;
        }

        public void EnableEnemyManager()
        {
            isEnabled = true;
        }

        private void StartStep(int _fromStep)
        {
            List<int> nextSteps = ActionsList.Keys.Where(step => step >= _fromStep).ToList();
            if (nextSteps.Count == 0)
            {
                isRunning = false;
                if (OnManagerFinished != null)
                {
                    OnManagerFinished();
                }
                return;
            }

            currentStep = nextSteps.Min();
            finishedActions = 0;
            List<EnemyAction> stepActions = ActionsList[currentStep];

            isStartingStep = true;
            // An action may cancel the run as it starts (a raised event the enemy reacts to); the
            // rest of the step is then left alone.
            for (int i = 0; i < stepActions.Count && isRunning; i++)
            {
                stepActions[i].ActionStart();
            }
            isStartingStep = false;

            if (isRunning && finishedActions == stepActions.Count)
            {
                OnStepFinished();
            }
        }

        /// <summary>
        /// A GoTo with jumps left sends the run back to its step, after resetting the actions of
        /// the steps it runs again (a fire action only gets its full time again after a reset);
        /// otherwise the next step number follows. A GoTo that has made all its jumps starts
        /// counting again, so an outer loop repeats it in full.
        /// </summary>
        private void OnStepFinished()
        {
            int nextStep = currentStep + 1;
            foreach (EnemyAction action in ActionsList[currentStep])
            {
                EnemyGoToAction goTo = action as EnemyGoToAction;
                if (goTo == null)
                    continue;

                int jumps;
                jumpsDone.TryGetValue(goTo, out jumps);
                if (jumps < goTo.RepeatNum)
                {
                    jumpsDone[goTo] = jumps + 1;
                    nextStep = goTo.StepToGo;
                }
                else
                {
                    jumpsDone.Remove(goTo);
                }
            }

            if (nextStep <= currentStep)
            {
                ResetActions(nextStep, currentStep);
            }

            StartStep(nextStep);
        }

        private void ResetActions(int _fromStep, int _toStep)
        {
            foreach (KeyValuePair<int, List<EnemyAction>> step in ActionsList)
            {
                if (step.Key < _fromStep || step.Key > _toStep)
                    continue;

                foreach (EnemyAction action in step.Value)
                {
                    action.ActionReset();
                }
            }
        }
    }
}
