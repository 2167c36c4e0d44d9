/*
 * Shows the level's points in the report: Awake caches the transform and writes "0", and
 * OnEnableElement, called by the report controller, replaces it with DDScoreManager's current
 * points.
 */
using UnityEngine;
using UnityEngine.UI;
using ObdaRex;
using DimensionDrive.Core.Score;

namespace DimensionDrive.UI.HUDLevelReport{
	public class HUDLevelReportPoints : ObdaRex.TAGameObject , IHUDLevelReportElement
	{
		//
		// VARIABLES
		//
		[SerializeField] private Text _levelPointsTxt = null;
		//
		// PUBLIC
		//
		#region public
		
		public void OnEnableElement()
		{
			_levelPointsTxt.text = DDScoreManager.Instance.GetCurrentPoints().ToString();
		}
		
		#endregion
		
		//
		// MANAGEMENT
		//
		private void Awake() 
		{
			myTransform = transform;

			_levelPointsTxt.text = "0";
		}
	}
}
