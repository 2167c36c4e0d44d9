/*
 * Key event kinds: down, up, held, and held read as an axis; numbered 0 to 3.
 */
namespace DimensionDrive.Input
{
	public enum INPUT_TYPES
	{
		ON_KEY_DOWN,
		ON_KEY_UP,
		ON_KEY_PRESSED,
		ON_KEY_PRESSED_AXIS
	}
}
