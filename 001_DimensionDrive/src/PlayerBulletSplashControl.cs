/*
 * Pooled player splash that returns itself to its player's pool when its animation ends. isActive
 * makes this happen only once per spawn.
 */
using PathologicalGames;
using UnityEngine;
using ObdaRex;

public class PlayerBulletSplashControl : TAGameObject
{

	public int playerNum;
	void OnSpawned()
	{
		isActive = true;
	}

    public void OnAnimationEnded()
	{
		if(isActive)
		{
			EffectsManager.Instance.DeSpawnPlayerSplash(transform, playerNum);
			isActive = false;
		}
	}

    void OnDespawned()
	{
		// we move it back to the original owner pool
		transform.parent = playerNum == 1 ? EffectsManager.Instance.P1Pool : EffectsManager.Instance.P2Pool;
	}

}
