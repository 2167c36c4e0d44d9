/*
 * A single menu music track, DD_Main_Menu_Music, with the value 0.
 */
namespace DimensionDrive.Audio.Enums
{
	public enum Music_Menus_Resources
	{
		DD_Main_Menu_Music
	}
}
