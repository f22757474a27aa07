// Stand-in for UnityEngine.Time: simulated clocks advanced by Engine.Tick.
namespace UnityEngine
{
    public static class Time
    {
        static float dt, unscaledDt;
        internal static float fixedAccumulator;
        internal static bool inFixedStep;

        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : dt; } }
        public static float unscaledDeltaTime { get { return unscaledDt; } }
        /// <summary>
        /// Returns the same unsmoothed value as deltaTime outside the fixed step, unlike Unity,
        /// which gives a smoothed average of recent frame times.
        /// </summary>
        public static float smoothDeltaTime { get { return dt; } }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        internal static float levelLoadTime;
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDt = step;
            dt = step * timeScale;
            time += dt;
            unscaledTime += step;
            realtimeSinceStartup += step;
        }

        internal static void ResetState()
        {
            dt = unscaledDt = 0f; fixedAccumulator = 0f; inFixedStep = false;
            time = unscaledTime = realtimeSinceStartup = fixedTime = levelLoadTime = 0f;
            fixedDeltaTime = 0.02f; maximumDeltaTime = 1f / 3f; timeScale = 1f; frameCount = 0;
        }
    }
}
