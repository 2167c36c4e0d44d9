/*
 * Gameplay music tracks by world and level, numbered 0 to 16 in declaration order; inserting a
 * member shifts every later number, so a numeric value stored elsewhere would then name another
 * track.
 */
namespace DimensionDrive.Audio.Enums
{
	public enum Music_GamePlay_Resources
	{
		DD_World1_1_1_Arrival,
		DD_World1_1_2_Under_Attack,
		DD_World1_1_3_Allies,
		DD_World1_1_4_Battlecruiser,
		DD_World1_4_Boss,
		DD_World2_2_1_Maneuvering,
		DD_World2_2_2_Asteroid_Field,
		DD_World2_2_3_Pre_Runaway,
		DD_World2_2_3_Runaway,
		DD_World2_2_4_Boss,
		DD_World2_2_4_Labyrinth,
		DD_World3_3_1_Cave_Tribes,
		DD_World3_3_2_Krat_Capital,
		DD_World3_3_3_Big_Cave,
		DD_World3_3_4_Boss,
		DD_World3_3_4_Sanctuary,
		DD_World3_3_5_Nies
	}
}
