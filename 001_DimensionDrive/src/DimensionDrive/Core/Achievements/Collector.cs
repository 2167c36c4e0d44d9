/*
 * Completes once data cubes report enabled for all of levels Globals.ONE to FOUR. This is checked
 * on each data cube pickup event received while IN_PROGRESS in a level below Globals.FIVE.
 */
using DimensionDrive.Core.Configuration;
using ObdaRex;
using UnityEngine;


namespace DimensionDrive.Core.Achievements
{
    public class Collector : AchievementBase
    {
		#region Constructors
		
		public Collector(string achData) : base(achData)
		{
            AchType = AchievementsManager.EChallengeTypes.COLLECTOR;
        }
		
		#endregion
		
		#region Public Methods

        public override void OnAddEvents()
        {
            // CurrentLevel is read only when subscribing, so the gate applies to the level current
            // when AchievementsManager.OnRegisterEvents runs.
            if(ChallengeState == AchievementsManager.EChallengeState.IN_PROGRESS && GameCore.Instance.CurrentLevel < Globals.FIVE)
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
        ///  Event listener for achievement
        /// </summary>
        /// <param name="evt">Event arg</param>
        void OnEvent(ObdaRex.EventType evt)
        {
            // check to see if first four levels are completed
            if (Configuration.PlayerSettings.Instance.IsDCEnabledForLevel(Globals.ONE) &&
				Configuration.PlayerSettings.Instance.IsDCEnabledForLevel(Globals.TWO) &&
				Configuration.PlayerSettings.Instance.IsDCEnabledForLevel(Globals.THREE) &&
				Configuration.PlayerSettings.Instance.IsDCEnabledForLevel(Globals.FOUR))
            {
                 // Reached on the first pickup event at which all four levels report enabled.
                 // Earlier events leave the listener in place.
                 OnChangeState(AchievementsManager.EChallengeState.COMPLETED_AND_HOLD);
                 EventManager.Instance.RemoveEventListener(Globals.PU_DATA_CUBE, OnEvent);
            }

        }
        #endregion
    }
}
