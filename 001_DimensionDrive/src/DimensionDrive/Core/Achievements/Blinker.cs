/*
 * Counts player jumps toward a target and switches to COMPLETED_AND_HOLD, which saves the record,
 * once the target is reached. Record part 2 gives the starting count and part 3 the target. It
 * counts every PLAYER_JUMP event it receives, the same event the other jump trackers hear.
 */
using ObdaRex;
using UnityEngine;
using DimensionDrive.Core.Configuration;

namespace DimensionDrive.Core.Achievements
{
    public class Blinker : AchievementBase
    {
		#region Public Members
		
		public int _jumpsDone;
        public int _jumpsNeeded;
		
		#endregion
		
		#region Constructors
		
		public Blinker(string achData) : base(achData)
		{
             AchType = AchievementsManager.EChallengeTypes.BLINKER;
             _jumpsDone = int.Parse(_data[2]);
             _jumpsNeeded = int.Parse(_data[3]);
        }
		
		#endregion
		
		#region Public Methods

        /// <summary>
        /// Subscribes only while IN_PROGRESS, so a tracker completed earlier in the session does
        /// not listen again.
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

        /// <summary>
        ///    Event listener for achievement
        /// </summary>
        /// <param name="evt"></param>
        void OnEvent(ObdaRex.EventType evt)
        {
            // The check counts the current jump. With 0 done and 30 needed, the 30th jump
            // completes it.
            if (_jumpsDone + 1 >= _jumpsNeeded)
            {
                 OnChangeState(AchievementsManager.EChallengeState.COMPLETED_AND_HOLD);
                 EventManager.Instance.RemoveEventListener(Globals.PLAYER_JUMP, OnEvent);
            }

            // This runs after the check, so the count also rises on the completing jump.
            _jumpsDone++;

        }
        #endregion
    }

}
