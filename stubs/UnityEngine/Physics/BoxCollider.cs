// Stand-in for UnityEngine.BoxCollider: center and size of its box.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

        internal override void LocalBox(out Vector3 c, out Vector3 half)
        {
            c = center;
            half = size * 0.5f;
        }
    }
}
