using DimensionDrive.Core.Configuration;

namespace DimensionDrive.Core.UI.HUD
{
    /// <summary>
    /// Tells which mode is being played, the prefix that keeps each mode's saved progress apart.
    /// </summary>
    public class TimeTrialManager
    {
        private static TimeTrialManager instance;

        public static TimeTrialManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new TimeTrialManager();
                return instance;
            }
        }

        public GameSettings.GAME_MODES GetCurrentMod()
        {
            return GameSettings.Instance.GameMode;
        }
    }
}
