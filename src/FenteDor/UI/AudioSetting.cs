/*
 * Drives a settings page of volume rows. Each row shows a level from 0 to 10 as ten pip images
 * under a VoiceImageList child. The levels are kept as strings in a GameSettingOther record that
 * is fetched by key on every enable, and Init clamps and draws them. Both mouse arrows
 * (ArrowClick) and key input (DataChange) step the selected row by one, and GetCurVoiceNumber
 * writes the new level, applies it to AudioManager and saves it. OnEnable registers with the input
 * manager and the CloseSettingJoystick event, and OnDisable undoes both, so the two must stay
 * paired.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security.Policy;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace FenteDor.UI
{
    public class AudioSetting : BaseSetting, KeyInputListener
    {
        GameSettingOther mData;
        /// <summary>
        /// Direct children in hierarchy order, built once in Awake. A row's index here picks which
        /// stored field GetCurVoiceNumber reads and writes (0, 1 or 2).
        /// </summary>
        List<GameObject> mChildList;

        UISettingPanel panel;
        /// <summary>
        /// Set by the CloseSettingJoystick event and cleared on each enable by Init. When it is
        /// set, OnDisable hands the selection back to this page's tab in the panel.
        /// </summary>
        bool isMouse;

        Dictionary<GameObject, List<string>> mString = new Dictionary<GameObject, List<string>>();

        Dictionary<GameObject, int> mInt = new Dictionary<GameObject, int>();

        void Awake()
        {
            mChildList = new List<GameObject>();
            for (int i = 0; i < transform.childCount; i++)
            {
                mChildList.Add(transform.GetChild(i).gameObject);
            }
        }

        void OnEnable()
        {
            Singleton<InputNewManager>.Instance.Register(this);

            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.CloseSettingJoystick, SelectedParent);
            // Must come before Init, which parses and draws these values.
            mData = Singleton<SettingData>.Instance.GetSettingData("AudioSetting");

            panel = GetComponentInParent<UISettingPanel>();

            // The coroutine runs on Main.Instance and selects the first row at the end of this
            // frame, while Init below runs at once.
            Main.Instance.StartCoroutine(setSelected());
            Init();
        }

        void SelectedParent(EventBase data)
        {
            isMouse = true;
        }
        /// <summary>
        /// 设置选中游戏物体
        /// </summary>
        IEnumerator setSelected()
        {
            yield return new WaitForEndOfFrame();

            GameObject obj = transform.GetChild(0).gameObject;

            EventSystem.current.SetSelectedGameObject(obj);

        }


        /// <summary>
        /// 初始化
        /// </summary>
        void Init()
        {
            isMouse = false;
            // int.Parse throws on text that is not an integer.
            int oneNum = int.Parse(mData.one);

            // A stored level outside 0..10 is reset to 5 in memory only. Nothing is saved here, so
            // the stored record keeps the old value until a later accepted step saves it.
            if (oneNum < 0 || oneNum > 10)
            {
                mData.one = "5";
                oneNum = 5;
            }

            int twoNum = int.Parse(mData.two);

            if (twoNum < 0 || twoNum > 10)
            {
                mData.two = "5";
                twoNum = 5;
            }
            // Pip i is lit when i < level, so level 3 lights pips 0, 1 and 2 and level 0 lights
            // none. Only each pip's first child is toggled, and rows 0 and 1 each need at least
            // ten pips.
            for (int i = 0; i < 10; i++)
            {
                if (i < oneNum)
                {
                    transform.GetChild(0).Find("VoiceImageList").transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
                }
                else
                {
                    transform.GetChild(0).Find("VoiceImageList").transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
                }

                if (i < twoNum)
                {
                    transform.GetChild(1).Find("VoiceImageList").transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
                }
                else
                {
                    transform.GetChild(1).Find("VoiceImageList").transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
                }
            }

        }

        /// <summary>
        /// 箭头点击
        /// </summary>
        public override void ArrowClick(int left)
        {
            // ArrowClick expects the selection to be a child of a row, since the row is taken from
            // its parent.
            GameObject go = EventSystem.current.currentSelectedGameObject;
            if (go == null)
            {
                return;
            }

            //确认当前是那个选项
            int index = mChildList.IndexOf(go.transform.parent.gameObject);
            // Reads the current level without changing it; the 0 argument is ignored while
            // isChange is false.
            int voiceNum = GetCurVoiceNumber(index, 0);

            //1.检查合法
            voiceNum += left;
            // A step past either end is dropped with nothing saved or redrawn: at 10, +1 gives 11
            // and returns; at 0, -1 gives -1 and returns.
            if (voiceNum < 0 || voiceNum > 10)
            {
                return;
            }

            //3.符合要求，切换数值
            GetCurVoiceNumber(index, voiceNum, true);

            // Only the pip at the boundary changes. Going up from 4 to 5 lights pip 4 (voiceNum -
            // 1), and going down from 5 to 4 clears pip 4 (voiceNum), so both directions touch the
            // same pip. Its inner child is toggled along with it.
            if (left > 0)
            {
                go.transform.parent.gameObject.transform.Find("VoiceImageList").transform.GetChild(voiceNum - 1).GetChild(0).gameObject.SetActive(true);
                go.transform.parent.gameObject.transform.Find("VoiceImageList").transform.GetChild(voiceNum - 1).GetChild(0).GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                go.transform.parent.gameObject.transform.Find("VoiceImageList").transform.GetChild(voiceNum).GetChild(0).gameObject.SetActive(false);
                go.transform.parent.gameObject.transform.Find("VoiceImageList").transform.GetChild(voiceNum).GetChild(0).GetChild(0).gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 获得当前选择的数组物体
        /// </summary>
        GameObject GetCurSelectedObj()
        {
            // Returns the direct child that is the current selection, or null when the selection
            // is elsewhere or nested deeper.
            GameObject go = null;
            for (int i = 0; i < transform.childCount; i++)
            {
                if (EventSystem.current.currentSelectedGameObject == transform.GetChild(i).gameObject)
                {
                    go = transform.GetChild(i).gameObject;
                    return go;
                }
            }
            return go;
        }

        /// <summary>
        /// 返回当前选项的key
        /// </summary>
        int GetStringIndex(string ss, List<string> mss)
        {
            return mss.IndexOf(ss);
        }

        /// <summary>
        /// 获得选项内容
        /// </summary>
        string GetContenText(GameObject obj)
        {
            // Reads the LocalizationText on the row's ContenText child.
            string ss = obj.transform.Find("ContenText").GetComponent<LocalizationText>().text;
            return ss;
        }

        /// <summary>
        /// 获得个数最低为0最高为10才是符合规则的,当参数为true,voiceNum参数才有效，其他情况无效
        /// </summary>
        int GetCurVoiceNumber(int index, int voiceNum, bool isChange = false)
        {
            // With isChange true the new level is stored first, so the value returned is the one
            // just written. An index outside 0..2, such as -1 from IndexOf, returns 0 and stores
            // nothing.
            switch (index)
            {
                //背景Voice
                case 0:
                    if (isChange)
                    {
                        mData.one = voiceNum.ToString();
                        // Levels map to volume in tenths: 7 becomes 0.7f and 10 becomes 1.0f.
                        MonoSingleton<AudioManager>.Instance.updateBGMVolume(voiceNum * 0.1f);
                        // Persists the whole record under the AudioSetting key after each accepted
                        // step.
                        Singleton<SettingData>.Instance.SaveVideoSetting(mData, "AudioSetting");
                        Singleton<SettingData>.Instance.SaveVideoSetting(mData, "AudioSetting");
                    }

                    return int.Parse(mData.one);
                //音效Voice
                case 1:
                    if (isChange)
                    {
                        mData.two = voiceNum.ToString();
                        MonoSingleton<AudioManager>.Instance.updateAudioVolume(voiceNum * 0.1f);
                        Singleton<SettingData>.Instance.SaveVideoSetting(mData, "AudioSetting");
                        Singleton<SettingData>.Instance.SaveVideoSetting(mData, "AudioSetting");
                    }

                    return int.Parse(mData.two);
                case 2:
                    if (isChange)
                    {
                        // Row 2 only updates the stored string; no volume is applied and nothing
                        // is saved here.
                        mData.three = voiceNum.ToString();
                    }

                    return int.Parse(mData.three);
            }
            return 0;
        }

        public void DataChange(int left)
        {
            // DataChange works on a selected row itself, unlike ArrowClick, which starts from a
            // child of the row.
            if (GetCurSelectedObj() == null)
            {
                return;
            }
            // The confirm sound plays before the range check, so it also plays when a step at 0 or
            // 10 is dropped.
            MonoSingleton<AudioManager>.Instance.uiAudio(UIAudioType.snd_ok);
            //确认当前是那个选项
            int index = mChildList.IndexOf(GetCurSelectedObj());
            int voiceNum = GetCurVoiceNumber(index, 0);

            //1.检查合法
            voiceNum += left;
            if (voiceNum < 0 || voiceNum > 10)
            {
                return;
            }

            //3.符合要求，切换数值
            GetCurVoiceNumber(index, voiceNum, true);

            // Same single-pip update as ArrowClick, on the row looked up again from the selection.
            if (left > 0)
            {
                GetCurSelectedObj().transform.Find("VoiceImageList").transform.GetChild(voiceNum - 1).GetChild(0).gameObject.SetActive(true);
                GetCurSelectedObj().transform.Find("VoiceImageList").transform.GetChild(voiceNum - 1).GetChild(0).GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                GetCurSelectedObj().transform.Find("VoiceImageList").transform.GetChild(voiceNum).GetChild(0).gameObject.SetActive(false);
                GetCurSelectedObj().transform.Find("VoiceImageList").transform.GetChild(voiceNum).GetChild(0).GetChild(0).gameObject.SetActive(false);
            }
        }

        void OnDisable()
        {
            mString.Clear();

            // The selection moves back to the AudioSetting entry under BG/Left_BG of the parent
            // panel only after the CloseSettingJoystick event. The panel reference comes from
            // OnEnable.
            if (isMouse)
                EventSystem.current.SetSelectedGameObject(panel.transform.Find("BG/Left_BG/AudioSetting").gameObject);

            Singleton<InputNewManager>.Instance.UnRegister(this);
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.CloseSettingJoystick, SelectedParent);
        }

        bool KeyInputListener.KeyPress(Key key)
        {
            // Keyboard arrows act only when the panel is not in joystick mode, and joystick arrows
            // only when it is. All four keys are reported as handled either way, and any other key
            // returns false.
            switch (key)
            {
                case Key.Left:
                    if (!panel.mIsJoystick)
                    {
                        DataChange(-1);
                    }

                    return true;
                case Key.Right:
                    if (!panel.mIsJoystick)
                    {
                        DataChange(1);
                    }

                    return true;
                case Key.JoystickLeft:
                    if (panel.mIsJoystick)
                    {
                        DataChange(-1);
                    }
                    return true;
                case Key.JoystickRight:
                    if (panel.mIsJoystick)
                    {
                        DataChange(1);
                    }

                    return true;
            }
            return false;
        }

        bool KeyInputListener.KeyRelease(Key key)
        {
            // Releases are never consumed.
            return false;
        }
    }
}
