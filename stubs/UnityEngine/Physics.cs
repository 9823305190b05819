// Stand-in for Unity's physics components. Unity can't be had here, and nothing is simulated:
// bodies keep what the scripts set, collider bounds come from their transforms, rays and lines are
// tested against those bounds, and collision and trigger events are sent by the host.
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16,
        FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1;
        public RigidbodyConstraints constraints;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // Velocity changes at once in this stub, whereas Unity stores the force and applies it
            // during the next physics step; the constraints field is never consulted.
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.rigidbody != null) return t.rigidbody;
                return null;
            }
        }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        public Vector3 ClosestPointOnBounds(Vector3 p)
        {
            Bounds b = bounds;
            return Vector3.Max(b.min, Vector3.Min(b.max, p));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                    b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(corner, size)));
                }
                return b;
            }
        }
    }

    public class MeshFilter : Component { }

    // What a collision message carries; the host makes one for the collider that touched.
    public class Collision
    {
        public Collision(Collider collider, Vector3 relativeVelocity = default(Vector3))
        {
            this.collider = collider;
            this.relativeVelocity = relativeVelocity;
        }
        public Collider collider { get; private set; }
        public Vector3 relativeVelocity { get; private set; }
        public Transform transform { get { return collider.transform; } }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity)
        {
            hit = default(RaycastHit);
            direction = direction.normalized;
            bool found = false;
            foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)).Where(c => ((Collider)c).enabled))
            {
                float d;
                // Each collider is tested only by its axis-aligned bounds, not its shape, and no
                // layer mask is taken. A ray that starts inside a box hits it at distance 0,
                // whereas Unity does not report a collider that contains the ray's origin.
                if (Enter(c.bounds, origin, direction, out d) && d <= maxDistance && (!found || d < hit.distance))
                {
                    found = true;
                    hit = new RaycastHit { point = origin + direction * d, distance = d, collider = c };
                }
            }
            return found;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit)
        {
            return Raycast(start, end - start, out hit, Vector3.Distance(start, end));
        }

        // Slab test: the distance along the ray at which it enters the box.
        static bool Enter(Bounds b, Vector3 o, Vector3 d, out float t)
        {
            float near = 0, far = Mathf.Infinity;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < b.min[i] || o[i] > b.max[i]) { t = 0; return false; }
                    continue;
                }
                float t1 = (b.min[i] - o[i]) / d[i], t2 = (b.max[i] - o[i]) / d[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            t = near;
            return near <= far;
        }
    }

    public struct JointMotor { public float targetVelocity, force; public bool freeSpin; }
    public struct JointSpring { public float spring, damper, targetPosition; }
    public struct JointLimits { public float min, max, minBounce, maxBounce; }
    public enum JointDriveMode { None = 0, Position = 1, Velocity = 2, PositionAndVelocity = 3 }
    public struct JointDrive { public JointDriveMode mode; public float maximumForce; }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 axis = Vector3.right;
    }

    public class HingeJoint : Joint
    {
        /// <summary>
        /// Motor, spring and limit settings are only stored here; nothing drives or stops the body,
        /// whereas Unity's physics solver enforces them.
        /// </summary>
        public JointMotor motor;
        public JointSpring spring;
        public JointLimits limits;
        public bool useMotor, useSpring, useLimits;
        Quaternion? start;

        Quaternion Relative()
        {
            Quaternion r = transform.rotation;
            return connectedBody == null ? r : Quaternion.Inverse(connectedBody.rotation) * r;
        }

        // The rest pose: taken when the joint comes into the scene (added, instantiated or loaded).
        internal void Anchor(bool again = false) { if (again || start == null) start = Relative(); }

        // The body's turn about the joint axis from its rest pose.
        public float angle
        {
            get
            {
                Anchor();
                Quaternion d = Quaternion.Inverse(start.Value) * Relative();
                Vector3 a = axis.normalized;
                float twist = 2 * Mathf.Atan2(d.x * a.x + d.y * a.y + d.z * a.z, d.w) * Mathf.Rad2Deg;
                return Mathf.DeltaAngle(0, twist);
            }
        }

        public float velocity
        {
            get
            {
                Vector3 w = rigidbody == null ? Vector3.zero : rigidbody.angularVelocity;
                if (connectedBody != null) w -= connectedBody.angularVelocity;
                return Vector3.Dot(w, transform.TransformDirection(axis.normalized)) * Mathf.Rad2Deg;
            }
        }
    }

    public class ConfigurableJoint : Joint
    {
        public JointDrive xDrive;
        public Vector3 targetVelocity;
    }
}
