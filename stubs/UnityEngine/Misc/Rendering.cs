// Stand-in for UnityEngine.Renderer, MeshRenderer, Projector and Material: keep their values, draw nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
        // A blank renderer stands for a unit cube at its transform.
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }

    public class MeshRenderer : Renderer { }

    public class Projector : Behaviour
    {
        public Material material { get; set; }
    }

    public class Material : Object { }
}
