// Stand-in for the game engine's Collision and ContactPoint (UnityEngine): what OnCollisionEnter receives.
namespace UnityEngine
{
    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
    }

    public class Collision
    {
        public GameObject gameObject { get; }
        public Collider collider { get; }
        public Transform transform { get { return collider.transform; } }
        public ContactPoint[] contacts { get; }

        internal Collision(Collider other, Rigidbody body, Vector3 point)
        {
            collider = other;
            gameObject = body ? body.gameObject : other.gameObject;
            // Always one contact point here; Unity can report several.
            contacts = new[] { new ContactPoint { point = point } };
        }
    }
}
