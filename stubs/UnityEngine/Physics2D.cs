// Stand-in for Unity's 2D physics queries (UnityEngine): a collider is a circle, or for a
// TilemapCollider2D its tilemap's filled cells. Only zero-direction casts, which are overlap tests.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Tilemaps;

namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        /// <summary>The circle's centre, or the centre of the nearest filled cell.</summary>
        public Vector2 point { get; internal set; }
    }

    public abstract class Collider2D : Behaviour
    {
        /// <summary>Whether a circle touches the collider, and the nearest point of it.</summary>
        internal abstract bool Overlaps(Vector2 centre, float radius, out Vector2 point);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override bool Overlaps(Vector2 centre, float radius, out Vector2 point)
        {
            point = transform.position;
            return Vector2.Distance(centre, point) <= this.radius + radius;
        }
    }

    public static class Physics2D
    {
        /// <summary>With a zero direction: the collider at the point, the nearest if several.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Overlap(origin, 0).FirstOrDefault();

        /// <summary>With a zero direction: every collider that the circle overlaps.</summary>
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction) => Overlap(origin, radius).ToArray();

        /// <summary>Whether a filled cell of a tilemap collider holds the point.</summary>
        internal static bool Blocked(Vector2 point) =>
            Engine.Live<TilemapCollider2D>(false).Any(c => c.enabled && c.Overlaps(point, 0, out _));

        private static IEnumerable<RaycastHit2D> Overlap(Vector2 centre, float radius)
        {
            var hits = new List<RaycastHit2D>();
            foreach (var collider in Engine.Live<Collider2D>(false))
                if (collider.enabled && collider.Overlaps(centre, radius, out var point))
                    hits.Add(new RaycastHit2D { collider = collider, point = point });
            return hits.OrderBy(hit => Vector2.Distance(centre, hit.point));
        }
    }
}
