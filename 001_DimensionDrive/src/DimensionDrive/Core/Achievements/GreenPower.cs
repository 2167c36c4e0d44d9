/*
 * Flags the current level with "1" on each ACH_CLEAN_ENERGY event and completes once at least
 * _numOfLevels flags are set. _numOfLevels comes from record part 2 and the flags from splitting
 * part 3. Completion saves COMPLETED_AND_HOLD and removes the listener.
 */
using ObdaRex;
using System;
using UnityEngine;

namespace DimensionDrive.Core.Achievements
{
    public class GreenPower : AchievementBase
    {
        #region Public Members

        string[] _levelsNoEnergy;
        int _numOfLevels;

        #endregion

        #region Constructors

        public GreenPower(string achData) : base(achData)
        {
             AchType = AchievementsManager.EChallengeTypes.GREEN_POWER;
             _numOfLevels = int.Parse(_data[2]);
             _levelsNoEnergy = _data[3].Split(new string[] { "#" }, System.StringSplitOptions.RemoveEmptyEntries);
        }
		
		#endregion
		
		#region Public Methods

        public override void OnAddEvents()
        {
            if (ChallengeState == AchievementsManager.EChallengeState.IN_PROGRESS)
            {
                EventManager.Instance.AddEventListener(Globals.ACH_CLEAN_ENERGY, OnEvent);
            }
        }

        public override void OnInitialize()
        {
        }

        #endregion

        #region Private Methods

        void OnEvent(ObdaRex.EventType evt)
        {
            // CurrentLevel is used 1-based, so level 1 sets element 0, and the level must lie
            // between 1 and the number of flags. Flagging the same level again leaves the count
            // unchanged.
            _levelsNoEnergy[GameCore.Instance.CurrentLevel - 1] = "1";
            int noEnergyCount = 0;

            // Counts the entries set to "1". With 12 flags and _numOfLevels 6, it completes once
            // six or more are "1".
            for(int i = 0; i < _levelsNoEnergy.Length; i++)
            {
                if(_levelsNoEnergy[i] == "1")
                {
                    noEnergyCount++;
                }
            }

            if (noEnergyCount < _numOfLevels)
            {
                // Below the target the listener stays attached for later events.
                return;
            }

            OnChangeState(AchievementsManager.EChallengeState.COMPLETED_AND_HOLD);
            EventManager.Instance.RemoveEventListener(Globals.ACH_CLEAN_ENERGY, OnEvent);
        }
        #endregion
    }
}
