// Stand-in for the game engine's Handheld (UnityEngine): vibration is printed.
namespace UnityEngine
{
    public static class Handheld
    {
        public static void Vibrate() { System.Console.WriteLine("[vibrate]"); }
    }
}
