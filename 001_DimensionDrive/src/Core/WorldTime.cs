/*
 * Keeps one shared, settable world timer that starts at 1 and can be reset to 1.
 */
namespace Core
{
    public class WorldTime
    {
        private WorldTime()
        {
            Reset();
        }

        public float worldTimer
        {
            get;
            set;
        }

        public static WorldTime Instance => Nested.instance;

        public void Reset()
        {
            worldTimer = 1f;
        }

        private class Nested
        {
            /// <summary>
            /// The empty static constructor delays creating the instance until Instance is first
            /// read.
            /// </summary>
            static Nested()
            {
            }

            internal static readonly WorldTime instance = new WorldTime();
        }
    }
}
