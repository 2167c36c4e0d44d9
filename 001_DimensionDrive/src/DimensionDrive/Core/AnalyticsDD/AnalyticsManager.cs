/*
 * Singleton component that reports level starts to Unity Analytics. AddLevelStartEvent gathers
 * game mode, difficulty and level number into a dictionary. SendCustomeEvent then passes it to
 * Analytics.CustomEvent under the name "LevelStart".
 */
using System.Collections.Generic;
using UnityEngine.Analytics;
using DimensionDrive.Core.Configuration;

namespace DimensionDrive.Core.AnalyticsDD
{
    public class AnalyticsManager : SingletonAsComponent<AnalyticsManager>
    {
        #region Private members

        const string GAME_MODE = "GameMode";
        const string GAME_DIFF = "Difficulty";
        const string LEVEL_NUM = "LevelNum";
        /// <summary>
        /// Key for a tries count, which AddLevelStartEvent sends as 0.
        /// </summary>
        const string LEVEL_TRIES = "LevelTries";

        #endregion
        public AnalyticsManager()
        {
            
        }

        public static AnalyticsManager Instance
        {
            get { return (AnalyticsManager)SingletonInstance; }
            set { SingletonInstance = value; }
        }

        public void AddLevelStartEvent()
        {
            

            // Mode and difficulty are sent as strings via ToString, and the level number as an
            // int.
            Dictionary<string, object> eventDictionary = new Dictionary<string, object>()
            {
                {GAME_MODE, GameSettings.Instance.GameMode.ToString()},
                {GAME_DIFF, GameSettings.Instance.difficultyMode.ToString() },
                {LEVEL_NUM, GameCore.Instance.CurrentLevel },
                {LEVEL_TRIES, 0 }
            };

            SendCustomeEvent("LevelStart", eventDictionary);
        }

        void SendCustomeEvent(string eventName, Dictionary<string, object> eventData)
        {
            AnalyticsResult analyticsResult = Analytics.CustomEvent(eventName, eventData);
        }
    }
}
