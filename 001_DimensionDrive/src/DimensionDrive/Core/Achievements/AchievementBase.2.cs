/*
 * Base for achievement trackers that keep their progress in one text record, split on "#" with the
 * state code as part 0. Subclasses set AchType, parse later parts and subscribe to events in
 * OnAddEvents. On completion they call OnChangeState, which stores the new code, rebuilds the
 * record and hands it to AchievementsManager for saving.
 */
using ObdaRex;
using System;

namespace DimensionDrive.Core.Achievements
{
    public abstract class AchievementBase
    {

		#region Protected Members
		
		protected string [] _data;
        protected string _achData;
		protected AchievementsManager.EChallengeTypes _achType;
        protected AchievementsManager.EChallengeState _achState;
		
		#endregion
		
		#region Public Members
		

        #endregion
		
		#region Constructors
		
		public AchievementBase(string achData)
		{
            _achData = achData;
			_data = _achData.Split(new string[]{ "#" }, StringSplitOptions.RemoveEmptyEntries);
            // Codes 0, 1 and 2 map to the first three states, and any other number maps to DONE,
            // so a stored "3" and a stored "4" both load as DONE. A non-numeric part 0 makes
            // int.Parse throw.
            _achState = int.Parse(_data[0]) == 0 ? AchievementsManager.EChallengeState.IN_PROGRESS
                        : int.Parse(_data[0]) == 1 ? AchievementsManager.EChallengeState.COMPLETED_AND_HOLD
                        : int.Parse(_data[0]) == 2 ? AchievementsManager.EChallengeState.COMPLETED_AND_DISPLAYED
                        : AchievementsManager.EChallengeState.DONE;
        }
		
		#endregion

        #region Public Methods
        public abstract void OnAddEvents();
		public abstract void OnInitialize();

        #endregion

        #region Properties
        public AchievementsManager.EChallengeState ChallengeState
        {
            get { return _achState; }
            set { _achState = value; }
        }

        public AchievementsManager.EChallengeTypes AchType
        {
            get { return _achType; }
            set { _achType = value; }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// The code is written into part 0 and saved before _achState changes, so the saved record
        /// already carries the new state.
        /// </summary>
        protected void OnChangeState(AchievementsManager.EChallengeState state)
        {
            _data[0] = ((int)state).ToString();
            OnSaveData();
            _achState = state;
        }

        /// <summary>
        /// Needs at least five parts in _data, because the record is rebuilt from parts 0 to 4,
        /// each followed by Globals.ACH_SEPARATOR.
        /// </summary>
        protected void OnSaveData()
        {
            _achData = _data[0] + Globals.ACH_SEPARATOR;
            _achData += _data[1] + Globals.ACH_SEPARATOR;
            _achData += _data[2] + Globals.ACH_SEPARATOR;
            _achData += _data[3] + Globals.ACH_SEPARATOR;
            _achData += _data[4] + Globals.ACH_SEPARATOR;

            // The manager keeps every record and saves them together in the achievements file.
            AchievementsManager.Instance.OnSaveAchievement(_achType, _achData);
        }
        #endregion
    }

}
