/*
 * Keeps the tiles drawn on the tilemap and a map from each cell to its WorldBlock health record in
 * step, behind static methods that all go through the one Instance set in Awake. PlaceBlock draws
 * the block's tile and starts a new WorldBlock at full durability. A WorldBlock whose health falls
 * to 0 or below calls BreakBlock, which clears both the tile and the record. Callers can look
 * blocks up by cell or by world point, which WorldToCell turns into a cell.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace JalroNex.Game.World
{
    /// <summary>
    /// The placed blocks: tiles of a tilemap whose TilemapCollider2D stops raiders, each with its
    /// WorldBlock.
    /// </summary>
    [RequireComponent(typeof(TilemapCollider2D))]
    public class WorldBlocks : MonoBehaviour
    {
        public static WorldBlocks Instance { get; private set; }

        private Tilemap _tilemap;
        private readonly Dictionary<Vector3Int, WorldBlock> _blocks = new Dictionary<Vector3Int, WorldBlock>();

        private void Awake()
        {
            _tilemap = GetComponent<Tilemap>();
            Instance = this;
        }

        public static Vector3Int WorldToCell(Vector3 position)
        {
            return Instance._tilemap.WorldToCell(position);
        }

        public static bool BlockExists(Vector3Int cell)
        {
            return Instance._blocks.ContainsKey(cell);
        }

        /// <summary>
        /// Null when the cell holds no block.
        /// </summary>
        public static WorldBlock GetBlock(Vector3Int cell)
        {
            Instance._blocks.TryGetValue(cell, out WorldBlock block);
            return block;
        }

        public static WorldBlock GetBlock(Vector2 point)
        {
            return GetBlock(WorldToCell(point));
        }

        public static void PlaceBlock(Vector3Int cell, BlockData blockData)
        {
            Instance._tilemap.SetTile(cell, blockData.Tile);
            // Placing on an occupied cell replaces its record, so the new block starts at its own
            // full durability rather than keeping the old block's damage.
            Instance._blocks[cell] = new WorldBlock(cell, blockData);
        }

        public static void BreakBlock(Vector3Int cell)
        {
            Instance._tilemap.SetTile(cell, null);
            Instance._blocks.Remove(cell);
        }
    }
}
