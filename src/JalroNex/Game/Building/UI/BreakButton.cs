/*
 * Toggles BuildManager's destroy mode, first switching the mouse into building mode if it was idle
 * so the toggle is usable at once.
 */
using JalroNex.Game.Mouse;
using UnityEngine;

namespace JalroNex.Game.Building.UI
{
    public class BreakButton : SpecialButton
    {
        protected override void Clicked()
        {
            if (MouseManager.MouseState == MouseState.None)
                MouseManager.MouseState = MouseState.Building;
            
            BuildManager.Instance.IsDestroyMode = !BuildManager.Instance.IsDestroyMode;
        }
    }
}
