using System;
using UnityEngine;

namespace JalroNex.Game.World
{
    /// <summary>
    /// A placed block's health: it starts at the block's durability and the block breaks at 0.
    /// </summary>
    public class WorldBlock : IHealthContainer
    {
        private readonly Vector3Int _cell;
        private int _health;

        public WorldBlock(Vector3Int cell, BlockData blockData)
        {
            _cell = cell;
            BlockData = blockData;
            _health = blockData.Durability;
        }

        public BlockData BlockData { get; }

        /// <summary>
        /// Repairs stop at the block's durability.
        /// </summary>
        public int Health
        {
            get => _health;
            set
            {
                _health = Mathf.Min(value, BlockData.Durability);
                HealthChanged();
            }
        }

        public Action OnHealthChanged { get; set; }

        public void HealthChanged()
        {
            if (_health <= 0)
                WorldBlocks.BreakBlock(_cell);
        }
    }
}
