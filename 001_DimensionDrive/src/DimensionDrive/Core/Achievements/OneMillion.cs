/*
 * Counts ACH_MILLION events toward Globals.ONE_MIL, starting from the count in record part 2, and
 * completes on the event that reaches it. It subscribes only while IN_PROGRESS and in a level
 * above EIGHT and below THIRTEEN, so events in other levels go uncounted.
 */
using DimensionDrive.Core.Configuration;
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.Core.Achievements
{
    public class OneMillion : AchievementBase
    {
        #region Public Members
        public int _bulletsFired;
        #endregion

        #region Constructors

        public OneMillion(string achData) : base(achData)
        {
             AchType = AchievementsManager.EChallengeTypes.ONEMILLION;
             _bulletsFired = int.Parse(_data[2]);
        }
		
        #endregion

		
		#region Public Methods

        public override void OnAddEvents()
        {
            if (ChallengeState == AchievementsManager.EChallengeState.IN_PROGRESS && GameCore.Instance.CurrentLevel > Globals.EIGHT && GameCore.Instance.CurrentLevel < Globals.THIRTEEN)
            {
                EventManager.Instance.AddEventListener(Globals.ACH_MILLION, OnEvent);
            }
        }

        public override void OnInitialize()
        {
        }

        #endregion

        #region Private Methods

        /// <summary>
        ///  Event listener for achievements
        /// </summary>
        /// <param name="evt">Event arg</param>
        void OnEvent(ObdaRex.EventType evt)
        {
            // The check counts the current event, so the one that brings the count to
            // Globals.ONE_MIL completes it.
            if (_bulletsFired + 1 >= Globals.ONE_MIL)
            {
                 OnChangeState(AchievementsManager.EChallengeState.COMPLETED_AND_HOLD);
                 EventManager.Instance.RemoveEventListener(Globals.ACH_MILLION, OnEvent);
            }

            // Starting from Globals.ONE_MIL minus 1, the next event passes the check and
            // completes, and this then brings the count to Globals.ONE_MIL.
            _bulletsFired++;

        }
        #endregion

    }
}
