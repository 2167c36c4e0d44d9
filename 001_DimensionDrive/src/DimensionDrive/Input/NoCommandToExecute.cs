using System;

namespace DimensionDrive.Input
{
    /// <summary>
    /// Thrown when a player's command table holds nothing for the input action asked for.
    /// </summary>
    public class NoCommandToExecute : Exception
    {
        public NoCommandToExecute() : base("No command registered for this input action")
        {
        }
    }
}
