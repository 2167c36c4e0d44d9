using UnityEngine;
using DimensionDrive.Explosions;
using DimensionDrive.Cameras;

namespace DimensionDrive.Explosions
{
	public class PlayerExpControl : EnemyExplosionControl 
	{
		protected override void OnDestroyExplosion()
		{		
			ExplosionsManager.Instance.DespawnPlayerExplosion(myTransform);		
		}
	}
}
