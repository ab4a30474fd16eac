/*
 * Bit flags of one synced input frame (InputSyncData.Param), as CustomSteamClient.uploadSyncInput
 * writes them: the pick press sets Pick, the pick release sets BombPick.
 */
public enum InputDataParam
{
    Idle = 1 << 0,
    Left = 1 << 1,
    Right = 1 << 2,
    Jump = 1 << 3,
    Pick = 1 << 4,
    Down = 1 << 5,
    BombPick = 1 << 6,
}
