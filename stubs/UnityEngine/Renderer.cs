// Stand-in for the game engine's Renderer, TrailRenderer, Material and Skybox (UnityEngine): state only, no rendering.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
    }

    public class TrailRenderer : Renderer
    {
        public float time, endWidth;
    }

    public class Material : Object
    {
        public Color color = Color.white;

        public Material(string name) { this.name = name; }
    }

    public class Skybox : Behaviour
    {
        public Material material = new Material("Skybox");
    }
}
