// Stand-in for Unity's Time (UnityEngine); not the engine.
using System.Diagnostics;

namespace UnityEngine
{
    /// <summary>Frame time; advanced by Engine.RunFrame.</summary>
    public static partial class Time
    {
        private static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        private static float s_LevelLoadTime;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float timeSinceLevelLoad { get { return time - s_LevelLoadTime; } }
        public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }

        internal static void Advance(float dt)
        {
            if (dt < 0f) dt = 0f;
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            // Unity caps deltaTime at Time.maximumDeltaTime. Here any nonnegative step passes
            // through uncapped.
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void OnLevelLoaded()
        {
            s_LevelLoadTime = time;
        }
    }
}
