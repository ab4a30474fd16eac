/*
 * Shows a chat bubble over its parent for players whose local ID is 4 or less. registerEvent
 * subscribes to a chat event per player session and records that player's hue index. Each message
 * picks the matching background sprite and is wrapped and measured to size the bubble, and a
 * coroutine then hides it after mShowTime seconds. Update undoes the parent's scale so the bubble
 * keeps its size as the parent grows, and OnDestroy unsubscribes every registered player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FenteDor.Net;

public class PropsFrogChatMessage: MonoBehaviour
{
    [SerializeField, Tooltip("最低默认宽度")]
    private float mDefaultWidth = 0.625f;
    [SerializeField, Tooltip("最低默认高度")]
    private float mDefaultHeight = 0.75f;
    [SerializeField, Tooltip("单个字符占位宽度")]
    private float mSingleZhCharWidth = 0.104166664f;
    [SerializeField, Tooltip("行占位高度")]
    private float mLineHeight = 0.75f;
    [SerializeField, Tooltip("显示时间")]
    private float mShowTime = 2;
    private float mBaseShowTime;

    [SerializeField, Tooltip("背景列表, 列表中的下標與ColorGenerator中的對應")]
    private List<Sprite> mBGList = new List<Sprite>();

    private float mDefaultPosY;

    private TextMesh mContent;
    private SpriteRenderer mContentBG;
    private Coroutine mCoroutine;
    private GameObject mContentParent;

    /// <summary>
    /// chatColorIndex maps a session ID to a background index and doubles as the duplicate check;
    /// registerPlayerID keeps the raw IDs so OnDestroy can rebuild the same event names.
    /// </summary>
    private Dictionary<String, int> chatColorIndex = new Dictionary<string, int>();
    private List<String> registerPlayerID = new List<string>();

    private bool mRegisterEvent = false;

    private List<int> mAsscillBan = new List<int>()
                                        { 32, 33, 34, 39, 40, 41, 44, 46, 49, 58, 59, 96, 124 };

    private List<int> mCapitalLetters = new List<int>();
    private List<int> mLowercaseLetters = new List<int>();
    private List<int> mSpecialLetters = new List<int>()
                                        { 32, 33, 34, 39, 40, 41, 44, 46, 49, 58, 59, 96, 124 };

    void Awake()
    {
        mContentParent = transform.Find("Content").gameObject;
        mContent = transform.Find("Content/MsgContent").GetComponent<TextMesh>();
        mContentBG = transform.Find("Content/ChatMsgBG").GetComponent<SpriteRenderer>();
        mDefaultPosY = mContentBG.transform.localPosition.y;
        mBaseShowTime = mShowTime;

        // These fill the character code ranges used by the width table in processNewContent.
        for (int i = 65; i <= 90; i++)
        {
            mCapitalLetters.Add(i);
        }

        for (int i = 97; i <= 122; i++)
        {
            mLowercaseLetters.Add(i);
        }
    }

    private void Update()
    {
        // A parent x scale of 4 gives this transform 0.25 on x and y, so their product is 1; only
        // the parent's x scale is read.
        float parentScale = transform.parent.localScale.x;

        if (parentScale * transform.localScale.x != 1)
        {
            float realScale = 1 / parentScale;
            transform.localScale = new Vector3(realScale, realScale, 1);
        }
    }

    private void OnDestroy()
    {
        for (int i = 0; i < registerPlayerID.Count; i++)
        {
            Singleton<EventDispatcher>.Instance.UnregistEventListener(string.Format(EventNames.PlayerChatMessageEvent, Utility.getSessionID(registerPlayerID[i])), onChatMessage);
        }
    }

    /// <summary>
    /// An index outside the sprite list leaves the current background unchanged.
    /// </summary>
    public void setColor(int index)
    {
        if (index < 0 || index >= mBGList.Count)
        {
            return;
        }
        mContentBG.sprite = mBGList[index];
    }

    public void show(string msg, int colorIndex)
    {
        setColor(colorIndex);
        showMes(msg);
    }

    public void registerEvent(string playerID)
    {   
        if (chatColorIndex.ContainsKey(Utility.getSessionID(playerID)))
        { 
            return;
        }

        // int.Parse throws if the local part of the ID is not numeric.
        if (int.Parse(Utility.getLocalID(playerID)) > 4)
        { 
            return;
        }
        registerPlayerID.Add(playerID);
        Singleton<EventDispatcher>.Instance.RegistEventListener(string.Format(EventNames.PlayerChatMessageEvent, Utility.getSessionID(playerID)), onChatMessage);
        chatColorIndex.Add(Utility.getSessionID(playerID), Singleton<CustomSteamClient>.Instance.getHueValue(playerID));

    }
    private void onChatMessage(EventBase eb)
    {
        string chatMssage = eb.eventValue as string;
        // The session ID is read as the part after the first '#' in the event name, and it must
        // already be in chatColorIndex, which registerEvent ensures for the events it subscribes.
        string sessionID = eb.sEventName.Split('#')[1];
        show(chatMssage, chatColorIndex[sessionID]);
    }

    void showMes(string msg)
    {
        msg = processNewContent(msg);

        mContent.text = msg;

        // A new message that arrives while the bubble is shown cancels the pending auto-close, so
        // the full display time restarts from this message.
        if (mContentParent.activeSelf)
        {
            StopCoroutine(mCoroutine);
        }
        else
        {
            mContentParent.SetActive(true);
        }

        mCoroutine = StartCoroutine(autoClose());
    }

    /// <summary>
    /// Wraps the message and sizes the bubble. Messages of four or fewer characters use a fixed
    /// one-line, four-character width. Longer ones add a width unit per character and break the
    /// line once the running sum reaches 8; only the first line's sum sets the width.
    /// </summary>
    string processNewContent(string msg)
    {
        Vector2 bgSize = mContentBG.size;
        float height = 0;
        float width = 0;

        float msgWidth = 0;
        string newContent = string.Empty;
        float defaultOffsetY = 0;
        mShowTime = mBaseShowTime;

        int len = msg.Length;
        if (len > 4)
        {
            float unitAddNum = 0;
            int line = 1;
            for (int i = 0; i < len; i++)
            {
                char currentWord = msg[i];
                // Casting to short turns codes above 32767 negative; those, like any code above
                // 255, count as 0.9.
                int asciiCode = (short)currentWord;

                if (asciiCode >= 0 && asciiCode <= 255)
                {
                    // 因为)-\|两个字符号不知道为啥  位置偏右
                    if (mCapitalLetters.Contains(asciiCode))
                    {
                        if (asciiCode == 73)
                        {
                            unitAddNum += 0.5f;
                        }
                        else
                        { 
                            unitAddNum += 0.9f;
                        }
                    }
                    else if (mLowercaseLetters.Contains(asciiCode))
                    {
                        if (asciiCode == 105 || asciiCode == 108)
                        {
                            unitAddNum += 0.3f;
                        }
                        else
                        {
                            unitAddNum += 0.5f;
                        }
                    }
                    else if (mSpecialLetters.Contains(asciiCode))
                    {
                        unitAddNum += 0.3f;

                    }
                    else
                    {
                        unitAddNum += 0.9f;
                    }
                }
                else
                {
                    unitAddNum += 0.9f;
                }

                if (line == 1)
                {
                    msgWidth = unitAddNum;
                }

                newContent += currentWord;

                if (unitAddNum >= 8)
                {
                    // 不是最后一个元素
                    if (i < len - 1)
                    {
                        newContent += "\n";
                        line++;
                    }

                    unitAddNum = 0;
                }
            }
            if (line > 0)
            {
                if (line == 1)
                {
                    height = mLineHeight;
                    mShowTime += line;
                }
                else
                {
                    // For n lines, height is n*L - (n-1)*L/2 and the offset is (n-1)*L/2, so lines
                    // overlap by half a line height; the bubble then moves up by half the offset.
                    height += line * mLineHeight - (line - 1)*mLineHeight*0.5f;

                    defaultOffsetY = (line - 1)*mLineHeight*0.5f;

                    mShowTime += line;
                }
            }
            // Ten characters at 0.9 each wrap after the ninth (8.1), so msgWidth 8.1 rounds up to
            // 9 and width is 9 * 0.104166664 ≈ 0.9375. The background becomes 1.5625 wide and,
            // with two lines of 0.75, 1.125 high, raised by 0.1875.
            int msgWidthInt = (int)Mathf.Ceil(msgWidth);
            if (msgWidthInt > 0)
            {
                width = msgWidthInt * mSingleZhCharWidth;
            }
        }
        else
        {
            width = 4 * mSingleZhCharWidth;
            height = mLineHeight;
            newContent = msg;
        }

        bgSize.x = mDefaultWidth + width;
        bgSize.y = height;
        mContentBG.size = bgSize;

        Vector3 pos = mContentBG.transform.localPosition;

        pos.y = mDefaultPosY + defaultOffsetY * 0.5f;

        mContentBG.transform.localPosition = pos;
        mContent.transform.localPosition = pos;

        return newContent;
    }

    /// <summary>
    /// Alternative layout that counts each character as one unit and wraps every 8. Height grows by
    /// one line height for each line beyond the second, plus 0.2 once there are two lines. Width
    /// adds the first line's count minus 4, capped at 4 characters; for example, 12 characters give
    /// height 0.95 and width 0.625 + 4 * 0.104166664.
    /// </summary>
    string processContent(string msg)
    {
        Vector2 bgSize = mContentBG.size;
        float height = 0;
        float width = 0;

        float msgWidth = 0;
        int reduceNum = 0;
        string newContent = string.Empty;

        int len = msg.Length;
        if (len > 4)
        {
            float unitAddNum = 0;
            int line = 1;
            for (int i = 0; i < len; i++)
            {
                char currentWord = msg[i];
                int asciiCode = (short)currentWord;
                unitAddNum += 1;
                // 因为)-\|两个字符号不知道为啥  位置偏右
                if (mAsscillBan.Contains(asciiCode))
                {
                    reduceNum += 1;
                }
                newContent += currentWord;
                if (line == 1)
                {
                    msgWidth = unitAddNum;
                }
                if (unitAddNum >= 8)
                {
                    // 不是最后一个元素
                    if (i < len - 1)
                    {
                        newContent += "\n";
                    }

                    line++;
                    unitAddNum -= 8;
                }

            }
            //下一行用来判定高度差
            int height2 = line - 2;
            if (height2 >= 0)
            {
                height += height2 * mLineHeight;
                height += 0.2f;
                mShowTime += height2;
            }

            //宽度计算添加一个字的宽度， 减去符号出量
            int msgWidth2 = (int)Mathf.Ceil(msgWidth) - 4;
            msgWidth2 = Mathf.Min(msgWidth2, 4);
            if (msgWidth2 > 0 && msgWidth2 <= 4)
            {
                width += msgWidth2 * mSingleZhCharWidth;
                reduceNum = 0;
            }

        }
        else
        {
            newContent = msg;
        }

        // 设置底图大小
        bgSize.x = mDefaultWidth + width;
        bgSize.y = mDefaultHeight + height;
        mContentBG.size = bgSize;

        Vector3 pos = mContentBG.transform.localPosition;

        pos.y = mDefaultPosY + height * 0.5f;

        mContentBG.transform.localPosition = pos;
        mContent.transform.localPosition = pos;

        return newContent;
    }

    private IEnumerator autoClose()
    {
        yield return new WaitForSeconds(mShowTime);
        mContentParent.SetActive(false);
    }

}
