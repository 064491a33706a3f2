// Stand-in for Unity: physics (box colliders, the character controller, rigidbodies, raycasts, contacts) and navigation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A box; raycasts and overlaps honour the object's rotation.</summary>
    public class Collider : Behaviour
    {
        public bool isTrigger;
        internal virtual Vector3 Center => transform.position;
        internal virtual Vector3 Half => Vector3.one * 0.5f;
        internal virtual Quaternion Rotation => transform.rotation;
        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;

        /// <summary>The ray's entry into the box; a ray that starts inside does not hit it.</summary>
        internal bool Raycast(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            var inverse = Quaternion.Inverse(Rotation);
            Vector3 o = inverse * (origin - Center), d = inverse * direction, h = Half;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (MathF.Abs(d[i]) < 1e-9f)
                {
                    if (MathF.Abs(o[i]) > h[i]) far = float.NegativeInfinity;
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                if (MathF.Min(t1, t2) > near) { near = MathF.Min(t1, t2); axis = i; }
                far = MathF.Min(far, MathF.Max(t1, t2));
            }
            distance = near;
            float side = axis >= 0 && d[axis] > 0 ? -1f : 1f;
            normal = Rotation * new Vector3(axis == 0 ? side : 0, axis == 1 ? side : 0, axis == 2 ? side : 0);
            return axis >= 0 && near <= far && near >= 0;
        }

        internal (Vector3 min, Vector3 max) Bounds()
        {
            Vector3 h = Half;
            Vector3 ax = Rotation * new Vector3(h.x, 0, 0), ay = Rotation * new Vector3(0, h.y, 0), az = Rotation * new Vector3(0, 0, h.z);
            var e = new Vector3(MathF.Abs(ax.x) + MathF.Abs(ay.x) + MathF.Abs(az.x), MathF.Abs(ax.y) + MathF.Abs(ay.y) + MathF.Abs(az.y),
                MathF.Abs(ax.z) + MathF.Abs(ay.z) + MathF.Abs(az.z));
            return (Center - e, Center + e);
        }

        internal float DistanceTo(Vector3 point)
        {
            Vector3 p = Quaternion.Inverse(Rotation) * (point - Center), h = Half;
            return (p - new Vector3(Mathf.Clamp(p.x, -h.x, h.x), Mathf.Clamp(p.y, -h.y, h.y), Mathf.Clamp(p.z, -h.z, h.z))).magnitude;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 Center => transform.position + transform.rotation * center;
        internal override Vector3 Half => size * 0.5f;
    }

    /// <summary>An upright box of radius by height that Move walks: stopped by walls, standing on the ground below.</summary>
    public class CharacterController : Collider
    {
        public float height = 2f, radius = 0.5f, stepOffset = 0.3f;
        public Vector3 center;
        public bool isGrounded { get; private set; }
        internal override Vector3 Center => transform.position + center;
        internal override Vector3 Half => new Vector3(radius, height / 2, radius);
        internal override Quaternion Rotation => Quaternion.identity;

        /// <summary>
        /// Unity's Move returns collision flags that tell which sides were touched. This one
        /// returns nothing and only updates isGrounded. It also treats the controller as a box, not
        /// Unity's capsule.
        /// </summary>
        public void Move(Vector3 motion)
        {
            if (!Live) return;
            Vector3 pos = transform.position, flat = new Vector3(motion.x, 0, motion.z);
            float length = flat.magnitude;
            if (length > 0)
            {
                Vector3 dir = flat / length;
                float best = float.MaxValue;
                Vector3 wall = default;
                foreach (float h in new[] { stepOffset + 0.05f - height / 2, 0f, height / 2 - 0.05f })
                    if (Physics.Cast(this, Center + Vector3.up * h, dir, length + radius * 2, out var hit) && hit.normal.y < 0.7f && hit.distance < best)
                    {
                        best = hit.distance;
                        wall = new Vector3(hit.normal.x, 0, hit.normal.z).normalized;
                    }
                if (best < float.MaxValue)
                {
                    float cos = MathF.Max(0.1f, -Vector3.Dot(dir, wall));
                    Vector3 moved = dir * Mathf.Clamp(best - (radius + 0.01f) / cos, 0, length), rest = flat - moved;
                    flat = moved + rest - wall * Vector3.Dot(rest, wall);
                }
                pos += flat;
            }
            bool grounded = false;
            if (motion.y <= 0 && Physics.Cast(this, pos + center, Vector3.down, height / 2 - motion.y + 0.01f, out var ground)
                && ground.distance >= height / 2 - stepOffset)
            {
                pos.y += height / 2 - ground.distance;
                grounded = true;
            }
            else pos.y += motion.y;
            transform.position = pos;
            isGrounded = grounded;
        }
    }

    public enum ForceMode { Impulse }

    public enum RigidbodyConstraints { None }

    /// <summary>A body of mass 1, moved by its velocity each frame.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true, isKinematic;
        public RigidbodyConstraints constraints;
        internal Vector3 previous;

        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider.transform;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static Collider[] Colliders() => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Collider>().Where(c => c.enabled).ToArray();

        static bool Nearest(Vector3 origin, Vector3 direction, float maxDistance, Func<Collider, bool> filter, out RaycastHit hit)
        {
            hit = default;
            float best = maxDistance;
            bool found = false;
            foreach (var c in Colliders().Where(filter))
                if (c.Raycast(origin, direction.normalized, out float d, out var n) && d <= best)
                {
                    best = d;
                    found = true;
                    hit = new RaycastHit { collider = c, distance = d, normal = n };
                }
            return found;
        }

        /// <summary>A ray for a character controller: solid colliders only, not itself nor those it ignores.</summary>
        internal static bool Cast(Collider self, Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit) =>
            Nearest(origin, direction, maxDistance, c => c != self && !c.isTrigger && !ignored.Contains((self, c)), out hit);

        static bool InMask(Collider c, int layerMask) => ((1 << c.gameObject.layer) & layerMask) != 0;

        /// <summary>
        /// Unity's default mask leaves out the Ignore Raycast layer. Here -1 sets every bit, so
        /// colliders on that layer are hit too.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1) =>
            Nearest(origin, direction, maxDistance, c => InMask(c, layerMask), out hitInfo);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) =>
            Raycast(origin, direction, out _, maxDistance, layerMask);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        public static bool CheckSphere(Vector3 position, float radius, int layerMask) =>
            Colliders().Any(c => InMask(c, layerMask) && c.DistanceTo(position) <= radius);

        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
            else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }

        /// <summary>Moves bodies and agents, then sends trigger and collision messages for touching pairs.</summary>
        internal static void Step()
        {
            float dt = Time.deltaTime;
            if (dt == 0) return;
            foreach (var go in Engine.objects.Where(o => o.activeInHierarchy).ToArray())
                foreach (var c in go.components.ToArray())
                {
                    if (c is Rigidbody rb)
                    {
                        rb.previous = rb.transform.position;
                        if (rb.isKinematic) continue;
                        if (rb.useGravity) rb.velocity += gravity * dt;
                        // Bodies move by their velocity alone and pass through colliders. Unity
                        // would push them apart, so that they bounce off or come to rest.
                        rb.transform.position += rb.velocity * dt;
                    }
                    else if (c is AI.NavMeshAgent agent && agent.enabled) agent.Walk(dt);
                }

            var cols = Colliders();
            var moving = cols.Select(Moving).ToArray();
            var bounds = cols.Select(Swept).ToArray();
            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (a.gameObject == b.gameObject || !(moving[i] || moving[j]) || ignored.Contains((a, b))) continue;
                    var ((amin, amax), (bmin, bmax)) = (bounds[i], bounds[j]);
                    // Two colliders count as touching when their axis-aligned bounds overlap on
                    // all three axes. The bounds are widened by how far a body moved this step and
                    // by 0.02. Unity tests the real shapes, so turned boxes and near misses can
                    // register contact here where Unity would report none.
                    if (Enumerable.Range(0, 3).All(k => amin[k] <= bmax[k] + 0.02f && bmin[k] <= amax[k] + 0.02f)) touching.Add((a, b));
                }
            foreach (var pair in touching) Notify(pair, contacts.Contains(pair) ? "Stay" : "Enter");
            foreach (var pair in contacts.Where(p => !touching.Contains(p) && p.Item1.Live && p.Item2.Live)) Notify(pair, "Exit");
            contacts = touching;
        }

        static bool Moving(Collider c) => c is CharacterController || c.GetComponent<Rigidbody>() != null;

        static (Vector3 min, Vector3 max) Swept(Collider c)
        {
            var (min, max) = c.Bounds();
            var rb = c.GetComponent<Rigidbody>();
            if (rb == null) return (min, max);
            Vector3 back = rb.previous - rb.transform.position;
            return (Vector3.Min(min, min + back), Vector3.Max(max, max + back));
        }

        static void Notify((Collider a, Collider b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
                foreach (var mb in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
                    Engine.Send(mb, (trigger ? "OnTrigger" : "OnCollision") + phase, trigger ? other : new Collision { collider = other });
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks its object straight to the destination at its speed.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 destination { get; private set; }
        bool hasPath;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            // SetDestination always reports success here. Unity returns false when the path
            // request cannot be made, for example when the agent is off the mesh.
            return hasPath = true;
        }

        internal void Walk(float dt)
        {
            Vector3 pos = transform.position, to = new Vector3(destination.x - pos.x, 0, destination.z - pos.z);
            float d = to.magnitude;
            // Unlike Unity's agent, this one reaches full speed at once, never turns its object to
            // face the way it goes, has no stopping distance and ignores obstacles.
            if (hasPath && d > 1e-4f) transform.position = pos + to / d * MathF.Min(d, speed * dt);
        }
    }
}
