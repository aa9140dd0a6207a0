// Stand-in for Unity's Time (UnityEngine): a fixed clock of 60 frames a second, scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        /// Scaled and unscaled seconds since the engine started, kept as doubles.
        internal static double time, unscaledTime;
        static double levelLoadTime;

        public static int frameCount { get; private set; }

        public static float timeScale { get; set; } = 1;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float deltaTime
        {
            get { return EngineLoop.inFixedUpdate ? fixedDeltaTime : (float)EngineLoop.FrameTime * timeScale; }
        }

        public static float unscaledDeltaTime { get { return (float)EngineLoop.FrameTime; } }

        public static float realtimeSinceStartup { get { return (float)unscaledTime; } }

        public static float timeSinceLevelLoad { get { return (float)(time - levelLoadTime); } }

        internal static void Advance()
        {
            frameCount++;
            time += EngineLoop.FrameTime * timeScale;
            unscaledTime += EngineLoop.FrameTime;
        }

        internal static void LevelLoaded() { levelLoadTime = time; }

        internal static void Reset()
        {
            time = unscaledTime = levelLoadTime = 0;
            frameCount = 0;
            timeScale = 1;
            fixedDeltaTime = 0.02f;
        }
    }
}
