/*
 * Completes once data cubes report enabled for Globals.NINE to TWELVE. It listens for pickups only
 * while IN_PROGRESS and in a level above EIGHT and below THIRTEEN.
 */
using DimensionDrive.Core.Configuration;
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.Core.Achievements
{
    public class Erudite : AchievementBase
    {
		#region Constructors
		
		public Erudite(string achData) : base(achData)
		{
            AchType = AchievementsManager.EChallengeTypes.ERUDITE;
        }
		
		#endregion
		
		#region Public Methods

        public override void OnAddEvents()
        {
            // The level is checked once, at subscription, against the level current then.
            if (ChallengeState == AchievementsManager.EChallengeState.IN_PROGRESS && GameCore.Instance.CurrentLevel > Globals.EIGHT && GameCore.Instance.CurrentLevel < Globals.THIRTEEN)
            {
                EventManager.Instance.AddEventListener(Globals.PU_DATA_CUBE, OnEvent);
            }
        }

        public override void OnInitialize()
        {
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Each pickup re-checks all four levels. If any is not enabled, nothing changes and the
        /// listener stays.
        /// </summary>
        void OnEvent(ObdaRex.EventType evt)
        {
            if (Configuration.PlayerSettings.Instance.IsDCEnabledForLevel(Globals.NINE) &&
				Configuration.PlayerSettings.Instance.IsDCEnabledForLevel(Globals.TEN) &&
				Configuration.PlayerSettings.Instance.IsDCEnabledForLevel(Globals.ELEVEN) &&
				Configuration.PlayerSettings.Instance.IsDCEnabledForLevel(Globals.TWELVE))
            {
                OnChangeState(AchievementsManager.EChallengeState.COMPLETED_AND_HOLD);
                EventManager.Instance.RemoveEventListener(Globals.PU_DATA_CUBE, OnEvent);
            }
        }
        #endregion
    }
}
