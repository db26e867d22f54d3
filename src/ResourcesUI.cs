/*
 * Shows a text list of every resource with its icon sprite and current count, rebuilt on each
 * resource change.
 */
using System.Text;
using JalroNex.Game.Building;
using JalroNex.Game.Resources;
using TMPro;
using UnityEngine;

public class ResourcesUI : MonoBehaviour
{
    [SerializeField] private TMP_Text _infoText;

    private static readonly StringBuilder _stringBuilder = new StringBuilder();

    private void Start()
    {
        ResourceManager.Instance.OnResourceChanged += OnResourceChanged;

        Refresh();
    }

    private void OnDestroy()
    {
        ResourceManager.Instance.OnResourceChanged -= OnResourceChanged;
    }

    private void OnResourceChanged(ResourceData data, int count)
    {
        Refresh();
    }

    private void Refresh()
    {
        _infoText.text = GetInfoText();
    }

    /// <summary>
    /// Line order follows the enumeration order of the ResourceManager's Resources keys.
    /// </summary>
    public static string GetInfoText()
    {
        _stringBuilder.Clear();
        _stringBuilder.AppendLine("Resources:");

        foreach (var resource in ResourceManager.Instance.Resources.Keys)
        {
            var spriteIndex = ResourceManager.Instance.ResourcesTmpSprites.GetSpriteIndexFromName(
                resource.Icon.name
            );
            // A missing sprite is logged, but the line still uses index -1.
            if (spriteIndex == -1)
            {
                Debug.LogError($"Failed to find sprite asset index in ({resource.name}) with sprite name ({resource.Icon.name}).");
            }

            // Each line is a sprite tag followed by the count, for example "<sprite=2> - 14".
            _stringBuilder.AppendLine($"<sprite={spriteIndex}> - {ResourceManager.GetResourcesCount(resource)}");
        }

        return _stringBuilder.ToString();
    }
}
