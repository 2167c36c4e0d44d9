/*
 * Holds the state, life and destroyed-side count both boss sides share; new instances start
 * SLEEPING with 1000 life.
 */
using UnityEngine;

namespace DimensionDrive.Enemies {
	public class Boss01Data {
		public enum BOSS01_STATES
		{
			SLEEPING,
			ACTIVE,
			WAIT_TO_BE_DESTROYED,
			DESTROYED
		}
		
		
		public BOSS01_STATES state;
		public float bossLife;
		public float totalBossLife;
		public int sidesDestroyed;
		
		public Boss01Data ()
		{
			bossLife = 1000;
			totalBossLife = bossLife;
			sidesDestroyed = 0;
			state = BOSS01_STATES.SLEEPING;
		}
	}
}
