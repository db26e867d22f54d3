/*
 * A harvestable world node that loses health when hit. On reaching zero it credits its resource,
 * swaps to a mined sprite and refills after a delay. The Health setter drives everything through
 * HealthChanged: hits play a sound, the first drop to zero or below mines the node, and a
 * coroutine later restores health, sprite and IsAlive.
 */
using System.Collections;
using JalroNex.Game.Audio;
using NaughtyAttributes;
using UnityEngine;

namespace JalroNex.Game.Resources
{
    [RequireComponent(typeof(Collider2D))]
    public class ResourceBase : MonoBehaviour, IHealthContainer
    {
        [Required][SerializeField] private ResourceData _resourceData;
        [SerializeField] private int _health = 100;
        [ShowNativeProperty] public bool IsAlive { get; private set; } = true;

        public ResourceData ResourceData
        {
            get => _resourceData;
            private set => _resourceData = value;
        }

        public int Health
        {
            get => _health;
            set
            {
                _health = value;
                HealthChanged();
            }
        }

        /// <summary>
        /// Starting health, captured in Start from the serialized value and restored on refill.
        /// </summary>
        private int _initHealth;

        public System.Action OnHealthChanged { get; set; }

        [Required] public Sprite ToolSprite;
        public Vector2 MoveOffset;
        [SerializeField] private SpriteRenderer _resourceSpriteRenderer;
        [SerializeField] private Sprite _minedSprite;

        [SerializeField] private float _refillTime = 60;
        [SerializeField] private int _minedResourceAddCount = 50;
        [SerializeField] private AudioClip _hitSound;
        [SerializeField] private AudioClip _breakedSound;

        private WaitForSeconds _refillWaitTimer;
        private Sprite _defaultSprite;

        protected virtual void Start()
        {
            // The wait object is created once and reused by every refill.
            _refillWaitTimer = new WaitForSeconds(_refillTime);
            _defaultSprite = _resourceSpriteRenderer.sprite;
            _initHealth = _health;
        }

        /// <summary>
        /// Credits _minedResourceAddCount (50 by default) of the node's resource and starts the
        /// refill timer.
        /// </summary>
        public virtual void Mined()
        {
            IsAlive = false;
            ResourceManager.AddResources(ResourceData, _minedResourceAddCount);
            _resourceSpriteRenderer.sprite = _minedSprite;
            StartCoroutine(RefillProcess());

            AudioManager.Play(_breakedSound);
        }

        public virtual void HealthChanged()
        {
            // IsAlive limits mining to once per cycle: at health 100, a hit to -5 mines the node,
            // and later hits before the refill do nothing and play no sound.
            if (Health <= 0 && IsAlive)
            {
                Mined();
                Debug.Log("Resource " + this._resourceData.Name + " mined");
                return;
            }


            // Health above zero after a hit plays the hit sound.
            if (Health > 0)
            {
                AudioManager.Play(_hitSound);
            }
        }

        private IEnumerator RefillProcess()
        {
            yield return _refillWaitTimer;
            IsAlive = true;
            // Health is restored through the field, so the refill neither calls HealthChanged nor
            // plays a sound.
            _health = _initHealth;
            _resourceSpriteRenderer.sprite = _defaultSprite;
        }
    }
}
