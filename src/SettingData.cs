/*
 * Holds the game's settings in memory between a settings JSON file and the settings screens. Init
 * must run first: it loads the settings list and the key-name table and subscribes to the save
 * response, so the list is reloaded after each save. It then applies the language and screen
 * resolution from the VideoSetting entry. Screens read entries with GetSettingData, replace them
 * with SaveVideoSetting and write them with SaveJson, Reset or End, and End also unsubscribes.
 * GetKeyString turns a key name into the text shown for a binding.
 */
using System.Collections.Generic;
using UnityEngine;

public class SettingData : Singleton<SettingData>
{
    private GameSettingOtherList mGameSettingList;
    /// <summary>
    /// Map from key names to display text, loaded with the true flag in Init and returned whole by
    /// GetKeyString().
    /// </summary>
    private KeyString mValue;

    private List<string> mSteamLangue = new List<string>() {
        "schinese",
        "tchinese",
        "japanese",
        "portuguese",
        "portugues-brasil",
        "brazilian"};
    public void Init()
    {
        mGameSettingList = JsonManager.Instance.ReadJsonWithPre<GameSettingOtherList>(false, "FenteDorSetting");

        mValue = JsonManager.Instance.ReadJsonWithPre<KeyString>(true, "KeyJson");
        Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.SaveJsonResoponse, SetttingSucess);
        InitLanguage();
        // The resolution passed to ScreenResolution comes from VideoSetting's one; InitLanguage
        // reads its two as the language.
        GameSettingOther videoOtherSetting = mGameSettingList.mGameSettingList.TryGet("VideoSetting");

        MonoSingleton<ScreenResolution>.Instance.ChangeResolution(videoOtherSetting.one);
    }
    private void InitLanguage()
    {
        GameSettingOther language = mGameSettingList.mGameSettingList.TryGet("VideoSetting");

        if(JsonManager.Instance.IsExitDataChange())
        {
        }
        Localization.Instance.updateLanguage(language.two);
    }
    public void Reset()
    {
        // Default bindings: P1 gets W, S, A, D, J and K, and P2 gets the four arrow keys plus
        // Keypad1 and Keypad2 in the same six slots. P3 and P4 are left unbound with empty
        // strings, and the result is written at once by SaveJson.
        mGameSettingList.mGameSettingList.TryGet("P1").one = "W";
        mGameSettingList.mGameSettingList.TryGet("P1").two = "S";
        mGameSettingList.mGameSettingList.TryGet("P1").three = "A";
        mGameSettingList.mGameSettingList.TryGet("P1").four = "D";
        mGameSettingList.mGameSettingList.TryGet("P1").five = "J";
        mGameSettingList.mGameSettingList.TryGet("P1").six = "K";

        mGameSettingList.mGameSettingList.TryGet("P2").one = "UpArrow";
        mGameSettingList.mGameSettingList.TryGet("P2").two = "DownArrow";
        mGameSettingList.mGameSettingList.TryGet("P2").three = "LeftArrow";
        mGameSettingList.mGameSettingList.TryGet("P2").four = "RightArrow";
        mGameSettingList.mGameSettingList.TryGet("P2").five = "Keypad1";
        mGameSettingList.mGameSettingList.TryGet("P2").six = "Keypad2";

        mGameSettingList.mGameSettingList.TryGet("P3").one = string.Empty;
        mGameSettingList.mGameSettingList.TryGet("P3").two = string.Empty;
        mGameSettingList.mGameSettingList.TryGet("P3").three = string.Empty;
        mGameSettingList.mGameSettingList.TryGet("P3").four = string.Empty;
        mGameSettingList.mGameSettingList.TryGet("P3").five = string.Empty;
        mGameSettingList.mGameSettingList.TryGet("P3").six = string.Empty;

        mGameSettingList.mGameSettingList.TryGet("P4").one = string.Empty;
        mGameSettingList.mGameSettingList.TryGet("P4").two = string.Empty;
        mGameSettingList.mGameSettingList.TryGet("P4").three = string.Empty;
        mGameSettingList.mGameSettingList.TryGet("P4").four = string.Empty;
        mGameSettingList.mGameSettingList.TryGet("P4").five = string.Empty;
        mGameSettingList.mGameSettingList.TryGet("P4").six = string.Empty;

        SaveJson();
    }
    private void SetttingSucess(EventBase data)
    {
        // Runs on SaveJsonResoponse and replaces the in-memory list with what is read back from
        // the file.
        mGameSettingList = JsonManager.Instance.ReadJsonWithPre<GameSettingOtherList>(false, "FenteDorSetting");
    }
    public void End()
    {
        Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.SaveJsonResoponse, SetttingSucess);

        JsonManager.Instance.SaveJasonWithPre(mGameSettingList);
    }
    public GameSettingOther GetSettingData(string key)
    {
        // The list is read again with the true flag and the key looked up once more if the list is
        // missing, the key is absent or anything throws. If that retry also finds nothing,
        // whatever TryGet gives is returned unchecked.
        try
        {
            GameSettingOther mValue = null;
            if (mGameSettingList != null)
            {
                mValue = mGameSettingList.mGameSettingList.TryGet(key);

            }
            else
            {
                mGameSettingList = JsonManager.Instance.ReadJsonWithPre<GameSettingOtherList>(true, "FenteDorSetting");
                mValue = mGameSettingList.mGameSettingList.TryGet(key);
            }
            if (mValue == null)
            {
                mGameSettingList = JsonManager.Instance.ReadJsonWithPre<GameSettingOtherList>(true, "FenteDorSetting");
                mValue = mGameSettingList.mGameSettingList.TryGet(key);
            }

            return mValue;
        }
        catch
        {
            mGameSettingList = JsonManager.Instance.ReadJsonWithPre<GameSettingOtherList>(true, "FenteDorSetting");

            return mGameSettingList.mGameSettingList.TryGet(key);
        }
    }
    public KeyString GetKeyString()
    {
        return mValue;
    }
    public void SaveVideoSetting(GameSettingOther setting, string key)
    {
        // An existing entry is replaced by remove and add. Only AudioSetting is saved at once; the
        // others stay in memory until SaveJson, Reset or End. An unknown key is not added, only
        // logged.
        if (mGameSettingList.mGameSettingList.ContainsKey(key))
        {
            mGameSettingList.mGameSettingList.Remove(key);
            mGameSettingList.mGameSettingList.Add(key, setting);
            if (key == "AudioSetting")
            SaveJson();
        }

        else
            Debug.LogError("Json is not contain key");
    }
    public string GetKeyString(string key)
    {
        // An empty name is an unbound slot, as Reset leaves for P3 and P4, and maps to empty text.
        if (key == string.Empty) return string.Empty;
        // Parsing ignores case and throws for a name that is not a KeyCode, so key must be a
        // KeyCode name such as "W" or "UpArrow".
        KeyCode mTmp = (KeyCode)System.Enum.Parse(typeof(KeyCode), key, true);
        if (mValue.mStringKey.ContainsKey(key))
        {
            return mValue.mStringKey[key];
        }
        int mKeyNumver = (int)mTmp;
        // A key with no table entry shows its own name only when it is one of Unity's letter keys,
        // KeyCode A to Z (97 to 122). Example: "J" returns "J", while an unlisted "F1" returns
        // null.
        if (mKeyNumver >= 97 && mKeyNumver <= 122)
        {
            return key.ToString();
        }
        else
        {
            return null;
        }
    }
    public void SaveJson()
    {
        JsonManager.Instance.SaveJasonWithPre(mGameSettingList);
    }
}
