// Stand-in for Unity's Time (UnityEngine is not available here): scaled and unscaled frame time, advanced by
// EngineHost's loop.
namespace UnityEngine
{
    public static class Time
    {
        private static float _deltaTime;
        private static bool _inFixed;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float deltaTime => _inFixed ? fixedDeltaTime : _deltaTime;
        public static int frameCount => EngineHost.frameCount;

        /// <summary>
        /// Takes dt as given, with no cap; Unity limits deltaTime to Time.maximumDeltaTime.
        /// </summary>
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            _deltaTime = dt * timeScale;
            time += _deltaTime;
        }

        internal static void InFixed(bool value)
        {
            _inFixed = value;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            time = 0f;
            unscaledTime = 0f;
            unscaledDeltaTime = 0f;
            _deltaTime = 0f;
            _inFixed = false;
        }
    }
}
