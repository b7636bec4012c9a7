// Stand-in for the Unity engine (UnityEngine.dll): plain 2D physics, no solver. Bodies move by their
// velocity, slow by drag and stop under 0.01; colliders are axis-aligned circles and boxes scaled by the
// transform; a new overlap of two solid colliders, one with a body, sends OnCollisionEnter2D to both.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }
    public enum RigidbodyConstraints2D { None = 0, FreezeAll = 7 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity, drag, angularDrag, mass = 1, gravityScale = 1;
        public RigidbodyConstraints2D constraints;

        public Vector2 position {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        /// <summary>Only impulses are used: the velocity changes by force / mass.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode) { velocity += force / mass; }

        /// <summary>
        /// Gravity and gravityScale are not applied here, so a body moves only by its own velocity,
        /// unlike Unity, which adds gravity scaled by gravityScale each step.
        /// </summary>
        internal void Step(float dt) {
            if (constraints == RigidbodyConstraints2D.FreezeAll) return;
            transform.position += (Vector3)(velocity * dt);
            transform.rotation = Quaternion.Euler(0, 0, transform.rotation.eulerAngles.z + angularVelocity * dt);
            velocity *= 1 / (1 + dt * drag);
            angularVelocity *= 1 / (1 + dt * angularDrag);
            if (velocity.magnitude < 0.01f) velocity = Vector2.zero;
            if (Math.Abs(angularVelocity) < 0.01f) angularVelocity = 0;
        }
    }

    /// <summary>
    /// Carries no contact, collider or velocity data, unlike Unity's Collision2D, which describes
    /// the contact.
    /// </summary>
    public class Collision2D { }

    public abstract class Collider2D : Component
    {
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody2D>(); } }
        internal Vector2 center { get { return transform.position; } }
        /// <summary>How far a point lies outside the shape (0 inside).</summary>
        internal abstract float Distance(Vector2 point);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float worldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        internal override float Distance(Vector2 point) { return Math.Max(0, (point - center).magnitude - worldRadius); }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal Vector2 half { get { var s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) / 2; } }
        internal override float Distance(Vector2 point) {
            var d = point - center;
            return new Vector2(Math.Max(0, Math.Abs(d.x) - half.x), Math.Max(0, Math.Abs(d.y) - half.y)).magnitude;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform { get { return collider ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider; }
    }

    public struct LayerMask
    {
        /// <summary>The project's layers (Unity's built-in ones, then the game's).</summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Weapon", "Barrier", "WeaponSon", "Boss" };
        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
        /// <summary>
        /// Adds the bits, so a repeated name counts twice, unlike Unity, which ORs them; a name
        /// with no layer is not skipped as it is in Unity.
        /// </summary>
        public static int GetMask(params string[] layerNames) { return layerNames.Sum(n => 1 << NameToLayer(n)); }
    }

    public static class Physics2D
    {
        static HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();

        static bool Touch(Collider2D a, Collider2D b) {
            var circle = a as CircleCollider2D ?? b as CircleCollider2D;
            if (circle != null) return (circle == a ? b : a).Distance(circle.center) <= circle.worldRadius;
            var ba = (BoxCollider2D)a; var bb = (BoxCollider2D)b;
            var d = ba.center - bb.center;
            return Math.Abs(d.x) <= ba.half.x + bb.half.x && Math.Abs(d.y) <= ba.half.y + bb.half.y;
        }

        /// <summary>
        /// Only OnCollisionEnter2D is sent here; no OnCollisionStay2D or OnCollisionExit2D follows,
        /// and trigger colliders send no OnTriggerEnter2D, unlike Unity, which sends all of these.
        /// </summary>
        internal static void Step(float dt) {
            foreach (var body in Engine.Live<Rigidbody2D>()) body.Step(dt);
            var solid = Engine.Live<Collider2D>().Where(c => !c.isTrigger).ToList();
            var now = new HashSet<Tuple<Collider2D, Collider2D>>();
            for (int i = 0; i < solid.Count; i++)
                for (int j = i + 1; j < solid.Count; j++) {
                    Collider2D a = solid[i], b = solid[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((!ra && !rb) || ra == rb || !Touch(a, b)) continue;
                    var pair = Tuple.Create(a, b);
                    now.Add(pair);
                    if (touching.Contains(pair)) continue;
                    Engine.SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D());
                    Engine.SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D());
                }
            touching = now;
        }

        /// <summary>Only rays of length 0 are cast by the game: the first collider under the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
            return new RaycastHit2D { collider = OverlapCircle(origin, 0, layerMask) };
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) {
            return OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) {
            return Engine.Live<Collider2D>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Distance(point) <= radius).ToArray();
        }
    }
}
