// Stand-in for UnityEngine.MeshCollider: no mesh; its box is the object's unit box, scaled.
namespace UnityEngine
{
    public class MeshCollider : Collider
    {
    }
}
