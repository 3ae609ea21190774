// Stand-in for UnityEngine 2D physics: bodies move by velocity and gravity, colliders are axis-aligned boxes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // rotation is not simulated, so freezing it changes nothing here
    public enum RigidbodyConstraints2D { None = 0, FreezeRotation = 4 }

    // dynamic unless kinematic: a kinematic body moves by its velocity only, without gravity or push-out
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool isKinematic;
        public RigidbodyConstraints2D constraints;
    }

    /// <summary>
    /// The material is empty in this stub, unlike Unity's, which has friction and bounciness.
    /// </summary>
    public class PhysicsMaterial2D : Object
    {
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody => gameObject.GetComponentInParent<Rigidbody2D>();

        internal virtual Rect Shape() => new Rect(-0.5f, -0.5f, 1, 1);
        // the shape's box in world space, scaled by lossyScale; rotation ignored
        public Bounds bounds
        {
            get
            {
                Rect r = Shape();
                Vector3 s = transform.lossyScale, p = transform.position;
                float x0 = p.x + r.xMin * s.x, x1 = p.x + r.xMax * s.x;
                float y0 = p.y + r.yMin * s.y, y1 = p.y + r.yMax * s.y;
                return new Bounds(new Vector3((x0 + x1) / 2, (y0 + y1) / 2, p.z), new Vector3(Mathf.Abs(x1 - x0), Mathf.Abs(y1 - y0), 0));
            }
        }
        protected static Rect Around(Vector2[] points)
        {
            if (points == null || points.Length == 0) return new Rect();
            float x0 = points.Min(q => q.x), y0 = points.Min(q => q.y);
            return new Rect(x0, y0, points.Max(q => q.x) - x0, points.Max(q => q.y) - y0);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Rect Shape() => new Rect(-size.x / 2, -size.y / 2, size.x, size.y);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// The circle collides as its bounding square, so near the corners it touches other
        /// colliders sooner than a round Unity collider would.
        /// </summary>
        internal override Rect Shape() => new Rect(-radius, -radius, 2 * radius, 2 * radius);
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        /// <summary>
        /// The polygon collides as the box around its points, so slanted or concave edges act
        /// filled in, unlike Unity.
        /// </summary>
        internal override Rect Shape() => Around(points);
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        internal override Rect Shape() => Around(points);
    }

    // holds its force; no force is applied here
    public class PointEffector2D : Behaviour
    {
        public float forceMagnitude;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Rigidbody2D rigidbody;
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
    }

    public static class Physics2D
    {
        static readonly Vector2 gravity = new Vector2(0, -9.81f);
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        const float eps = 1e-3f;

        internal static void Step(float dt)
        {
            var live = Engine.SceneObjects().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.comps).ToList();
            var cols = live.OfType<Collider2D>().Where(c => c.enabled).ToList();
            foreach (var b in live.OfType<Rigidbody2D>())
            {
                if (!b.isKinematic) b.velocity += gravity * b.gravityScale * dt;
                b.transform.position += (Vector3)(b.velocity * dt);
                if (b.isKinematic) continue;
                foreach (var c in cols.Where(c => !c.isTrigger && c.attachedRigidbody == b))
                    foreach (var o in cols.Where(o => !o.isTrigger && o.attachedRigidbody != b))
                        PushOut(b, c, o);
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            var box = cols.Select(c => c.bounds).ToArray();
            var body = cols.Select(c => c.attachedRigidbody).ToArray();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], c = cols[j];
                    Rigidbody2D ra = body[i], rc = body[j];
                    if (ra == rc && ra != null || ra == null && rc == null) continue;
                    if (!a.isTrigger && !c.isTrigger && !IsDynamic(ra) && !IsDynamic(rc)) continue;
                    Bounds p = box[i], q = box[j];
                    if (p.min.x - q.max.x <= eps && q.min.x - p.max.x <= eps && p.min.y - q.max.y <= eps && q.min.y - p.max.y <= eps)
                        now.Add(a.GetInstanceID() < c.GetInstanceID() ? (a, c) : (c, a));
                }
            foreach (var k in now) Tell(k.Item1, k.Item2, contacts.Contains(k) ? "Stay2D" : "Enter2D");
            foreach (var k in contacts) if (!now.Contains(k)) Tell(k.Item1, k.Item2, "Exit2D");
            contacts = now;
        }

        static bool IsDynamic(Rigidbody2D b) => b != null && !b.isKinematic;

        // a non-trigger contact stops a dynamic body at the other's surface, along the shallower axis
        static void PushOut(Rigidbody2D b, Collider2D c, Collider2D o)
        {
            Bounds p = c.bounds, q = o.bounds;
            float up = q.max.y - p.min.y, down = p.max.y - q.min.y, right = q.max.x - p.min.x, left = p.max.x - q.min.x;
            if (up <= 0 || down <= 0 || right <= 0 || left <= 0) return;
            var t = b.transform;
            if (Mathf.Min(up, down) <= Mathf.Min(right, left))
            {
                float s = up < down ? up : -down;
                t.position += new Vector3(0, s, 0);
                if (s * b.velocity.y < 0) b.velocity.y = 0;
            }
            else
            {
                float s = right < left ? right : -left;
                t.position += new Vector3(s, 0, 0);
                if (s * b.velocity.x < 0) b.velocity.x = 0;
            }
        }

        static void Tell(Collider2D a, Collider2D c, string phase)
        {
            bool trigger = a.isTrigger || c.isTrigger;
            Tell(a, c, trigger, phase);
            Tell(c, a, trigger, phase);
        }
        static void Tell(Collider2D self, Collider2D other, bool trigger, string phase)
        {
            if (self.gameObject == null) return;
            var rb = self.attachedRigidbody;
            var targets = new List<GameObject> { self.gameObject };
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            object arg = trigger ? (object)other : new Collision2D { collider = other, rigidbody = other.attachedRigidbody };
            foreach (var g in targets)
                foreach (var mb in g.comps.OfType<MonoBehaviour>().ToArray())
                    Engine.Send(mb, (trigger ? "OnTrigger" : "OnCollision") + phase, arg);
        }
    }
}
