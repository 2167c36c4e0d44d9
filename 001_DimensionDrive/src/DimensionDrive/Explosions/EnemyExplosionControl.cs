/*
 * Base for pooled explosion effects. On spawn it records its parent and transform. Initialize
 * starts the volumetric effect and a timeToDestroy timer, and when that timer fires the subclass
 * hands the object back to its pool in ExplosionsManager.
 */
using UnityEngine;
using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.Core.GameLogic;
using PathologicalGames;
using ObdaRex;

namespace DimensionDrive.Explosions
{
	public abstract class EnemyExplosionControl : TAGameObject {
		
		[SerializeField]
		private GameObject volumetricExplosion;
		
		[SerializeField]
		private VolumetricExplosion volumetricExplosionControl;
		
		[SerializeField]
		private float timeToDestroy = 1f;

		protected int explosionNum;

		private Transform parent;
		
		void OnSpawned()
		{
            parent = transform.parent;
			myTransform = transform;

		}
		
		void OnDepawned()
		{
			// Puts the object back under the parent it had when it was spawned.
			transform.parent = parent;    
		}

		public void Initialize(int num=0)
		{
            // Unity cannot start a coroutine on an inactive object, so an inactive explosion is
            // neither started nor timed.
            if (!gameObject.activeSelf)
            {
                return;
            }

			// The subclasses use this pool index to despawn into the pool they came from.
			explosionNum = num;

			volumetricExplosionControl.Initialize (1f);
			StartCoroutine (new Timer (timeToDestroy, false, OnDestroyExplosion).Start ());
		}
		
		protected abstract void OnDestroyExplosion();
	}
}
