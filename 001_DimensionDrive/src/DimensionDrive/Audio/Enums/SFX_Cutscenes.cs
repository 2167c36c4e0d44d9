/*
 * Three cutscene sound effects, numbered 0 to 2 in declaration order.
 */
namespace DimensionDrive.Audio.Enums
{
	public enum SFX_Cutscenes
	{
		DD_CS_Click,
		DD_CS_Skip,
		DD_2AS_Logo
	}
}
