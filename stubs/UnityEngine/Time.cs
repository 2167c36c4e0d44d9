// Part of the engine stand-in: UnityEngine.Time, advanced by the loop (Engine.Step) with the frame's delta.
namespace UnityEngine
{
    public static class Time
    {
        internal const float fixedDeltaTime = 0.02f;
        const float maximumDeltaTime = 1f / 3f;
        static float frameDelta, frameUnscaledDelta, levelLoadTime;
        static bool inFixed;
        internal static float fixedPending;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
        public static float unscaledDeltaTime { get { return frameUnscaledDelta; } }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }
        /// <summary>
        /// Unity reads a real clock here, so its value moves even within a frame; in this stub it
        /// is the sum of the frame deltas, so it only advances when a frame begins.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }

        internal static void BeginFrame(float unscaledDelta)
        {
            frameCount++;
            frameUnscaledDelta = unscaledDelta;
            frameDelta = Mathf.Min(unscaledDelta, maximumDeltaTime) * timeScale;
            unscaledTime += unscaledDelta;
            time += frameDelta;
            fixedPending += frameDelta;
        }
        internal static void BeginFixed()
        {
            inFixed = true;
            fixedPending -= fixedDeltaTime;
        }
        internal static void EndFixed() { inFixed = false; }
        internal static void LevelLoaded() { levelLoadTime = time; }

        internal static void Reset()
        {
            frameDelta = frameUnscaledDelta = levelLoadTime = fixedPending = 0f;
            time = unscaledTime = 0f;
            frameCount = 0;
            inFixed = false;
            timeScale = 1f;
        }
    }
}
