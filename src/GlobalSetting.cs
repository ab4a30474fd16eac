/*
 * Static, writable tuning values shared across the game: lobby size, timing gaps, a
 * position-correction limit, a hue per player slot and test switches.
 */
using UnityEngine;

public class GlobalSetting
{
    public static int LOBBY_PLAYER_MAX = 4;

    //CONST
    public static float CONST_GAP_SERVER = 0.1f;
    public static float CONST_GAP_CLIENT = 0.04f;
    public static float CONST_GAP_PING = 1f;

    //修正位置的阈值，修正最大的误差
    public static float correntErrorMax = 1f;

    public static int Character1pHue = 20;
    public static int Character2pHue = 200;
    public static int Character3pHue = 100;
    public static int Character4pHue = 250;

    public static bool IsTestBoomSpawnClose = false;

    public static bool isTest = false;
}
