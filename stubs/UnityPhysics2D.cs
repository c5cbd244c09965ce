// Stand-in for Unity's 2D physics (Rigidbody2D, CircleCollider2D, BoxCollider2D, Collision2D,
// PointEffector2D): bodies move by velocity each physics step, overlapping colliders are in
// contact and get Enter/Stay/Exit messages. No gravity, no collision response, no effector forces.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public RigidbodyConstraints2D constraints;
        public bool freezeRotation
        {
            get => (constraints & RigidbodyConstraints2D.FreezeRotation) != 0;
            set => constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation;
        }
        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }
        public float rotation
        {
            get => transform.rotation.eulerAngles.z;
            set => transform.rotation = Quaternion.Euler(0, 0, value);
        }
        public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);
        /// <summary>
        /// In Force mode velocity changes at once, scaled by Time.deltaTime, whereas Unity applies
        /// the force over the next physics step.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode) =>
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.deltaTime);
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal Vector2 Center
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        internal Vector2 HalfSize
        {
            get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); }
        }
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Transform transform;
        public Collider2D collider;
    }

    public class PointEffector2D : Behaviour
    {
        public float forceMagnitude;
    }

    public static class Physics2D
    {
        static Dictionary<(int, int, bool), (Collider2D a, Collider2D b)> contacts = new Dictionary<(int, int, bool), (Collider2D, Collider2D)>();

        internal static void Reset() => contacts.Clear();

        internal static void Step(float dt)
        {
            List<GameObject> active = Engine.ActiveObjects();
            foreach (GameObject go in active)
            {
                Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
                if (rb == null) continue;
                Vector3 p = go.transform.position;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) == 0) p.x += rb.velocity.x * dt;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) == 0) p.y += rb.velocity.y * dt;
                go.transform.position = p;
            }

            var shapes = new List<Shape>();
            foreach (GameObject g in active)
                foreach (Component c in g.components)
                    if (c is Collider2D col && col.enabled) shapes.Add(Shape.Of(col));
            var bodies = shapes.Where(c => c.body).ToList();
            var now = new Dictionary<(int, int, bool), (Collider2D a, Collider2D b)>();
            foreach (Shape a in bodies)
                foreach (Shape b in shapes)
                {
                    if (ReferenceEquals(a.c.owner, b.c.owner) || (b.body && a.id > b.id) || !a.Overlaps(b)) continue;
                    var (x, y) = a.id < b.id ? (a.c, b.c) : (b.c, a.c);
                    now[(x.GetInstanceID(), y.GetInstanceID(), a.c.isTrigger || b.c.isTrigger)] = (x, y);
                }

            foreach (var pair in now)
                Deliver(pair.Value.a, pair.Value.b, pair.Key.Item3, contacts.ContainsKey(pair.Key) ? "Stay" : "Enter");
            foreach (var pair in contacts)
                if (!now.ContainsKey(pair.Key)) Deliver(pair.Value.a, pair.Value.b, pair.Key.Item3, "Exit");
            contacts = now;
        }

        static void Deliver(Collider2D a, Collider2D b, bool trigger, string phase)
        {
            Message(a, b, trigger, phase);
            Message(b, a, trigger, phase);
        }

        static void Message(Collider2D self, Collider2D other, bool trigger, string phase)
        {
            GameObject go = self.gameObject;
            if (go == null || !go.activeInHierarchy || (phase != "Exit" && (other.gameObject == null || !other.gameObject.activeInHierarchy))) return;
            // This Collision2D carries only the other object, its transform and its collider;
            // Unity's also fills in contact points and relative velocity.
            object arg = trigger ? (object)other : new Collision2D { gameObject = other.owner, transform = other.owner.transform, collider = other };
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                if (mb.awoken && !mb.destroyed) Engine.Send(mb, (trigger ? "OnTrigger" : "OnCollision") + phase + "2D", arg);
        }

        /// <summary>A collider's world shape for one step: a circle (radius) or an axis-aligned box (half size).</summary>
        class Shape
        {
            public Collider2D c;
            public int id;
            public bool body, circle;
            public Vector2 center, half;
            public float radius;

            public static Shape Of(Collider2D c) => new Shape
            {
                c = c, id = c.GetInstanceID(), body = c.transform.parent == null ? c.owner.GetComponent<Rigidbody2D>() != null : c.GetComponentInParent<Rigidbody2D>() != null, center = c.Center,
                circle = c is CircleCollider2D, radius = (c as CircleCollider2D)?.WorldRadius ?? 0,
                half = (c as BoxCollider2D)?.HalfSize ?? Vector2.zero
            };

            public bool Overlaps(Shape o)
            {
                if (circle && o.circle) return Vector2.Distance(center, o.center) < radius + o.radius;
                if (!circle && !o.circle)
                    return Math.Abs(center.x - o.center.x) < half.x + o.half.x && Math.Abs(center.y - o.center.y) < half.y + o.half.y;
                Shape ci = circle ? this : o, box = circle ? o : this;
                Vector2 nearest = new Vector2(Mathf.Clamp(ci.center.x, box.center.x - box.half.x, box.center.x + box.half.x),
                    Mathf.Clamp(ci.center.y, box.center.y - box.half.y, box.center.y + box.half.y));
                return Vector2.Distance(nearest, ci.center) < ci.radius;
            }
        }
    }
}
