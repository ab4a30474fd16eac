/*
 * Bit flags of a unit's synced state (the Param of a sync message), the bits UnitMoveCharacter
 * and CharacterCatch write by number.
 */
public enum EnumSyncEvent
{
    Bottom = 1 << 0,
    BeCatch = 1 << 1,
    BeThrow = 1 << 2,
    Stuck = 1 << 3,
    SnglJump = 1 << 4,
    DbleJump = 1 << 5,
    PickAsPlayer = 1 << 6,
    PickAction = 1 << 7,
    PickUp = 1 << 8,
    PickDown = 1 << 9,
}
