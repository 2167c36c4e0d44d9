/*
 * Receives animation events from the blinds animations and forwards them to callbacks that the
 * blind controllers assign. Each method ignores its string argument. Each does nothing when its
 * callback is unset; BlindCloseControlDead, for example, never sets EnableSpinner.
 */
using System;
using DimensionDrive.Core.Configuration;
using DimensionDrive.Input;
using UnityEngine;

namespace DimensionDrive.UI
{	
	public class BlindCloseEventsControl : MonoBehaviour
	{
		public Action EnableSpinner { get; set; }

		public Action AnimationEnded { get; set; }
		
		public Action AnimationStarted { get; set; }
		
		public void OnEnableSpineer(string s)
		{
			if (EnableSpinner != null) {
				EnableSpinner.Invoke ();
			}
		}
		
		public void OnAnimationEnded (string s)
		{
			if (AnimationEnded != null) {
				AnimationEnded.Invoke ();
			}
		}
		
		public void OnAnimationStarted(string s)
		{
			if (AnimationStarted != null) {
				AnimationStarted.Invoke ();
			}
		}
	}
}
