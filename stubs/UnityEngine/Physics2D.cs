// Stand-in for the Unity engine (no renderer): 2D physics (Rigidbody2D motion with drag and constraints, box overlaps sending trigger and collision messages) and a 3D raycast that hits nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezePosition = 3,
        FreezeRotation = 4,
        FreezeAll = 7
    }

    public class Rigidbody2D : Component
    {
        [NonSerialized] Vector2 v;

        public Vector2 velocity { get => v; set => v = value; }
        // Linear drag: each physics step multiplies the velocity by 1 / (1 + drag * dt).
        public float drag;
        public RigidbodyConstraints2D constraints;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        // An axis-aligned box at the transform's position plus offset; rotation is ignored.
        public virtual Bounds bounds => new Bounds(transform.position + (Vector3)offset, Vector3.zero);

        // The Rigidbody2D on this object or its nearest parent that has one.
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (t.gameObject.GetComponent<Rigidbody2D>() is Rigidbody2D rb)
                    {
                        return rb;
                    }
                }
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        public override Bounds bounds => new Bounds(transform.position + (Vector3)offset, size);
    }

    // What OnCollisionEnter2D gets: the other side of the contact.
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Rigidbody2D rigidbody => collider.attachedRigidbody;
    }

    public static class Physics2D
    {
        // Pairs of colliders (instance ids) that overlapped at the last step.
        internal static readonly HashSet<(int, int)> contacts = new HashSet<(int, int)>();

        static bool Doomed(Component c)
        {
            bool doomed = c.pendingDestroy;
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                doomed |= t.gameObject.pendingDestroy;
            }
            return doomed;
        }

        // One physics step: bodies move, then pairs that begin to overlap get their messages.
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody2D rb in Engine.SceneObjects().SelectMany(g => g.components.OfType<Rigidbody2D>()).ToArray())
            {
                if (!rb.live || Doomed(rb))
                {
                    continue;
                }
                Vector2 v = rb.velocity * (1f / (1f + rb.drag * dt));
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
                {
                    v.x = 0;
                }
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
                {
                    v.y = 0;
                }
                rb.velocity = v;
                rb.transform.position += (Vector3)(v * dt);
            }

            Collider2D[] colliders = Engine.SceneObjects().SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.live && !Doomed(c)).ToArray();
            var now = new HashSet<(int, int)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // One at least needs a body; colliders on one body never touch each other.
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ReferenceEquals(ra, rb) || !a.bounds.Intersects(b.bounds))
                    {
                        continue;
                    }
                    var key = (a.id, b.id);
                    now.Add(key);
                    if (!contacts.Contains(key) && a.live && b.live)
                    {
                        Touch(a, b);
                    }
                }
            }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static void Touch(Collider2D a, Collider2D b)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            foreach (var (self, other) in new[] { (a, b), (b, a) })
            {
                foreach (Component c in self.gameObject.components.ToArray())
                {
                    if (trigger)
                    {
                        Engine.Send(c, "OnTriggerEnter2D", other);
                    }
                    else
                    {
                        Engine.Send(c, "OnCollisionEnter2D", new Collision2D { collider = other });
                    }
                }
            }
        }
    }

    // 3D physics: the game has no 3D colliders, so a raycast hits nothing.
    public class Collider : Component { }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            return false;
        }
    }
}
