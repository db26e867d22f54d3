/*
 * Builds one button per known block in a panel and keeps each button enabled only while its recipe
 * can be crafted. Every button is rechecked whenever any resource amount changes. Start reads
 * BlockDatabase.Blocks, so BlockDatabase must have woken first.
 */
using System.Collections.Generic;
using JalroNex.Game.Resources;
using UnityEngine;

namespace JalroNex.Game.Building
{
    public class BlockPanel : MonoBehaviour
    {
        [SerializeField] private GameObject _blockButtonPrefab;
        [SerializeField] private GameObject _blockInfoPanel;
        [SerializeField] private Transform _panelRoot;

        private List<BlockButton> _blockButtons = new List<BlockButton>();

        private void Start()
        {
            // Scroll Bars Workaround
            Transform[] skipScrollbarsWorkaround = new Transform[_panelRoot.transform.childCount];
            // Children already under the panel root are recorded before any buttons are added and
            // moved to the end afterwards, so the new buttons sit ahead of them in sibling order;
            // with three existing children and five blocks, the final order is the five buttons,
            // then those three.
            for (int i = 0; i < skipScrollbarsWorkaround.Length; i++)
            {
                skipScrollbarsWorkaround[i] = _panelRoot.GetChild(i);
            }

            foreach (BlockData blockData in BlockDatabase.Blocks)
            {
                GameObject blockButtonObject = Instantiate(_blockButtonPrefab, _panelRoot);
                BlockButton blockButton = blockButtonObject.GetComponent<BlockButton>();
                blockButton.SetInfo(blockData);
                // Each button starts enabled or disabled from the current resource totals.
                blockButton.SetInteractable(blockButton.Block.CheckCanCraft());
                _blockButtons.Add(blockButton);
            }

            for (int i = 0; i < skipScrollbarsWorkaround.Length; i++)
            {
                skipScrollbarsWorkaround[i].SetAsLastSibling();
            }
        }

        private void OnEnable()
        {
            // Needs ResourceManager.Instance set before this component is enabled; the matching
            // unsubscribe in OnDisable stops a disabled panel from receiving updates.
            ResourceManager.Instance.OnResourceChanged += OnResourceChanged;
        }

        private void OnDisable()
        {
            ResourceManager.Instance.OnResourceChanged -= OnResourceChanged;
        }

        /// <summary>
        /// The changed resource and amount are ignored, since any change may affect any recipe.
        /// </summary>
        private void OnResourceChanged(ResourceData data, int count)
        {
            RefreshButtonInteractables();
        }

        private void RefreshButtonInteractables()
        {
            foreach (BlockButton button in _blockButtons)
            {
                button.SetInteractable(button.Block.CheckCanCraft());
            }
        }
    }
}
