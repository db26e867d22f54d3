/*
 * Day and night phases; building works by day and enemies spawn at night.
 */
namespace JalroNex.Game.World
{
    public enum WorldTime
    {
        Day,
        Night
    }
}
