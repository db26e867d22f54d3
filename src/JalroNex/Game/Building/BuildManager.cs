/*
 * Turns mouse input into building, breaking and repairing blocks on the world grid while the
 * shared mouse state is Building. Update sets the cursor to match destroy mode, and it acts only
 * by day with the pointer off the UI. Picking a block through CurrentBlock switches the mouse
 * state to Building, and the toolbar buttons toggle IsDestroyMode.
 */
using JalroNex.Game.Mouse;
using JalroNex.Game.World;
using UnityEngine;

namespace JalroNex.Game.Building
{
    public class BuildManager : MonoBehaviour
    {
        private BlockData _currentBlock;

        public static BuildManager Instance { get; private set; }

        /// <summary>
        /// Setting a block, even null, also switches the mouse into building mode.
        /// </summary>
        public BlockData CurrentBlock
        {
            get => _currentBlock;
            set
            {
                _currentBlock = value;
                SelectedBlockChanged();
            }
        }

        public bool IsDestroyMode { get; set; }

        [SerializeField] private Texture2D _buildCursor;
        [SerializeField] private Texture2D _destroyCursor;

        private Camera _main;

        /// <summary>
        /// Instance is overwritten on every Awake, so the last BuildManager woken is the one the
        /// buttons use.
        /// </summary>
        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            _main = Camera.main;
        }


        private void Update()
        {
            if (MouseManager.MouseState == MouseState.Building)
            {
                if (IsDestroyMode)
                    MouseManager.SetMouseCursor(_destroyCursor, Vector2.zero);
                else
                    MouseManager.SetMouseCursor(_buildCursor, Vector2.zero);

                if (!MouseManager.IsMouseOverGUI && DayNightCycle.WorldTime == WorldTime.Day)
                {
                    // On the press frame Repair runs and then the held-button branch below also
                    // runs, so one click both repairs and builds or breaks at the same cell.
                    if (Input.GetMouseButtonDown(0))
                    {
                        Repair();
                    }
                    // The held-button branch repeats every frame, so dragging builds or breaks
                    // along the cursor's path.
                    if (Input.GetMouseButton(0))
                    {
                        if (!IsDestroyMode)
                            Build();
                        else
                            Break();
                    }
                }
            }
            else
            {
                MouseManager.ResetMouseCursor();
            }
        }

        /// <summary>
        /// Adds a flat 15 health to the block under the cursor, if there is one.
        /// </summary>
        private void Repair()
        {
            Vector3Int cell = WorldBlocks.WorldToCell(_main.ScreenToWorldPoint(Input.mousePosition));
            if (WorldBlocks.BlockExists(cell))
            {
                WorldBlocks.GetBlock(cell).Health += 15;
            }
        }

        private void Build()
        {
            if (_currentBlock == null) return;

            if (!_currentBlock.CheckCanCraft()) return;

            Vector3 mousePoint = _main.ScreenToWorldPoint(Input.mousePosition);
            Vector3Int cell = WorldBlocks.WorldToCell(mousePoint);
            // A zero-direction raycast only tests colliders at the point itself; any collider
            // there blocks placement.
            var hit = Physics2D.Raycast(mousePoint, Vector2.zero);

            if (hit.collider != null) return;

            // Ingredients are taken only after a successful placement, so a refused placement
            // costs nothing.
            if (!WorldBlocks.BlockExists(cell))
            {
                WorldBlocks.PlaceBlock(cell, _currentBlock);
                _currentBlock.Craft.ConsumeIngredients();
            }
        }

        private void Break()
        {
            Vector3Int cell = WorldBlocks.WorldToCell(_main.ScreenToWorldPoint(Input.mousePosition));
            if (WorldBlocks.BlockExists(cell))
            {
                // Refunds half of each ingredient using integer division, so a Count of 5 returns
                // 2 and a Count of 1 returns nothing.
                foreach (var ingredient in WorldBlocks.GetBlock(cell).BlockData.Craft.Ingredients)
                {
                    Resources.ResourceManager.AddResources(ingredient.Resource, ingredient.Count / 2);
                }
                WorldBlocks.BreakBlock(cell);
            }
        }

        private void SelectedBlockChanged()
        {
            MouseManager.MouseState = MouseState.Building;
        }
    }
}
