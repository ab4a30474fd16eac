/*
 * Who drives a character. P1 to P4 are the local slots (0 to 3), which CharacterBase gives keyboard
 * or gamepad input; POther (10) is a player on another machine; computer players take 11 and up,
 * made by adding the robot's slot to 10, and CharacterBase starts their AI.
 */
namespace FenteDor.Unit.Character
{
    public enum PlayerContorlType
    {
        None = -1,
        P1 = 0,
        P2 = 1,
        P3 = 2,
        P4 = 3,
        POther = 10,
    }
}
