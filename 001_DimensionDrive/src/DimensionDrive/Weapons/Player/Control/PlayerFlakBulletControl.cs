/*
 * Moves a flak player shot with a random yaw and start offset. It despawns through
 * PlayerWeaponManager after _bulletTTL seconds or on a trigger hit, and OnDespawned restores the
 * parent saved in OnSpawned.
 */
using UnityEngine;
using DimensionDrive.Weapons.Player.Control;

namespace DimensionDrive.Weapons.Player.Control
{
	/**
	 * 
	 * Control script for the flak player bullet
	 * 
	 **/
	public class PlayerFlakBulletControl : PlayerBulletBase 
	{
		[SerializeField] private int _playerNum; 
		[SerializeField] private float _bulletTTL = 1.5f;
		[SerializeField] private float _randomRotation = 10;
		[SerializeField] private float _DispX = 3f;
		[SerializeField] private float _DispZ = 3f;
		
		float speed;
		float time;
		
		Transform parent;		
		
		void OnSpawned () 
		{
			parent = base.transform.parent;
			// Unity's float Random.Range includes both ends, so with the defaults the yaw lies in
			// [-10, 10] degrees and each offset in [-3, 3] on x and z.
			float randRot = Random.Range( _randomRotation*-1,_randomRotation);
			float randDispX = Random.Range( _DispX*-1,_DispX);
			float randDispZ = Random.Range( _DispZ*-1,_DispZ);
			
			weaponType = PlayerWeaponManager.Instance.ActiveWeaponMain;
			
			base.myTransform = base.transform;
			
			base.isActive = true;
			
			this.speed = PlayerWeaponManager.Instance.WeaponSpeed;
			
			this.time = 0.0f;
			
			base.myTransform.Rotate(Vector3.up * randRot);
			
			// The offset is added in world space after the yaw. The yaw only changes the local z
			// direction that Translate moves along.
			base.myTransform.position = base.transform.position + new Vector3( randDispX, 0, randDispZ);		
		}
		
		void Update () 
		{
			base.myTransform.Translate(0f, 0f, Time.deltaTime * this.speed);
			
			this.time += Time.deltaTime;
			
			// The shot despawns on the first frame whose accumulated time reaches _bulletTTL.
			// Speed was read at spawn, so later WeaponSpeed changes leave a shot in flight
			// unaffected.
			if(this.time < _bulletTTL)
				return;
			
			PlayerWeaponManager.Instance.DespawnPlayerWeapon(myTransform,this._playerNum,this.weaponType);
			this.isActive = false;
		}
		
		void OnTriggerEnter(Collider other)
		{			
			if(isActive)
			{
				if(other.tag != "PowerUps")
				{					
					if(other.tag != "Colliders")
					{
						EffectsManager.Instance.SpawnPlayerSplash(myTransform,this._playerNum);
					}
					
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
