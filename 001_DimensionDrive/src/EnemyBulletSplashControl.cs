using UnityEngine;
using PathologicalGames;
using ObdaRex;

/// <summary>
/// Pooled enemy splash that despawns itself once its animation ends.
/// </summary>
public class EnemyBulletSplashControl : TAGameObject
{
	void OnSpawned()
	{
		isActive = true;
	}

    public void OnAnimationEnded()
	{
		// The flag guards against a second despawn if the animation event fires again before the
		// next spawn.
		if(isActive)
		{
			EffectsManager.Instance.DeSpawnEnemySplash(transform);
			isActive = false;
		}
	}

    /// <summary>
    /// Despawning returns the instance to the enemy pool's transform.
    /// </summary>
    void OnDespawned()
	{
		// we move it back to the original owner pool
		transform.parent = EffectsManager.Instance.EnemyPool;
	}

}
