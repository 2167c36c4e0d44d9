/*
 * Completes when the "SC_MULTIPLIER" value from DDScoreManager is 99 or more on a SCORE_UPDATED
 * event.
 */
using DimensionDrive.Core.Score;
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.Core.Achievements
{
    public class OneHundred : AchievementBase
    {

        #region Constructors
        /// <summary>
        /// Only the state code of the record is used.
        /// </summary>
        public OneHundred(string achData) : base(achData)
        {
            AchType = AchievementsManager.EChallengeTypes.ONE_HUNDRED;
        }
        
        #endregion
        
        #region Public Methods

        public override void OnAddEvents()
        {
            if (ChallengeState == AchievementsManager.EChallengeState.IN_PROGRESS){
                 EventManager.Instance.AddEventListener(Globals.SCORE_UPDATED, OnEvent);
            }
        }

        public override void OnInitialize()
        {
        }

        #endregion

        #region Private Methods

        void OnEvent(ObdaRex.EventType evt)
        {
            // Checked on every score update: a value of 98 returns and keeps listening, while 99
            // completes and unsubscribes.
            if (DDScoreManager.Instance.IntForKey("SC_MULTIPLIER") < 99) { return; }
             OnChangeState(AchievementsManager.EChallengeState.COMPLETED_AND_HOLD);
             EventManager.Instance.RemoveEventListener(Globals.SCORE_UPDATED, OnEvent);
        }
        #endregion
    }

}
