/*
 * Holds static prefixes that mark outgoing packets as plain chat or as custom messages.
 */
using UnityEngine;



public class AppConst
{
    /// <summary>
    /// 聊天包前缀 SteamChat#|address
    /// </summary>
    public static string ChatNormalPrefix = "SteamChat#";

    /// <summary>
    /// 自定义消息前缀 SteamCustomMessage#|address
    /// </summary>
    public static string ChatMessagePrefix = "SteamCustomMessage#";
}
