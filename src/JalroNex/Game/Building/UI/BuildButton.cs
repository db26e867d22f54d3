/*
 * Toggles building mode: from idle it enters building with destroy mode turned off, and from
 * building it returns to idle.
 */
using JalroNex.Game.Mouse;
using UnityEngine;

namespace JalroNex.Game.Building.UI
{
    public class BuildButton : SpecialButton
    {
        protected override void Clicked()
        {
            if (MouseManager.MouseState == MouseState.None)
            {
                // Clearing destroy mode means entering through this button always starts in place
                // mode.
                BuildManager.Instance.IsDestroyMode = false;
                MouseManager.MouseState = MouseState.Building;
            }
            else if (MouseManager.MouseState == MouseState.Building)
            {
                MouseManager.MouseState = MouseState.None;
            }
        }
    }
}
