// Stand-in for the game engine's Application (UnityEngine): level loads, quit, URLs, data path and the pause message.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName { get { return Engine.levelName; } }
        public static string persistentDataPath { get { return Engine.DataPath; } }

        public static void LoadLevel(string name)
        {
            Engine.pendingLevel = name;
            Engine.loadFrames = 0;
        }

        // Takes half a second of game time: the scene that asks for it stays on screen for 30 frames, this one included.
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            LoadLevel(levelName);
            Engine.loadFrames = 30;
            return new AsyncOperation();
        }

        public static void Quit() { Engine.QuitRequested = true; }
        public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }

        public static void SendPause(bool paused)
        {
            foreach (Component c in Engine.components.ToArray())
                if (c.awoken && !c.destroyed && c.go.activeInHierarchy)
                    Engine.Call(c, "OnApplicationPause", true, paused);
        }
    }
}
