// Stand-in for the game engine's QualitySettings (UnityEngine): nothing is rendered, so lowering the quality does nothing.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static void DecreaseLevel() { }
    }
}
