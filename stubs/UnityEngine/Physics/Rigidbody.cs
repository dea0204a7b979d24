// Stand-in for UnityEngine.Rigidbody: a point mass that Physics.Simulate integrates each fixed step.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        /// <summary>
        /// Mass only scales AddForce and AddTorque; collisions here ignore it, unlike in Unity.
        /// </summary>
        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
            set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
        }

        // Velocity changes gathered since the last step, applied by Physics.Simulate.
        internal Vector3 pendingAcceleration, pendingVelocityChange, pendingAngularAcceleration, pendingAngularChange;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            Accumulate(force, mode, ref pendingAcceleration, ref pendingVelocityChange);
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            // Force and Impulse torque is divided by mass here, while Unity divides it by the
            // inertia tensor.
            Accumulate(torque, mode, ref pendingAngularAcceleration, ref pendingAngularChange);
        }

        void Accumulate(Vector3 v, ForceMode mode, ref Vector3 acceleration, ref Vector3 change)
        {
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Force: acceleration = acceleration + v / m; break;
                case ForceMode.Acceleration: acceleration = acceleration + v; break;
                case ForceMode.Impulse: change = change + v / m; break;
                default: change = change + v; break;
            }
        }
    }
}
