/*
 * General gameplay sound effects for doors, generators, power-ups, checkpoints and level start,
 * clear or failure, numbered 0 to 28. Names without the underscore after DD_Game come first.
 * Adding a member partway down renumbers every member below it.
 */
namespace DimensionDrive.Audio.Enums
{
	public enum SFX_GamePlay_Game
	{
		DD_GameDoorGenCharging2,
		DD_GameDoorGeneratorCharged,
		DD_GameElectricFieldAppearing,
		DD_GameElectricFieldLoop,
		DD_GameEnemyDissolve,
		DD_GameNewWeapon,
		DD_Game_Checkpoint,
		DD_Game_Comic_Accept,
		DD_Game_Comic_Appear,
		DD_Game_Comic_Leave,
		DD_Game_DoorGenCharging,
		DD_Game_DoorOpening,
		DD_Game_DoorSwitch,
		DD_Game_Energy_Drops,
		DD_Game_Generator_Charging,
		DD_Game_Generator_Door_Opening,
		DD_Game_Generator_Full_Charged,
		DD_Game_LevelFailed,
		DD_Game_LevelStart,
		DD_Game_PlasmaTorchPU,
		DD_Game_PowerUp_DataCube,
		DD_Game_PowerUp_Secret,
		DD_Game_PowerUp_Shield,
		DD_Game_PowerUp_Weapon,
		DD_Game_PulsePU,
		DD_Game_Sector_Clear,
		DD_Game_Shield,
		DD_Game_ShotgunPU,
		DD_Game_VulcanPU
	}
}
