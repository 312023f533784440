// Stand-in for the game engine's Time (UnityEngine): scaled frame time set by the frame loop.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get { return 0.02f; } }
    }
}
