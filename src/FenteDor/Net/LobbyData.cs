/*
 * Gives fixed key names for lobby data, so every reader and writer of an entry uses the same
 * spelling.
 */
namespace FenteDor.Net
{
    /// <summary>
    /// 房间对象内部数据
    /// </summary>
    public class LobbyData
    {
        public static string CurrentVersion = "CurrentVersion";
        public static string CountOfPersonToWait = "CountOfPersonToWait";
        public static string HostID = "HostID";
        public static string CountryCode = "CountryCode";
        public static string ISP = "ISP";
        public static string IP = "IP";
        public static string LidgrenHostID = "LidgrenHostID";

        /// <summary>
        /// These keys track match progress (state, level, round, scores), unlike the matching and
        /// connection keys above.
        /// </summary>
        public static string GameState = "GameState";
        public static string CurrentLevel = "CurrentLevel";
        public static string CurrentRoundNumber = "CurrentRoundNumber";
        public static string PlayerScore = "PlayerScore";
    }
}
