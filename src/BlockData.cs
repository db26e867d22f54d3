/*
 * Asset describing a buildable block: its tile, crafting recipe, display text and durability.
 */
using System.Linq;
using JalroNex.Game.Building;
using JalroNex.Game.Resources;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.Tilemaps;

[CreateAssetMenu(fileName = "New Block", menuName = "Game/Block")]
public class BlockData : ScriptableObject
{
    [Required] public Tile Tile;
    public BlockCraft Craft;
    public string DisplayName = "NULL";
    [TextArea] public string Description = "NULL";
    public int Durability = 100;

    /// <summary>
    /// Returns false as soon as any ingredient's stock is below its required count. An empty
    /// ingredient list yields true.
    /// </summary>
    public bool CheckCanCraft()
    {
        foreach (var item in Craft.Ingredients)
            if (ResourceManager.GetResourcesCount(item.Resource) < item.Count)
                return false;

        return true;
    }
}
