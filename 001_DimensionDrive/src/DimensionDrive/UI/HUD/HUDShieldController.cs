/*
 * Mirrors player1's shield count as a row of icons, each paired by index with an effect object.
 * OnEnableShields shows the container, hides every icon, then pops in one icon per current shield.
 * After that, OnShieldUpdate, called from outside, steps currentNumberShields toward
 * player1.shield one icon at a time, growing new icons in or shrinking the top ones out. Because
 * icons and effects are indexed by shield count, those arrays must be at least as long as the
 * largest shield value.
 */
using UnityEngine;
using UnityEngine.UI;
using DimensionDrive.Core;
using ObdaRex;

namespace DimensionDrive.UI.HUD{
	public class HUDShieldController : ObdaRex.TAGameObject
	{
		//
		// VARIABLES
		//
		[SerializeField] private GameObject ShieldsContainer = null;
		[SerializeField] private GameObject[] IconsGO = null;
		[SerializeField] private GameObject[] fxGO = null;
		[SerializeField] private GameObject[] ShieldObjectsGO = null;

		private int currentNumberShields = 0;
		[SerializeField] private float animationTime = 0.2f;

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
			ShieldsContainer.SetActive(false);
		}

		public void OnEnableShields()
		{
			ShieldsContainer.SetActive(true);
			OnResetShield();
			currentNumberShields = GameCore.Instance.player1.shield;
			for(int i = 0; i < GameCore.Instance.player1.shield; i++)
			{
				fxGO[i].SetActive(true);
				IconsGO[i].SetActive(true);
				IconsGO[i].transform.localScale = new Vector3(0,0,0);
				// Each pop-in grows from scale 0 to 1 with an elastic ease over 5.25 seconds.
				LeanTween.scale(IconsGO[i], new Vector3(1,1,1), 5.25f).setEase(LeanTweenType.easeOutElastic);
			}
		}
		
		private void OnEnableShieldIcon()
		{
			currentNumberShields++;
			if(currentNumberShields >= GameCore.Instance.player1.shield)
			{
				return;
			}
			
			fxGO[currentNumberShields].SetActive(true);
			IconsGO[currentNumberShields].SetActive(true);
			IconsGO[currentNumberShields].transform.localScale = new Vector3(0,0,0);
			LeanTween.scale(IconsGO[currentNumberShields], new Vector3(1,1,1), 5.25f).setEase(LeanTweenType.easeOutElastic);

			StartCoroutine(new Timer(animationTime,false,OnEnableShields).Start());
		}
		
		public void OnResetShield()
		{
			for(int i = 0; i < IconsGO.Length; i++)
			{
				// Shield slots at or beyond the player's maximum shield are turned off entirely,
				// not just their icon.
				if(i >= GameCore.Instance.player1.shieldController.GetMaxShield())
				{
					ShieldObjectsGO[i].SetActive(false);
				}
				
				IconsGO[i].SetActive(false);
				fxGO[i].SetActive(false);
			}

		}
		
		public void OnShieldUpdate()
		{
			if(GameCore.Instance.player1 == null)
			{
				return;
			}
			
			int currValue = GameCore.Instance.player1.shield;
			currentNumberShields = currentNumberShields < 0 ? 0 : currentNumberShields;
			if(currentNumberShields < currValue)
			{
				while(currentNumberShields < currValue)
				{
					//we cancel the lefantween in case of overlapping
					LeanTween.cancel(IconsGO[currentNumberShields]);
					IconsGO[currentNumberShields].transform.localScale = new Vector3(0,0,0);
					fxGO[currentNumberShields].SetActive(true);
					IconsGO[currentNumberShields].SetActive(true);
					LeanTween.scale(IconsGO[currentNumberShields], new Vector3(1,1,1), 0.25f).setEase(LeanTweenType.easeOutElastic);
					currentNumberShields++;
				}
			}
			else if(currentNumberShields > currValue)
			{
				
				// Removes icons from the top: with 3 shown and 1 remaining, indices 2 then 1
				// shrink to scale 0 with their effects off, leaving the count at 1.
				while(currentNumberShields > currValue)
				{
					if(currentNumberShields <= 0)
					{
						return;
					}
					
					LeanTween.cancel(IconsGO[currentNumberShields-1]);
					IconsGO[currentNumberShields-1].transform.localScale = new Vector3(1.0f,1.0f,1.0f);
					fxGO[currentNumberShields-1].SetActive(false);
					// The icon is kept active so that its shrink tween stays visible.
					IconsGO[currentNumberShields-1].SetActive(true);
					LeanTween.scale(IconsGO[currentNumberShields-1], new Vector3(0,0,0), 0.25f).setEase(LeanTweenType.easeOutElastic);
					currentNumberShields--;
				}
			}
		}

		#endregion
	}
}
