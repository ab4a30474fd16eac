// Stand-in for Steamworks.NET (namespace Steamworks) and the Steam wrapper assemblies the game
// imports (namespaces SteamPlatform, SteamNetwork). The game's own code imports these namespaces
// but calls nothing in them (its Steam send path is empty and its sessions run over Lidgren), so
// each holds only the entry class that makes the namespace exist.
namespace Steamworks
{
    public static class SteamAPI { }
}

namespace SteamPlatform
{
    public static class SteamManager { }
}

namespace SteamNetwork
{
    public static class SteamP2P { }
}
