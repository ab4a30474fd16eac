/*
 * Whether CustomSteamClient plays over the network (the Steam login went through) or on this
 * machine only.
 */
namespace FenteDor.Net
{
    public enum GameMode
    {
        GM_Offline,
        GM_Online,
    }
}
