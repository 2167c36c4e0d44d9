/*
 * Boss explosion effect that, when its timer ends, returns itself to the single boss pool in
 * ExplosionsManager.
 */
using UnityEngine;
using DimensionDrive.Explosions;

namespace DimensionDrive.Explosions
{
	public class BossExpControl : EnemyExplosionControl 
	{
		protected override void OnDestroyExplosion()
		{		
			ExplosionsManager.Instance.DespawnBossExplosion(myTransform);		
		}
	}
}
