/*
 * Reads and writes game settings as JSON through LitJson, and broadcasts SaveJsonResoponse after a
 * save so listeners can reload their data. Saved settings go to one fixed file in
 * persistentDataPath. Reads prefer a file there and fall back to a TextAsset under Resources/Json.
 * A coroutine can also load settings as XML from streamingAssets into mjson.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using System.Collections;

public class JsonManager : Singleton<JsonManager>
{
    public void Init()
    {
        
    }


    /// <summary>
    /// Writes nothing; it only dispatches SaveJsonResoponse, which triggers the same reloads as a
    /// real save.
    /// </summary>
    public void saveJson(object O, string txtName)
    {
        Singleton<EventDispatcher>.Instance.DispatchEvent(EventNames.SaveJsonResoponse);
    }

    public GameSettingOtherList mjson;
   
    /// <summary>
    /// Overwrites the file if it exists, otherwise creates it. The event is dispatched only after
    /// writing, so listeners read the new contents.
    /// </summary>
    public void SaveJasonWithPre(object O)
    {
        string path = Application.persistentDataPath + "/FenteDorSetting.json";
        FileInfo file = new FileInfo(path);
        var json = JsonMapper.ToJson(O);
        if (file.Exists)
        {
            File.WriteAllText(path, json, Encoding.UTF8);
        }
        else
        {
            StreamWriter logWrite = file.CreateText();
            logWrite.WriteLine(json);
            logWrite.Close();
            logWrite.Dispose();
        }
        Singleton<EventDispatcher>.Instance.DispatchEvent(EventNames.SaveJsonResoponse);
    }

    /// <summary>
    /// True when the saved settings file exists in persistentDataPath.
    /// </summary>
    public bool IsExitDataChange()
    {
        string path = Application.persistentDataPath + "/FenteDorSetting.json";
        FileInfo file = new FileInfo(path);
        if (file.Exists)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// reset = true skips the saved file and loads the Resources/Json default instead. With
    /// "FenteDorSetting" as textName this reads the file SaveJasonWithPre writes. Returns default(T)
    /// when neither source exists.
    /// </summary>
    public T ReadJsonWithPre<T>(bool reset = false,string textName= null)
    {
        string path = Application.persistentDataPath + "/" + textName+".json";
        string json;
        FileInfo file = new FileInfo(path);
        T jdata = default(T);
        if (file.Exists&&!reset)
        {
            json = File.ReadAllText(path, Encoding.UTF8);
            jdata = JsonMapper.ToObject<T>(json);
        }
        else
        {
            string jpath = "Json/" + textName;
            TextAsset jsonText = Resources.Load<TextAsset>(jpath);
            if (jsonText != null)
            {
                jdata = JsonMapper.ToObject<T>(jsonText.text);
            }
        }
        return jdata;
    }

    /// <summary>
    /// Loads only from Resources/Json and returns default(T) when the asset is missing.
    /// </summary>
    public T getJson<T>(string jsonText)
    {
        string path = "Json/" + jsonText;
        TextAsset temp = Resources.Load<TextAsset>(path);
        T data = default(T);
        if (temp != null)
        {
            data = JsonMapper.ToObject<T>(temp.text);
        }
        return data;
    }

    IEnumerator ReadJsonData(string jsonText)
    {
        string path = Application.streamingAssetsPath + "/" + jsonText + ".txt";
        string text = string.Empty;
        // Paths containing "://" cannot be read with File IO and must be fetched through WWW,
        // which the coroutine waits on.
        if (path.Contains("://"))
        {
            using (WWW www = new WWW(path))
            {
                yield return www;
                if (www.isDone)
                {
                    text = www.text;
                }
            }
        }
        else
        {
            text = File.ReadAllText(path);
        }
        {
            XmlSerializer serializer = new XmlSerializer(typeof(GameSettingOtherList));
            // 将字符串转化为MemoryStream流
            using (MemoryStream mstream = new MemoryStream(Encoding.UTF8.GetBytes(text)))
            {
                // Prohibit makes the reader throw on any DTD, and a null resolver fetches no
                // external resources.
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(mstream, settings))
                {
                    // 反序列化
                    mjson = (GameSettingOtherList)serializer.Deserialize(reader);
                }
            }
        }
    }

    public void SetJson<T>(string jsonText)
    {

    }
}
