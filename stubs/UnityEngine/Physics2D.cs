// Stand-in for the Unity engine (not Unity itself): a plain 2D physics step, joints that break, and contacts the host reports.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyInterpolation2D { None, Interpolate, Extrapolate }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float mass = 1;
        public RigidbodyInterpolation2D interpolation;
        [System.NonSerialized] internal Vector2 force;

        public void AddForce(Vector2 f) => force += f;

        /// <summary>
        /// Sets the rotation at once, where Unity applies it during the next physics step.
        /// </summary>
        public void MoveRotation(float angle) => transform.rotation = Quaternion.Euler(0, 0, angle);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D { }

    public class CircleCollider2D : Collider2D { }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public float breakForce = Mathf.Infinity;
    }

    public class HingeJoint2D : Joint2D
    {
        public bool autoConfigureConnectedAnchor = true;
    }

    public class FixedJoint2D : Joint2D { }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject;
        public Rigidbody2D rigidbody;
        public ContactPoint2D[] contacts;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            if (ignore) { ignored.Add((layer1, layer2)); ignored.Add((layer2, layer1)); }
            else { ignored.Remove((layer1, layer2)); ignored.Remove((layer2, layer1)); }
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => ignored.Contains((layer1, layer2));

        internal static void Step(float dt)
        {
            List<GameObject> live = Engine.objects.Where(o => o.InScene && o.activeInHierarchy).ToList();
            // A joint whose break force is below its body's weight breaks.
            foreach (Joint2D joint in live.SelectMany(o => o.components.OfType<Joint2D>()).ToList())
            {
                Rigidbody2D body = joint.GetComponent<Rigidbody2D>();
                // Weight uses a fixed 9.81 rather than the gravity field, and no other load is
                // counted, unlike Unity, which compares breakForce with the joint's reaction
                // force.
                if (joint.enabled && body && joint.breakForce < body.mass * 9.81f) Engine.DestroyNow(joint);
            }
            foreach (Rigidbody2D body in live.SelectMany(o => o.components.OfType<Rigidbody2D>()).ToList())
            {
                // Kinematic bodies never move here, though Unity moves them by their velocity.
                if (!body.isKinematic)
                {
                    Joint2D hold = body.gameObject.components.OfType<Joint2D>().FirstOrDefault(j => j.enabled && !j.destroyed);
                    if (hold != null)
                    {
                        // A jointed body only copies its connected body's velocity and stays where
                        // it is, while Unity solves the joint instead.
                        body.velocity = hold.connectedBody ? hold.connectedBody.velocity : Vector2.zero;
                    }
                    else
                    {
                        body.velocity += (gravity + body.force / body.mass) * dt;
                        body.transform.position += (Vector3)(body.velocity * dt);
                    }
                }
                body.force = Vector2.zero;
            }
        }

        // The host reports that two colliders touch; the side that was hit (b) hears of it first.
        public static void Contact(Collider2D a, Collider2D b, Vector2 point)
        {
            if (!Touchable(a) || !Touchable(b) || GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) return;
            if (a.isTrigger || b.isTrigger)
            {
                Send(b.gameObject, "OnTriggerEnter2D", a);
                Send(a.gameObject, "OnTriggerEnter2D", b);
                return;
            }
            Send(b.gameObject, "OnCollisionEnter2D", Collision(a, point));
            Send(a.gameObject, "OnCollisionEnter2D", Collision(b, point));
        }

        // The host reports that two overlapping colliders part.
        public static void Separate(Collider2D a, Collider2D b)
        {
            if (!Touchable(a) || !Touchable(b) || !(a.isTrigger || b.isTrigger)) return;
            Send(b.gameObject, "OnTriggerExit2D", a);
            Send(a.gameObject, "OnTriggerExit2D", b);
        }

        static bool Touchable(Collider2D c) => c && c.enabled && c.gameObject.activeInHierarchy;

        static Collision2D Collision(Collider2D other, Vector2 point) => new Collision2D
        {
            collider = other,
            gameObject = other.gameObject,
            rigidbody = other.GetComponent<Rigidbody2D>(),
            contacts = new[] { new ContactPoint2D { point = point } },
        };

        static void Send(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour) Engine.Call(c, message, arg);
        }
    }
}
