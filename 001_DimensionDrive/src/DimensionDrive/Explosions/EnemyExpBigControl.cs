/*
 * Big enemy explosion effect that, when its timer ends, returns itself to the big pool matching
 * its variant index.
 */
using UnityEngine;
using DimensionDrive.Explosions;
using PathologicalGames;

namespace DimensionDrive.Explosions
{
	public class EnemyExpBigControl : EnemyExplosionControl 
	{
		protected override void OnDestroyExplosion()
		{		
			ExplosionsManager.Instance.DespawnBigExplosion(myTransform, explosionNum);		
		}
	}
}
