// Stand-in for UnityEngine.Time: a fixed frame step of 1/30 s of game time; nothing waits in real time.
namespace UnityEngine
{
    public static class Time
    {
        public const float FrameStep = 1f / 30f;
        public static float timeScale { get; set; } = 1f;
        static float frameDelta;
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } internal set { frameDelta = value; } }
        public static float unscaledDeltaTime { get; internal set; }
        static float timeField;
        public static float time { get { return inFixedStep ? fixedTime : timeField; } internal set { timeField = value; } }
        public static float unscaledTime { get; internal set; }
        /// <summary>
        /// This follows the fixed frame step through unscaledTime rather than the wall clock,
        /// unlike Unity, which measures real time.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; internal set; }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount { get; internal set; }
        internal static bool inFixedStep;

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = FrameStep;
            deltaTime = FrameStep * timeScale;
            unscaledTime += FrameStep;
            timeField += frameDelta;
            timeSinceLevelLoad += frameDelta;
        }
    }
}
