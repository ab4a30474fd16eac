/*
 * Shows screen mode and language as two rows on a settings page and cycles each through a fixed
 * list of options. OnEnable loads the stored values, replaces any value missing from its list with
 * the list's first entry, and maps the first two children to their lists in mString. Left/right
 * input or an arrow click steps the selected row's index with wraparound, applies the new value
 * and rewrites the row's label. OnDisable stores the values in SettingData, saves JSON and clears
 * mString, so the next OnEnable can add the same keys again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace FenteDor.UI
{
    public class VideoSetting : BaseSetting, KeyInputListener
    {
        /// <summary>
        /// All children in order; a row's position in this list tells SettingIndex which setting to
        /// change (0 screen, 1 language).
        /// </summary>
        private List<GameObject> mChildList;

        private LocalizationText mScreentText, mLangueText;

        /// <summary>
        /// Screen options; the first entry is the fallback used by CheckData.
        /// </summary>
        private List<string> mScreenData = new List<string> { "全屏模式", "1440*810", "960*540" };

        private List<string> mLangueData;

        private GameSettingOther mData;

        /// <summary>
        /// Maps row objects (children 0 and 1) to their option lists; rebuilt on each enable.
        /// </summary>
        private Dictionary<GameObject, List<string>> mString = new Dictionary<GameObject, List<string>>();

        private UISettingPanel panel;

        /// <summary>
        /// Set by the CloseSettingJoystick event; when true at disable time, focus goes back to the
        /// menu's VideoSetting button.
        /// </summary>
        private bool isMouse;

        private void Awake()
        {
            mChildList = new List<GameObject>();
            for (int i = 0; i < transform.childCount; i++)
            {
                mChildList.Add(transform.GetChild(i).gameObject);
            }
            mScreentText = transform.GetChild(0).Find("ContenText").GetComponent<LocalizationText>();
            mLangueText = transform.GetChild(1).Find("ContenText").GetComponent<LocalizationText>();
            mLangueData = Localization.Instance.getLanguageList();
        }

        private void OnEnable()
        {
            mData = SettingData.Instance.GetSettingData("VideoSetting");
            Init();
            panel = transform.GetComponentInParent<UISettingPanel>();

            Main.Instance.StartCoroutine(setSelected());
            InputNewManager.Instance.Register(this);
            EventDispatcher.Instance.RegistEventListener(EventNames.CloseSettingJoystick, SelectedParent);
        }

        /// <summary>
        /// A stored value missing from its list falls back to that list's first entry; an empty
        /// language list would make the fallback index throw.
        /// </summary>
        void CheckData()
        {
            if (!mScreenData.Contains(mData.one))
            {
                mData.one = mScreenData[0];
            }
            if (!mLangueData.Contains(mData.two))
            {
                mData.two = mLangueData[0];
            }
        }

        void SelectedParent(EventBase data)
        {
            isMouse = true;
        }

        IEnumerator setSelected()
        {
            yield return new WaitForEndOfFrame();
            var obj = transform.GetChild(0).gameObject;
            EventSystem.current.SetSelectedGameObject(obj);
        }

        /// <summary>
        /// Dictionary.Add throws if the rows are already keys, so the Clear in OnDisable has to run
        /// before the next Init.
        /// </summary>
        void Init()
        {
            CheckData();
            mString.Add(transform.GetChild(0).gameObject, mScreenData);
            mString.Add(transform.GetChild(1).gameObject, mLangueData);
            mScreentText.text = mData.one;
            mLangueText.text = mData.two;
            isMouse = false;
        }

        /// <summary>
        /// Returns the selected object only when it is a direct child of this page, otherwise null,
        /// so DataChange does nothing while focus is on a nested element.
        /// </summary>
        private GameObject GetCurSelectedObj()
        {
            GameObject mCurObj = null;
            for (int i = 0; i < transform.childCount; i++)
            {
                if (EventSystem.current.currentSelectedGameObject == transform.GetChild(i).gameObject)
                {
                    mCurObj = transform.GetChild(i).gameObject;
                    return mCurObj;
                }
            }
            return mCurObj;
        }

        /// <summary>
        /// Returns -1 for a null label or one not in the list; the caller then adds the step, so -1
        /// + 1 = 0 picks the first option and -1 - 1 = -2 wraps to the last.
        /// </summary>
        int GetStringIndex(string ss, List<string> mss)
        {
            if (ss == null)
            {
                return -1;
            }
            return mss.IndexOf(ss);
        }

        private string GetContenText(GameObject obj)
        {
            if (obj == null)
            {
                return null;
            }
            return obj.transform.Find("ContenText").GetComponent<LocalizationText>().text;
        }

        /// <summary>
        /// Index 0 applies the resolution and index 1 the language; any other index changes
        /// nothing.
        /// </summary>
        void SettingIndex(int index, string str)
        {
            switch (index)
            {
                case 0:
                    mData.one = str;
                    ScreenResolution.Instance.ChangeResolution(str);
                    break;

                case 1:
                    mData.two = str;
                    Singleton<Localization>.Instance.updateLanguage(str);
                    break;
            }
        }

        /// <summary>
        /// Steps the selected row by left (-1 or +1) with wraparound. For the three screen options,
        /// a label of "960*540" gives index 2, and 2 + 1 = 3 wraps to 0; index 0 - 1 = -1 wraps to
        /// 2. A selected child other than rows 0 and 1 has no mString entry, and the lookup throws.
        /// </summary>
        public void DataChange(int left)
        {
            if (GetCurSelectedObj() == null)
            {
                return;
            }
            MonoSingleton<AudioManager>.Instance.uiAudio(UIAudioType.snd_ok);
            var index = GetStringIndex(GetContenText(GetCurSelectedObj()), mString[GetCurSelectedObj()]);

            var mIndex = mString[GetCurSelectedObj()].Count;

            index += left;

            if (index < 0)
            {
                index = mIndex - 1;
            }

            if (index >= mIndex)
            {
                index = 0;
            }

            int childIndex = mChildList.IndexOf(GetCurSelectedObj());
            SettingIndex(childIndex, mString[GetCurSelectedObj()][index]);
            GetCurSelectedObj().transform.Find("ContenText").GetComponent<LocalizationText>().text = mString[GetCurSelectedObj()][index];
        }

        /// <summary>
        /// The arrow button is a child of its row, so the row is the selected object's parent; a
        /// row whose label reads "error" is left unchanged. Otherwise the stepping and wraparound
        /// are the same as in DataChange.
        /// </summary>
        public override void ArrowClick(int left)
        {
            GameObject mCurObj = EventSystem.current.currentSelectedGameObject;
            if (mCurObj == null || GetContenText(mCurObj.transform.parent.gameObject) == "error")
            {
                return;
            }
            var index = GetStringIndex(GetContenText(mCurObj.transform.parent.gameObject), mString[mCurObj.transform.parent.gameObject]);

            var mIndex = mString[mCurObj.transform.parent.gameObject].Count;

            index += left;
            if (index < 0)
            {
                index = mIndex - 1;
            }

            if (index >= mIndex)
            {
                index = 0;
            }

            int childIndex = mChildList.IndexOf(mCurObj.transform.parent.gameObject);
            SettingIndex(childIndex, mString[mCurObj.transform.parent.gameObject][index]);
            mCurObj.transform.parent.transform.Find("ContenText").GetComponent<LocalizationText>().text = mString[mCurObj.transform.parent.gameObject][index];
        }

        private void OnDisable()
        {
            // Frees the row keys so the next Init can add them again.
            mString.Clear();
            if (isMouse)
            {
                EventSystem.current.SetSelectedGameObject(panel.transform.Find("BG/Left_BG/VideoSetting").gameObject);
            }

            // Video values are saved whenever the page closes, with no confirmation dialog.
            SettingData.Instance.SaveVideoSetting(mData, "VideoSetting");
            SettingData.Instance.SaveJson();

            InputNewManager.Instance.UnRegister(this);
            EventDispatcher.Instance.UnregistEventListener(EventNames.CloseSettingJoystick, SelectedParent);
        }

        #region 输入

        /// <summary>
        /// Keyboard left/right act only in keyboard mode and joystick left/right only in gamepad
        /// mode, per the parent panel's flag; all four keys return true either way, and any other
        /// key returns false.
        /// </summary>
        public bool KeyPress(Key key)
        {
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

                default:
                    return false;
            }
        }

        /// <summary>
        /// Key releases are never handled here.
        /// </summary>
        public bool KeyRelease(Key key)
        {
            return false;
        }

        #endregion 输入
    }
}
