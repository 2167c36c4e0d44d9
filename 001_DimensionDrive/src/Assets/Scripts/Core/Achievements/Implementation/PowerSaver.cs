/*
 * Empty class with no fields or logic beyond an empty parameterless constructor.
 */
using DimensionDrive.Core.Achievements;

namespace Assets.Scripts.Core.Achievements.Implementation
{
    class PowerSaver
    {
        public PowerSaver()
        {

        }
    }
}
