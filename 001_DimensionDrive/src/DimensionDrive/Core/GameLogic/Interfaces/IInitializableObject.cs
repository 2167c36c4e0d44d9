/*
 * A single initialization hook, OnInitializeBase, for objects that need setup.
 */
namespace DimensionDrive.Core.GameLogic.Interfaces
{
	public interface IInitializableObject
	{
		void OnInitializeBase();
	}
}
