/*
 * Sets a SpriteRenderer's sprite to match the current language. It picks the sprite by language
 * index when enabled and refreshes it on each LocalizationTextUpdate while enabled.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(SpriteRenderer))]
public class LocalizationSprite : MonoBehaviour
{
    SpriteRenderer mSpriteRenderer;
    [SerializeField]
    [TooltipAttribute("图片列表(中英日葡顺序)")]
    List<Sprite> mSpriteList = new List<Sprite>();
    Dictionary<string, int> mLanguageDic = new Dictionary<string, int>();

    void Awake()
    {
        // Index order: 简体中文 0, 繁體中文 1, English 2, 日本語 3, Português 4. mSpriteList needs at least
        // that many entries for each name to work.
        mLanguageDic.Add("简体中文", 0);
        mLanguageDic.Add("繁體中文", 1);
        mLanguageDic.Add("English", 2);
        mLanguageDic.Add("日本語", 3);
        mLanguageDic.Add("Português", 4);
        mSpriteRenderer = GetComponent<SpriteRenderer>();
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
        int index = 0;
        // A null or empty name skips the lookup, because ContainsKey throws on a null key, and
        // uses index 0.
        if (!string.IsNullOrEmpty(key) && mLanguageDic.ContainsKey(key))
        {
            index = mLanguageDic[key];
        }
        mSpriteRenderer.sprite = mSpriteList[index];
    }
}
