// Stand-in for the Unity engine: Time, the frame clock that Engine.Step advances.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Scaled seconds since the start (sum of deltaTime).</summary>
        public static float time { get; internal set; }

        /// <summary>The frame's seconds times timeScale.</summary>
        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }

        public static float timeScale { get; set; } = 1f;

        /// <summary>Frames stepped so far (the current frame's number during a Step).</summary>
        public static int frameCount { get; internal set; }

        internal static void Clear()
        {
            time = 0f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
