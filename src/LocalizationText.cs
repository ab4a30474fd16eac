/*
 * Shows the translation of a key on a Text. The key is the text written in the editor, captured in
 * Awake unless the text property set one first. The Text is rewritten on enable and on every
 * language change.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizationText : MonoBehaviour
{
    Text mText;
    string mKey;

    void Awake()
    {
        if(mText != null) return;
        mText = GetComponent<Text>();
        mKey = mText.text;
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

    public string text
    {
        get
        {
            // The property can run before Awake, for example on an inactive object, so it fetches
            // the Text and key on first use.
            if(mText == null) {
                mText = GetComponent<Text>();
                mKey = mText.text;
            }
            return mKey;
        }

        set {
            if(mText == null) {
                mText = GetComponent<Text>();
                mKey = mText.text;
            }
            // A new key takes effect at once through onUpdate.
            mKey = value;
            onUpdate(null);
        }
    }

    /// <summary>
    /// Writes raw text without changing mKey, so the next language update replaces it with the
    /// translation.
    /// </summary>
    public void setOrigin(string str) 
    {
        mText.text = str;
    }

    public void appendText(string text)
    {
        if(mText == null) {
            mText = GetComponent<Text>();
        }
        // Input like "score#: 3" gives key "score" and suffix ": 3". Without a '#', the whole
        // string is the key. In "a#b#c", the "#c" part is dropped.
        string[] strs = text.Split('#');
        string key = text;
        string apd = string.Empty;
        if(strs.Length > 1) {
            key = strs[0];
            apd = strs[1];
        }
        // Only the key is stored, so a later language update redraws the text without the suffix.
        mKey = key;
        mText.text = Localization.Instance.translate(mKey) + apd;
    }

    void onUpdate(EventBase eb)
    {
        mText.text = Localization.Instance.translate(mKey);
    }
}
