/*
 * Fills the energy warning lines of the level report. Awake caches the transform and shows "0" in
 * both labels. OnEnableElement, called by the report controller when it opens, writes
 * DDScoreManager's energy warning count and the points tied to those warnings.
 */
using UnityEngine;
using UnityEngine.UI;
using ObdaRex;
using DimensionDrive.Core.Score;

namespace DimensionDrive.UI.HUDLevelReport{
	public class HUDLevelReportEnergy : ObdaRex.TAGameObject , IHUDLevelReportElement
	{
		//
		// VARIABLES
		//
		[SerializeField] private Text _energyWarningNumTxt = null;
		[SerializeField] private Text _energyWarningPointsTxt = null;
		//
		// PUBLIC
		//
		#region public
		
		public void OnEnableElement()
		{
			_energyWarningNumTxt.text = DDScoreManager.Instance.GetCurrentEnergyWarnings().ToString();
			_energyWarningPointsTxt.text = DDScoreManager.Instance.GetEnergyWarningsPoints().ToString();
		}

		#endregion

		//
		// MANAGEMENT
		//
		private void Awake() 
		{
			myTransform = transform;

			_energyWarningNumTxt.text = "0";
			_energyWarningPointsTxt.text = "0";
		}
	}
}
