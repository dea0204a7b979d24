// Stand-in for UnityEngine.CapsuleCollider: treated as the box around the capsule.
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        internal override void LocalBox(out Vector3 c, out Vector3 half)
        {
            c = center;
            float r = System.Math.Abs(radius);
            float h = System.Math.Max(System.Math.Abs(height) * 0.5f, r);
            half = new Vector3(direction == 0 ? h : r, direction == 1 ? h : r, direction == 2 ? h : r);
        }
    }
}
