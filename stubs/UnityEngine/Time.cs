// Part of the engine stand-in: UnityEngine.Time, advanced by the loop (Engine.Step) with the frame's delta.
namespace UnityEngine
{
    public static class Time
    {
        static float frameDelta, frameUnscaledDelta, levelLoadTime;
        static bool inFixed;
        internal static float fixedPending;
        internal static int fixedStepCount;

        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
        public static float unscaledDeltaTime { get { return frameUnscaledDelta; } }
        public static float time { get; private set; }
        public static float fixedTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        public static int frameCount { get; private set; }
        public static bool inFixedTimeStep { get { return inFixed; } }

        internal static void BeginFrame(float unscaledDelta)
        {
            frameCount++;
            frameUnscaledDelta = unscaledDelta;
            frameDelta = Mathf.Min(unscaledDelta, maximumDeltaTime) * timeScale;
            unscaledTime += unscaledDelta;
            time += frameDelta;
            fixedPending += frameDelta;
        }
        internal static void BeginFixed(float step)
        {
            inFixed = true;
            fixedTime += step;
            fixedPending -= step;
            fixedStepCount++;
        }
        internal static void EndFixed() { inFixed = false; }
        internal static void LevelLoaded() { levelLoadTime = time; }

        internal static void Reset()
        {
            frameDelta = frameUnscaledDelta = levelLoadTime = fixedPending = 0f;
            time = fixedTime = unscaledTime = 0f;
            frameCount = fixedStepCount = 0;
            inFixed = false;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
