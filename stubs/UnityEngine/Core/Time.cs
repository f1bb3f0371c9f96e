// Stand-in for Unity's engine core (engine not available here): Time driven by Engine.Step (0.02 s per frame).
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameSeconds = 0.02f;
        internal const double FrameStep = 0.02;

        // fixedDeltaTime as the decimal value that was set (0.02f is not exactly 0.02)
        internal static double FixedStep
        {
            get { return Math.Round((double)fixedDeltaTime, 7); }
        }

        internal static double s_Time;
        internal static double s_Unscaled;
        internal static double s_FixedTime;
        internal static double s_FixedAccumulator;
        internal static float s_DeltaTime;
        internal static float s_UnscaledDeltaTime;
        internal static bool s_InFixed;
        static float s_TimeScale = 1f;
        static int s_FrameCount;

        public static float time { get { return s_InFixed ? (float)s_FixedTime : (float)s_Time; } }
        public static float unscaledTime { get { return (float)s_Unscaled; } }
        public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_DeltaTime; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        public static float fixedDeltaTime { get; set; } = FrameSeconds;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static int frameCount { get { return s_FrameCount; } }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        /// <summary>
        /// Each frame adds exactly 0.02 s of unscaled time, whatever the wall clock shows. Unity
        /// measures real elapsed time and caps deltaTime at maximumDeltaTime, which this method
        /// never reads.
        /// </summary>
        internal static void BeginFrame()
        {
            s_FrameCount++;
            double dt = FrameStep * s_TimeScale;
            s_UnscaledDeltaTime = FrameSeconds;
            s_Unscaled += FrameStep;
            s_DeltaTime = (float)dt;
            s_Time += dt;
            s_FixedAccumulator += dt;
        }

        internal static void Reset()
        {
            s_Time = s_Unscaled = s_FixedTime = s_FixedAccumulator = 0;
            s_DeltaTime = s_UnscaledDeltaTime = 0f;
            s_InFixed = false;
            s_TimeScale = 1f;
            s_FrameCount = 0;
            fixedDeltaTime = FrameSeconds;
            maximumDeltaTime = 1f / 3f;
        }
    }
}
