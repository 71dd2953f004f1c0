// Stand-in for the Unity engine (no renderer): SpriteRenderer and Sprite (blank placeholders with a size) and ParticleSystem (alive for its duration).
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public int sortingOrder;

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        // Centred on the transform, the sprite's size (zero without a sprite).
        public override Bounds bounds => new Bounds(transform.position, sprite != null ? (Vector3)sprite.size : Vector3.zero);
    }

    // A blank placeholder: a name and a size in world units.
    public class Sprite : Object
    {
        internal Vector2 size;

        Sprite() { }

        public static Sprite Create(string name, Vector2 size) => new Sprite { name = name, size = size };
    }

    public class ParticleSystem : Component
    {
        // Seconds of scaled time the system lives after its object becomes active.
        public float duration = 1f;
        [NonSerialized] float activeSince;

        void OnEnable() => activeSince = Time.time;

        public bool IsAlive() => Time.time - activeSince < duration;
    }
}
