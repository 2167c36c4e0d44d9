/*
 * Flashes a set of HUD images whenever a SHIELD_IMPACT event arrives. Every image is snapped to
 * full opacity, then a LeanTween value tween on this object fades alpha from 1 to 0 through
 * OnFadeOut. Only alpha is ever written, so each image keeps its own RGB tint.
 */
using UnityEngine;
using UnityEngine.UI;
using DimensionDrive.Core.GameLogic.Interfaces;

namespace DimensionDrive.UI.HUD{
	public class HUDPlayerImactController : ObdaRex.TAGameObject , IInitializableObject
	{
		//
		// VARIABLES
		//
		[SerializeField] private LeanTweenType easeType;
		[SerializeField] private Image[] images;
		[SerializeField] private int timeToFade = 1;
		//
		// MANAGEMENT
		//
		private void Start() 
		{
			OnInitializeBase();

			ObdaRex.EventManager.Instance.AddEventListener(Globals.SHIELD_IMPACT, OnEvent);
		}

		#region public
		
		public void OnInitializeBase()
		{
			// Cancelling tweens on this object stops a running fade, so it cannot raise alpha
			// again after this reset.
			LeanTween.cancel(gameObject);

			for(int i = 0; i < images.Length; i++)
			{
				images[i].color = new Color(images[i].color.r, images[i].color.g, images[i].color.b, 0);
			}	
		}

		#endregion

		#region events

		private void OnEvent(ObdaRex.EventType evt)
		{
			for(int i = 0; i < images.Length; i++)
			{
				images[i].color = new Color(images[i].color.r, images[i].color.g, images[i].color.b, 1);
			}

			// timeToFade is an int, so fade lengths come in whole seconds.
			LeanTween.value(gameObject, OnFadeOut, 1.0f, 0.0f, timeToFade).setEase(easeType);
		}

		private void OnFadeOut(float val)
		{
			for(int i = 0; i < images.Length; i++)
			{
				images[i].color = new Color(images[i].color.r, images[i].color.g, images[i].color.b, val);
			}
		}

		#endregion
	}
}
