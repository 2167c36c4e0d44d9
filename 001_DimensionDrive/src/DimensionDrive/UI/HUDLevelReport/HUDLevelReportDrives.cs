/*
 * Fills the drive core lines of the level report. Awake caches the transform and shows "0" in both
 * labels. OnEnableElement, called by the report controller when it opens, writes DDScoreManager's
 * current drive count and the points earned from drives.
 */
using UnityEngine;
using UnityEngine.UI;
using ObdaRex;
using DimensionDrive.Core.Score;

namespace DimensionDrive.UI.HUDLevelReport{
	public class HUDLevelReportDrives : ObdaRex.TAGameObject , IHUDLevelReportElement
	{
		//
		// VARIABLES
		//
		[SerializeField] private Text _driveCoresNumTxt = null;
		[SerializeField] private Text _driveCoresPointsTxt = null;
		//
		// PUBLIC
		//
		#region public
		
		public void OnEnableElement()
		{
			_driveCoresNumTxt.text = DDScoreManager.Instance.GetCurrentDrives().ToString();
			_driveCoresPointsTxt.text = DDScoreManager.Instance.GetDrivesPoints().ToString();
		}
		
		#endregion
		
		//
		// MANAGEMENT
		//
		private void Awake() 
		{
			myTransform = transform;

			_driveCoresNumTxt.text = "0";
			_driveCoresPointsTxt.text = "0";
		}
	}
}
