/*
 * Completes on the first ACH_FAN event received while IN_PROGRESS. No condition is checked here,
 * so the event firing is the whole requirement.
 */
using ObdaRex;
using UnityEngine;
using DimensionDrive.Core.Score;

namespace DimensionDrive.Core.Achievements
{
    public class FanAch : AchievementBase
    {
        #region Private Members
        /// <summary>
        /// Value from record part 2, returned by GetTime and never changed by this class.
        /// </summary>
        int _seconds;

		#endregion
		
		#region Public Methods
		
		public FanAch(string achData) : base(achData)
		{
             AchType = AchievementsManager.EChallengeTypes.FAN;
             _seconds = int.Parse(_data[2]);
        }
		
		#endregion

		
		#region Public Methods

        public int GetTime() { return _seconds; }

        public override void OnAddEvents()
        {
           
            if (ChallengeState == AchievementsManager.EChallengeState.IN_PROGRESS)
            {
                EventManager.Instance.AddEventListener(Globals.ACH_FAN, OnEvent);
            }
        }

        public override void OnInitialize()
        {
        }

        #endregion

        #region Private Methods

        /// <summary>
        ///   Event listener for achievement
        /// </summary>
        /// <param name="evt"></param>
        void OnEvent(ObdaRex.EventType evt)
        {
            // Saves the new state, then unsubscribes so later ACH_FAN events are ignored.
            OnChangeState(AchievementsManager.EChallengeState.COMPLETED_AND_HOLD);
              EventManager.Instance.RemoveEventListener(Globals.ACH_FAN, OnEvent);
        }
        #endregion
    }

}
