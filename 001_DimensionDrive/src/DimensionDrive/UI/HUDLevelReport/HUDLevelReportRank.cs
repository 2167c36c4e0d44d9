/*
 * Shows the player's rank in the report. Awake writes "0" as a placeholder, and OnEnableElement
 * turns the score manager's rank into a text key with GetRankString and displays that key's
 * localized text.
 */
using UnityEngine;
using UnityEngine.UI;
using ObdaRex;
using DimensionDrive.Core.Score;
using DimensionDrive.Core.Language;

namespace DimensionDrive.UI.HUDLevelReport{
	public class HUDLevelReportRank : ObdaRex.TAGameObject , IHUDLevelReportElement
	{
		//
		// VARIABLES
		//
		[SerializeField] private Text _rankTxt = null;
		//
		// PUBLIC
		//
		#region public
		
		public void OnEnableElement()
		{
			string rank = DDScoreManager.Instance.GetRankString(DDScoreManager.Instance.GetRank());
			_rankTxt.text = LocalizationManager.Instance.GetTextForKey(rank);
		}
		
		#endregion
		
		//
		// MANAGEMENT
		//
		private void Awake() 
		{
			myTransform = transform;

			_rankTxt.text = "0";
		}
	}
}
