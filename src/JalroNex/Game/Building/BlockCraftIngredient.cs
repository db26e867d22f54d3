/*
 * Pairs one resource with the amount a recipe needs; breaking a block refunds half of Count.
 */
using JalroNex.Game.Resources;

namespace JalroNex.Game.Building
{
    [System.Serializable]
    public class BlockCraftIngredient
    {
        public ResourceData Resource;
        public int Count;
    }
}
