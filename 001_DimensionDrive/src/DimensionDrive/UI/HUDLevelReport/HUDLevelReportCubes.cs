/*
 * Fills the data cube lines of the level report. Awake caches the transform and shows "0" in both
 * labels. OnEnableElement, called by the report controller when it opens, writes DDScoreManager's
 * current data cube count and the points earned from them.
 */
using UnityEngine;
using UnityEngine.UI;
using ObdaRex;
using DimensionDrive.Core.Score;

namespace DimensionDrive.UI.HUDLevelReport{
	public class HUDLevelReportCubes : ObdaRex.TAGameObject , IHUDLevelReportElement
	{
		//
		// VARIABLES
		//
		[SerializeField] private Text _dataCubesNumTxt = null;
		[SerializeField] private Text _dataCubesPointsTxt = null;
		//
		// PUBLIC
		//
		#region public
		
		public void OnEnableElement()
		{
			_dataCubesNumTxt.text = DDScoreManager.Instance.GetCurrentDataCubes().ToString();
			_dataCubesPointsTxt.text = DDScoreManager.Instance.GetDataCubesPoints().ToString();
		}

		#endregion

		//
		// MANAGEMENT
		//
		private void Awake() 
		{
			myTransform = transform;

			_dataCubesNumTxt.text = "0";
			_dataCubesPointsTxt.text = "0";
		}
	}
}
