/*
 * A single update hook that receives a float dt from its caller.
 */
namespace DimensionDrive.Core.GameLogic.Interfaces
{
	public interface IUpdatableObject
	{
		void OnUpdate(float dt);
	}
}
