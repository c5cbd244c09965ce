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
            List<GameObject> active = Engine.ActiveObjects().ToList();
            foreach (GameObject go in active)
            {
                Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
                if (rb == null) continue;
                Vector3 p = go.transform.position;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) == 0) p.x += rb.velocity.x * dt;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) == 0) p.y += rb.velocity.y * dt;
                go.transform.position = p;
            }

            var colliders = active.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            var bodies = colliders.Where(c => c.GetComponentInParent<Rigidbody2D>() != null).ToList();
            var now = new Dictionary<(int, int, bool), (Collider2D a, Collider2D b)>();
            foreach (Collider2D a in bodies)
                foreach (Collider2D b in colliders)
                {
                    if (a.gameObject == b.gameObject || (bodies.Contains(b) && a.GetInstanceID() > b.GetInstanceID())) continue;
                    if (!Overlap(a, b)) continue;
                    var (x, y) = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    now[(x.GetInstanceID(), y.GetInstanceID(), a.isTrigger || b.isTrigger)] = (x, y);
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
            object arg = trigger ? (object)other : new Collision2D { gameObject = other.owner, transform = other.owner.transform, collider = other };
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                if (mb.awoken && !mb.destroyed) Engine.Send(mb, (trigger ? "OnTrigger" : "OnCollision") + phase + "2D", arg);
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
                return Vector2.Distance(ca.Center, cb.Center) < ca.WorldRadius + cb.WorldRadius;
            if (a is BoxCollider2D ba && b is BoxCollider2D bb)
            {
                Vector2 d = ba.Center - bb.Center, ha = ba.HalfSize, hb = bb.HalfSize;
                return Math.Abs(d.x) < ha.x + hb.x && Math.Abs(d.y) < ha.y + hb.y;
            }
            CircleCollider2D c = a as CircleCollider2D ?? (CircleCollider2D)b;
            BoxCollider2D box = a as BoxCollider2D ?? (BoxCollider2D)b;
            Vector2 bc = box.Center, h = box.HalfSize, cc = c.Center;
            Vector2 nearest = new Vector2(Mathf.Clamp(cc.x, bc.x - h.x, bc.x + h.x), Mathf.Clamp(cc.y, bc.y - h.y, bc.y + h.y));
            return Vector2.Distance(nearest, cc) < c.WorldRadius;
        }
    }
}
