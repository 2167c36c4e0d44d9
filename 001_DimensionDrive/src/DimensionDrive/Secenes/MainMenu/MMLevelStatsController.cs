/*
 * Shows the saved data-cube count, score and rank for one global level number; Start sets the
 * fields to zero or empty, and OnUpdateLevelStats fills them from the player's saved values.
 */
using UnityEngine;
using DimensionDrive.Core.Configuration;
using UnityEngine.UI;
using DimensionDrive.Core.TextUtils;
using DimensionDrive.Core.Score;
using static ObdaRex.Utils;
using ObdaRex;

namespace DimensionDrive.Secenes.MainMenu
{
    public class MMLevelStatsController : TAGameObject 
    {
        [SerializeField]
        private Text dataCubesText = null;
        [SerializeField]
        private Text dataCubesLevelText = null;
        [SerializeField]
        private Text scoreText = null;
        [SerializeField]
        private TextLocalizer rankText = null;

        void Start()
        {
            dataCubesText.text = "0";
            scoreText.text = "0";
            rankText.Text = string.Empty;
        }

        public void OnUpdateLevelStats(int level)
        {
            dataCubesText.text = PlayerSettings.Instance.GetLevelDataCubes(level);
         
            scoreText.text = PlayerSettings.Instance.GetLevelScore(level);
            // The rank is stored as a string and parsed with int.Parse, which throws
            // FormatException on non-numeric text; the number is then turned into display text by
            // the score manager.
            rankText.Text = DDScoreManager.Instance.GetRankString(int.Parse(PlayerSettings.Instance.GetLevelRank(level)));
            

        }
    }
}
