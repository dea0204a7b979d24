// Stand-in for UnityEngine.Physics: rays and overlaps against colliders' world boxes, and the fixed-step simulation.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers { get; set; } = true;

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default(RaycastHit);
            float len = direction.magnitude;
            if (len <= 0f || maxDistance < 0f) return false;
            Vector3 d = direction / len;
            bool found = false;
            float best = maxDistance;
            // Each collider is tested as the world box WorldBox gives, which is a cube around a
            // sphere collider, so a ray can hit where Unity, which tests the real shape, would
            // miss.
            foreach (Collider c in Queryable(layerMask, queryTriggerInteraction))
            {
                Vector3 center, ext;
                c.WorldBox(out center, out ext);
                float t; int axis;
                if (!RayBox(origin, d, center, ext, out t, out axis) || t > best || (found && t == best)) continue;
                found = true;
                best = t;
                float[] n = new float[3];
                // Unity returns the surface normal of the shape hit, but here the normal is always
                // along one world axis, pointing back against the ray.
                n[axis] = d[axis] > 0f ? -1f : 1f;
                hitInfo = new RaycastHit { point = origin + d * t, normal = new Vector3(n[0], n[1], n[2]), distance = t, collider = c };
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var result = new List<Collider>();
            foreach (Collider c in Queryable(layerMask, queryTriggerInteraction))
            {
                Vector3 center, ext;
                c.WorldBox(out center, out ext);
                float sq = 0f;
                for (int k = 0; k < 3; k++)
                {
                    float off = System.Math.Abs(position[k] - center[k]) - ext[k];
                    if (off > 0f) sq += off * off;
                }
                // The sphere is checked against each collider's box, not its real shape as in
                // Unity, so it can reach into a corner of a sphere collider's cube and still
                // count.
                if (sq <= radius * radius) result.Add(c);
            }
            return result.ToArray();
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents)
        {
            return OverlapBox(center, halfExtents, Quaternion.identity);
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            // A rotated query box is widened to the axis-aligned box around it, so it can return
            // colliders that Unity's oriented test would not; for example, a cube of half size 1
            // turned 45 degrees about y becomes a box of half size about 1.41 in x and z.
            Vector3 ax = orientation * new Vector3(halfExtents.x, 0f, 0f);
            Vector3 ay = orientation * new Vector3(0f, halfExtents.y, 0f);
            Vector3 az = orientation * new Vector3(0f, 0f, halfExtents.z);
            Vector3 e = new Vector3(System.Math.Abs(ax.x) + System.Math.Abs(ay.x) + System.Math.Abs(az.x),
                System.Math.Abs(ax.y) + System.Math.Abs(ay.y) + System.Math.Abs(az.y),
                System.Math.Abs(ax.z) + System.Math.Abs(ay.z) + System.Math.Abs(az.z));
            var result = new List<Collider>();
            foreach (Collider c in Queryable(layerMask, queryTriggerInteraction))
            {
                Vector3 cc, ce;
                c.WorldBox(out cc, out ce);
                if (Overlap(center, e, cc, ce)) result.Add(c);
            }
            return result.ToArray();
        }

        static IEnumerable<Collider> Queryable(int layerMask, QueryTriggerInteraction q)
        {
            bool triggers = q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!Live(c) || (c.isTrigger && !triggers)) continue;
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                yield return c;
            }
        }

        // Slab test; a ray that starts inside a box does not hit it, as in Unity.
        static bool RayBox(Vector3 o, Vector3 d, Vector3 c, Vector3 e, out float tHit, out int axis)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            tHit = 0f; axis = 0;
            for (int k = 0; k < 3; k++)
            {
                float ok = o[k], dk = d[k], lo = c[k] - e[k], hi = c[k] + e[k];
                if (dk == 0f)
                {
                    if (ok < lo || ok > hi) return false;
                    continue;
                }
                float t1 = (lo - ok) / dk, t2 = (hi - ok) / dk;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tmin) { tmin = t1; axis = k; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (tmin < 0f) return false;
            tHit = tmin;
            return true;
        }

        // ---- simulation ----

        sealed class Contact
        {
            public Collider a, b;
            public Rigidbody ra, rb;
            public bool trigger;
            public Vector3 va, vb;
        }

        sealed class RefComparer<T> : IEqualityComparer<T> where T : class
        {
            public bool Equals(T x, T y) { return ReferenceEquals(x, y); }
            public int GetHashCode(T o) { return RuntimeHelpers.GetHashCode(o); }
        }

        static List<Contact> contacts = new List<Contact>();

        internal static void Simulate(float dt)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (!body.isKinematic) Integrate(body, dt);
                body.pendingAcceleration = body.pendingVelocityChange = body.pendingAngularAcceleration = body.pendingAngularChange = Vector3.zero;
            }

            var live = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (Live(c)) live.Add(c);
            int n = live.Count;
            var owner = new Rigidbody[n];
            var centers = new Vector3[n];
            var extents = new Vector3[n];
            for (int i = 0; i < n; i++)
            {
                owner[i] = Owner(live[i]);
                live[i].WorldBox(out centers[i], out extents[i]);
            }

            var current = new List<Contact>();
            var corrections = new Dictionary<Rigidbody, Vector3>(new RefComparer<Rigidbody>());
            var order = new List<Rigidbody>();
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    Rigidbody ra = owner[i], rb = owner[j];
                    if (ra == null && rb == null) continue;
                    if (ra != null && ReferenceEquals(ra, rb)) continue;
                    if (!Overlap(centers[i], extents[i], centers[j], extents[j])) continue;
                    bool trigger = live[i].isTrigger || live[j].isTrigger;
                    bool dynA = ra != null && !ra.isKinematic, dynB = rb != null && !rb.isKinematic;
                    if (!trigger && !dynA && !dynB) continue;
                    var contact = new Contact { a = live[i], b = live[j], ra = ra, rb = rb, trigger = trigger,
                        va = ra != null ? ra.velocity : Vector3.zero, vb = rb != null ? rb.velocity : Vector3.zero };
                    current.Add(contact);
                    if (!trigger) Respond(contact, dynA, dynB, centers[i], extents[i], centers[j], extents[j], corrections, order);
                }
            foreach (Rigidbody body in order)
                body.transform.position = body.transform.position + corrections[body];

            var previous = contacts;
            contacts = current;
            foreach (Contact p in previous)
                if (Find(current, p) == null)
                    Deliver(p, p.trigger ? "OnTriggerExit" : "OnCollisionExit");
            foreach (Contact c in current)
            {
                Contact p = Find(previous, c);
                // Bodies never sleep in this stub, so Stay goes out every step while the boxes
                // overlap; Unity sends no collision Stay for sleeping rigidbodies.
                string phase = p == null ? "Enter" : "Stay";
                Deliver(c, (c.trigger ? "OnTrigger" : "OnCollision") + phase);
            }
        }

        static void Integrate(Rigidbody body, float dt)
        {
            RigidbodyConstraints k = body.constraints;
            Vector3 v = body.velocity;
            if (body.useGravity) v = v + gravity * dt;
            v = v + body.pendingAcceleration * dt + body.pendingVelocityChange;
            v = v * Mathf.Clamp01(1f - dt * body.drag);
            v = new Vector3(
                (k & RigidbodyConstraints.FreezePositionX) != 0 ? 0f : v.x,
                (k & RigidbodyConstraints.FreezePositionY) != 0 ? 0f : v.y,
                (k & RigidbodyConstraints.FreezePositionZ) != 0 ? 0f : v.z);
            body.velocity = v;
            if (v.x != 0f || v.y != 0f || v.z != 0f)
                body.transform.position = body.transform.position + v * dt;

            Vector3 w = body.angularVelocity + body.pendingAngularAcceleration * dt + body.pendingAngularChange;
            w = w * Mathf.Clamp01(1f - dt * body.angularDrag);
            w = new Vector3(
                (k & RigidbodyConstraints.FreezeRotationX) != 0 ? 0f : w.x,
                (k & RigidbodyConstraints.FreezeRotationY) != 0 ? 0f : w.y,
                (k & RigidbodyConstraints.FreezeRotationZ) != 0 ? 0f : w.z);
            body.angularVelocity = w;
            float rate = w.magnitude;
            if (rate > 0f)
                body.transform.rotation = Quaternion.AngleAxis(rate * dt * 57.29578f, w / rate) * body.transform.rotation;
        }

        // Pushes the dynamic side(s) out along the axis of least overlap and stops their motion into the other box.
        static void Respond(Contact c, bool dynA, bool dynB, Vector3 ca, Vector3 ea, Vector3 cb, Vector3 eb,
            Dictionary<Rigidbody, Vector3> corrections, List<Rigidbody> order)
        {
            // Mass, bounciness and friction play no part here, unlike in Unity's solver, and a
            // contact never changes angular velocity.
            int axis = 0;
            float depth = float.PositiveInfinity;
            for (int k = 0; k < 3; k++)
            {
                float o = System.Math.Min(ca[k] + ea[k], cb[k] + eb[k]) - System.Math.Max(ca[k] - ea[k], cb[k] - eb[k]);
                if (o < depth) { depth = o; axis = k; }
            }
            float sign = ca[axis] < cb[axis] ? -1f : 1f;
            float share = dynA && dynB ? 0.5f : 1f;
            if (dynA) Push(c.ra, axis, sign, depth * share, corrections, order);
            if (dynB) Push(c.rb, axis, -sign, depth * share, corrections, order);
        }

        static void Push(Rigidbody body, int axis, float sign, float amount, Dictionary<Rigidbody, Vector3> corrections, List<Rigidbody> order)
        {
            if (((int)body.constraints & (2 << axis)) != 0) return;
            float vk = body.velocity[axis];
            if (vk * sign < 0f) { Vector3 v = body.velocity; v[axis] = 0f; body.velocity = v; }
            Vector3 corr;
            if (!corrections.TryGetValue(body, out corr)) { corr = Vector3.zero; order.Add(body); }
            float have = corr[axis], want = sign * amount;
            // Several colliders of one body touching the same ground push once, not once each.
            float next = have * want > 0f ? (System.Math.Abs(want) > System.Math.Abs(have) ? want : have) : have + want;
            corr[axis] = next;
            corrections[body] = corr;
        }

        static void Deliver(Contact c, string message)
        {
            if (c.trigger)
            {
                SendTo(c.a, c.ra, message, c.b);
                SendTo(c.b, c.rb, message, c.a);
            }
            else
            {
                SendTo(c.a, c.ra, message, new Collision { collider = c.b, rigidbody = c.rb, relativeVelocity = c.vb - c.va });
                SendTo(c.b, c.rb, message, new Collision { collider = c.a, rigidbody = c.ra, relativeVelocity = c.va - c.vb });
            }
        }

        static void SendTo(Collider self, Rigidbody body, string message, object arg)
        {
            if (self != null) Send(self.gameObject, message, arg);
            if (body != null && (self == null || !ReferenceEquals(body.gameObject, self.gameObject))) Send(body.gameObject, message, arg);
        }

        static void Send(GameObject go, string message, object arg)
        {
            if (go != null) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        static Contact Find(List<Contact> list, Contact c)
        {
            foreach (Contact p in list)
                if (p.trigger == c.trigger && ((ReferenceEquals(p.a, c.a) && ReferenceEquals(p.b, c.b)) || (ReferenceEquals(p.a, c.b) && ReferenceEquals(p.b, c.a))))
                    return p;
            return null;
        }

        internal static Rigidbody Owner(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                Rigidbody body = t.GetComponent<Rigidbody>();
                if (body != null) return body;
            }
            return null;
        }

        static bool Live(Collider c)
        {
            return c != null && c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy;
        }

        static bool Overlap(Vector3 ca, Vector3 ea, Vector3 cb, Vector3 eb)
        {
            return System.Math.Abs(ca.x - cb.x) <= ea.x + eb.x && System.Math.Abs(ca.y - cb.y) <= ea.y + eb.y && System.Math.Abs(ca.z - cb.z) <= ea.z + eb.z;
        }

    }
}
