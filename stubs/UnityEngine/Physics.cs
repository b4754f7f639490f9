// Stand-in for Unity: plain 2D physics with axis-aligned boxes, gravity, push-out and contact messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    /// <summary>A dynamic body of unit mass moves by its velocity under gravity; a kinematic one only where
    /// scripts put it.</summary>
    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public bool isKinematic;
        public float gravityScale = 1;

        /// <summary>A force over the unit mass, acting for one fixed step.</summary>
        public void AddForce(Vector2 force) {
            if (!isKinematic) velocity += force * Time.deltaTime;
        }
    }

    public class Collider2D : Behaviour {
        public bool isTrigger;
        /// <summary>
        /// Colliders ignore the transform's scale and rotation, unlike Unity.
        /// </summary>
        internal virtual Vector2 extents => Vector2.zero;
        internal Vector2 center => transform.position;
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 extents => size / 2;
    }

    /// <summary>Collides as the box around its circle.</summary>
    public class CircleCollider2D : Collider2D {
        public float radius = 0.5f;
        internal override Vector2 extents => new Vector2(radius, radius);
    }

    /// <summary>What a script is told of a contact: the other side's object and collider.</summary>
    public class Collision2D {
        public GameObject gameObject => collider.gameObject;
        public Collider2D collider { get; }
        internal Collision2D(Collider2D other) { collider = other; }
    }

    public struct RaycastHit2D {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
        /// <summary>
        /// Only these two names are known, at fixed numbers, whereas Unity takes layer names from
        /// the project settings.
        /// </summary>
        public static int NameToLayer(string layerName) => layerName == "Default" ? 0 : layerName == "Ground" ? 8 : -1;
    }

    public static class Physics2D {
        private static readonly Vector2 Gravity = new Vector2(0, -9.81f);
        private const float Skin = 0.01f, GroundFriction = 0.8f;
        private static readonly HashSet<(Collider2D, Collider2D)> _ignored = new HashSet<(Collider2D, Collider2D)>();
        private static HashSet<(Collider2D, Collider2D)> _contacts = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true) {
            if (ignore) {
                _ignored.Add((collider1, collider2));
                _ignored.Add((collider2, collider1));
            } else {
                _ignored.Remove((collider1, collider2));
                _ignored.Remove((collider2, collider1));
            }
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) {
            // Gives the first crossed collider in object order, not the nearest one along the line
            // as Unity does, and no hit point or distance.
            Collider2D hit = Colliders(layerMask).FirstOrDefault(c => {
                Vector2 min = c.center - c.extents, max = c.center + c.extents;
                float t0 = 0, t1 = 1;
                return Slab(start.x, end.x - start.x, min.x, max.x, ref t0, ref t1) && Slab(start.y, end.y - start.y, min.y, max.y, ref t0, ref t1);
            });
            return new RaycastHit2D { collider = hit };
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            Colliders(layerMask).FirstOrDefault(c => {
                Vector2 min = c.center - c.extents, max = c.center + c.extents;
                Vector2 nearest = new Vector2(Math.Clamp(point.x, min.x, max.x), Math.Clamp(point.y, min.y, max.y));
                return (point - nearest).magnitude <= radius;
            });

        internal static void Clear() {
            _ignored.Clear();
            _contacts.Clear();
        }

        /// <summary>
        /// Moves the bodies, pushes dynamic bodies out of solid colliders and sends the contact
        /// messages: Enter once per new contact, TriggerExit when a trigger contact ends.
        /// </summary>
        internal static void Step() {
            foreach (Rigidbody2D body in Engine.objects.Where(o => o.activeSelf).Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null)) {
                if (body.isKinematic) continue;
                body.velocity += Gravity * body.gravityScale * Time.deltaTime;
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }
            List<Collider2D> colliders = Colliders(~0).ToList();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++) {
                for (int j = i + 1; j < colliders.Count; j++) {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = a.GetComponent<Rigidbody2D>(), bodyB = b.GetComponent<Rigidbody2D>();
                    bool dynamicA = bodyA != null && !bodyA.isKinematic, dynamicB = bodyB != null && !bodyB.isKinematic;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (a.gameObject == b.gameObject || _ignored.Contains((a, b)) || (trigger ? bodyA == null && bodyB == null : !dynamicA && !dynamicB)) continue;
                    Vector2 distance = a.center - b.center, reach = a.extents + b.extents;
                    float gapX = Math.Abs(distance.x) - reach.x, gapY = Math.Abs(distance.y) - reach.y;
                    if (gapX > Skin || gapY > Skin) continue;
                    if (!trigger && gapX < 0 && gapY < 0) {
                        Vector2 push = gapX > gapY ? new Vector2(Mathf.Sign(distance.x) * -gapX, 0) : new Vector2(0, Mathf.Sign(distance.y) * -gapY);
                        float share = dynamicA && dynamicB ? 0.5f : 1f;
                        if (dynamicA) Push(bodyA, push * share);
                        if (dynamicB) Push(bodyB, -push * share);
                    }
                    touching.Add((a, b));
                    if (!_contacts.Contains((a, b))) entered.Add((a, b));
                }
            }
            List<(Collider2D, Collider2D)> left = _contacts.Where(c => !touching.Contains(c)).ToList();
            _contacts = touching;
            // Only Enter and TriggerExit are sent, whereas Unity also sends OnCollisionExit2D and
            // the Stay messages.
            foreach ((Collider2D a, Collider2D b) in left) {
                if (!a.isTrigger && !b.isTrigger) continue;
                Engine.Send(a.gameObject, "OnTriggerExit2D", b);
                Engine.Send(b.gameObject, "OnTriggerExit2D", a);
            }
            foreach ((Collider2D a, Collider2D b) in entered) {
                if (a.isTrigger || b.isTrigger) {
                    Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
                    Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
                } else {
                    Engine.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D(b));
                    Engine.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D(a));
                }
            }
        }

        /// <summary>Moves a body out and stops it against the surface; standing on one slows it.</summary>
        private static void Push(Rigidbody2D body, Vector2 push) {
            body.transform.position += (Vector3)push;
            if (push.x * body.velocity.x < 0) body.velocity.x = 0;
            if (push.y * body.velocity.y < 0) body.velocity.y = 0;
            // Friction is a fixed 0.8 factor per step for a body pushed upward, not taken from
            // physics materials as in Unity.
            if (push.y > 0) body.velocity.x *= GroundFriction;
        }

        private static IEnumerable<Collider2D> Colliders(int layerMask) =>
            Engine.objects.Where(o => o.activeSelf && (layerMask & 1 << o.layer) != 0)
                .SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled);

        private static bool Slab(float start, float delta, float min, float max, ref float t0, ref float t1) {
            if (Math.Abs(delta) < 1e-6f) return start >= min && start <= max;
            float ta = (min - start) / delta, tb = (max - start) / delta;
            t0 = Math.Max(t0, Math.Min(ta, tb));
            t1 = Math.Min(t1, Math.Max(ta, tb));
            return t0 <= t1;
        }
    }
}
