// Stand-in for Steamworks.NET (namespace Steamworks) and the Steam wrapper assemblies the game
// imports (namespaces SteamPlatform, SteamNetwork). The game's own code imports these namespaces
// but calls nothing in them (its Steam send path is empty and its sessions run over Lidgren), so
// each holds only the entry class that makes the namespace exist.
namespace Steamworks
{
    public static class SteamAPI { }
    public struct CSteamID
    {
        public ulong m_SteamID;
        public CSteamID(ulong id) { m_SteamID = id; }
    }
    // No Steam community here: a user's persona name is their ID as text.
    public static class SteamFriends
    {
        public static string GetFriendPersonaName(CSteamID id) => id.m_SteamID.ToString();
    }
}

namespace SteamPlatform
{
    public static class SteamManager { }
}

namespace SteamNetwork
{
    public static class SteamP2P { }
}
