/*
 * Runs a key-binding prompt: while active, it polls for a newly pressed key and counts down three
 * seconds on its first child Text. An accepted key plays a confirm sound and deactivates the
 * object, and OnDisable hands the key to the GameControllerSetting under the same UISettingPanel.
 * If the countdown ends first, the key last seen by Update, usually None, is handed over and the
 * object deactivates.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using System;
using System.Collections.Generic;

namespace FenteDor.UI
{
    public class SmallPage : MonoBehaviour
    {
        private Text mTime;
        private Text mConetent;
        private KeyCode mKEY;
        private int mTimeNumber = 3;
        private GameControllerSetting mPage;
        private List<string> mKeyString = new List<string>();
        private void Awake()
        {
            mTime = transform.GetChild(0).GetComponent<Text>();
        }
        private void OnDisable()
        {
            mPage.GetData(mKEY);
            Singleton<EventDispatcher>.Instance.DispatchEvent(EventNames.CustomSettingKey, "false");
        }
        private void OnEnable()
        {
            mPage = GetComponentInParent<UISettingPanel>().GetComponentInChildren<GameControllerSetting>();
            mKEY = KeyCode.None;
            Singleton<InputNewManager>.Instance.mFalseUGUI = false;
            Singleton<EventDispatcher>.Instance.DispatchEvent(EventNames.CustomSettingKey, "true");
            // Reset on each enable; Unity stops the coroutine when the object is deactivated, so
            // each opening counts from 3 afresh.
            mTimeNumber = 3;
            StartCoroutine(timeChange());
        }
        IEnumerator timeChange()
        {
            while (true)
            {
                mTime.text = mTimeNumber.ToString();
                yield return new WaitForSeconds(1);
                mTimeNumber--;
                if (mTimeNumber == 0)
                {
                    break;
                }
                else
                {
                    mTime.text = mTimeNumber.ToString();
                }
            }
            gameObject.SetActive(false);
        }
        public KeyCode getKeyDownCode()
        {
            if (Input.anyKeyDown)
            {
                // Returns the first pressed KeyCode in enum order, or None when no key went down
                // this frame.
                foreach (KeyCode item in Enum.GetValues(typeof(KeyCode)))
                {
                    if (Input.GetKeyDown(item))
                    {
                        return item;
                    }
                }
            }
            return KeyCode.None;
        }
        public void SetData(GameControllerSetting page)
        {
        }
        void Update()
        {
            mKEY = getKeyDownCode();
            // 这里我们需要知道按下的键是否属于字母表 而 getKeyDownCode获取的是字典表的值
            if (mKEY != KeyCode.None)
            {
                
               
                    // A key is accepted if its KeyCode name is in SettingData's key-name table or
                    // it is a letter key (97 to 122).
                    if (Singleton<SettingData>.Instance.GetKeyString().mStringKey.ContainsKey(mKEY.ToString()))
                    {
                        MonoSingleton<AudioManager>.Instance.uiAudio(UIAudioType.snd_ok);
                        this.gameObject.SetActive(false);
                    }
                int tmp = (int)mKEY;
                if (tmp >= 97 && tmp <= 122)
                {
                    MonoSingleton<AudioManager>.Instance.uiAudio(UIAudioType.snd_ok);//一个小按钮音效
                    this.gameObject.SetActive(false);
                }
            }
        }
    }
}
