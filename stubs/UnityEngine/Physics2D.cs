// Stand-in for Unity's 2D physics, kept plain: box colliders (turned with their object about z),
// bodies that move by their velocity each fixed step (no gravity, no contact response), and
// collision or trigger messages when two colliders start to overlap. Written for this project;
// not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CollisionDetectionMode2D { Discrete, Continuous }

    public class PhysicsMaterial2D : Object { }

    public class Collider2D : Behaviour
    {
        [field: SerializeField] public bool isTrigger { get; set; }
        [field: SerializeField] public Vector2 offset { get; set; }

        internal virtual Vector2 LocalSize => Vector2.one;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var body = t.GetComponent<Rigidbody2D>();
                    if (body) return body;
                }
                return null;
            }
        }

        /// <summary>The box around the collider, turned with the object's rotation about z.</summary>
        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                var angle = transform.rotation.eulerAngles.z * Math.PI / 180;
                float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
                var o = Vector3.Scale(s, offset);
                var center = transform.position + new Vector3(o.x * cos - o.y * sin, o.x * sin + o.y * cos, 0);
                float w = Mathf.Abs(LocalSize.x * s.x), h = Mathf.Abs(LocalSize.y * s.y);
                return new Bounds(center, new Vector3(Mathf.Abs(w * cos) + Mathf.Abs(h * sin), Mathf.Abs(w * sin) + Mathf.Abs(h * cos), 0));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        [field: SerializeField] public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 LocalSize => size;
    }

    public class Rigidbody2D : Component
    {
        private Vector2? _moveTo;
        private bool _sleeping;

        [field: SerializeField] public Vector2 velocity { get; set; }
        [field: SerializeField] public float gravityScale { get; set; } = 1f;
        [field: SerializeField] public float mass { get; set; } = 1f;
        [field: SerializeField] public CollisionDetectionMode2D collisionDetectionMode { get; set; }

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void MovePosition(Vector2 position) => _moveTo = position;
        public void Sleep() => _sleeping = true;
        public void WakeUp() => _sleeping = false;

        internal void Step(float dt)
        {
            // A slept body stays put until WakeUp, even when its velocity is set, unlike Unity,
            // where setting the velocity wakes the body.
            if (_sleeping) return;
            if (_moveTo.HasValue)
            {
                position = _moveTo.Value;
                _moveTo = null;
                return;
            }
            // Only velocity moves the body; gravityScale, mass and collisionDetectionMode are
            // unused, unlike Unity, which adds gravity scaled by gravityScale.
            position += velocity * dt;
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider;
    }

    public static class Physics2D
    {
        private static readonly HashSet<(Collider2D, Collider2D)> _ignored = new HashSet<(Collider2D, Collider2D)>();
        private static HashSet<(Collider2D, Collider2D)> _touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset()
        {
            _ignored.Clear();
            _touching.Clear();
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            _ignored.Add((collider1, collider2));
            _ignored.Add((collider2, collider1));
        }

        private static Collider2D[] Colliders() =>
            Host.LiveComponents().OfType<Collider2D>().Where(c => c.isActiveAndEnabled).ToArray();

        public static Collider2D[] OverlapPointAll(Vector2 point) =>
            Colliders().Where(c => c.bounds.Contains(point)).ToArray();

        /// <summary>
        /// The direction is ignored: the hit is a collider whose bounds hold the origin, unlike
        /// Unity, which casts along the direction.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) =>
            new RaycastHit2D { collider = OverlapPointAll(origin).LastOrDefault() };

        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray) =>
            OverlapPointAll(ray.origin).Select(c => new RaycastHit2D { collider = c }).ToArray();

        internal static void Step(float dt)
        {
            foreach (var body in Host.LiveComponents().OfType<Rigidbody2D>().Where(b => b.gameObject.activeInHierarchy).ToList()) body.Step(dt);

            var colliders = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    var bodyA = a.attachedRigidbody;
                    var bodyB = b.attachedRigidbody;
                    // Overlap uses axis-aligned bounds, so a turned box reaches past its shape,
                    // unlike Unity, which tests the shapes themselves.
                    if ((!bodyA && !bodyB) || bodyA == bodyB || _ignored.Contains((a, b)) || !a.bounds.Intersects(b.bounds)) continue;
                    now.Add((a, b));
                    if (_touching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Send(a, "OnTriggerEnter2D", b);
                        Send(b, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Send(a, "OnCollisionEnter2D", new Collision2D { collider = b, otherCollider = a });
                        Send(b, "OnCollisionEnter2D", new Collision2D { collider = a, otherCollider = b });
                    }
                }
            }
            // Solid pairs that part get no OnCollisionExit2D, and no Stay messages are sent,
            // unlike Unity, which sends both.
            foreach (var (a, b) in _touching.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)))
            {
                if (a) Send(a, "OnTriggerExit2D", b);
                if (b) Send(b, "OnTriggerExit2D", a);
            }
            _touching = now;
        }

        private static void Send(Collider2D target, string message, object argument)
        {
            foreach (var script in target.GetComponents<MonoBehaviour>().Where(m => m.isActiveAndEnabled))
            {
                Host.SendMessage(script, message, argument);
            }
        }
    }
}
