/*
 * Enemy sound effects, numbered 0 to 31: weapon sounds first, then explosions by size and variant,
 * then fire and impact sounds.
 */
namespace DimensionDrive.Audio.Enums
{
	public enum SFX_GamePlay_GameEnemy
	{
		DD_EnemyWeapons_BigLaser,
		DD_EnemyWeapons_Jumper,
		DD_EnemyWeapons_Pulse,
		DD_EnemyWeapons_ShortLaser,
		DD_EnemyWeapons_StarFire,
		DD_EnemyWeapons_Tracker,
		DD_EnemyWeapons_TurretCannon,
		DD_EnemyWeapons_Vyper,
		/// <summary>
		/// The explosion group starts here at the value 8, since it follows eight weapon entries
		/// numbered 0 to 7.
		/// </summary>
		DD_Enemy_Explosion,
		DD_Enemy_Explosion_Big,
		DD_Enemy_Explosion_Big_V2,
		DD_Enemy_Explosion_Boss,
		DD_Enemy_Explosion_Medium,
		DD_Enemy_Explosion_Medium_V2,
		DD_Enemy_Explosion_Medium_V3,
		DD_Enemy_Explosion_Medium_V4,
		DD_Enemy_Explosion_Rock,
		DD_Enemy_Explosion_Small,
		DD_Enemy_Explosion_Small_V2,
		DD_Enemy_Explosion_Small_V3,
		DD_Enemy_Explosion_Small_V4,
		DD_Enemy_Explosion_Tiny,
		DD_Enemy_Explosion_Tiny_V2,
		DD_Enemy_Explosion_Tiny_V3,
		DD_Enemy_Explosion_Tiny_V4,
		/// <summary>
		/// The fire sounds start at the value 25, after seventeen explosion entries numbered 8 to
		/// 24.
		/// </summary>
		DD_Enemy_Fire_Basic,
		DD_Enemy_Fire_Burst,
		DD_Enemy_Fire_Laser,
		DD_Enemy_Fire_Laser_good,
		DD_Enemy_Fire_Laser_NoScroll,
		DD_Enemy_Fire_Slow,
		DD_Enemy_Weapon_Impact
	}
}
