/*
 * Pause and resume hooks for objects that take part in game pausing.
 */
namespace DimensionDrive.Core.GameLogic.Interfaces
{
	public interface IPausableObject
	{
		void OnPause();
		void OnResume();
	}
}
