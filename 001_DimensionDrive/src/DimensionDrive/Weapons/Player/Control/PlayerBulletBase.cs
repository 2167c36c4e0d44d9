/*
 * Extends TAGameObject with the settable weaponType and IsLeft properties that the player bullets
 * share.
 */
using UnityEngine;
using ObdaRex;

namespace DimensionDrive.Weapons.Player.Control 
{
	public class PlayerBulletBase : TAGameObject
	{
		public PlayerWeaponManager.PlayerWeaponsTypes weaponType { get; set; }
		public bool IsLeft { get; set; }
	
	}
}
