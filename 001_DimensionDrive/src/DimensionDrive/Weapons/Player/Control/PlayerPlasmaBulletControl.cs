/*
 * Moves a plasma player shot forward with a random yaw. It despawns through PlayerWeaponManager
 * after _bulletTTL seconds or on a trigger hit, and OnDespawned restores its spawn-time parent.
 */
using UnityEngine;
using DimensionDrive.Weapons.Player.Control;

namespace DimensionDrive.Weapons.Player.Control
{
	/**
	 * 
	 * Control script for the plasma player bullet
	 * 
	 **/
	public class PlayerPlasmaBulletControl : PlayerBulletBase 
	{
		[SerializeField] private int _playerNum; 
		[SerializeField] private float _bulletTTL = 1.5f;
		[SerializeField] private float _randomRotation = 10;
		
		float speed;
		float time;
		
		Transform parent;
		
		void OnSpawned () 
		{
			parent = base.transform.parent;
			// Random.Range includes both bounds, so the default yaw lies in [-10, 10] degrees.
			// Translate uses local z, so the yaw changes the flight direction.
			float randRot = Random.Range( _randomRotation*-1,_randomRotation);
			
			weaponType = PlayerWeaponManager.Instance.ActiveWeaponMain;
			
			base.myTransform = base.transform;
			
			base.isActive = true;
			
			this.speed = PlayerWeaponManager.Instance.WeaponSpeed;
			
			this.time = 0.0f;
			
			base.transform.Rotate(Vector3.up * randRot);
		}

		void Update () 
		{
			base.transform.Translate(0f, 0f, Time.deltaTime * this.speed);
			
			this.time += Time.deltaTime;
			
			if(this.time < _bulletTTL)
				return;
			
			PlayerWeaponManager.Instance.DespawnPlayerWeapon(base.transform,this._playerNum,this.weaponType);
			this.isActive = false;
		}
		
		void OnTriggerEnter(Collider other)
		{			
			if(isActive)
			{
				// Unlike the basic and flak shots, any hit other than PowerUps despawns the shot
				// without a splash effect.
				if(other.tag != "PowerUps")
				{					
					PlayerWeaponManager.Instance.DespawnPlayerWeapon(base.transform,this._playerNum,this.weaponType);
					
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
