/*
 * A single hook, OnPlayerDied, for objects that react to the player's death.
 */
namespace DimensionDrive.Core.GameLogic.Interfaces
{
	public interface IResetableObject
	{
		void OnPlayerDied();
	}
}
