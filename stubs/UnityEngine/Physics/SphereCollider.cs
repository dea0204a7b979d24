// Stand-in for UnityEngine.SphereCollider: treated as the box around the sphere.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override void WorldBox(out Vector3 c, out Vector3 extents)
        {
            Transform t = transform;
            Vector3 s = t.lossyScale;
            float scale = System.Math.Max(System.Math.Abs(s.x), System.Math.Max(System.Math.Abs(s.y), System.Math.Abs(s.z)));
            float r = System.Math.Abs(radius) * scale;
            c = t.TransformPoint(center);
            extents = new Vector3(r, r, r);
        }
    }
}
