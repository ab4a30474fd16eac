/*
 * Lets the user pick one of four players on row 0 and rebind that player's six key slots on rows 1
 * to 6, saving each change through SettingData. A deferred Init loads and validates the bindings
 * of all four players and builds lookup tables keyed by row objects and player labels. Confirming
 * a key row disables the panel and opens its second child, a SmallPage that is handed this object.
 * GetData takes the chosen KeyCode, updates the row, clears that key from its earlier slot and
 * saves. A SaveJsonResoponse event re-runs Init, and OnDisable opens a Reset prompt if a change
 * saw no such event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace FenteDor.UI
{
    public class GameControllerSetting : BaseSetting, KeyInputListener
    {
        /// <summary>
        /// Row kind. Selected is the player selector on row 0 and Key marks the six rebindable
        /// rows; OnClick and DataChange branch on it.
        /// </summary>
        public enum KeyType
        {
            Selected,            // 选项类型
            Key,                 // 需改变的键位类型
        }

        /// <summary>
        /// Binding records for players P1 to P4 as loaded by Init. mString holds these same
        /// objects, so an edit made through either one changes the same data.
        /// </summary>
        GameSettingOther m1P, m2P, m3P, m4P;

        UISettingPanel panel;

        /// <summary>
        /// Player labels in selector order. The selector cycles through indices into this list, and
        /// the same strings key mString and are passed to SettingData.
        /// </summary>
        private List<string> mPlayer = new List<string> { "P1", "P2","P3", "P4"};
        /// <summary>
        /// Maps each player label to that player's binding record. It is filled only when all four
        /// players pass CheckoutData.
        /// </summary>
        private Dictionary<string, GameSettingOther> mString = new Dictionary<string, GameSettingOther>();
        /// <summary>
        /// Maps each of the seven row objects to its row kind; OnClick ignores any selection that
        /// has no entry here.
        /// </summary>
        private Dictionary<GameObject, KeyType> mType = new Dictionary<GameObject, KeyType>();
        /// <summary>
        /// Maps each key row object to its slot number 1 to 6, matching the fields one to six; row
        /// 0 has no entry.
        /// </summary>
        private Dictionary<GameObject, int> mIndex = new Dictionary<GameObject, int>();

        /// <summary>
        /// The last code received by GetData, which is KeyCode.None when the picker returned
        /// nothing.
        /// </summary>
        KeyCode mKEY;
        /// <summary>
        /// The player whose bindings the key rows show and whose slot GetData writes; Init resets
        /// it to P1.
        /// </summary>
        string curPlayer;
        /// <summary>
        /// Set when a key is rebound and cleared by the SaveJsonResoponse handler. If it is still
        /// set in OnDisable, the Reset prompt opens.
        /// </summary>
        bool mChangeData;
        /// <summary>
        /// Set by the CloseSettingJoystick event; it makes OnDisable move the selection back to the
        /// InputSetting menu entry.
        /// </summary>
        bool isMouse;

        /// <summary>
        /// Value labels of rows 0 to 6. mZero shows the player, and mOne to mSix show the display
        /// strings of slots 1 to 6.
        /// </summary>
        LocalizationText mZero;
        LocalizationText mOne;
        LocalizationText mTwo;
        LocalizationText mThree;
        LocalizationText mFour;
        LocalizationText mFive;
        LocalizationText mSix;

        private UnityEngine.UI.Button mReset;

        private void Awake()
        {
            // Rows are addressed by child order, so the first seven children must be the selector
            // and the six key rows, each with a ContenText label.
            mZero = transform.GetChild(0).Find("ContenText").GetComponent<LocalizationText>();
            mOne = transform.GetChild(1).Find("ContenText").GetComponent<LocalizationText>();
            mTwo = transform.GetChild(2).Find("ContenText").GetComponent<LocalizationText>();
            mThree = transform.GetChild(3).Find("ContenText").GetComponent<LocalizationText>();
            mFour = transform.GetChild(4).Find("ContenText").GetComponent<LocalizationText>();
            mFive = transform.GetChild(5).Find("ContenText").GetComponent<LocalizationText>();
            mSix = transform.GetChild(6).Find("ContenText").GetComponent<LocalizationText>();

            mReset = transform.Find("ResetToDefault").GetComponent<UnityEngine.UI.Button>();
            mReset.onClick.AddListener(OnClickReset);
        }

        /// <summary>
        /// Relies on panel, which OnEnable assigns; the button can only be clicked while this
        /// object is enabled.
        /// </summary>
        private void OnClickReset()
        {
            panel.ResetKey();
        }

        private void OnEnable()
        {
            // Cached here for OnDisable, KeyPress and the reset button; OnClick and GetData look
            // the panel up again directly.
            panel = transform.GetComponentInParent<UISettingPanel>();
            // The coroutine runs on Main.Instance, so its lifetime is tied to that object and
            // disabling this panel does not stop it. Init and registration as an input listener
            // wait until the end of the frame.
            Main.Instance.StartCoroutine(setSelected());
            // OnDisable removes both listeners, so each enable adds exactly one pair.
            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.CloseSettingJoystick, SelectedParent);
            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.SaveJsonResoponse, SetttingSucess);
        }

        /// <summary>
        /// 检测json数据 有错则设置默认
        /// </summary>
        private bool CheckoutData(GameSettingOther player)
        {
            // Checks one player's six slot strings in field order, and an empty slot is allowed. A
            // string that fails Enum.Parse resets all settings. So does a string that parses to a
            // key missing from the SettingData key-string map whose value lies outside 97..122.
            // For example, a parsed key with value 200 that is not in the map triggers the reset,
            // while value 100 passes.
            for (int i = 0; i < 6; i++)
            {
                string str = string.Empty;
                switch (i)
                {
                    case 0:
                        str = player.one;
                        break;
                    case 1:
                        str = player.two;
                        break;
                    case 2:
                        str = player.three;
                        break;
                    case 3:
                        str = player.four;
                        break;
                    case 4:
                        str = player.five;
                        break;
                    case 5:
                        str = player.six;
                        break;
                }
                if (str == string.Empty)
                    continue;
                try
                {
                    // Parsing ignores case, so a lower-case key name passes this step.
                    KeyCode kc = (KeyCode)Enum.Parse(typeof(KeyCode), str, true);
                    int asc = (int)kc;
                    if (!Singleton<SettingData>.Instance.GetKeyString().mStringKey.ContainsKey(kc.ToString()))
                    {
                        if (asc < 97 || asc > 122)
                        {
                            // Reset restores the defaults, and the nested Init rebuilds every
                            // table from them. Returning false stops the outer Init, which would
                            // otherwise Add the same dictionary keys a second time and throw.
                            Singleton<SettingData>.Instance.Reset();
                            Init();
                            return false;
                        }
                    }
                }
                catch
                {
                    // Same recovery as above, for a string that is not a KeyCode name at all.
                    Singleton<SettingData>.Instance.Reset();
                    Init();
                    return false;
                }

            }
            return true;
        }

        private void SelectedParent(EventBase data)
        {
            isMouse = true;
        }

        IEnumerator setSelected()
        {
            yield return new WaitForEndOfFrame();
            Init();
            // Selects the player selector row, so keyboard and joystick navigation start there.
            GameObject obj = transform.GetChild(0).gameObject;
            EventSystem.current.SetSelectedGameObject(obj);
            // Registered only after Init, so KeyPress never runs against empty tables.
            Singleton<InputNewManager>.Instance.Register(this);
        }

        private void Init()
        {
            // Clearing first lets Init run again without duplicate-key exceptions from Add: on
            // re-enable, after a reset, or after each save response.
            mString.Clear();
            mType.Clear();
            mIndex.Clear();
            // The view always restarts at P1, matching the text given to mZero below.
            curPlayer = "P1";
            m1P = Singleton<SettingData>.Instance.GetSettingData("P1");
            // An early return is correct here, because a failed check has already re-run Init on
            // the reset data.
            if (!CheckoutData(m1P))
                return;
            m2P = Singleton<SettingData>.Instance.GetSettingData("P2");
            if (!CheckoutData(m2P))
                return;
            m3P = Singleton<SettingData>.Instance.GetSettingData("P3");
            if (!CheckoutData(m3P))
                return;
            m4P = Singleton<SettingData>.Instance.GetSettingData("P4");
            if (!CheckoutData(m4P))
                return;
            mString.Add(mPlayer[0], m1P);
            mString.Add(mPlayer[1], m2P);
            mString.Add(mPlayer[2], m3P);
            mString.Add(mPlayer[3], m4P);
            // Child 0 is the only Selected row; children 1 to 6 are Key rows.
            mType.Add(transform.GetChild(0).gameObject, KeyType.Selected);
            mType.Add(transform.GetChild(1).gameObject, KeyType.Key);
            mType.Add(transform.GetChild(2).gameObject, KeyType.Key);
            mType.Add(transform.GetChild(3).gameObject, KeyType.Key);
            mType.Add(transform.GetChild(4).gameObject, KeyType.Key);
            mType.Add(transform.GetChild(5).gameObject, KeyType.Key);
            mType.Add(transform.GetChild(6).gameObject, KeyType.Key);
            mZero.text = mPlayer[0];           

            // Labels show the display string that SettingData gives for each stored key name, not
            // the raw name.
            mOne.text = Singleton<SettingData>.Instance.GetKeyString(m1P.one);     

            mTwo.text = Singleton<SettingData>.Instance.GetKeyString(m1P.two);

            mThree.text = Singleton<SettingData>.Instance.GetKeyString(m1P.three);

            mFour.text = Singleton<SettingData>.Instance.GetKeyString(m1P.four);

            mFive.text = Singleton<SettingData>.Instance.GetKeyString(m1P.five);

            mSix.text = Singleton<SettingData>.Instance.GetKeyString(m1P.six);

            // Slot numbers follow child order, so child n edits field n (1 is one, 6 is six).
            mIndex.Add(transform.GetChild(1).gameObject, 1);
            mIndex.Add(transform.GetChild(2).gameObject, 2);
            mIndex.Add(transform.GetChild(3).gameObject, 3);
            mIndex.Add(transform.GetChild(4).gameObject, 4);
            mIndex.Add(transform.GetChild(5).gameObject, 5);
            mIndex.Add(transform.GetChild(6).gameObject, 6);
        }

        /// <summary>
        /// 获取当前选项
        /// </summary> 
        /// <returns>返回当前选项</returns>
        private GameObject GetCurSelectedObj()
        {
            // The global EventSystem selection, which may be any object or null; callers index
            // mType and mIndex with it.
            return EventSystem.current.currentSelectedGameObject;
        }

        /// <summary>
        /// 设定数值位置
        /// </summary>
        private int GetStringIndex(string ss, List<string> mss)
        {
            // Returns -1 when the text is not in the list; DataChange and ArrowClick wrap from
            // that value.
            return mss.IndexOf(ss);
        }

        /// <summary>
        /// Gets the content text.
        /// </summary>
        /// <returns>The content text.</returns>
        /// <param name="obj">Object.</param>
        private string GetContenText(GameObject obj)
        {
            if (obj.transform.Find("ContenText").gameObject == null)
            {
                return "error";
            }
            // The label text doubles as the current value, so the cycling code finds its position
            // by looking this text up.
            string str = obj.transform.Find("ContenText").GetComponent<LocalizationText>().text;
            return str;
        }

        /// <summary>
        /// 遥感Input
        /// </summary>
        private void DataChange(int left)
        {
            // Only the player selector cycles; on key rows, left and right do nothing here. A
            // selection outside the seven rows, or no selection at all, is ignored.
            GameObject cur = GetCurSelectedObj();
            if (cur != null && mType.ContainsKey(cur) && mType[cur] == KeyType.Selected)
            {
                int index = GetStringIndex(GetContenText(cur), mPlayer);
                int count = mPlayer.Count;
                MonoSingleton<AudioManager>.Instance.uiAudio(UIAudioType.snd_ok);
                // Wraps around the four labels. From P4, +1 gives index 4, which becomes 0 (P1);
                // from P1, -1 gives 3 (P4). Text not in the list gives -1, so +1 lands on P1 and
                // -1 on P4.
                index += left;
                if (index < 0)
                {
                    index = count - 1;
                }
                if (index >= count)
                {
                    index = 0;
                }
                cur.transform.Find("ContenText").GetComponent<LocalizationText>().text = mPlayer[index];
                // curPlayer must change before any later GetData, because GetData writes into
                // mString[curPlayer]. RefreshData then shows the new player's six keys.
                curPlayer = mPlayer[index];
                RefreshData(mPlayer[index]);
            }
        }

        /// <summary>
        /// 箭头Input
        /// </summary>
        public override void ArrowClick(int left)
        {
            // Arrow buttons sit inside a row, so the row and its label are reached through the
            // selection's parent. Unlike DataChange, this plays no sound and does not check the
            // row kind.
            GameObject selectedObj = EventSystem.current.currentSelectedGameObject;
            if (selectedObj == null || GetContenText(selectedObj.transform.parent.gameObject) == "error")
                return;
            int index = GetStringIndex(GetContenText(selectedObj.transform.parent.gameObject), mPlayer);
            int count = mPlayer.Count;
            // Same wrap as DataChange; for example, P2 with -1 gives index 0, which is P1.
            index += left;
            if (index < 0)
            {
                index = count - 1;
            }
            if (index >= count)
            {
                index = 0;
            }
            selectedObj.transform.parent.transform.Find("ContenText").GetComponent<LocalizationText>().text = mPlayer[index];
            curPlayer = mPlayer[index];
            RefreshData(mPlayer[index]);
        }

        /// <summary>
        /// 点击Input
        /// </summary>
        public void OnClick()
        {
            // Confirm on a key row opens the picker. A selection outside the seven rows, or on the
            // player selector, is ignored.
            if (!mType.ContainsKey(GetCurSelectedObj()))
            {
                return;
            }
            if (mType[GetCurSelectedObj()] == KeyType.Selected)
                return;
            // Turning off interactable blocks the settings panel while the picker is open. GetData
            // turns it back on, including when the code is KeyCode.None.
            transform.GetComponentInParent<UISettingPanel>().GetComponent<CanvasGroup>().interactable = false;
            GameObject smallPage = transform.GetComponentInParent<UISettingPanel>().transform.GetChild(1).gameObject;
            smallPage.gameObject.SetActive(true);
            // SetData receives this object; GetData is the entry point here that takes a chosen
            // KeyCode.
            smallPage.GetComponent<SmallPage>().SetData(this);
        }

        /// <summary>
        /// Applies a key chosen for the selected key row. KeyCode.None leaves the bindings
        /// unchanged; any other code updates the label, marks the data as changed and hands off to
        /// isExitSameKey. The selection must still be the key row that opened the picker, because
        /// mIndex is looked up again here.
        /// </summary>
        public void GetData(KeyCode code)
        {
            Singleton<InputNewManager>.Instance.mFalseUGUI = true;
            mKEY = code;
            transform.GetComponentInParent<UISettingPanel>().GetComponent<CanvasGroup>().interactable = true;
            if (mKEY == KeyCode.None)
                return;
            mChangeData = true;
            // The label is updated before the duplicate scan. If the scan finds the key in this
            // same slot, it leaves the new label in place.
            ChangeSelfText(mIndex[GetCurSelectedObj()], code.ToString());
            isExitSameKey(code, mIndex[GetCurSelectedObj()]);
        }

        private void isExitSameKey(KeyCode key, int index)
        {
            // Scans P1 to P4, and slots one to six within each, for the first slot already holding
            // the key's name. It clears that slot, clears the visible label if the slot belongs to
            // curPlayer, and saves that player. The outer break stops after the first match, so a
            // second copy of the key would remain.
            for (int p = 0; p < 4; p++)
            {
                List<string> mList = new List<string>();
                mList.Add(mString["P" + (p + 1)].one);
                mList.Add(mString["P" + (p + 1)].two);
                mList.Add(mString["P" + (p + 1)].three);
                mList.Add(mString["P" + (p + 1)].four);
                mList.Add(mString["P" + (p + 1)].five);
                mList.Add(mString["P" + (p + 1)].six);
                bool isBrake = false;
                for (int i = 0; i < mList.Count; i++)
                {
                    if (mList[i] == key.ToString())
                    {
                        mList[i] = string.Empty;
                        mString["P" + (p + 1)].one = mList[0];
                        mString["P" + (p + 1)].two = mList[1];
                        mString["P" + (p + 1)].three = mList[2];
                        mString["P" + (p + 1)].four = mList[3];
                        mString["P" + (p + 1)].five = mList[4];
                        mString["P" + (p + 1)].six = mList[5];
                        if (curPlayer == ("P" + (p + 1)))
                        {
                            // Skipping the slot being assigned keeps the label that ChangeSelfText
                            // just set. Example: P1 has J in slot 2 and the user gives J to slot
                            // 4. The match is at i = 1, so label 2 is cleared and slot 2 is saved
                            // empty, and then slot 4 becomes J.
                            if (i + 1 != index)
                                ChangeSelfText(i + 1, string.Empty);
                        }
                        Singleton<SettingData>.Instance.SaveVideoSetting(mString.TryGet("P" + (p + 1)), "P" + (p + 1));
                        isBrake = true;
                        break;
                    }
                }
                if (isBrake)
                    break;
            }
            // The new key is written into curPlayer's slot after the scan, so clearing the old
            // slot can never erase it. When the match was this same slot, the slot is cleared and
            // then refilled.
            switch (index)
            {
                case 1:
                    mString[curPlayer].one = key.ToString();
                    break;
                case 2:
                    mString[curPlayer].two = key.ToString();
                    break;
                case 3:
                    mString[curPlayer].three = key.ToString();
                    break;
                case 4:
                    mString[curPlayer].four = key.ToString();
                    break;
                case 5:
                    mString[curPlayer].five = key.ToString();
                    break;
                case 6:
                    mString[curPlayer].six = key.ToString();
                    break;
            }
            // If the cleared slot belonged to curPlayer, this saves that record a second time, now
            // holding the new key.
            Singleton<SettingData>.Instance.SaveVideoSetting(mString.TryGet(curPlayer), curPlayer);
        }

        /// <summary>
        /// Sets the label of slot i (1 to 6). An empty string clears it, a non-empty key name shows
        /// SettingData's display string, and null leaves it as it is. Returns the label text, or
        /// null for any other i.
        /// </summary>
        private string ChangeSelfText(int i, string str = null)
        {
            switch (i)
            {
                case 1:
                    if (str == string.Empty)
                        mOne.text = str;
                    if (str != null && str != string.Empty)
                    {
                        mOne.text = Singleton<SettingData>.Instance.GetKeyString(str);
                        return mOne.text;
                    }
                    return mOne.text;
                case 2:
                    if (str == string.Empty)
                        mTwo.text = str;
                    if (str != null && str != string.Empty)
                    {
                        mTwo.text = Singleton<SettingData>.Instance.GetKeyString(str);
                        return mTwo.text;
                    }
                    return mTwo.text;
                case 3:
                    if (str == string.Empty)
                        mThree.text = str;
                    if (str != null && str != string.Empty)
                    {
                        mThree.text = Singleton<SettingData>.Instance.GetKeyString(str);
                        return mThree.text;
                    }
                    return mThree.text;
                case 4:
                    if (str == string.Empty)
                        mFour.text = str;
                    if (str != null && str != string.Empty)
                    {
                        mFour.text = Singleton<SettingData>.Instance.GetKeyString(str);
                        return mFour.text;
                    }
                    return mFour.text;
                case 5:
                    if (str == string.Empty)
                        mFive.text = str;
                    if (str != null && str != string.Empty)
                    {
                        mFive.text = Singleton<SettingData>.Instance.GetKeyString(str);
                        return mFive.text;
                    }
                    return mFive.text;
                case 6:
                    if (str == string.Empty)
                        mSix.text = str;
                    if (str != null && str != string.Empty)
                    {
                        mSix.text = Singleton<SettingData>.Instance.GetKeyString(str);
                        return mSix.text;
                    }
                    return mSix.text;
            }
            return null;
        }

        /// <summary>
        /// Rewrites the six key labels from player mp's record. mp must be a key of mString, which
        /// is only true after Init has completed.
        /// </summary>
        private void RefreshData(string mp)
        {
            transform.GetChild(1).Find("ContenText").GetComponent<LocalizationText>().text = Singleton<SettingData>.Instance.GetKeyString(mString[mp].one);
            transform.GetChild(2).Find("ContenText").GetComponent<LocalizationText>().text = Singleton<SettingData>.Instance.GetKeyString(mString[mp].two);
            transform.GetChild(3).Find("ContenText").GetComponent<LocalizationText>().text = Singleton<SettingData>.Instance.GetKeyString(mString[mp].three);
            transform.GetChild(4).Find("ContenText").GetComponent<LocalizationText>().text = Singleton<SettingData>.Instance.GetKeyString(mString[mp].four);
            transform.GetChild(5).Find("ContenText").GetComponent<LocalizationText>().text = Singleton<SettingData>.Instance.GetKeyString(mString[mp].five);
            transform.GetChild(6).Find("ContenText").GetComponent<LocalizationText>().text = Singleton<SettingData>.Instance.GetKeyString(mString[mp].six);
        }

        /// <summary>
        /// Called on SaveJsonResoponse. The change counts as saved, and Init reloads the records
        /// from SettingData, which also puts the view back on P1.
        /// </summary>
        private void SetttingSucess(EventBase data)
        {
            mChangeData = false;
            Init();
        }

        private void OnDisable()
        {
            mString.Clear();
            mType.Clear();
            mIndex.Clear();
            Singleton<InputNewManager>.Instance.UnRegister(this);
            // If a rebinding happened with no SaveJsonResoponse since, selection returns to the
            // InputSetting entry and the Reset common panel opens. Otherwise, selection moves
            // there only after a CloseSettingJoystick event.
            if (mChangeData)
            {
                EventSystem.current.SetSelectedGameObject(panel.transform.Find("BG/Left_BG/InputSetting").gameObject);
                panel.OpenCommPanel(UIComomPanel.CommonType.Reset);
            }
            else if (isMouse)
            {
                EventSystem.current.SetSelectedGameObject(panel.transform.Find("BG/Left_BG/InputSetting").gameObject);
            }
            // Cleared so the prompt is not raised again on the next disable.
            mChangeData = false;
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.CloseSettingJoystick, SelectedParent);
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.SaveJsonResoponse, SetttingSucess);
        }
        public bool KeyPress(Key key)
        {
            // Left and Right act only when panel.mIsJoystick is false, and the joystick variants
            // only when it is true. All four still return true, so the key counts as handled
            // either way. Enter opens the picker, and any other key returns false.
            switch (key)
            {
                case Key.Left:
                    if (!panel.mIsJoystick)
                        DataChange(-1);
                    return true;
                case Key.Right:
                    if (!panel.mIsJoystick)
                        DataChange(1);
                    return true;
                case Key.JoystickLeft:
                    if (panel.mIsJoystick)
                        DataChange(-1);
                    return true;
                case Key.JoystickRight:
                    if (panel.mIsJoystick)
                        DataChange(1);
                    return true;
                case Key.Enter:
                    OnClick();
                    return true;
                default:
                    return false;
            }
        }

        public bool KeyRelease(Key key)
        {
            // There is no release handling; every key is reported as unhandled.
            return false;
        }
    }
}
