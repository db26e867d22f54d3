/*
 * Tooltip panel that shows a block's name, durability, description and a colour-coded ingredient
 * list. It moves horizontally to the hovered element and shows or hides itself through the
 * CanvasGroup alpha rather than by deactivating. Callers reach it through the static Instance set
 * in Awake. While enabled, it rebuilds the ingredient text of the block it last showed on every
 * resource change, so counts stay current during hover.
 */
using System.Text;
using JalroNex.Game.Building;
using TMPro;
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class BlockInfoPanel : MonoBehaviour
{
    public static BlockInfoPanel Instance { get; private set; }

    public TMP_Text NameText;
    public TMP_Text DurabilityText;
    public TMP_Text DescriptionText;
    public TMP_Text CraftText;

    public Color EnoughResourcesColor;
    public Color NotEnoughResourcesColor;

    private BlockData _currentBlock;
    private CanvasGroup _canvasGroup;
    /// <summary>
    /// GetCraftString reads these static caches, so a panel must have run Start before other
    /// callers build strings. Only the first panel's colours are ever cached.
    /// </summary>
    private static string _cachedEnoughHexColor;
    private static string _cachedNotEnoughHexColor;
    /// <summary>
    /// Shared by every GetCraftString call, which clears it before building.
    /// </summary>
    private static readonly StringBuilder _stringBuilder = new StringBuilder();

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        if (_cachedEnoughHexColor == null)
        {
            _cachedEnoughHexColor = ColorUtility.ToHtmlStringRGB(EnoughResourcesColor);
        }
        if (_cachedNotEnoughHexColor == null)
        {
            _cachedNotEnoughHexColor = ColorUtility.ToHtmlStringRGB(NotEnoughResourcesColor);
        }

        _canvasGroup = GetComponent<CanvasGroup>();
        Hide();
    }

    private void OnEnable()
    {
        // Requires ResourceManager.Instance to exist before this panel is enabled.
        JalroNex.Game.Resources.ResourceManager.Instance.OnResourceChanged += OnResourceChanged;
    }

    private void OnDisable()
    {
        JalroNex.Game.Resources.ResourceManager.Instance.OnResourceChanged -= OnResourceChanged;
    }

    private void OnResourceChanged(JalroNex.Game.Resources.ResourceData data, int count)
    {
        if (_currentBlock != null)
        {
            CraftText.text = GetCraftString(_currentBlock.Craft);
        }
    }

    public void ShowInfo(BlockData block, BlockButton blockButton)
    {
        _currentBlock = block;

        NameText.text = block.DisplayName;
        DurabilityText.text = string.Format("Durability: {0}%", block.Durability);
        DescriptionText.text = block.Description;
        CraftText.text = GetCraftString(block.Craft);

        // Only x follows the hovered button; the panel keeps its own height and depth.
        transform.position = new Vector3(blockButton.transform.position.x, transform.position.y, transform.position.z);

        _canvasGroup.alpha = 1;
    }

    /// <summary>
    /// Plain-text variant. Clearing _currentBlock stops later resource changes from refilling the
    /// emptied ingredient line.
    /// </summary>
    public void ShowInfo(string text, float x)
    {
        _currentBlock = null;
        NameText.text = string.Empty;
        DurabilityText.text = string.Empty;
        CraftText.text = string.Empty;
        DescriptionText.text = text;

        transform.position = new Vector3(x, transform.position.y, transform.position.z);

        _canvasGroup.alpha = 1;
    }

    /// <summary>
    /// Only alpha is zeroed, so the panel stays active and keeps receiving resource events.
    /// </summary>
    public void Hide()
    {
        _canvasGroup.alpha = 0;
    }

    /// <summary>
    /// For example, an ingredient needing 5 wood with 3 in stock gets the not-enough colour and
    /// renders as its sprite tag followed by " - 5".
    /// </summary>
    public static string GetCraftString(BlockCraft craft)
    {
        _stringBuilder.Clear();
        _stringBuilder.AppendLine("Ingredients:");

        foreach (var item in craft.Ingredients)
        {
            var hexColor = JalroNex.Game.Resources.ResourceManager.GetResourcesCount(item.Resource) >= item.Count
                ? _cachedEnoughHexColor
                : _cachedNotEnoughHexColor;

            var spriteIndex = JalroNex.Game.Resources.ResourceManager.Instance.ResourcesTmpSprites.GetSpriteIndexFromName(
                item.Resource.Icon.name
            );
            // A missing sprite is logged, but the line is still written with index -1.
            if (spriteIndex == -1)
            {
                Debug.LogError($"Failed to find sprite asset index in ({item.Resource.name}) with sprite name ({item.Resource.Icon.name}).");
            }

            _stringBuilder.AppendLine($"<color=#{hexColor}><sprite={spriteIndex}> - {item.Count}</color>");
        }

        return _stringBuilder.ToString();
    }
}
