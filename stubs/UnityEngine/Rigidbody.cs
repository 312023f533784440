// Stand-in for the game engine's Rigidbody (UnityEngine): a body of mass 1 moved by its velocity.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }

        public void AddRelativeForce(Vector3 force) { velocity += transform.rotation * (force * 0.02f); }
    }
}
