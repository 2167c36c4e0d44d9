/*
 * Medium enemy explosion effect that, when its timer ends, returns itself to the medium pool
 * matching its variant index.
 */
using UnityEngine;
using DimensionDrive.Explosions;
using PathologicalGames;

namespace DimensionDrive.Explosions
{
	public class EnemyExpMedControl : EnemyExplosionControl 
	{
		protected override void OnDestroyExplosion()
		{		
			ExplosionsManager.Instance.DespawnMedExplosion(myTransform, explosionNum);		
		}
	}
}
