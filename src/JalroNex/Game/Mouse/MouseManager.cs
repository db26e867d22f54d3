/*
 * Holds the global mouse mode that switches the game between idle and building, sets the cursor
 * image, and reports whether the pointer is over a UI element. The mode lives in a static member,
 * while the cursor texture and UI layer come from the scene instance, so IsMouseOverGUI and
 * ResetMouseCursor need Instance set.
 */
using System.Collections.Generic;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Declared outside the namespace, so it is visible without a using directive.
/// </summary>
public enum MouseState
{
    None,
    Building,
}

namespace JalroNex.Game.Mouse
{
    public class MouseManager : MonoBehaviour
    {
        /// <summary>
        /// Static, so the mode persists across scene loads until Awake resets it to None.
        /// </summary>
        [ShowNativeProperty] public static MouseState MouseState { get; set; }
        /// <summary>
        /// Raycasts all EventSystem raycasters at the mouse position on each read, allocating a new
        /// list, and is true when any hit sits on the UI layer; it needs EventSystem.current.
        /// </summary>
        public static bool IsMouseOverGUI => Instance.IsPointerOverUIElement(GetEventSystemRaycastResults());
        public static MouseManager Instance { get; private set; }

        [SerializeField] private Texture2D _normalCursor;

        private int _uiLayer;

        private void Awake()
        {
            MouseState = MouseState.None;
            Instance = this;
        }

        private void Start()
        {
            _uiLayer = LayerMask.NameToLayer("UI");
        }

        public static void SetMouseState(MouseState mouseState)
        {
            MouseState = mouseState;
        }

        /// <summary>
        /// Restores the scene's normal cursor with the hotspot at the texture's top-left corner.
        /// </summary>
        public static void ResetMouseCursor()
        {
            Cursor.SetCursor(Instance._normalCursor, Vector2.zero, CursorMode.Auto);
        }

        public static void SetMouseCursor(Texture2D texture, Vector2 hotSpot)
        {
            Cursor.SetCursor(texture, hotSpot, CursorMode.Auto);
        }

        private bool IsPointerOverUIElement(List<RaycastResult> eventSystemRaycastResults)
        {
            for (int i = 0; i < eventSystemRaycastResults.Count; i++)
            {
                // Only the layer counts, so a UI object placed on another layer does not block
                // building.
                if (eventSystemRaycastResults[i].gameObject.layer == _uiLayer)
                    return true;
            }

            return false;
        }

        private static List<RaycastResult> GetEventSystemRaycastResults()
        {
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            eventData.position = Input.mousePosition;
            List<RaycastResult> raycastResults = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, raycastResults);
            return raycastResults;
        }
    }
}
