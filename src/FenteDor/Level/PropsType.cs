/*
 * Kind of a level prop or bomb. Level packages name the kinds they spawn and exclude (None excludes
 * nothing), PropsBase reports its own kind, and the spawn message carries the kind as its number.
 */
namespace FenteDor.Level
{
    public enum PropsType
    {
        None,
        PT_TimerBoom,
        PT_King,
        PT_Queen,
        PT_TouchBoom,
        PT_BigNuclearBoom,
        PT_SmallNuclearBoom,
        PT_Missile,
        PT_TimerBoomBig,
        PT_TimerBoomSmall,
        PT_Shiled,
        PT_MushRoom,
        PT_Weight,
        PT_GungunBoom,
        PT_Magnet,
        PT_Knuckles,
        PT_ContorlBoom,
        PT_PropsControl,
        PT_Frog,
        PT_Leaf,
        PT_Call,
        PT_GateWay,
        PT_Robot,
    }
}
