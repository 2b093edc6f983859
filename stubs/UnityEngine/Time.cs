// Stand-in for the Unity engine: Time (advanced by Engine.RunFrame: 1/60 s of unscaled time per frame).
namespace UnityEngine
{
    public static class Time
    {
        public const float FrameStep = 1f / 60f;
        internal static double s_Time, s_FixedTime, s_RealtimeSinceStartup;
        internal static float s_DeltaTime, s_UnscaledDeltaTime;
        internal static int s_FrameCount;
        internal static bool s_InFixedStep;
        static float s_TimeScale = 1f;
        static float s_FixedDeltaTime = 0.02f;

        public static float time => s_InFixedStep ? (float)s_FixedTime : (float)s_Time;
        public static float deltaTime => s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime;
        public static float unscaledDeltaTime => s_UnscaledDeltaTime;
        public static float fixedDeltaTime { get => s_FixedDeltaTime; set => s_FixedDeltaTime = value > 0.0001f ? value : 0.0001f; }
        /// <summary>
        /// This is not smoothed: it is the same as the last frame's scaled step. Unity averages it
        /// over recent frames.
        /// </summary>
        public static float smoothDeltaTime => s_DeltaTime;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount => s_FrameCount;
        public static float timeScale
        {
            get => s_TimeScale;
            set => s_TimeScale = value < 0f ? 0f : value;
        }

        internal static void BeginFrame()
        {
            s_FrameCount++;
            s_UnscaledDeltaTime = FrameStep;
            s_RealtimeSinceStartup += FrameStep;
            s_DeltaTime = System.Math.Min(FrameStep * s_TimeScale, maximumDeltaTime);
            s_Time += s_DeltaTime;
        }

        internal static void ResetAll()
        {
            s_Time = s_FixedTime = s_RealtimeSinceStartup = 0;
            s_DeltaTime = s_UnscaledDeltaTime = 0f;
            s_FrameCount = 0;
            s_InFixedStep = false;
            s_TimeScale = 1f;
            s_FixedDeltaTime = 0.02f;
            maximumDeltaTime = 0.3333333f;
        }
    }
}
