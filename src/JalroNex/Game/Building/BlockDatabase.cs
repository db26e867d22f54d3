/*
 * Loads every BlockData asset under the Blocks resources folder into a static list and exposes it
 * through Blocks for the block panel.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JalroNex.Game.Building
{
    public class BlockDatabase : MonoBehaviour
    {
        private const string BLOCKS_RESOURCE_FOLDER_PATH = "Blocks";

        public static BlockDatabase Instance { get; private set; }
        public static IEnumerable<BlockData> Blocks => _blocks;

        private static List<BlockData> _blocks;

        private void Awake()
        {
            // The static list outlives the component, so later Awake calls reuse it; Blocks is
            // null until the first Awake has run.
            if (_blocks is null)
                _blocks = new List<BlockData>(UnityEngine.Resources.LoadAll<BlockData>(BLOCKS_RESOURCE_FOLDER_PATH));

            Instance = this;
        }
    }
}
