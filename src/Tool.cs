/*
 * Held-tool visual. Setters change the sprite, tint both aura renderers and set animation speed.
 * SetEnabled shows or hides the horn aura and this object together.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(Animator))]
public class Tool : MonoBehaviour
{
    [SerializeField] private SpriteRenderer _hornAura;
    [SerializeField] private SpriteRenderer _toolAura;

    private Animator _animator;
    private SpriteRenderer _spriteRenderer;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        _spriteRenderer = GetComponent<SpriteRenderer>();

        // Starts hidden, so this GameObject is deactivated as soon as it wakes.
        SetEnabled(false);
    }

    public void SetColor(Color color)
    {
        _hornAura.color = color;
        _toolAura.color = color;
    }

    public void SetSprite(Sprite sprite)
    {
        _spriteRenderer.sprite = sprite;
    }

    public void SetEnabled(bool value)
    {
        _hornAura.gameObject.SetActive(value);
        // Deactivating this object also stops its Animator until it is enabled again.
        gameObject.SetActive(value);
    }

    public void SetAnimSpeed(float value)
    {
        _animator.speed = value;
    }
}
