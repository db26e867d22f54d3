/*
 * Holds a block's recipe and removes each ingredient's Count from the shared resource totals when
 * the block is built.
 */
using JalroNex.Game.Resources;

namespace JalroNex.Game.Building
{
    [System.Serializable]
    public class BlockCraft
    {
        public BlockCraftIngredient[] Ingredients;

        /// <summary>
        /// Performs no availability check, so BuildManager calls CheckCanCraft before this; each
        /// removal raises its own OnResourceChanged event.
        /// </summary>
        public void ConsumeIngredients()
        {
            foreach (BlockCraftIngredient ingredient in Ingredients)
            {
                ResourceManager.RemoveResources(ingredient.Resource, ingredient.Count);
            }
        }
    }
}
