/*
 * Loads a spreadsheet of translations into one dictionary per language and looks up keys for the
 * current language. initialise starts a coroutine that reads the xlsx from streaming assets and
 * sets the current language from settings. The sheet is parsed only after that coroutine resumes,
 * so until then translate returns keys unchanged. updateLanguage switches the language and
 * broadcasts LocalizationTextUpdate, and the LocalizationText, LocalizationImage and
 * LocalizationSprite components refresh on that event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ExcelDataReader;
using System.IO;
using System.Data;

public class Localization : Singleton<Localization> {

    static string LanguageFile = "Language/Language.xlsx";

    /// <summary>
    /// Maps a language name to its own map from key to translated text.
    /// </summary>
    Dictionary<string, Dictionary<string, string>> mLanguageDic = new Dictionary<string, Dictionary<string, string>>();
    List<string> mAllLanguageNameList = new List<string>();
    /// <summary>
    /// This is the default until initialise replaces it with the saved setting.
    /// </summary>
    string mCurrentLanguageName = "简体中文";

    public void initialise()
    {
        Main.Instance.StartInnerCoroutine(loadAndroid());
        // The language name comes from the `two` field of the "VideoSetting" entry. Calling
        // initialise twice would add the same language names again, and Dictionary.Add would
        // throw.
        mCurrentLanguageName = SettingData.Instance.GetSettingData("VideoSetting").two;
    }

    public string translate(string key)
    {
        // A null or empty key is returned as it is.
        if (string.IsNullOrEmpty(key))
        {
            return key;
        }

        if (mLanguageDic.ContainsKey(mCurrentLanguageName))
        {
            string value = null;
            if (mLanguageDic[mCurrentLanguageName].TryGetValue(key, out value))
            {
                return value;
            }
            else
            {
                Debug.LogWarning("[" + mCurrentLanguageName + "] Localization.translate:: value of key[" + key + "] is not exist! ");
            }
        }
        else
        {
            Debug.LogWarning("Localization.translate:: Language of name [" + mCurrentLanguageName + "] is not exist!");
        }
        // If the language or the key is missing, the key itself is returned, so the UI shows the
        // raw key.
        return key;
    }

    public string getCurrentLanguageName()
    {
        return mCurrentLanguageName;
    }

    public List<string> getLanguageList()
    {
        return mAllLanguageNameList;
    }

    /// <summary>
    /// The name is not checked, so an unknown name makes every translate call return its key.
    /// </summary>
    public void updateLanguage(string name)
    {
        mCurrentLanguageName = name;
        EventDispatcher.Instance.DispatchEvent(EventNames.LocalizationTextUpdate);
    }

    void load()
    {
        string filePath = LanguageFile;
        using(FileStream fs = File.Open(filePath, FileMode.Open, FileAccess.Read))
        {
            IExcelDataReader excelReader = ExcelReaderFactory.CreateOpenXmlReader(fs);
            DataSet ds = excelReader.AsDataSet();

            DataRowCollection rows = ds.Tables[0].Rows;

            //加载所有语言
            var langs = rows[0].ItemArray;
            // Row 0 is the header. Columns from 2 up to the second-to-last hold language names.
            // For a header [a, b, 简体中文, English, x], languages are read at j=2 and 3, and column 4
            // is skipped.
            for (int j = 2; j < langs.Length - 1; j++)
            {
                mAllLanguageNameList.Add(langs[j] as string);
                mLanguageDic.Add(langs[j] as string, new Dictionary<string, string>());
            }
            //加载具体语言词条
            for (int i = 1; i < rows.Count; i++)
            {
                var itemArray = rows[i].ItemArray;
                // Column 1 of each later row holds the key.
                string key = itemArray[1] as string;
                if (key == null) continue;
                //添加语言
                for (int j = 2; j < itemArray.Length - 1; j++)
                {
                    string value = itemArray[j] as string;
                    // Column j fills language j-2, matching the header order. A key that appears
                    // twice throws ArgumentException and stops the load.
                    mLanguageDic[mAllLanguageNameList[j - 2]].Add(key, value);
                }
            }
        }
    }

    IEnumerator loadAndroid()
    {
        string path = Application.streamingAssetsPath + "/Language/Language.xlsx";
        WWW www = new WWW(path);
        yield return www;
        if (www.isDone)
        {
            using (MemoryStream stream = new MemoryStream(www.bytes))
            {
                www.Dispose();
                IExcelDataReader excelReader = ExcelReaderFactory.CreateOpenXmlReader(stream);
                DataSet ds = excelReader.AsDataSet();

                DataRowCollection rows = ds.Tables[0].Rows;

                //加载所有语言
                var langs = rows[0].ItemArray;
                // Uses the same layout as load(): row 0 holds language names from column 2 to the
                // second-to-last column, and each later row holds its key in column 1.
                for (int j = 2; j < langs.Length - 1; j++)
                {
                    mAllLanguageNameList.Add(langs[j] as string);
                    mLanguageDic.Add(langs[j] as string, new Dictionary<string, string>());
                }
                //加载具体语言词条
                for (int i = 1; i < rows.Count; i++)
                {
                    var itemArray = rows[i].ItemArray;
                    string key = itemArray[1] as string;
                    if (key == null) continue;
                    //添加语言
                    for (int j = 2; j < itemArray.Length - 1; j++)
                    {
                        string value = itemArray[j] as string;
                        // A key that appears twice throws here as well, and the rows after it are
                        // not loaded.
                        mLanguageDic[mAllLanguageNameList[j - 2]].Add(key, value);
                    }
                }
            }
        }
    }
}
