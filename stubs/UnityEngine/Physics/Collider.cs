// Stand-in for UnityEngine.Collider: a world-space axis-aligned box used by Physics.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody { get { return Physics.Owner(this); } }

        public Bounds bounds
        {
            get { Vector3 c, e; WorldBox(out c, out e); return new Bounds(c, e * 2f); }
        }

        // Local center and half size before scale and rotation; MeshCollider's is the unit box.
        internal virtual void LocalBox(out Vector3 center, out Vector3 half)
        {
            center = Vector3.zero;
            half = new Vector3(0.5f, 0.5f, 0.5f);
        }

        // World AABB of the scaled, rotated local box.
        internal virtual void WorldBox(out Vector3 center, out Vector3 extents)
        {
            Vector3 c, h;
            LocalBox(out c, out h);
            Transform t = transform;
            Vector3 s = t.lossyScale;
            center = t.TransformPoint(c);
            Quaternion r = t.rotation;
            Vector3 ax = r * new Vector3(h.x * System.Math.Abs(s.x), 0f, 0f);
            Vector3 ay = r * new Vector3(0f, h.y * System.Math.Abs(s.y), 0f);
            Vector3 az = r * new Vector3(0f, 0f, h.z * System.Math.Abs(s.z));
            extents = new Vector3(
                System.Math.Abs(ax.x) + System.Math.Abs(ay.x) + System.Math.Abs(az.x),
                System.Math.Abs(ax.y) + System.Math.Abs(ay.y) + System.Math.Abs(az.y),
                System.Math.Abs(ax.z) + System.Math.Abs(ay.z) + System.Math.Abs(az.z));
        }
    }
}
