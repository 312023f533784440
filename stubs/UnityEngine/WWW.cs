// Stand-in for the game engine's WWW (UnityEngine): a file: address is read from disk at once; there is no network.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW
    {
        public byte[] bytes { get; }
        public string error { get; }
        /// <summary>
        /// Always true, as the constructor reads the file at once; Unity's WWW loads asynchronously
        /// and is false until done.
        /// </summary>
        public bool isDone { get { return true; } }
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }

        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? new Uri(url).LocalPath : url.StartsWith("file:") ? url.Substring(5) : null;
            if (path == null)
                error = "no network";
            else if (!File.Exists(path))
                error = "not found: " + path;
            else
                bytes = File.ReadAllBytes(path);
        }

        public Texture2D texture
        {
            get
            {
                bool png = bytes != null && bytes.Length >= 24 && bytes[0] == 137 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
                return png ? new Texture2D(BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(20))) : new Texture2D(1, 1);
            }
        }
    }
}
