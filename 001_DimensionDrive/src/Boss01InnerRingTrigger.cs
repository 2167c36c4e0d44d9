/*
 * Calls onInnerRingImpact whenever a collider tagged PlayerWeapons enters this trigger.
 */
using UnityEngine;
using ObdaRex;

public class Boss01InnerRingTrigger : TAGameObject {

	public System.Action onInnerRingImpact;
	private void OnTriggerEnter(Collider _other)
	{		
		if(_other.tag.Equals("PlayerWeapons"))
		{
			onInnerRingImpact();
		} 
	}

}
