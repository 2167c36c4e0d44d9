/*
 * Calls onOuterRingImpact whenever a collider tagged PlayerWeapons enters this outer-ring trigger.
 */
using UnityEngine;
using ObdaRex;

namespace DimensionDrive.Enemies {
	public class Boss01OutRingTrigger : TAGameObject {
		public System.Action onOuterRingImpact;
		private void OnTriggerEnter(Collider _other)
		{		
			if(_other.tag.Equals("PlayerWeapons"))
			{
				onOuterRingImpact();
			} 
		}
	}
}
