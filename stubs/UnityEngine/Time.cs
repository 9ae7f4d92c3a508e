// Stand-in for UnityEngine.Time: a fixed 1/60 s step per frame, scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        public const float Step = 1f / 60f;
        internal static double timeD, unscaledTimeD;

        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// This is always 1/60 s times timeScale, whatever the real frame took. Unity measures the
        /// time the last frame took.
        /// </summary>
        public static float deltaTime => Step * timeScale;
        public static float time => (float)timeD;
        public static float unscaledTime => (float)unscaledTimeD;
        public static int frameCount { get; private set; }

        internal static void BeginFrame()
        {
            frameCount++;
            timeD += deltaTime;
            unscaledTimeD += Step;
        }

        internal static void Reset()
        {
            timeD = unscaledTimeD = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
