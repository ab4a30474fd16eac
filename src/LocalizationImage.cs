/*
 * Sets an Image's sprite to match the current language. It picks the sprite by language index when
 * enabled and again on each LocalizationTextUpdate while enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class LocalizationImage : MonoBehaviour
{
    Image mImage;
    [SerializeField]
    [TooltipAttribute("图片列表(中英日顺序)")]
    List<Sprite> mSpriteList = new List<Sprite>();
    Dictionary<string, int> mLanguageDic = new Dictionary<string, int>();

    void Awake()
    {
        // These indexes choose entries of mSpriteList, so the list must be ordered the same way.
        mLanguageDic.Add("简体中文", 0);
        mLanguageDic.Add("繁體中文", 1);
        mLanguageDic.Add("English", 2);
        mLanguageDic.Add("日本語", 3);
        mLanguageDic.Add("Português", 4);
        mImage = GetComponent<Image>();
    }

    void OnEnable()
    {
        onUpdate(null);
        EventDispatcher.Instance.RegistEventListener(EventNames.LocalizationTextUpdate, onUpdate);
    }

    void OnDisable()
    {
        EventDispatcher.Instance.UnregistEventListener(EventNames.LocalizationTextUpdate, onUpdate);
    }

    void onUpdate(EventBase eb)
    {
        string key = Localization.Instance.getCurrentLanguageName();
        // An unknown language name falls back to index 0.
        int index = 0;
        if (mLanguageDic.ContainsKey(key))
        {
            index = mLanguageDic[key];
        }
        // If the list has fewer entries than the index, this throws. For example, with three
        // sprites, Português (4) throws ArgumentOutOfRangeException.
        mImage.sprite = mSpriteList[index];
    }
}
