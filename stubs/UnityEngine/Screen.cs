// Stand-in for the game engine's Screen (UnityEngine): size and density set by the host.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; internal set; } = 720;
        public static int height { get; internal set; } = 1280;
        public static float dpi { get; internal set; } = 320;
    }
}
