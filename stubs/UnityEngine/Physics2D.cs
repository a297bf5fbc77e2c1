// Stands in for Unity's 2D physics: Physics2D, RaycastHit2D and LayerMask, over axis-aligned boxes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        /// <summary>
        /// Only collider and distance here, while Unity's hit also gives point, normal, fraction,
        /// transform and rigidbody.
        /// </summary>
        public float distance;

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders(int layerMask)
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (GameObject go in GameObject.All)
            {
                if ((layerMask & (1 << go.layer)) != 0 && go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is Collider2D col && col.isActiveAndEnabled)
                        {
                            list.Add(col);
                        }
                    }
                }
            }
            return list;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D best = new RaycastHit2D { distance = float.PositiveInfinity };
            Vector2 d = direction.normalized;
            // Every shape is an axis-aligned Rect here, where Unity tests the collider's true
            // shape and rotation.
            foreach (Collider2D c in Colliders(layerMask))
            {
                float t;
                if (Enter(c.Box(), origin, d, out t) && t <= distance && t < best.distance)
                {
                    best = new RaycastHit2D { collider = c, distance = t };
                }
            }
            return best.collider != null ? best : new RaycastHit2D();
        }

        // The distance along the ray to where it enters the box (0 when it starts inside).
        static bool Enter(Rect box, Vector2 o, Vector2 d, out float t)
        {
            float near = 0f, far = float.PositiveInfinity;
            t = 0f;
            float[] lo = { box.xMin, box.yMin }, hi = { box.xMax, box.yMax }, p = { o.x, o.y }, v = { d.x, d.y };
            for (int i = 0; i < 2; i++)
            {
                if (v[i] == 0f)
                {
                    if (p[i] < lo[i] || p[i] > hi[i])
                    {
                        return false;
                    }
                    continue;
                }
                float a = (lo[i] - p[i]) / v[i], b = (hi[i] - p[i]) / v[i];
                near = Mathf.Max(near, Mathf.Min(a, b));
                far = Mathf.Min(far, Mathf.Max(a, b));
            }
            t = near;
            return near <= far;
        }

        // The collider nearest to the ray's origin where the ray crosses its plane.
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance, int layerMask)
        {
            RaycastHit2D best = new RaycastHit2D { distance = float.PositiveInfinity };
            foreach (Collider2D c in Colliders(layerMask))
            {
                float z = c.transform.position.z;
                float t = ray.direction.z != 0f ? (z - ray.origin.z) / ray.direction.z : 0f;
                Vector3 p = ray.GetPoint(t);
                if (t >= 0f && t <= distance && t < best.distance && (ray.direction.z != 0f || z == ray.origin.z) && Contains(c.Box(), p))
                {
                    best = new RaycastHit2D { collider = c, distance = t };
                }
            }
            return best.collider != null ? best : new RaycastHit2D();
        }

        static bool Contains(Rect r, Vector2 p)
        {
            return p.x >= r.xMin && p.x <= r.xMax && p.y >= r.yMin && p.y <= r.yMax;
        }

        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask)
        {
            Rect area = new Rect(Mathf.Min(pointA.x, pointB.x), Mathf.Min(pointA.y, pointB.y), Mathf.Abs(pointA.x - pointB.x), Mathf.Abs(pointA.y - pointB.y));
            return Colliders(layerMask).Where(c => Touch(c.Box(), area)).ToArray();
        }

        static bool Touch(Rect a, Rect b)
        {
            return a.xMin <= b.xMax && b.xMin <= a.xMax && a.yMin <= b.yMax && b.yMin <= a.yMax;
        }

        // The engine loop calls this after each FixedUpdate. Bodies move by their velocity (dynamic
        // ones also fall), a dynamic body lands on solid boxes below it and is pushed out of others,
        // and trigger overlaps that start or end send OnTriggerEnter2D / OnTriggerExit2D.
        public static void Simulate(float dt)
        {
            List<Collider2D> all = Colliders(~0);
            List<Rigidbody2D> bodies = GameObject.All.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Rigidbody2D>()).Where(rb => rb != null).ToList();
            // Motion here is velocity plus gravity only, with no mass, drag, friction or bounce,
            // unlike Unity's solver.
            foreach (Rigidbody2D rb in bodies.OrderBy(b => !b.isKinematic))
            {
                if (!rb.isKinematic)
                {
                    rb.velocity += gravity * rb.gravityScale * dt;
                }
                Vector2 move = rb.velocity * dt;
                if (!rb.isKinematic && move.y < 0f)
                {
                    // Unity's solver resolves contacts in every direction; here only a fall is
                    // stopped at a top face, and other overlaps are pushed out after the move.
                    move.y = Land(rb, all, move);
                }
                rb.transform.position += new Vector3(move.x, move.y, 0f);
                if (!rb.isKinematic)
                {
                    Separate(rb, all);
                }
            }
            // No OnTriggerStay2D or OnCollisionEnter2D-style messages are sent here, unlike Unity.
            Triggers(all);
        }

        // How far down the body may go before its solid box rests on the top of another solid box.
        static float Land(Rigidbody2D rb, List<Collider2D> all, Vector2 move)
        {
            List<Rect> own = all.Where(c => !c.isTrigger && c.attachedRigidbody == rb).Select(c => c.Box()).ToList();
            float dy = move.y;
            foreach (Rect b in own)
            {
                foreach (Collider2D c in all)
                {
                    if (c.isTrigger || c.attachedRigidbody == rb)
                    {
                        continue;
                    }
                    Rect s = c.Box();
                    bool across = b.xMin + move.x < s.xMax && s.xMin < b.xMax + move.x;
                    if (across && b.yMin >= s.yMax - 1e-3f && b.yMin + dy < s.yMax)
                    {
                        dy = s.yMax - b.yMin;
                    }
                }
            }
            if (dy > move.y)
            {
                rb.velocity = new Vector2(rb.velocity.x, 0f);
            }
            return Mathf.Min(dy, 0f);
        }

        // A dynamic body inside a solid box is pushed out the shortest way, as a moving wall pushes it.
        static void Separate(Rigidbody2D rb, List<Collider2D> all)
        {
            foreach (Collider2D own in all.Where(c => !c.isTrigger && c.attachedRigidbody == rb).ToList())
            {
                foreach (Collider2D c in all)
                {
                    Rect b = own.Box(), s = c.Box();
                    if (c.isTrigger || c.attachedRigidbody == rb || !b.Overlaps(s))
                    {
                        continue;
                    }
                    float up = s.yMax - b.yMin, down = b.yMax - s.yMin, left = b.xMax - s.xMin, right = s.xMax - b.xMin;
                    float least = Mathf.Min(Mathf.Min(up, down), Mathf.Min(left, right));
                    Vector2 push = least == up ? new Vector2(0f, up) : least == down ? new Vector2(0f, -down) : least == left ? new Vector2(-left, 0f) : new Vector2(right, 0f);
                    rb.transform.position += new Vector3(push.x, push.y, 0f);
                    Vector2 v = rb.velocity;
                    rb.velocity = new Vector2(push.x * v.x < 0f ? 0f : v.x, push.y * v.y < 0f ? 0f : v.y);
                }
            }
        }

        // Triggers report only where a dynamic body takes part, as in Unity's 2D physics.
        static void Triggers(List<Collider2D> all)
        {
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            foreach (Collider2D a in all)
            {
                Rigidbody2D ra = a.attachedRigidbody;
                if (ra == null || ra.isKinematic)
                {
                    continue;
                }
                Rect box = a.Box();
                foreach (Collider2D b in all)
                {
                    Rigidbody2D rb = b.attachedRigidbody;
                    if ((a.isTrigger || b.isTrigger) && rb != ra && box.Overlaps(b.Box()) && !now.Contains((b, a)))
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in touching.Where(p => !now.Contains(p) && !now.Contains((p.Item2, p.Item1))).ToList())
            {
                touching.Remove((a, b));
                Tell(a, b, "OnTriggerExit2D");
                Tell(b, a, "OnTriggerExit2D");
            }
            foreach ((Collider2D a, Collider2D b) in now)
            {
                if (!touching.Contains((a, b)) && !touching.Contains((b, a)))
                {
                    touching.Add((a, b));
                    Tell(a, b, "OnTriggerEnter2D");
                    Tell(b, a, "OnTriggerEnter2D");
                }
            }
        }

        // The message goes to the behaviours of the collider's object and, if it is elsewhere, its body's.
        static void Tell(Collider2D self, Collider2D other, string message)
        {
            if (self == null || other == null)
            {
                return;
            }
            Rigidbody2D body = self.attachedRigidbody;
            foreach (GameObject go in new[] { self.gameObject, body != null ? body.gameObject : null }.Distinct())
            {
                if (go != null && go.activeInHierarchy)
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        // Only enabled behaviours get the message here; Unity also sends trigger
                        // messages to disabled MonoBehaviours.
                        if (c is Behaviour b && b.isActiveAndEnabled)
                        {
                            EngineLoop.Send(b, message, other);
                        }
                    }
                }
            }
        }
    }
}
