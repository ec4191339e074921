// Stand-in for UnityEngine's physics (not Unity's): axis-aligned boxes, velocity and force, gravity,
// landing on colliders without a Rigidbody, the touch messages and a ray test.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Advances each Rigidbody by force, gravity and velocity over a fixed step, lets solid bodies
    /// land on solid colliders that have no Rigidbody, and then sends enter messages for pairs that
    /// begin to overlap, testing everything with world-aligned boxes.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool useGravity = true;
        internal Vector3 force;

        // Unity's default force mode: the change of velocity is force / mass over the step.
        public void AddForce(Vector3 f) => force += f;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center;
        /// <summary>
        /// Every collider here, a CapsuleCollider included, is a box of this size; in Unity only
        /// BoxCollider has size, and a capsule has a radius and a height.
        /// </summary>
        public Vector3 size = new Vector3(1, 1, 1);

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, size);
                return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class BoxCollider : Collider { }
    public class CapsuleCollider : Collider { }

    public class Collision
    {
        public GameObject gameObject { get; }
        public Collision(GameObject gameObject) { this.gameObject = gameObject; }
    }

    public static class Physics
    {
        const float Touching = 0.01f;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly bool[,] _ignored = new bool[32, 32];
        static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) =>
            _ignored[layer1, layer2] = _ignored[layer2, layer1] = ignore;

        // True when the ray meets a collider on the mask within distance; one that it starts inside is passed over.
        public static bool Raycast(Ray ray, float maxDistance, int layerMask)
        {
            foreach (Collider c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Bounds b = c.bounds;
                float near = 0, far = maxDistance;
                float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
                float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
                bool inside = true;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    inside &= o[i] >= lo[i] && o[i] <= hi[i];
                    if (Math.Abs(d[i]) < 1e-6f)
                    {
                        if (o[i] < lo[i] || o[i] > hi[i]) far = -1;
                        continue;
                    }
                    float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && !inside) return true;
            }
            return false;
        }

        internal static void Clear()
        {
            _touching.Clear();
            Array.Clear(_ignored);
        }

        internal static void Step()
        {
            float dt = Time.deltaTime;
            List<Collider> colliders = Colliders().ToList();
            List<Collider> ground = colliders.Where(c => !c.isTrigger && c.attachedRigidbody == null).ToList();
            foreach (Rigidbody body in Engine.Live().SelectMany(g => g.components).OfType<Rigidbody>().ToList())
            {
                Vector3 v = body.velocity + body.force * (dt / body.mass);
                if (body.useGravity) v += gravity * dt;
                body.force = Vector3.zero;
                Collider solid = body.gameObject.components.OfType<Collider>().FirstOrDefault(c => !c.isTrigger);
                float bottom = solid ? solid.bounds.min.y : 0;
                body.transform.position += v * dt;
                // Bodies are only set down on ground from above; unlike Unity, other solid
                // overlaps are not pushed apart.
                if (solid && v.y <= 0)
                    foreach (Collider g in ground.Where(g => !Ignored(solid, g)))
                    {
                        Bounds a = solid.bounds, b = g.bounds;
                        if (Overlap(a, b, 0, 0) && Overlap(a, b, 2, 0) && a.min.y < b.max.y && bottom >= b.max.y - 0.05f)
                        {
                            body.transform.position += new Vector3(0, b.max.y - a.min.y, 0);
                            v.y = 0;
                        }
                    }
                body.velocity = v;
            }

            // Pairs that start to touch, with a Rigidbody on either side, get their messages.
            var touching = new HashSet<(Collider, Collider)>();
            var started = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb || Ignored(a, b)) continue;
                    Bounds ba = a.bounds, bb = b.bounds;
                    if (!Overlap(ba, bb, 0, Touching) || !Overlap(ba, bb, 1, Touching) || !Overlap(ba, bb, 2, Touching)) continue;
                    touching.Add((a, b));
                    if (!_touching.Contains((a, b))) started.Add((a, b));
                }
            _touching = touching;
            // Only enter messages are sent here; Unity also sends the stay and exit messages.
            foreach ((Collider a, Collider b) in started)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.Send(a.gameObject, "OnTriggerEnter", b);
                    Engine.Send(b.gameObject, "OnTriggerEnter", a);
                }
                else
                {
                    Engine.Send(a.gameObject, "OnCollisionEnter", new Collision(b.gameObject));
                    Engine.Send(b.gameObject, "OnCollisionEnter", new Collision(a.gameObject));
                }
            }
        }

        static IEnumerable<Collider> Colliders() => Engine.Live().SelectMany(g => g.components).OfType<Collider>();

        static bool Ignored(Collider a, Collider b) => _ignored[a.gameObject.layer, b.gameObject.layer];

        static bool Overlap(Bounds a, Bounds b, int axis, float slack)
        {
            float Min(Bounds x) => axis == 0 ? x.min.x : axis == 1 ? x.min.y : x.min.z;
            float Max(Bounds x) => axis == 0 ? x.max.x : axis == 1 ? x.max.y : x.max.z;
            return Min(a) <= Max(b) + slack && Min(b) <= Max(a) + slack;
        }
    }
}
