/*
 * Shows player1's remaining lives as text: Start hides the container, OnEnableLives reveals it and
 * writes the count, and OnUpdateLives rewrites it, so 3 lives reads "x3".
 */
using UnityEngine;
using UnityEngine.UI;
using ObdaRex;

namespace DimensionDrive.UI.HUD{
	public class HUDLivesController : ObdaRex.TAGameObject
	{
		//
		// VARIABLES
		//
		[SerializeField] private GameObject livesContainer = null;

		[SerializeField] private Text livesText = null;

		//
		// MANAGEMENT
		//
		private void Start() 
		{
			OnInitialize();
		}

		#region public

		public void OnInitialize()
		{
			livesContainer.SetActive(false);
		}

		public void OnEnableLives()
		{
			livesContainer.SetActive(true);
			
			livesText.text = "x" + GameCore.Instance.player1.Lives.ToString();
		}
		
		public void OnUpdateLives()
		{
			livesText.text = "x" + GameCore.Instance.player1.Lives.ToString();
		}

		#endregion
	}
}
