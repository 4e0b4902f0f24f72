// Stand-in for the Unity engine: 2D physics queries and contacts against circle colliders.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        /// <summary>The radius in the world, grown by the object's scale.</summary>
        internal float WorldRadius
        {
            get
            {
                var scale = transform.lossyScale;
                return radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
            }
        }

        internal bool Overlaps(Vector2 center, float otherRadius) =>
            ((Vector2)transform.position - center).magnitude < WorldRadius + otherRadius;
    }

    /// <summary>A plain marker: bodies here move only as the scripts move their transforms.</summary>
    public class Rigidbody2D : Component
    {
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 normal;
    }

    public static class Physics2D
    {
        /// <summary>The nearest collider on the masked layers that the ray meets within distance.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var d = direction.normalized;
            var best = new RaycastHit2D();
            var bestDistance = float.PositiveInfinity;
            foreach (var circle in Engine.Live<CircleCollider2D>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                var center = (Vector2)circle.transform.position;
                var r = circle.WorldRadius;
                var f = origin - center;
                var b = Vector2.Dot(f, d);
                var c = Vector2.Dot(f, f) - r * r;
                float along;
                Vector2 normal;
                if (c <= 0)
                {
                    // A ray that starts inside a collider hits it where it starts.
                    along = 0;
                    normal = -d;
                }
                else
                {
                    var discriminant = b * b - c;
                    if (discriminant < 0)
                        continue;
                    along = -b - (float)Math.Sqrt(discriminant);
                    if (along < 0)
                        continue;
                    normal = (origin + d * along - center) / r;
                }

                if (along > distance || along >= bestDistance)
                    continue;
                bestDistance = along;
                best = new RaycastHit2D { collider = circle, normal = normal };
            }

            return best;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Engine.Live<CircleCollider2D>().Where(c => c.Overlaps(point, radius)).ToArray<Collider2D>();
    }
}
