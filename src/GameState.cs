/*
 * Room phase, sent as its number in EnterGate, SyncEvent and RoomStatus and as its name in
 * GameStateChangeEvent.
 */
public enum GameState
{
    GS_None,
    GS_Lobby,
    GS_Matching,
    GS_LevelChoice,
    GS_WaitGame,
    GS_Game,
}
