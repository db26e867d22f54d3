/*
 * Block palette button. Clicking it selects its block for building and leaves destroy mode.
 * Hovering it shows the shared info panel for that block, aligned with the button.
 */
using JalroNex.Game.Building;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class BlockButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public BlockData Block { get; private set; }

    [SerializeField] private Image _icon;

    private Button _button;

    private void Awake()
    {
        _button = GetComponent<Button>();
        _button.onClick.AddListener(Clicked);
    }

    /// <summary>
    /// Must be called before the button is hovered or clicked, because Block stays null until then.
    /// The icon is taken from the block's tile sprite.
    /// </summary>
    public void SetInfo(BlockData block)
    {
        Block = block;
        _icon.sprite = block.Tile.sprite;
    }

    public void SetInteractable(bool interactable)
    {
        _button.interactable = interactable;
    }

    private void Clicked()
    {
        BuildManager.Instance.IsDestroyMode = false;
        BuildManager.Instance.CurrentBlock = Block;
    }

    /// <summary>
    /// ShowInfo reads the block's fields directly, so an unset Block fails here.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        BlockInfoPanel.Instance.ShowInfo(Block, this);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        BlockInfoPanel.Instance.Hide();
    }
}
