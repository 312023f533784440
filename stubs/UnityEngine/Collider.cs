// Stand-in for the game engine's Collider and BoxCollider (UnityEngine): axis-aligned boxes, rotation ignored.
using System;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        /// <summary>
        /// Lacks Unity's BoxCollider center offset; the box sits on the transform.
        /// </summary>
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 w = Vector3.Scale(size, transform.lossyScale);
                return new Bounds(transform.position, new Vector3(Math.Abs(w.x), Math.Abs(w.y), Math.Abs(w.z)));
            }
        }
    }
}
