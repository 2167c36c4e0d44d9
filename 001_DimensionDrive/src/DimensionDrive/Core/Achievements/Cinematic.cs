using System;
using ObdaRex;
using UnityEngine;
using DimensionDrive.Core.Configuration;


namespace DimensionDrive.Core.Achievements
{
    /// <summary>
    /// Holds one flag per level, indexed by level minus one; "0" means the cutscene is unseen.
    /// </summary>
    public class Cinematic : AchievementBase
    {
        #region Public Members

        public string[] _cutsceneSeen;
 
        #endregion

        #region Constructors

        public Cinematic(string achData) : base(achData)
        {
            AchType = AchievementsManager.EChallengeTypes.CINEMATIC;
            _cutsceneSeen = _data[2].Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
        }

        #endregion

        #region Public Methods

        public override void OnAddEvents()
        {
            // Levels are 1-based, so level 1 reads element 0. It listens only while this level's
            // cutscene is unseen; a level without a flag (the tutorial, level 0) has none.
            int level = GameCore.Instance.CurrentLevel;
            if(ChallengeState == AchievementsManager.EChallengeState.IN_PROGRESS && level >= 1 && level <= _cutsceneSeen.Length && _cutsceneSeen[level - 1] == "0" )
            {
                 EventManager.Instance.AddEventListener(Globals.ACH_CINEMATIC, OnEvent);
            }
        }

        public override void OnInitialize()
        {
        }


        #endregion

        #region Private Methods


        /// <summary>
        /// Event listener for achievement
        /// </summary>
        /// <param name="evt">Event arg</param>
        void OnEvent(ObdaRex.EventType evt)
        {
             // Marks the current level as seen before scanning, so the last missing cutscene
             // completes on this event.
             _cutsceneSeen[GameCore.Instance.CurrentLevel - 1] = "1";
            bool addAch = true;

            // check if all cutescense are seen
            for(int i = 0; i < _cutsceneSeen.Length; i++)
            {
                // Any "0" blocks completion. Every other value counts as seen.
                if(_cutsceneSeen[i] == "0")
                {
                    addAch = false;
                }
            }

            if(!addAch)
            {
                return;
            }

            OnChangeState(AchievementsManager.EChallengeState.COMPLETED_AND_HOLD);
            EventManager.Instance.RemoveEventListener(Globals.ACH_CINEMATIC, OnEvent);
        }
        #endregion
    }
}
