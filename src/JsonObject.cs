/*
 * Plain data shapes that LitJson maps settings JSON into, plus an empty component.
 */
using System.Collections.Generic;
using UnityEngine;

public class JsonObject : MonoBehaviour
{
    Dictionary<string,Dictionary<string, string>> aa = new Dictionary<string, Dictionary<string, string>>();
    // Use this for initialization
    void Start ()
    {
		
	}
}

public class GamePanelSetting
{
     public Dictionary<string, string> gameSetting = new Dictionary<string, string>();
}

public class GameSettingOther
{
    public string one;
    public string two;
    public string three;
    public string four;
    /// <summary>
    /// Holds the name of a player's join key, which LocalJoinPayer parses as a KeyCode.
    /// </summary>
    public string five;
    public string six;
}

public class GameSettingOtherList
{
    /// <summary>
    /// Keyed by "P" plus a device index, such as "P2".
    /// </summary>
    public Dictionary<string, GameSettingOther> mGameSettingList = new Dictionary<string, GameSettingOther>();
}


public class GameSettingList
{
    public  Dictionary<string, GamePanelSetting> mGameSettingList = new Dictionary<string, GamePanelSetting>();
}

public class KeyString
{
    public Dictionary<string, string> mStringKey = new Dictionary<string, string>();
}
