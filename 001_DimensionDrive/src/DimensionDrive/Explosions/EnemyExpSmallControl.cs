/*
 * Small enemy explosion effect that, when its timer ends, returns itself to the small pool
 * matching the variant index it was spawned with.
 */
using UnityEngine;
using DimensionDrive.Explosions;
using PathologicalGames;

namespace DimensionDrive.Explosions
{
	public class EnemyExpSmallControl : EnemyExplosionControl 
	{
		protected override void OnDestroyExplosion()
		{		
			ExplosionsManager.Instance.DespawnSmallExplosion(myTransform, explosionNum);		
		}
	}
}
