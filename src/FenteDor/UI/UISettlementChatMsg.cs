/***********************UI 玩家聊天信息********************/

using System.Collections;
using System.Collections.Generic;
using FenteDor.Net;
using UnityEngine;
using UnityEngine.UI;

namespace FenteDor.UI
{
    /// <summary>
    /// Chat bubble above one player on the settlement screen. setPlayerID picks its background and
    /// subscribes to that player's chat event. Each message is weighed, wrapped and used to resize
    /// the bubble in processNewContent, and autoClose hides the Content child after mShowTime
    /// seconds.
    /// </summary>
    public class UISettlementChatMsg : MonoBehaviour
    {
        public UISettlementChatMsg() { }

        /// <summary>
        /// 消息描述宽度最低占位宽度
        /// </summary>
        [SerializeField]
        [Tooltip("最低默认宽度")]
        private float mDefaultWidth = 153f;

        /// <summary>
        /// 消息描述高度对地点位置
        /// </summary>
        [SerializeField]
        [Tooltip("最低默认高度")]
        private float mDefaultHeight = 72f;

        /// <summary>
        /// 描述中单个字符宽度
        /// </summary>
        [SerializeField]
        [Tooltip("单个字符占位宽度")]
        private float mSingleZhCharWidth = 10f;

        /// <summary>
        /// 描述中一行字符高度
        /// </summary>
        [SerializeField]
        [Tooltip("行占位高度")]
        private float mLineHeight = 27f;

        /// <summary>
        /// 消息背景
        /// </summary>
        [SerializeField]
        [Tooltip("背景列表, 列表中的下標與ColorGenerator中的對應")]
        private List<Sprite> mBGList = new List<Sprite>();

        /// <summary>
        /// Seconds a message stays up. For each message, processNewContent adds one second per text
        /// line on top of a 2-second base.
        /// </summary>
        private float mShowTime = 2f;

        /// <summary>
        /// Background y read in Awake, before any resizing. Only processMsg positions the bubble
        /// relative to it.
        /// </summary>
        private float mDefaultPosY;

        private Image mImageBG;

        private Text mText;

        /// <summary>
        /// The running autoClose routine, kept so that a newer message can stop the old timer.
        /// </summary>
        private Coroutine mCoroutine;

        /// <summary>
        /// Shown when a message arrives and hidden by autoClose. onChatMessage reads its active
        /// state to tell whether a timer is already running.
        /// </summary>
        private GameObject mContentParent;

        /// <summary>
        /// Kept so that OnDisable can rebuild the same event name that setPlayerID registered.
        /// </summary>
        private string mPlayerID;

        /// <summary>
        /// processNewContent places the bubble just above this image's y.
        /// </summary>
        private RectTransform mBottoomImage;

        //當字符只佔一行且長度沒有超過5個時，ascill碼表中程序需要特殊處理的ascill碼列表。
        //需特殊處理的原因是：由程序設計，會多分配一個單個字符的寬度。
        private List<int> mAsscillBan = new List<int>{ 32, 33, 34, 39, 40, 41, 44, 46, 49, 58, 59, 96, 105, 108, 124 };

        //大寫字母
        private List<int> mCapitalLetters = new List<int>();
        //小寫字母
        private List<int> mLowercaseLetters = new List<int>();

        //特殊字符:空格、！、双引号…………
        private List<int> mSpecialLetters = new List<int>{32, 33, 34, 39, 40, 41, 44, 46, 49, 58, 59, 96, 124};

        private void Awake()
        {
            // Child paths are fixed. If a child is missing, Find returns null and the lookups
            // below throw.
            mContentParent = transform.Find("Content").gameObject;
            mImageBG = transform.Find("Content/BG").GetComponent<Image>();
            mText = transform.Find("Content/Text").GetComponent<Text>();
            mBottoomImage = transform.Find("Content/BottomImage").GetComponent<RectTransform>();

            // Read before any message resizes the background, so it holds the rest height from the
            // scene layout.
            mDefaultPosY = mImageBG.GetComponent<RectTransform>().anchoredPosition3D.y;

            // Fills the codes of 'A' to 'Z' (65 to 90) and, in the next loop, 'a' to 'z' (97 to
            // 122) for the width weighting in processNewContent.
            for (int i = 65; i <= 90; i++)
            {
                mCapitalLetters.Add(i);
            }
            for (int i = 97; i <= 122; i++)
            {
                mLowercaseLetters.Add(i);
            }
        }

        private void OnDisable()
        {
            // Players whose local ID is above 4 were never subscribed in setPlayerID, so there is
            // nothing to remove.
            int localId = int.Parse(Utility.getLocalID(mPlayerID));
            if (localId > 4) return;

            // The event name is PlayerChatMessageEvent formatted with the session ID, built the
            // same way as in setPlayerID.
            Singleton<EventDispatcher>.Instance.UnregistEventListener(string.Format(EventNames.PlayerChatMessageEvent, Utility.getSessionID(mPlayerID)), onChatMessage);
        }

        /// <summary>
        /// 由外部调用此方法传id，动态改变UI对应的背景图。
        /// </summary>
        /// <param name="id">steamid 或ip</param>
        public void setPlayerID(string id)
        {
            mPlayerID = id;
            // The hue value is used as an index into mBGList, so the list needs one sprite per hue
            // value, in the same order.
            int hue = Singleton<CustomSteamClient>.Instance.getHueValue(id);
            // An out-of-range hue only logs an error and leaves the current sprite in place.
            if (hue >= 0 && hue < mBGList.Count)
            {
                mImageBG.sprite = mBGList[hue];
            }
            else { Debug.LogError($"index={hue} 顏色值超出背景下標範圍!  player id = {id}"); }

            // Uses the same local-ID test as OnDisable, so only players with ID 4 or below are
            // subscribed and later unsubscribed.
            int localId = int.Parse(Utility.getLocalID(mPlayerID));
            if (localId > 4) return;

            Singleton<EventDispatcher>.Instance.RegistEventListener(string.Format(EventNames.PlayerChatMessageEvent, Utility.getSessionID(mPlayerID)), onChatMessage);
        }

        private void onChatMessage(EventBase eb)
        {
            string msg = eb.eventValue as string;
            // Wraps the text and resizes and repositions the bubble before the text is assigned.
            msg = processNewContent(msg);

            mText.text = msg;

            // If a bubble is already showing, its old timer is stopped so that the new message
            // gets the full show time instead of being hidden early.
            if (mContentParent.activeSelf)//是否處於顯示狀態
            {
                StopCoroutine(mCoroutine);
            }
            else
            {
                mContentParent.SetActive(true);
            }
            // Restarts the hide timer using the mShowTime that processNewContent just set.
            mCoroutine = StartCoroutine(autoClose());
        }

        #region new
        /// <summary>
        ///根据消息增加文本宽度，超过最大长度则进行换行处理。
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        private string processNewContent(string msg)
        {
            // Width is measured in weights: a full-width character counts 1, narrow ones less, and
            // a line wraps once the running weight reaches 8.
            float height = 0;
            float width = 0;
            float weightSingle = 0;//计算出字符宽度，用到单行计算宽度时
            string result = string.Empty;
            mShowTime = 2f;

            // Messages of up to 4 characters skip measuring and get the fixed size set in the else
            // branch.
            int length = msg.Length;
            if (length > 4)
            {
                float charCount = 0;
                int lineIndex = 1;
                for (int i = 0; i < length; i++)
                {
                    char c = msg[i];
                    // Characters above 255, and those whose code turns negative as a short, fall
                    // to the outer else and weigh 1, as CJK text does.
                    short asciiVal = (short)c;
                    if (asciiVal >= 0 && asciiVal <= 255)
                    {
                        //大寫
                        if (mCapitalLetters.Contains(asciiVal))
                        {
                            //重要~I~
                            if (asciiVal == 73)
                            {
                                // Capital 'I' is narrow and weighs half.
                                charCount += 0.5f;
                            }
                            else
                            {
                                charCount += 1f;
                            }
                        }//小寫
                        else if (mLowercaseLetters.Contains(asciiVal))
                        {
                            //重要~i、l ~
                            if (asciiVal == 105 || asciiVal == 108)
                            {
                                // 'i' and 'l' weigh a quarter; other lowercase letters weigh half.
                                charCount += 0.25f;
                            }
                            else
                            {
                                charCount += 0.5f;
                            }
                        }//特殊符號
                        else if (mSpecialLetters.Contains(asciiVal))
                        {
                            // Space, punctuation and the digit '1' from mSpecialLetters weigh
                            // half.
                            charCount += 0.5f;
                        }
                        else
                        {
                            // Any other code up to 255, such as digits other than '1', weighs a
                            // full 1.
                            charCount += 1f;
                        }
                    }
                    else
                    {
                        charCount += 1f;
                    }

                    if (lineIndex == 1)
                    {
                        // Holds only the weight of the first line. After the first wrap lineIndex
                        // is 2 and this stops updating.
                        weightSingle = charCount;
                    }

                    result += c;
                    // The weight above 8 carries into the next line: a line that reaches 8.5
                    // starts the next one at 0.5.
                    if (charCount >= 8)//-----在设计的聊天框中，单行展现的最大值是８个字符。
                    {
                        // No line break is added after the last character.
                        if (i < length - 1)
                        {
                            result += "\n";
                        }
                        charCount -= 8;
                        lineIndex++;
                    }
                }

                // If the text ended exactly on a wrap, the line just counted is empty and is
                // dropped. Eight capitals end at 0 and stay one line.
                if (charCount <= 0)
                {
                    lineIndex--;
                }

                if (lineIndex > 0)
                {
                    if (lineIndex == 1)
                    {
                        // One line uses the default height. Either branch adds one second of show
                        // time per line.
                        height = mDefaultHeight;
                        //特色需求停留时间会根据字符长度增加停留时间。
                        mShowTime += lineIndex;
                    }
                    else
                    {
                        // Each line after the first adds mLineHeight to the default height.
                        // With the default 27, two lines give 99 and three give 126.
                        height = mDefaultHeight + (lineIndex - 1) * mLineHeight;

                        //特色需求停留时间会根据字符长度增加停留时间。
                        mShowTime += lineIndex;
                    }
                }

                //单行處理
                if (lineIndex == 1)
                {
                    if (weightSingle <= 8)
                    {
                        // Ceil rounds the first-line weight up to whole slots. 'hello' weighs
                        // 0.5+0.5+0.25+0.25+0.5 = 2 and gets 2×10 = 20, for a total width of
                        // 153+20 = 173; a weight of 5.5 gets 6 slots, or 60.
                        int widthCount = (int)Mathf.Ceil(weightSingle);
                        width = widthCount * mSingleZhCharWidth;
                    }
                }
                else//多行處理
                {
                    // Wrapped text always uses the full 8-slot width, 80 with the default 10.
                    width = 8 * mSingleZhCharWidth;
                }
            }
            else//--------------<= 4情况
            {
                // Short messages get a fixed 4-slot width (40 by default), the default height, no
                // wrapping and one extra second.
                width = 4 * mSingleZhCharWidth;
                height = mDefaultHeight;
                //特色需求停留时间会根据字符长度增加停留时间。
                mShowTime++;
                    
                result = msg;
            }   

            float totalWidth = mDefaultWidth + width;
            Debug.Log(totalWidth+"："+"width   increase:"+width);
            RectTransform rtBG = mImageBG.GetComponent<RectTransform>();
            RectTransform rtText = mText.GetComponent<RectTransform>();

            rtBG.sizeDelta = new Vector2(totalWidth, height);
            rtText.sizeDelta = new Vector2(totalWidth, height) * 2;

            Vector3 anchorPos3D = rtBG.anchoredPosition3D;
            // Places the bubble half its height plus 10 above BottomImage, so with a centred pivot
            // its lower edge sits 10 units over that image whatever its height.
            anchorPos3D.y = mBottoomImage.anchoredPosition3D.y + height * 0.5f + 10f;

            rtBG.anchoredPosition3D = anchorPos3D;
            // The text shares the background's position so it stays centred in the bubble.
            rtText.anchoredPosition3D = anchorPos3D;

            return result;
        }

        #endregion
        /// <summary>
        ///根据消息增加文本宽度，超过最大长度则进行换行处理。
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        private string processMsg(string msg)
        {
            //height计算的前提本文占两行以上 所以设置的初始值要大一些 宽度类似
            float width = mDefaultWidth;
            // In this sizing, every character counts 1 for wrapping, and height grows from the
            // default instead of being set outright.
            float height = mDefaultHeight;

            float heightAdd = 0;
            float widthAdd = 0;
            float weightSingle = 0;//计算出字符宽度，用到单行计算宽度时
            float doubleWidthCharCount = 0;
            string result = string.Empty;

            int length = msg.Length;
            if (length > 4)
            {
                Debug.Log("Lenth"+length);
                float charCount = 0;
                int lineIndex = 1;
                for (int i = 0; i < length; i++)
                {
                    char c = msg[i];
                    short asciiVal = (short)c;
                    charCount += 1f;
                    if (mAsscillBan.Contains(asciiVal))
                    {
                        // Counted in full for wrapping, but also tallied here so the width can
                        // later be reduced by half a slot for each one.
                        doubleWidthCharCount += 1f;
                    }
                    result += c;
                    if (lineIndex == 1)
                    {
                        weightSingle = charCount;
                    }
                    if (charCount >= 8)
                    {
                        //-----在设计的聊天框中，单行展现的最大值是８个字符。
                        Debug.Log("charCount"+charCount);
                        if (i < -1)
                        {
                            Debug.Log("i   " + i);
                            result += "\n";
                        }
                        lineIndex++;
                        charCount -= 8;
                    }
                }
                // An exact multiple of 8 leaves an empty last line, which is not counted.
                if (charCount == 0)
                {
                    lineIndex--;
                }

                int addLine = lineIndex - 1;
                if (addLine > 0)
                {
                    // Each line after the first adds mLineHeight plus 0.2 and one second of show
                    // time.
                    heightAdd += addLine * mLineHeight;
                    //加黑边
                    heightAdd += 0.2f;
                    mShowTime += addLine;
                }

                // Extra width covers first-line characters beyond 4, at most 4 slots. For example,
                // 'hello!' has 6 characters, 3 of them in mAsscillBan ('l', 'l', '!'), so the
                // extra is 2×10 − 3×5 = 5 and the width is 158.
                int widthCount = (int)Mathf.Ceil(weightSingle) - 4;
                widthCount = Mathf.Min(widthCount, 4);
                if (widthCount > 0 && widthCount <= 4)
                {
                    if (widthCount == 4)
                    {
                        // A full first line gets all 4 slots, with no trim for narrow characters.
                        widthAdd += widthCount * mSingleZhCharWidth;
                    }
                    else
                    {
                        widthAdd += widthCount * mSingleZhCharWidth - doubleWidthCharCount * mSingleZhCharWidth * 0.5f;
                    }
                }
            }
            else
            {
                result = msg;
            }

            width = mDefaultWidth + widthAdd;
            height = mDefaultHeight + heightAdd;

            RectTransform rtBG = mImageBG.GetComponent<RectTransform>();
            RectTransform rtText = mText.GetComponent<RectTransform>();

            rtBG.sizeDelta = new Vector2(width, height);
            rtText.sizeDelta = new Vector2(width, height) * 2;

            Vector3 anchorPos3D = rtBG.anchoredPosition3D;
            // Moves the bubble up from the rest height stored in Awake by half the added height,
            // so it grows upward.
            anchorPos3D.y = mDefaultPosY + heightAdd * 0.5f;

            rtBG.anchoredPosition3D = anchorPos3D;
            rtText.anchoredPosition3D = anchorPos3D;

            return result;
        }
        IEnumerator autoClose()
        {
            // Waits the current show time, then hides only the Content child. The component stays
            // enabled and subscribed.
            yield return new WaitForSeconds(mShowTime);
            mContentParent.SetActive(false);
        }


    }
}
