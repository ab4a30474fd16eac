/*
 * Shows two option rows, child 0 for screen vibration and child 1 for gamepad vibration, each
 * cycling through its own two-string option list. On enable, it loads the GameSetting record from
 * SettingData, replaces any value not in the list with the first option, writes the labels and
 * registers for input. Left/right keys or arrow buttons step the selected row's label with
 * wraparound. The label texts are the live values: OnDisable copies them back into the record and
 * saves it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace FenteDor.UI
{
    public class GameSetting : BaseSetting, KeyInputListener
    {
        /// <summary>
        /// The GameSetting record; field one holds screen vibration and field two holds gamepad
        /// vibration.
        /// </summary>
        private GameSettingOther mData;
        private UISettingPanel panel;
        private bool isMouse;

        /// <summary>
        /// Allowed values for each row. The list order sets the cycling order, and the first entry
        /// is the fallback that ChckoutData writes as a literal.
        /// </summary>
        private List<string> mScreenVibration = new List<string> { "开启", "关闭" };
        private List<string> mXboxVibration = new List<string> { "开启", "关闭" };

        /// <summary>
        /// Maps each row object to its option list. Init fills it and OnDisable empties it, so Add
        /// does not meet existing keys on the next enable.
        /// </summary>
        private Dictionary<GameObject, List<string>> mString = new Dictionary<GameObject, List<string>>();
        private void OnEnable()
        {
            Singleton<InputNewManager>.Instance.Register(this);
            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.CloseSettingJoystick, SelectedParent);
            mData = Singleton<SettingData>.Instance.GetSettingData("GameSetting");
            // Runs before Init, so the labels never show a value outside the lists.
            ChckoutData();
            panel = transform.GetComponentInParent<UISettingPanel>();
            // Selecting row 0 waits for the end of the frame, while Init below runs at once.
            Main.Instance.StartCoroutine(setSelected());
            Init();
        }

        private void ChckoutData()
        {
            // An unknown stored value falls back to the first option; a null value also fails
            // Contains and falls back.
            if (!mScreenVibration.Contains(mData.one))
                mData.one = "开启";
            if (!mXboxVibration.Contains(mData.two))
                mData.two = "开启";
        }

        private void SelectedParent(EventBase data)
        {
            isMouse = true;
        }

        IEnumerator setSelected()
        {
            yield return new WaitForEndOfFrame();
            GameObject obj = transform.GetChild(0).gameObject;
            EventSystem.current.SetSelectedGameObject(obj);
        }

        private void Init()
        {
            // Cleared so that a CloseSettingJoystick event from an earlier visit does not affect
            // this visit's OnDisable.
            isMouse = false;
            mString.Add(transform.GetChild(0).gameObject, mScreenVibration);
            transform.GetChild(0).Find("ContenText").GetComponent<LocalizationText>().text = mData.one;
            mString.Add(transform.GetChild(1).gameObject, mXboxVibration);
            transform.GetChild(1).Find("ContenText").GetComponent<LocalizationText>().text = mData.two;
        }

        private GameObject GetCurSelectedObj()
        {
            GameObject curSelectedObj = null;
            // Returns the selection only if it is a direct child row and null otherwise, so
            // DataChange ignores focus on arrow buttons or anywhere else.
            for (int i = 0; i < transform.childCount; i++)
            {
                if (EventSystem.current.currentSelectedGameObject == transform.GetChild(i).gameObject)
                {
                    curSelectedObj = transform.GetChild(i).gameObject;
                    return curSelectedObj;
                }
            }
            return curSelectedObj;
        }

        private void Update()
        {
        }

        /// <summary>
        /// 设定数值
        /// </summary>
        private int GetStringIndex(string ss, List<string> mss)
        {
            return mss.IndexOf(ss);
        }

        private string GetContenText(GameObject obj)
        {
            return obj.transform.Find("ContenText").GetComponent<LocalizationText>().text;
        }

        /// <summary>
        /// 输入
        /// </summary>
        private void DataChange(int left)
        {
            if (GetCurSelectedObj() == null)
                return;
            MonoSingleton<AudioManager>.Instance.uiAudio(UIAudioType.snd_ok);
            // Finds the label's position in the row's list. With two options, index 0 with -1
            // wraps to 1, and index 1 with +1 wraps to 0. A label not in the list gives -1, so +1
            // shows the first option and -1 the second.
            int index = GetStringIndex(GetContenText(GetCurSelectedObj()), mString[GetCurSelectedObj()]);
            int count = mString[GetCurSelectedObj()].Count;
            index += left;
            if (index < 0)
            {
                index = count - 1;
            }
            if (index >= count)
            {
                index = 0;
            }
            GetCurSelectedObj().transform.Find("ContenText").GetComponent<LocalizationText>().text = mString[GetCurSelectedObj()][index];
        }

        public override void ArrowClick(int left)
        {
            // Arrow buttons sit inside a row, so the row and its option list are found through the
            // selection's parent; no sound is played here.
            GameObject selectedObj = EventSystem.current.currentSelectedGameObject;
            if (selectedObj == null)
                return;
            int index = GetStringIndex(GetContenText(selectedObj.transform.parent.gameObject), mString[selectedObj.transform.parent.gameObject]);
            int count = mString[selectedObj.transform.parent.gameObject].Count;
            index += left;
            if (index < 0)
            {
                index = count - 1;
            }
            if (index >= count)
            {
                index = 0;
            }
            selectedObj.transform.parent.transform.Find("ContenText").GetComponent<LocalizationText>().text = mString[selectedObj.transform.parent.gameObject][index];
        }

        private void OnDisable()
        {
            mString.Clear();

            // After a CloseSettingJoystick event, selection returns to the GameSetting menu entry.
            if (isMouse)
            {
                EventSystem.current.SetSelectedGameObject(panel.transform.Find("BG/Left_BG/GameSetting").gameObject);
            }
            // The labels are the source of truth, so they are copied back and saved on every
            // disable, whether or not they changed.
            mData.one = transform.GetChild(0).Find("ContenText").GetComponent<LocalizationText>().text;
            mData.two = transform.GetChild(1).Find("ContenText").GetComponent<LocalizationText>().text;
            Singleton<SettingData>.Instance.SaveVideoSetting(mData, "GameSetting");
            Singleton<InputNewManager>.Instance.UnRegister(this);
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.CloseSettingJoystick, SelectedParent);
        }

        public bool KeyPress(Key key)
        {
            // Keyboard arrows act only when panel.mIsJoystick is false, and joystick directions
            // only when it is true. All four return true regardless, and other keys return false.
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
                default:
                    return false;
            }
        }

        public bool KeyRelease(Key key)
        {
            return false;
        }
    }

}
