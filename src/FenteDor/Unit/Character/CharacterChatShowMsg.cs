/*
 * Shows a player's chat text in a bubble above the character. The text is wrapped by a weighted
 * character count, and the background sprite is resized and lifted to fit it. The bubble hides
 * itself when a timed coroutine ends. Listening is tied to the chat event of the owning
 * CharacterBase's session: it is registered on Start or OnEnable and removed on OnDisable, and
 * only for local IDs up to 4. Incoming text goes either to this bubble or, while the character is
 * in a level gate, to the gate's own ChatMsg bubble tinted with the character's hue. keepScale
 * cancels the parent's scale on the bubble parts and reapplies the last bubble height.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FenteDor.Unit.Character
{
    public class CharacterChatShowMsg : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("最低默认宽度")]
        float mDefaultWidth = 0.625f;
        [SerializeField]
        [Tooltip("最低默认高度")]
        float mDefaultHeight = 0.75f;
        [SerializeField]
        [Tooltip("单个字符占位宽度")]
        float mSingleZhCharWidth = 0.104166664f;
        [SerializeField]
        [Tooltip("行占位高度")]
        float mLineHeight = 0.75f;

        [SerializeField]
        [Tooltip("显示时间")]
        float mShowTime = 2f;
        [SerializeField]
        [Tooltip("背景列表, 列表中的下標與ColorGenerator中的對應")]
        List<Sprite> mBGList = new List<Sprite>();

        List<int> mAsscillBan = new List<int> { 32, 33, 34, 39, 40, 41, 44, 46, 49, 58, 59, 96, 124 };
        /// <summary>
        /// Filled in Awake with the codes 65–90; processNewContent uses it to weight characters.
        /// </summary>
        List<int> mCapitalLetters = new List<int>();
        /// <summary>
        /// Filled in Awake with the codes 97–122; processNewContent uses it to weight characters.
        /// </summary>
        List<int> mLowercaseLetters = new List<int>();
        /// <summary>
        /// Codes that processNewContent counts with the narrow weight of 0.3.
        /// </summary>
        List<int> mSpecialLetters = new List<int> { 32, 33, 34, 39, 40, 41, 44, 46, 49, 58, 59, 96, 124 };

        float mDefaultPosY;
        TextMesh mContent;
        SpriteRenderer mContentBG;
        CharacterBase mCharacterBase;
        /// <summary>
        /// Handle of the running autoClose, kept so that a new message can stop the old timer.
        /// </summary>
        Coroutine mCoroutine;

        GameObject mContentParent;
        /// <summary>
        /// Stops onChatMessage from being added to the dispatcher twice. It is set only after a
        /// successful registration and cleared in OnDisable.
        /// </summary>
        bool mRegisterEvent;
        /// <summary>
        /// Bubble height from the last processNewContent call, reused by keepScale to recompute the
        /// lift.
        /// </summary>
        float mPosY;
        float AA;
        /// <summary>
        /// Extra display seconds for the current message, set by processNewContent.
        /// </summary>
        float mExtraShowTime;

        /// <summary>
        /// Anchor whose local position is the base point the bubble is raised from.
        /// </summary>
        public Transform mBottomPos;

        /// <summary>
        /// Finds the bubble parts by fixed child paths, so renaming Content, MsgContent or
        /// ChatMsgBG in the prefab makes these lookups fail.
        /// </summary>
        void Awake()
        {
            mContentParent = transform.Find("Content").gameObject;
            mContent = transform.Find("Content/MsgContent").GetComponent<TextMesh>();
            mContentBG = transform.Find("Content/ChatMsgBG").GetComponent<SpriteRenderer>();
            mDefaultPosY = mContentBG.transform.localPosition.y;
            mCharacterBase = GetComponentInParent<CharacterBase>();

            for (short i = 65; i <= 90; i++)
            {
                mCapitalLetters.Add(i);
            }

            for (short i = 97; i <= 122; i++)
            {
                mLowercaseLetters.Add(i);
            }
        }

        /// <summary>
        /// registerEvent returns early while the player ID is empty, so calling it from both Start
        /// and OnEnable gives a later chance to register. The flag turns the second call into a
        /// no-op once one call has succeeded.
        /// </summary>
        void Start()
        {
            registerEvent();
        }

        void OnEnable()
        {
            registerEvent();
            if (mContentParent != null && mContentParent.activeSelf)
            {
                mCoroutine = StartCoroutine(autoClose());
            }
        }

        void OnDisable()
        {
            // Uses the same checks as registerEvent, so it removes exactly the listener that was
            // added. Clearing the flag lets the next OnEnable register again.
            if (mCharacterBase == null || string.IsNullOrEmpty(mCharacterBase.mPlayerID))
            {
                return;
            }
            //只有1-4需要监听消息
            if (int.Parse(Utility.getLocalID(mCharacterBase.mPlayerID)) > 4)
            {
                return;
            }
            // The event name is PlayerChatMessageEvent formatted with the session part of the
            // player ID, the same key that registerEvent uses.
            Singleton<EventDispatcher>.Instance.UnregistEventListener(string.Format(EventNames.PlayerChatMessageEvent, Utility.getSessionID(mCharacterBase.mPlayerID)), onChatMessage);
            mRegisterEvent = false;
        }

        /// <summary>
        /// Sets the first three children of the first child to 1/parent lossy x scale; a parent
        /// scale of 2 gives them 0.5, so they keep their on-screen size. It then lifts the
        /// background and text by half of mPosY plus half the first child's sprite height, divided
        /// by the same scale to turn the world size into a local offset. Before any message mPosY
        /// is 0, so only the half sprite height applies.
        /// </summary>
        public void keepScale()
        {
            float parentScaleX = transform.parent.lossyScale.x;
            float valueNeed = 1 / parentScaleX;
            transform.GetChild(0).GetChild(0).localScale = new Vector3(valueNeed, valueNeed, 1);
            transform.GetChild(0).GetChild(1).localScale = new Vector3(valueNeed, valueNeed, 1);
            transform.GetChild(0).GetChild(2).localScale = new Vector3(valueNeed, valueNeed, 1);

            var body_pos = mBottomPos.localPosition;
            float x = transform.parent.lossyScale.x;
            float height = transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().bounds.size.y / 2;
            mContentBG.transform.localPosition = new Vector3(body_pos.x, body_pos.y + (mPosY / 2 + height) / x, body_pos.z);
            mContent.transform.localPosition = new Vector3(body_pos.x, body_pos.y + (mPosY / 2 + height) / x, body_pos.z);
        }

        public void setColor(int index)
        {
            // An out-of-range index, including any index while mBGList is empty, leaves the
            // current background sprite unchanged.
            if (index < 0 || index >= mBGList.Count)
            {
                return;
            }
            mContentBG.sprite = mBGList[index];
        }

        /// <summary>
        /// Entry point used for the gate bubble: picks the background by colour index, then shows
        /// the text.
        /// </summary>
        public void show(string msg, int colorIndex)
        {
            setColor(colorIndex);
            show(msg);
        }

        void registerEvent()
        {
            if (mRegisterEvent)
            {
                return;
            }

            if (mCharacterBase == null || string.IsNullOrEmpty(mCharacterBase.mPlayerID))
            {
                return;
            }

            //只有1-4需要监听消息
            if (int.Parse(Utility.getLocalID(mCharacterBase.mPlayerID)) > 4)
            {
                return;
            }
            // Subscribes onChatMessage under the session-specific name. The flag is set only after
            // this, so the early returns above allow a later retry.
            Singleton<EventDispatcher>.Instance.RegistEventListener(string.Format(EventNames.PlayerChatMessageEvent, Utility.getSessionID(mCharacterBase.mPlayerID)), onChatMessage);
            mRegisterEvent = true;
        }

        private void onChatMessage(EventBase eb)
        {
            string chat_content = eb.eventValue as string;
            // While in a level gate, the message goes to the ChatMsg bubble under the parent
            // GateTrigger, coloured by HueValue. If no GateTrigger is found, nothing is shown.
            if (mCharacterBase.mUnitCont.isInLevelGate())
            {
                FenteDor.Lobby.GateTrigger gateTrigger = mCharacterBase.GetComponentInParent<FenteDor.Lobby.GateTrigger>();
                if (gateTrigger != null)
                {
                    var msg = gateTrigger.transform.Find("ChatMsg").GetComponent<CharacterChatShowMsg>();
                    msg.show(chat_content, mCharacterBase.HueValue);
                }
            }
            else
            {
                show(chat_content);
            }
        }

        /// <summary>
        /// Wraps and sizes the bubble before setting the text. If the bubble is already visible,
        /// its running timer is stopped so the new message gets a full display time; otherwise the
        /// bubble is activated.
        /// </summary>
        void show(string msg)
        {
            msg = processNewContent(msg);
            mContent.text = msg;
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
        
        string processNewContent(string msg)
        {
            Vector2 bgSize = mContentBG.size;
            float BGNewWidth = 0;
            float BGNewHeight = 0;
            float fristLineNum = 0;
            string final = string.Empty;
            float addHight = 0;
            mExtraShowTime = 0;
            // For messages longer than 4 characters, a running weight decides the wrapping. Most
            // characters add 0.9, including every code above 255. Codes in mLowercaseLetters add
            // 0.5, and the two singled-out lowercase codes add 0.3. One singled-out capital code
            // adds 0.5, and mSpecialLetters add 0.3. When the weight reaches 8, a break follows
            // and the weight restarts at 0.
            if (msg.Length > 4)
            {
                float limit = 0;
                var line = 1;
                for (var i = 0; i < msg.Length; i++)
                {
                    char c = msg[i];
                    short s = (short)c;
                    if (s >= 0 && s <= 255)
                    {
                        if (mCapitalLetters.Contains(s))
                        {
                            if (s == 73)
                            {
                                limit += 0.5f;
                            }
                            else
                            {
                                limit += 0.9f;
                            }
                        }
                        else if (mLowercaseLetters.Contains(s))
                        {
                            if (s == 105 || s == 108)
                            {
                                limit += 0.3f;
                            }
                            else
                            {
                                limit += 0.5f;
                            }
                        }
                        else if (mSpecialLetters.Contains(s))
                        {
                            limit += 0.3f;
                        }
                        else
                        {
                            limit += 0.9f;
                        }
                    }
                    else
                    {
                        limit += 0.9f;
                    }

                    if (line == 1)
                    {
                        // Records the weight of the first line. After the first break, line is 2
                        // and this stops changing, so the bubble width follows the first line
                        // only.
                        fristLineNum = limit;
                    }
                    final += c;
                    if (limit >= 8)
                    {
                        // No break is appended after the final character, and line is then
                        // not incremented.
                        if (i < msg.Length - 1)
                        {
                            final += "\n";
                            line += 1;
                        }

                        limit = 0;
                    }
                }
                if (line > 0)
                {
                    if (line == 1)
                    {
                        BGNewHeight = mLineHeight;
                        // Display time grows by one second per line. The increase is kept in
                        // mExtraShowTime, which autoClose adds to mShowTime.
                        mExtraShowTime = line;
                    }
                    else
                    {
                        // For n lines the height is (n+1)/2 * mLineHeight, so each line after the
                        // first adds half a line height.
                        BGNewHeight += line * mLineHeight - (line - 1) * mLineHeight * 0.5f;
                        addHight = (line - 1) * mLineHeight * 0.5f;
                        mExtraShowTime = line;
                    }
                }
                // Example: ten characters of weight 0.9 break after the ninth (8.1), giving 2
                // lines and a height of 1.5 - 0.375 = 1.125. The first-line weight 8.1 rounds up
                // to 9, so the width is 9 * 0.104166664 ≈ 0.9375.
                int nNum = (int)Mathf.Ceil(fristLineNum);

                if (nNum > 0)
                {
                    BGNewWidth = nNum * mSingleZhCharWidth;
                }
            }
            else
            {
                // Messages of 4 characters or fewer are not wrapped. They get a fixed
                // four-character width and one line height whatever their characters are.
                BGNewWidth = 4 * mSingleZhCharWidth;
                BGNewHeight = mLineHeight;
                final = msg;
            }
            // Width is mDefaultWidth plus the text width; the height is only the computed text
            // height. In the 10-character example the background becomes about 1.5625 by 1.125.
            bgSize.x = mDefaultWidth + BGNewWidth;
            bgSize.y = BGNewHeight;

            mContentBG.size = bgSize;

            var body_pos = mBottomPos.localPosition;
            float x = transform.parent.lossyScale.x;
            float height = transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().bounds.size.y / 2;
            // Lifts the background and text above mBottomPos by half the bubble height plus half
            // the first child's sprite height, divided by the parent's x scale. For example,
            // height 1.125, a half sprite height of 0.2 and scale 1 give a lift of 0.7625.
            mContentBG.transform.localPosition = new Vector3(body_pos.x, body_pos.y + (BGNewHeight / 2 + height) / x, body_pos.z);
            mContent.transform.localPosition = new Vector3(body_pos.x, body_pos.y + (BGNewHeight / 2 + height) / x, body_pos.z);
            mPosY = BGNewHeight;
            return final;
        }

        string processContent(string msg)
        {
            Vector2 bgSize = mContentBG.size;
            float BGNewWidth = 0;
            float BGNewHeight = 0;
            float fristLineNum = 0;
            int aterNum = 0;
            string final = string.Empty;
            if (msg.Length > 4)
            {
                float limit = 0;
                var line = 1;
                for (var i = 0; i < msg.Length; i++)
                {
                    char c = msg[i];
                    short s = (short)c;
                    limit += 1f;
                    if (mAsscillBan.Contains(s))
                    {
                        aterNum += 1;
                    }
                    final += c;
                    if (line == 1)
                    {
                        fristLineNum = limit;
                    }
                    if (limit >= 8)
                    {

                        if (i < msg.Length - 1)
                        {
                            final += "\n";
                        }

                        line += 1;
                        limit -= 8;
                    }
                }
                var valb = line - 2;
                if (valb >= 0)
                {
                    BGNewHeight += valb * mLineHeight;
                    BGNewHeight += 0.2f;
                    mShowTime += valb;
                }
                int nNum = (int)Mathf.Ceil(fristLineNum) - 4;

                nNum = Mathf.Min(nNum, 4);
                if (nNum > 0 && nNum <= 4)
                {
                    BGNewWidth += nNum * mSingleZhCharWidth;
                    aterNum = 0;
                }
            }
            else
            {
                final = msg;
            }
            bgSize.x = mDefaultWidth + BGNewWidth;
            bgSize.y = mDefaultHeight + BGNewHeight;
            mContentBG.size = bgSize;

            var pos = mContentBG.transform.localPosition;
            pos.y = mDefaultPosY + BGNewHeight * 0.5f;
            mContentBG.transform.localPosition = pos;
            mContent.transform.localPosition = pos;

            return final;
        }

        /// <summary>
        /// Waits mShowTime plus mExtraShowTime seconds, read when the wait starts, then hides the whole bubble. show
        /// stops and restarts this for every new message.
        /// </summary>
        IEnumerator autoClose()
        {
            yield return new WaitForSeconds(mShowTime + mExtraShowTime);
            mContentParent.SetActive(false);
        }
    }
}
