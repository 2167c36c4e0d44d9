/*
 * Jump counter for the PULSAR record. Start count and target come from record parts 2 and 3, and
 * each PLAYER_JUMP event received adds one. At the target it saves COMPLETED_AND_HOLD and
 * unsubscribes.
 */
using ObdaRex;
using UnityEngine;
using DimensionDrive.Core.Configuration;

namespace DimensionDrive.Core.Achievements
{
    public class Pulsar : AchievementBase
    {
		#region Public Members
		
		public int _jumpsDone;
        public int _jumpsNeeded;
		
		#endregion
		
		#region Constructors
		
		public Pulsar(string achData) : base(achData)
		{
             AchType = AchievementsManager.EChallengeTypes.PULSAR;
             _jumpsDone = int.Parse(_data[2]);
             _jumpsNeeded = int.Parse(_data[3]);
        }
		
		#endregion

		
		#region Public Methods

        /// <summary>
        /// Subscribes only while IN_PROGRESS.
        /// </summary>
        public override void OnAddEvents()
        {
            if (ChallengeState == AchievementsManager.EChallengeState.IN_PROGRESS)
            {
                EventManager.Instance.AddEventListener(Globals.PLAYER_JUMP, OnEvent);
            }
        }

        public override void OnInitialize()
        {
        }

        #endregion

        #region Private Methods

        void OnEvent(ObdaRex.EventType evt)
        {
            // The check counts the current jump. With 0 done and 30 needed, the 30th jump
            // completes it.
            if (_jumpsDone + 1 >= _jumpsNeeded)
            {
                OnChangeState(AchievementsManager.EChallengeState.COMPLETED_AND_HOLD);
                 EventManager.Instance.RemoveEventListener(Globals.PLAYER_JUMP, OnEvent);
            }

            // Runs after the check, so the completing jump is also counted.
            _jumpsDone++;

        }
        #endregion
    }
}
