using JalroNex.Game.Mouse;
using JalroNex.Game.Resources;
using JalroNex.Game.World;
using UnityEngine;
using UnityEngine.AI;

namespace JalroNex.Game.Units
{
    /// <summary>
    /// A mare. By day, while the mouse is idle and off the UI, a left click on her toggles her
    /// selection and a right click sends the selected ones to mine the resource clicked, or else to
    /// the point.
    /// </summary>
    [RequireComponent(typeof(NavMeshAgent))]
    [RequireComponent(typeof(Collider2D))]
    public class Unit : MonoBehaviour, IUnit
    {
        [SerializeField] private Tool _tool;
        [SerializeField] private SpriteRenderer _bangs;
        [SerializeField] private SpriteRenderer _maneBack;
        [SerializeField] private SpriteRenderer _tail;
        [SerializeField] private SpriteRenderer _cutiemark;
        [SerializeField] private int _mineDamage = 10;
        [SerializeField] private float _mineCooldown = 0.5f;

        private NavMeshAgent _agent;
        private Collider2D _collider;
        private ResourceBase _resource;
        private float _mineTime;

        public bool Selected { get; set; }
        public bool IsCaught { get; set; }

        private void Awake()
        {
            _agent = GetComponent<NavMeshAgent>();
            _collider = GetComponent<Collider2D>();
            UnitManager.AddUnit(this);
        }

        private void OnDestroy()
        {
            UnitManager.RemoveUnit(this);
        }

        private void Update()
        {
            if (_resource != null)
                Mine();

            bool left = Input.GetMouseButtonDown(0);
            if (!left && !Input.GetMouseButtonDown(1))
                return;
            if (DayNightCycle.WorldTime != WorldTime.Day || MouseManager.MouseState != MouseState.None || MouseManager.IsMouseOverGUI)
                return;

            Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D hit = Physics2D.Raycast(point, Vector2.zero).collider;
            if (left)
            {
                if (hit == _collider)
                    Selected = !Selected;
            }
            else if (Selected)
            {
                if (hit != null && hit.TryGetComponent(out ResourceBase resource))
                {
                    MoveTo((Vector2)resource.transform.position + resource.MoveOffset);
                    _resource = resource;
                }
                else
                {
                    MoveTo(point);
                }
            }
        }

        /// <summary>
        /// Gives a random look from MareSpritesDatabase and a random aura colour.
        /// </summary>
        public void Initialize()
        {
            _bangs.sprite = GetRandomSprite(MareSpritesDatabase.Bangs);
            _maneBack.sprite = GetRandomSprite(MareSpritesDatabase.ManeBacks);
            _tail.sprite = GetRandomSprite(MareSpritesDatabase.Tails);
            _cutiemark.sprite = GetRandomSprite(MareSpritesDatabase.Cutiemark);
            _tool.SetColor(new Color(Random.value, Random.value, Random.value));
        }

        /// <summary>
        /// A new order stops any mining.
        /// </summary>
        public void MoveTo(Vector2 position)
        {
            StopMining();
            _agent.SetDestination(position);
        }

        /// <summary>
        /// Out of play the unit neither acts nor can be clicked or caught.
        /// </summary>
        public void SetUnitActive(bool active)
        {
            StopMining();
            enabled = active;
            _agent.enabled = active;
            _collider.enabled = active;
        }

        /// <summary>
        /// Once at the resource's MoveOffset, hits it every _mineCooldown seconds until it is mined.
        /// </summary>
        private void Mine()
        {
            if (!_resource.IsAlive)
            {
                StopMining();
                return;
            }

            if (Vector2.Distance(transform.position, (Vector2)_resource.transform.position + _resource.MoveOffset) > 0.1f)
                return;

            if (!_tool.gameObject.activeSelf)
            {
                _tool.SetSprite(_resource.ToolSprite);
                _tool.SetEnabled(true);
            }

            _mineTime += Time.deltaTime;
            if (_mineTime >= _mineCooldown)
            {
                _mineTime = 0;
                _resource.Health -= _mineDamage;
            }
        }

        private void StopMining()
        {
            _resource = null;
            _mineTime = 0;
            _tool.SetEnabled(false);
        }

        private static Sprite GetRandomSprite(Sprite[] sprites)
        {
            return sprites[Random.Range(0, sprites.Length)];
        }
    }
}
