// Stands in for UnityEngine.Time: a fixed 1/60 s frame, scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        static float _deltaTime;
        internal static bool inFixedStep;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 1f / 60f;

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : _deltaTime; }
        }

        public static float unscaledDeltaTime { get; private set; }
        internal static float time { get; private set; }
        internal static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        internal static int frameCount { get; private set; }

        internal static void Advance(float frame)
        {
            frameCount++;
            unscaledDeltaTime = frame;
            _deltaTime = frame * timeScale;
            time += _deltaTime;
            unscaledTime += frame;
            // Advances by the simulated frame length, not by wall-clock time as Unity's
            // realtimeSinceStartup does.
            realtimeSinceStartup += frame;
        }

        internal static void Reset()
        {
            _deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = 0f;
            frameCount = 0;
            timeScale = 1f;
            inFixedStep = false;
        }
    }
}
