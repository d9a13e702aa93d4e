// Stand-in for UnityEngine.Time (Unity engine): a simulated clock advanced by the host's frames
// (EngineHost.Frame: 1/30 s of real time per frame, scaled by timeScale for game time).
namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        static float dt, unscaledDt;
        static bool inFixedStep;

        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        internal static int frameCount { get; private set; }
        internal static float fixedTime { get; private set; }
        /// <summary>
        /// Fixed at 0.02 s in this stub; Unity's Time.fixedDeltaTime has the same default but
        /// scripts can change it.
        /// </summary>
        internal const float fixedDeltaTime = 0.02f;

        public static float deltaTime => inFixedStep ? fixedDeltaTime : dt;
        public static float unscaledDeltaTime => unscaledDt;
        public static float timeScale
        {
            get => scale;
            set => scale = value < 0f ? 0f : value;
        }

        internal static void Advance(float realSeconds)
        {
            frameCount++;
            unscaledDt = realSeconds;
            dt = realSeconds * scale;
            time += dt;
            realtimeSinceStartup += realSeconds;
        }

        internal static void BeginFixedStep() { fixedTime += fixedDeltaTime; inFixedStep = true; }
        internal static void EndFixedStep() { inFixedStep = false; }

        internal static void Reset()
        {
            scale = 1f; dt = unscaledDt = 0f; inFixedStep = false;
            time = realtimeSinceStartup = fixedTime = 0f;
            frameCount = 0;
        }
    }
}
