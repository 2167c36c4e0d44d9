namespace DimensionDrive.Core.GameLogic.Interfaces
{
    /// <summary>
    /// Marks a scene object that game logic drives; it asks for no members.
    /// </summary>
    public interface IGameObject
    {
    }
}
