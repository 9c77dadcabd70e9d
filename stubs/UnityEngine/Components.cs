// Stand-in for the Unity engine: the components the scripts use and a simple 2D physics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;

        /// <summary>
        /// Only logs the object's name; no clip is played, unlike Unity's AudioSource.
        /// </summary>
        public void Play() => Debug.Log("♪ " + gameObject.name);
        public void Pause() => Debug.Log("♪ " + gameObject.name + " (pausa)");
    }

    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyConstraints2D constraints;

        // Mass 1: the force acts over the frame's time.
        public void AddForce(Vector2 force)
        {
            velocity.x += force.x * Time.deltaTime;
            velocity.y += force.y * Time.deltaTime;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public Transform transform;

        public Collision2D(Transform transform) => this.transform = transform;
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(CircleCollider2D, CircleCollider2D)> contacts = new HashSet<(CircleCollider2D, CircleCollider2D)>();

        // Moves the bodies, then sends the enter and exit messages of the colliders that touch.
        internal static void Step()
        {
            List<GameObject> live = Engine.objects.Where(o => o.activeInHierarchy).ToList();
            // No gravity is applied to bodies, unlike Unity, where a Rigidbody2D falls under
            // Physics2D.gravity by default.
            foreach (Rigidbody2D body in live.SelectMany(o => o.components.OfType<Rigidbody2D>()))
            {
                if ((body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) body.velocity.x = 0;
                if ((body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) body.velocity.y = 0;
                body.transform.position += new Vector3(body.velocity.x, body.velocity.y, 0) * Time.deltaTime;
            }

            List<CircleCollider2D> colliders = live.SelectMany(o => o.components.OfType<CircleCollider2D>()).Where(c => c.enabled).ToList();
            HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    Vector3 gap = b.transform.position - a.transform.position;
                    // Any two overlapping circles get messages, even when neither has a
                    // Rigidbody2D, which Unity requires for contact messages. Overlap is never
                    // pushed apart here; only velocity is zeroed.
                    if (gap.magnitude >= a.radius + b.radius) continue;
                    touching.Add((a, b));
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger)
                    {
                        Stop(a, b, gap);
                        Stop(b, a, gap * -1f);
                    }
                    if (contacts.Contains((a, b))) continue;
                    Engine.Send(a.gameObject, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? b : new Collision2D(b.transform));
                    Engine.Send(b.gameObject, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? a : new Collision2D(a.transform));
                }
            }
            // Trigger pairs that part get no OnTriggerExit2D here, unlike Unity.
            foreach ((CircleCollider2D a, CircleCollider2D b) in contacts.Where(p => !touching.Contains(p) && !p.Item1.isTrigger && !p.Item2.isTrigger).ToList())
            {
                Engine.Send(a.gameObject, "OnCollisionExit2D", new Collision2D(b.transform));
                Engine.Send(b.gameObject, "OnCollisionExit2D", new Collision2D(a.transform));
            }
            contacts.Clear();
            contacts.UnionWith(touching);
        }

        // A body stops when it moves into a solid collider of an object without a body.
        private static void Stop(Collider2D self, Collider2D other, Vector3 gap)
        {
            Rigidbody2D body = self.GetComponent<Rigidbody2D>();
            if (body != null && other.GetComponent<Rigidbody2D>() == null && body.velocity.x * gap.x + body.velocity.y * gap.y > 0)
            {
                body.velocity = new Vector2(0, 0);
            }
        }
    }
}
