/*
 * What a UnitControl drives: a player character or a prop.
 */
namespace FenteDor.Unit
{
    public enum ItemType
    {
        Player,
        Props,
    }
}
