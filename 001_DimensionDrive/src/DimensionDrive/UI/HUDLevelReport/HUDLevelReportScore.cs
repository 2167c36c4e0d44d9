/*
 * Shows the total score in the report: Awake caches the transform and writes "0", and
 * OnEnableElement, called by the report controller, replaces it with DDScoreManager's total
 * points.
 */
using UnityEngine;
using UnityEngine.UI;
using DimensionDrive.Core.Score;
using ObdaRex;

namespace DimensionDrive.UI.HUDLevelReport{
	public class HUDLevelReportScore : ObdaRex.TAGameObject , IHUDLevelReportElement
	{
		//
		// VARIABLES
		//
		[SerializeField] private Text _totalScoreTxt = null;
		//
		// PUBLIC
		//
		#region public
		
		public void OnEnableElement()
		{
			_totalScoreTxt.text = DDScoreManager.Instance.GetTotalPoints().ToString();
		}
		
		#endregion
		
		//
		// MANAGEMENT
		//
		private void Awake() 
		{
			myTransform = transform;

			_totalScoreTxt.text = "0";
		}
	}
}
