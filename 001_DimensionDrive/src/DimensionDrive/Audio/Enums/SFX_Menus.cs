/*
 * Menu sound effects for navigation, clicks, blinds and unlocks, numbered 0 to 9.
 */
namespace DimensionDrive.Audio.Enums
{
	public enum SFX_Menus
	{
		DD_Menu_AbilityUnlock,
		DD_Menu_Back_SFX,
		DD_Menu_Blind_Close,
		DD_Menu_Blind_Open,
		DD_Menu_Click_SFX,
		DD_Menu_Exit,
		DD_Menu_MirrorUnlock,
		DD_Menu_Move_Diff_Sel,
		DD_Menu_Move_SFX,
		DD_Menu_Move_World_Sel
	}
}
