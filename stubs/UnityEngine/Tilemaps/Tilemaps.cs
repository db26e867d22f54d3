// Stand-in for Unity's tilemaps (UnityEngine.Tilemaps): cells of size 1 counted from the
// tilemap's position, and a TilemapCollider2D made of the filled cells.
using System;
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
    public abstract class TileBase : ScriptableObject
    {
    }

    public class Tile : TileBase
    {
        public Sprite sprite;
    }

    public class Tilemap : Behaviour
    {
        [NonSerialized] private readonly Dictionary<Vector3Int, TileBase> _tiles = new Dictionary<Vector3Int, TileBase>();

        /// <summary>Host side: the filled cells.</summary>
        public IReadOnlyDictionary<Vector3Int, TileBase> cells => _tiles;

        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile is null) _tiles.Remove(position);
            else _tiles[position] = tile;
        }

        public bool HasTile(Vector3Int position) => _tiles.ContainsKey(position);
        public TileBase GetTile(Vector3Int position) => _tiles.TryGetValue(position, out var tile) ? tile : null;

        public Vector3Int WorldToCell(Vector3 position)
        {
            var local = position - transform.position;
            // Here z is always 0 and the Grid's cell size, rotation and scale are ignored, unlike
            // Unity.
            return new Vector3Int(Mathf.FloorToInt(local.x), Mathf.FloorToInt(local.y));
        }

        public Vector3 GetCellCenterWorld(Vector3Int position) => transform.position + new Vector3(position.x + 0.5f, position.y + 0.5f);
    }

    [RequireComponent(typeof(Tilemap))]
    public class TilemapCollider2D : Collider2D
    {
        /// <summary>The nearest filled cell that the circle touches.</summary>
        internal override bool Overlaps(Vector2 centre, float radius, out Vector2 point)
        {
            var tilemap = GetComponent<Tilemap>();
            point = default;
            var best = float.MaxValue;
            foreach (var cell in tilemap.cells.Keys)
            {
                // Each filled cell is a full unit square whatever its tile, unlike Unity, where
                // the tile's collider type and sprite give the shape.
                Vector2 corner = tilemap.GetCellCenterWorld(cell) - new Vector3(0.5f, 0.5f);
                var nearest = new Vector2(Mathf.Clamp(centre.x, corner.x, corner.x + 1), Mathf.Clamp(centre.y, corner.y, corner.y + 1));
                var distance = Vector2.Distance(centre, nearest);
                if (distance > radius || distance >= best) continue;
                best = distance;
                point = tilemap.GetCellCenterWorld(cell);
            }
            return best <= radius;
        }
    }
}
