using System;
using UnityEngine;
using Rewired;
using System.Xml.Serialization;
using DimensionDrive.Core.Configuration;

namespace DimensionDrive.Core.Achievements
{
    /// <summary>
    /// The data is comma-separated text: field 0 is the ID and field 1 the state name. Subclasses
    /// may use further fields, and GetData writes all of them back.
    /// </summary>
    public abstract class AchievementBase
    {
        protected string[] _data;

        /// <summary>
        /// State of current acheivement
        /// </summary>
        public AchievementsManager.EChallengeState ChallengeState
        {
            get;
            set;
        }

        /// <summary>
        /// Type of acheivement
        /// </summary>
        public AchievementsManager.EChallengeTypes AchType
        {
            get;
            protected set;
        }

        /// <summary>
        /// Current acheivement ID
        /// </summary>
        public string AchID
        {
            get;
            protected set;
        }

        public AchievementBase(string achData)
        {            
            // RemoveEmptyEntries drops empty fields, so "a,,b" yields two fields and GetData
            // writes "a,b". Fewer than two fields makes the indexing throw, and a state name that
            // is not in the enum makes Enum.Parse throw.
            _data = achData.Split(new string[1] { "," }, StringSplitOptions.RemoveEmptyEntries);
            AchID = _data[0];
            ChallengeState = (AchievementsManager.EChallengeState)Enum.Parse(typeof(AchievementsManager.EChallengeState), _data[1]);
        }

        /// <summary>
        /// Get the curent data of acheivement.
        /// </summary>
        /// <returns>Data of current acheivement</returns>
        public string GetData()
        {
            return string.Join(",", _data);
        }

        //--------------
        // Add events for current acheivement
        //--------------
        public abstract void OnAddEvents();

        //--------------
        // Initialize a achievement
        //--------------
        public abstract void OnInitialize();

        /// <summary>
        /// Change the current achievement state.
        /// </summary>
        /// <param name="newState">The new state of acheivement</param>
        protected void OnChangeState(AchievementsManager.EChallengeState newState)
        {
            Debug.Log("------------------------------\nEvent " + _data[0] + " changed state to " + newState.ToString() + "\n------------------------------\n");
            ChallengeState = newState;
            // Keeps the text in step with the property, so GetData reports the new state.
            _data[1] = newState.ToString();
        }
    }
}
