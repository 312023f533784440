// Stand-in for the game engine's ParticleSystem (UnityEngine): no particles, alive for 1 s of game time after Play.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        float until;

        public void Play() { until = Time.time + 1; }
        public void Clear() { until = 0; }
        public bool IsAlive() { return Time.time < until; }
    }
}
