// Stand-in for the Unity engine's Time (UnityEngine): a fixed step per frame, so runs repeat exactly.
namespace UnityEngine
{
    /// <summary>Frame time, advanced by EngineLoop.Step by EngineLoop.FrameTime.</summary>
    public static class Time
    {
        internal static double m_time;

        /// <summary>Game time at the start of this frame, in seconds.</summary>
        public static float time => (float)m_time;

        public static float deltaTime { get; private set; } = EngineLoop.FrameTime;

        public static int frameCount { get; private set; }

        internal static void BeginFrame(float frameTime)
        {
            frameCount++;
            deltaTime = frameTime;
            m_time += deltaTime;
        }

        /// <summary>True once game time has reached due (with a little slack for float steps).</summary>
        internal static bool Reached(double due) => m_time >= due - 1e-5;

        internal static void Reset()
        {
            m_time = 0;
            frameCount = 0;
            deltaTime = EngineLoop.FrameTime;
        }
    }
}
