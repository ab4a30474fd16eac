/*
 * Actions a path node can ask of a computer player: turn around, jump or double jump.
 */
namespace FenteDor.Unit.AI
{
    public enum AIAction
    {
        TurnBack,
        Jump,
        DoubleJump,
    }
}
