/*
 * Drives the player's left and right energy bars on the HUD. Awake hides both bar objects and
 * OnEnableBars shows them. OnEnergyUpdate, called from outside, copies player1's two energy values
 * into the bar fills and percent labels, then compares each value with player1's EnergyWarning to
 * start or cancel a looping LeanTween pulse on that bar. Whether a bar is already tweening is the
 * only state kept, so repeated updates below the threshold do not stack tweens.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace DimensionDrive.UI.HUD{

	public class HUDEnergyBarsController: ObdaRex.TAGameObject
	{
		//
		// VARIABLES
		//
		[SerializeField] private GameObject leftEnergyGO = null;
		[SerializeField] private GameObject rigthEnergyGO = null;
		[SerializeField] private Image leftEnergyBar, rightEnergyBar;
		[SerializeField] private Text leftEnergyText, rigthEnergyText;
		//
		// MANAGEMENT
		//		

		private void Awake() 
		{
			OnInitialize();	
		}

		#region public

		public void OnEnableBars()
		{
			leftEnergyGO.SetActive(true);
			rigthEnergyGO.SetActive(true);
		}

		public void OnInitialize()
		{
			leftEnergyGO.SetActive(false);
			rigthEnergyGO.SetActive(false);
		}

		public void OnEnergyUpdate()
		{
			//left bar
			float leftEnergy = GameCore.Instance.player1.energyData.leftEnergy;

			//right bar
			float rightEnergy = GameCore.Instance.player1.energyData.rightEnergy;

			float energyWarning = GameCore.Instance.player1.EnergyWarning;
			
			leftEnergyBar.fillAmount = leftEnergy;
			// Energy is a 0..1 fraction, so 0.456 becomes 45.6, which Convert.ToInt32 rounds to 46
			// and shows as "46%".
			leftEnergyText.text = Convert.ToInt32(leftEnergy*100).ToString() + "%";
			
			rightEnergyBar.fillAmount = rightEnergy;
			rigthEnergyText.text = Convert.ToInt32(rightEnergy*100).ToString() + "%";

			CheckEnergyBars(leftEnergy, energyWarning, leftEnergyBar.gameObject, leftEnergyBar.rectTransform, leftEnergyBar);
			CheckEnergyBars(rightEnergy, energyWarning, rightEnergyBar.gameObject, rightEnergyBar.rectTransform, rightEnergyBar);
		}

		#endregion

		/// <summary>
		/// A value exactly equal to the warning level matches neither branch, so the bar keeps
		/// whatever animation state it already had.
		/// </summary>
		private void CheckEnergyBars(float _ennergy, float _energyWarning, GameObject _go, RectTransform _rect, Image _img)
		{
			if(_ennergy < _energyWarning)
			{
				if(!LeanTween.isTweening(_go))
				{
					AddEnergyAnim(_go, _rect);
				}
			}
			else if (_ennergy > _energyWarning)
			{
				if (LeanTween.isTweening(_go))
				{
					CancelEnergyAnim(_go, _img);	
				}
			}
		}

		private void AddEnergyAnim(GameObject _go, RectTransform _rect)
		{
			LeanTween.color(_rect, new Color(1,0.345f,0.345f,1), 0.3f).setEase(LeanTweenType.easeOutSine).setLoopPingPong();
			LeanTween.scale(_go, new Vector3(-1.5f,1,1), 0.3f).setEase(LeanTweenType.easeOutSine).setLoopPingPong();
		}

		private void CancelEnergyAnim(GameObject go, Image img)
		{
			LeanTween.cancel(go);
			// Restores the resting look of white color and an x scale of -1; the pulse swings x
			// toward -1.5, so the bar stays mirrored throughout.
			img.color = Vector4.one;
			go.transform.localScale = new Vector3(-1.0f,1,1);
		}
	}
}
