// Stand-ins for the ad SDK (Together.TGSDK), the TapDB analytics SDK (TapDB) and the Foundation
// task library (namespace Foundation.Tasks): the calls the game makes. The game reads nothing back
// from these SDKs; no ad is shown and no event leaves the process.
namespace Together
{
    public static class TGSDK
    {
        public static void Initialize(string appId) { }
        public static void PreloadAd() { }
        public static void SetBannerConfig(string scene, string type, float x, float y, float width, float height, int interval) { }
    }
}

public static class TapDB
{
    public static void onStart(string appId, string channel, string version, bool requestPermission) { }
    public static void onResume() { }
    public static void onStop() { }
}

namespace Foundation.Tasks
{
    // The game imports the namespace but runs no task through it.
    public static class TaskManager { }
}
