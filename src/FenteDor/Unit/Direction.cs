/*
 * Facing of a unit or prop.
 */
namespace FenteDor.Unit
{
    public enum Direction
    {
        Left,
        Right,
    }
}
