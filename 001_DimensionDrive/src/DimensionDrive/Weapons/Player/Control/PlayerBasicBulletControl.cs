/*
 * Moves a pooled basic player shot forward along its local z axis at PlayerWeaponManager's
 * WeaponSpeed and hands it back to PlayerWeaponManager when it hits something. OnSpawned reads the
 * active weapon and the speed once, OnTriggerEnter despawns the shot, and OnDespawned restores the
 * parent recorded at spawn.
 */
using UnityEngine;
using DimensionDrive.Weapons.Player.Control;

namespace DimensionDrive.Weapons.Player.Control
{
	/**
	 * 
	 * Control script for the basic player bullet
	 * 
	 **/
	public class PlayerBasicBulletControl : PlayerBulletBase 
	{
		public int playerNum;
		
		float speed;
		
		Transform parent;
		
		// Use this for initialization
		void OnSpawned () 
		{
			this.weaponType = PlayerWeaponManager.Instance.ActiveWeaponMain;

			this.myTransform = base.transform;
			
			base.tag = "PlayerWeapons";
			
			this.isActive = true;
			
			this.speed = PlayerWeaponManager.Instance.WeaponSpeed;
			
			parent = base.transform.parent;
		}
		
		// Update is called once per frame	
		void Update () 
		{
			base.transform.Translate(0f, 0f, Time.deltaTime *speed);
		}
		
		void OnTriggerEnter(Collider other)
		{			
			// isActive stops a second trigger from despawning the shot again before OnDespawned
			// runs. PowerUps are passed through, and Colliders despawn the shot without a splash.
			if(isActive)
			{
				if(other.tag != "PowerUps")
				{					
					if(other.tag != "Colliders")
					{
						EffectsManager.Instance.SpawnPlayerSplash(myTransform,playerNum);
					}
					
					PlayerWeaponManager.Instance.DespawnPlayerWeapon(base.transform,this.playerNum,weaponType);
					
					isActive = false;
				}
			}
		}
		
		public void OnDespawned()
		{
			base.transform.parent = parent;
			this.isActive = false;						
		}
	}
}
