/*
 * Relays trigger hits to the callbacks set by Initialize: Player-tagged colliders call the
 * collision callback, and PlayerWeapons-tagged ones the bullets callback. Initialize must run
 * first, since both callbacks are invoked without a null check.
 */
using UnityEngine;
using ObdaRex;

public class FixElementsTrigger : TAGameObject
{
	private OnPlayerCollision onPlayerCollision;
	private OnPlayerBullets onPlayerBullets;
	public delegate void OnPlayerCollision();
	public delegate void OnPlayerBullets ();

	public void Initialize(OnPlayerCollision _onPlayerCollision, OnPlayerBullets _onPlayerBullets)
	{
		onPlayerCollision = _onPlayerCollision;
		onPlayerBullets = _onPlayerBullets;
	}
	
	private void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			onPlayerCollision();
		}else if(other.tag == "PlayerWeapons"){
			onPlayerBullets();
		}
	}
}
