/*
 * Completes once data cubes report enabled for levels Globals.FIVE to EIGHT. It listens for
 * pickups only while IN_PROGRESS and in a level above FOUR and below NINE.
 */
using DimensionDrive.Core.Configuration;
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.Core.Achievements
{
    class Librarian : AchievementBase
    {
        /// <summary>
        /// Nothing beyond the state code is read from the record.
        /// </summary>
        public Librarian(string achData) : base(achData)
        {
            AchType = AchievementsManager.EChallengeTypes.LIBRARIAN;
        }

        public override void OnAddEvents()
        {
            if (ChallengeState == AchievementsManager.EChallengeState.IN_PROGRESS && GameCore.Instance.CurrentLevel > Globals.FOUR && GameCore.Instance.CurrentLevel < Globals.NINE)
            {
                EventManager.Instance.AddEventListener(Globals.PU_DATA_CUBE, OnEvent);
            }
        }

        public override void OnInitialize()
        {
        }

        /// <summary>
        /// Every pickup re-checks all four levels, and any level not enabled keeps it listening.
        /// </summary>
        void OnEvent(ObdaRex.EventType evt)
        {
            if (Configuration.PlayerSettings.Instance.IsDCEnabledForLevel(Globals.FIVE) &&
				Configuration.PlayerSettings.Instance.IsDCEnabledForLevel(Globals.SIX) &&
				Configuration.PlayerSettings.Instance.IsDCEnabledForLevel(Globals.SEVEN) &&
				Configuration.PlayerSettings.Instance.IsDCEnabledForLevel(Globals.EIGHT))
            {
                OnChangeState(AchievementsManager.EChallengeState.COMPLETED_AND_HOLD);
                EventManager.Instance.RemoveEventListener(Globals.PU_DATA_CUBE, OnEvent);
            }
        }
    }
}
