/*
 * House placeholder drawn in semi-transparent grey until built. Hovering shows its ingredient
 * list, which is refreshed on every resource change. Build succeeds only in daytime with enough
 * resources. It then consumes the ingredients, restores full colour and counts the house toward
 * the win. It also removes the build button, the info panel and this component, leaving the sprite
 * in place.
 */
using TMPro;
using UnityEngine;
using JalroNex.Game.Building;
using UnityEngine.Tilemaps;
using JalroNex.Game.Resources;

[RequireComponent(typeof(SpriteRenderer))]
public class Home : MonoBehaviour
{
    [SerializeField] private BlockCraft _craft;
    [SerializeField] private string _name;

    [SerializeField] private TMP_Text _nameText;
    [SerializeField] private TMP_Text _infoText;
    [SerializeField] private GameObject _buildButton;
    [SerializeField] private GameObject _infoPanel;

    private SpriteRenderer _spriteRenderer;
    private bool _builded = false;

    private void Start()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _spriteRenderer.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

        _nameText.text = _name;
        _infoPanel.SetActive(false);

        ResourceManager.Instance.OnResourceChanged += OnResourceChanged;
    }

    private void OnDestroy()
    {
        ResourceManager.Instance.OnResourceChanged -= OnResourceChanged;
    }

    public void Build()
    {
        if (CheckCanCraft() && !_builded && DayNightCycle.WorldTime == JalroNex.Game.World.WorldTime.Day)
        {
            _craft.ConsumeIngredients();
            _builded = true;
            _spriteRenderer.color = Color.white;

            // Goes through the static setter, which can load the win scene immediately.
            GameWinOverController.TotalHouseBuilded++;

            Destroy(_buildButton);
            Destroy(_infoPanel);
            // Removing this component runs OnDestroy, which unsubscribes from resource changes.
            Destroy(this);
        }
    }

    private bool CheckCanCraft()
    {
        foreach (var item in _craft.Ingredients)
            if (ResourceManager.GetResourcesCount(item.Resource) < item.Count)
                return false;

        return true;
    }

    private void OnMouseEnter()
    {
        // Uses the shared static builder from BlockInfoPanel, so the colours cached there apply
        // here too.
        _infoText.text = BlockInfoPanel.GetCraftString(_craft);
        _infoPanel.SetActive(true);
    }

    private void OnMouseExit()
    {
        _infoPanel.SetActive(false);
    }

    private void OnResourceChanged(ResourceData data, int count)
    {
        _infoText.text = BlockInfoPanel.GetCraftString(_craft);
    }
}
