/*
 * State of a missile bomb. None is only the "no change" argument of BoomMissile.GetCurrentState.
 */
namespace FenteDor.Unit.Boom
{
    public enum MissileState
    {
        None,
        Free,
        BeCatch,
        BeThrow,
        BeMagnet,
    }
}
