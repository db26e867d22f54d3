/*
 * Shared health contract for enemies and resource nodes; implementers call HealthChanged from the
 * Health setter.
 */
using System;

namespace JalroNex.Game
{
    public interface IHealthContainer
    {
        public int Health { get; set; }
        public Action OnHealthChanged { get; set; }

        void HealthChanged();
    }
}
