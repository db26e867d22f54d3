/*
 * Contract for anything that can be marked as selected or not.
 */
namespace JalroNex.Game.Units
{
    public interface IUnit
    {
        bool Selected { get; set; }
    }
}
