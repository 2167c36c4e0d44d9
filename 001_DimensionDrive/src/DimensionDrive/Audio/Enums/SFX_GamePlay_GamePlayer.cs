/*
 * Player sound effects for movement, weapons, multiplier, shield and respawn, numbered 0 to 25 in
 * declaration order.
 */
namespace DimensionDrive.Audio.Enums
{
	public enum SFX_GamePlay_GamePlayer
	{
		DD_Player_Dash,
		DD_Player_Energy_Low,
		DD_Player_Explosion,
		DD_Player_Explosion_Rock,
		DD_Player_Failed_P1,
		DD_Player_Failed_P2,
		/// <summary>
		/// The weapon fire entries run from here (6) to DD_Player_Fire_Shotgun_Evolved (15).
		/// </summary>
		DD_Player_Fire_Basic,
		DD_Player_Fire_empty,
		DD_Player_Fire_Evolved,
		DD_Player_Fire_Plasma,
		DD_Player_Fire_Plasma_Evolved,
		DD_Player_Fire_Pulse,
		DD_Player_Fire_Pulse_Evolved,
		DD_Player_Fire_Rebound,
		DD_Player_Fire_Shotgun,
		DD_Player_Fire_Shotgun_Evolved,
		DD_Player_Input_Ready,
		DD_Player_Jump,
		DD_Player_Manticore_Loop,
		DD_Player_Manticore_still,
		DD_Player_MaxMulti,
		DD_Player_MultiLost,
		DD_Player_Respawn_Ended,
		DD_Player_Reverse,
		DD_Player_ShiledUp,
		DD_Player_Weapon_Impact
	}
}
