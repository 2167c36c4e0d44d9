/*
 * Holds the two input help selectors and initializes both in OnInitializeInput, which the level
 * report controller calls each time its report opens.
 */
using UnityEngine;
using DimensionDrive.Input;

namespace DimensionDrive.UI.HUD{
	public class HUDInputControl : ObdaRex.TAGameObject
	{
		//
		// VARIABLES
		//
		[SerializeField] private InputHelpBTNPlatformController _continueSelector = null;
		[SerializeField] private InputHelpBTNPlatformController _restartSelector = null;

		#region public
		public void OnInitializeInput()
		{
			_continueSelector.OnInitialize();
			_restartSelector.OnInitialize();
		}

		#endregion
	}
}
