// Stand-in for the game engine's Resources and TextAsset (UnityEngine): files read from the Resources folder by name without extension.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(TextAsset)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(Engine.ResourcesPath, Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault() : null;
            // Only TextAsset or one of its base types loads; Unity also loads textures, prefabs
            // and other assets.
            if (file == null || !systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                return null;
            return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public TextAsset(byte[] bytes) { this.bytes = bytes; }
    }
}
