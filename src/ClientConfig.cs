/*
 * Holds client-wide settings: static flags for Steam use, channel and SDK ids, and a Config
 * instance with the server address and ports. initialise fills Config with fixed values, creates
 * an IPAddressConfig and sets the done flag, which Main polls before continuing startup.
 * loadConfig is another route that reads Config.xml from streaming assets and deserializes it into
 * Config.
 */
using System.IO;
using System.Xml.Serialization;

public class ClientConfig : Singleton<ClientConfig>
{
    public class Config
    {
        public string ServerIP { set; get; }
        public int Port { set; get; }
        public int MasterPort { set; get; }
        public int MaxCount { set; get; }
        public int CustomDelay { set; get; }
        public long LidgrenID { set; get; }
    }

    public Config config;
    private bool mConfigDone;
    static public bool NoUITest = true;
    public static bool UseSteam = true;
    public static string GameName = "FenteDor";
    public static string Channel = "steam";   //ios googleplay tap steam
    public static string DeviceID = "DeviceID";

    public static string TGSDK_APPID = "YOUR_TGSDK_APP_ID"; //TGSDK后台配置的应用id；
    public static string TGSDK_SCENEID = "YOUR_TGSDK_SCENE_ID"; //自动创建的渠道Channel Key；

    public void initialise()
    {
        config = new Config();
        config.ServerIP = "127.0.0.1";
        config.Port = 3552;
        config.MasterPort = 14344;
        config.LidgrenID = 0;

        // Constructing IPAddressConfig does not load its range table; that happens in its own
        // initialise.
        addressConfig = new IPAddressConfig();

        mConfigDone = true;
    }

    public bool isDone { get { return mConfigDone; } }

    /// <summary>
    /// load config at Starting frame!
    /// </summary>
    /// <returns></returns>
    System.Collections.IEnumerator loadConfig()
    {
        string path = UnityEngine.Application.streamingAssetsPath + "/Config.xml";
        string str = string.Empty;
        // A path with a URL scheme cannot be read with File, so it is fetched through WWW and
        // awaited for one yield.
        if (path.Contains("://"))
        {
            using (UnityEngine.WWW www = new UnityEngine.WWW(path))
            {
                yield return www;
                if (www.isDone)
                {
                    str = www.text;
                }
            }
        }
        else
        {
            str = System.IO.File.ReadAllText(path);
        }
        // XmlSerializer matches child elements to Config's public property names; an element that
        // is absent leaves that property at its default value.
        XmlSerializer xml = new XmlSerializer(typeof(Config));
        using (MemoryStream stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(str)))
        {
            config = xml.Deserialize(stream) as Config;
        }

        mConfigDone = true;
    }

    public IPAddressConfig addressConfig;
}
