/*
 * Highlights a menu button while it is the EventSystem's selected object, and restores the plain
 * look when it loses selection. Selection arrives through the EventTriggerListener callbacks wired
 * in OnEnable, or through Update, which notices the EventSystem pointing at this object. Pointer
 * hover becomes selection unless a CustomSettingKey event has switched that off. The isSelected
 * latch makes the highlight run once per selection, and it is re-armed on deselect and on enable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 菜单按钮-选中
/// </summary>
public class NormalButtonSelected : MonoBehaviour, IPointerEnterHandler
{
    /// <summary>
    /// When true, OnPointerEnter no longer selects the button; it is set only from CustomSettingKey
    /// events.
    /// </summary>
    [Tooltip("是否自动选择物体，为真是才不自动选择")]
    private bool isSpecial;
    [Tooltip("大号字体42")]
    public List<Text> mTextList = new List<Text>();
    [Tooltip("小号字体38")]
    public List<Text> mSpecialList = new List<Text>();
    [Tooltip("音量图片")]
    public List<Image> mVoiceImage = new List<Image>();
    [Tooltip("其他图片")]
    public List<Image> mOtherImage = new List<Image>();
    /// <summary>
    /// One-shot latch: true means the next time Update sees this object selected, it applies the
    /// highlight and clears the flag.
    /// </summary>
    private bool isSelected = true;
    [Tooltip("改变颜色的数组Text")]
    public List<Text> mChangeColor = new List<Text>();
    [Tooltip("是不是音量")]
    public bool isVoice;
    [Tooltip("鼠标的上一帧位置")]
    private Vector2 mOldMou;
    private Vector2 mPosMou;
    private Vector2 mOffset;
    public void Awake()
    {

    }

    void OnEnable()
    {
        EventTriggerListener.Get(gameObject).OnSelected += OnSelecte;
        EventTriggerListener.Get(gameObject).OnDeSelected += OnDeSelected;
        // The matching removal happens in OnDisable, so each enable adds exactly one listener.
        Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.CustomSettingKey, CustomKey);
        isSelected = true;
        mOldMou = Input.mousePosition;
    }

    /// <summary>
    /// The event value is expected to be the string form of a bool; bool.Parse accepts "True" or
    /// "false" in any case and throws on anything else, including null.
    /// </summary>
    void CustomKey(EventBase data)
    {
        string jsonStr = data.eventValue as string;
        bool special = bool.Parse(jsonStr);
        isSpecial = special;
    }
    void Update()
    {
        // Polling catches selection made through the EventSystem directly, such as the
        // SetSelectedGameObject call in OnPointerEnter.
        if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == gameObject && isSelected)
        {
            isSelected = false;
            OnSelecte(this.gameObject);
        }
    }

    /// <summary>
    /// 点击的时候调用
    /// </summary>
    /// <param name="obj"></param>
    void OnSelecte(GameObject obj)
    {
        for (int i = 0; i < mTextList.Count; i++)
        {
            mTextList[i].color = new Color32(206, 146, 57, 255);
            mTextList[i].fontSize = 42;
        }
        for (int i = 0; i < mSpecialList.Count; i++)
        {
            mSpecialList[i].color = new Color32(206, 146, 57, 255);
            mSpecialList[i].fontSize = 38;
        }
        for (int i = 0; i < mOtherImage.Count; i++)
        {
            mOtherImage[i].gameObject.SetActive(true);
        }
        for (int i = 0; i < mChangeColor.Count; i++)
        {
            mChangeColor[i].color = new Color32(206, 146, 57, 255);
        }
        // Voice images appear only for buttons flagged isVoice; on other buttons the images keep
        // whatever state they already had.
        ChangeVoiceImage(isVoice);
    }

    /// <summary>
    /// 未点击的时候调用
    /// </summary>
    /// <param name="obj"></param>
    void OnDeSelected(GameObject obj)
    {
        for (int i = 0; i < mTextList.Count; i++)
        {
            mTextList[i].color = new Color32(152, 129, 97, 255);
            mTextList[i].fontSize = 35;
        }
        for (int i = 0; i < mSpecialList.Count; i++)
        {
            mSpecialList[i].color = new Color32(152, 129, 97, 255);
            mSpecialList[i].fontSize = 35;
        }
        for (int i = 0; i < mOtherImage.Count; i++)
        {
            mOtherImage[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < mChangeColor.Count; i++)
        {
            mChangeColor[i].color = new Color32(216, 210, 188, 255);
        }
        // Re-arms the latch so Update can highlight again on the next selection.
        isSelected = true;
        ChangeVoiceImage(false);
    }

    void ChangeVoiceImage(bool isT)
    {
        if (isT)
        {
            for (int i = 0; i < mVoiceImage.Count; i++)
            {
                // Images under an inactive parent are left untouched, whether showing or hiding.
                if (mVoiceImage[i].transform.parent.gameObject.activeSelf)
                {
                    mVoiceImage[i].gameObject.SetActive(isT);
                }
            }
        }
        else
        {
            for (int i = 0; i < mVoiceImage.Count; i++)
            {
                if (mVoiceImage[i].transform.parent.gameObject.activeSelf)
                {
                    mVoiceImage[i].gameObject.SetActive(isT);
                }
            }
        }
    }
    void OnDisable()
    {
        EventTriggerListener.Get(gameObject).OnSelected -= OnSelecte;
        EventTriggerListener.Get(gameObject).OnDeSelected -= OnDeSelected;
        // Forces the unselected look so the button reappears plain the next time it is enabled.
        OnDeSelected(this.gameObject);
        Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.CustomSettingKey, CustomKey);
    }

    /// <summary>
    /// Hovering moves EventSystem selection here, which Update then detects and highlights.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (isSpecial)
        {
            //special key
            return;
        }
        EventSystem.current.SetSelectedGameObject(gameObject);
    }
}
