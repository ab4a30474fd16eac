/*
 * A modal confirm dialog. Awake finds its text, warning icon, three buttons and two input hints by
 * fixed child paths and wires the buttons to the click handlers. Each time the dialog is enabled,
 * it hides every button and the icon. setComMsg then shows either a lone centred OK button or a
 * Sure/Cancel pair, stores the callbacks, and selects a default button after recording what was
 * selected before. Each click handler runs its callback, plays a sound, asks UIManager to close
 * UI_Comom and restores that earlier selection. Key listener registration and removal are delayed
 * to the end of the frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using UnityEngine.EventSystems;

namespace FenteDor.UI
{
    public class UIComomPanel : MonoBehaviour, KeyInputListener
    {
        public delegate void OnClick();

        private GameObject mPreSelected;//通用弹窗弹出之前选中的btn

        private GameObject mJoy;
        private GameObject mKeyBoard;

        /// <summary>
        /// 文本
        /// </summary>
        private LocalizationText mText;

        private Button mOkButton;

        /// <summary>
        /// Cancel and Sure form the two-button layout; mOkButton is used alone.
        /// </summary>
        private Button mBtyCancle;

        private Button mBtySure;

        /// <summary>
        /// 图标
        /// </summary>
        private Image mImage;

        /// <summary>
        /// 通用弹窗类型
        /// </summary>
        public enum KeyType
        {
            /// <summary>
            /// One centred confirm button.
            /// </summary>
            OK,
            /// <summary>
            /// Sure and Cancel. setComMsg treats any value other than OK this way.
            /// </summary>
            OKAndCancel,
        }

        public enum CommonType
        {
            Worn,
            Reset,
        }

        /// <summary>
        /// Callback for the single OK button; the two below belong to Sure and Cancel. A null
        /// callback only skips the call.
        /// </summary>
        private OnClick mOnClickBtyOk;

        private OnClick mOnClickBtySure;

        private OnClick mOnClickBtyCancle;

        public UIComomPanel() { }

        private void OnEnable()
        {
            // Every showing starts with all buttons and the icon hidden, so setComMsg must be
            // called after the dialog is enabled.
            mOkButton.gameObject.SetActive(false);
            mBtyCancle.gameObject.SetActive(false);
            mBtySure.gameObject.SetActive(false);
            mImage.gameObject.SetActive(false);

            // Key registration waits until the end of the frame.
            Main.Instance.StartCoroutine(waitForFrame(true));
        }
        IEnumerator waitForFrame(bool isTrue)
        {
            yield return new WaitForEndOfFrame();
            if (isTrue)
            {
                Singleton<InputNewManager>.Instance.Register(this);
            }
            else
            {
                Singleton<InputNewManager>.Instance.UnRegister(this);
            }
        }

        private void OnDisable()
        {
            // Gives focus back to the object that was selected before the dialog opened.
            if (mPreSelected != null)
            {
                EventSystem.current.SetSelectedGameObject(mPreSelected);
            }

            // Runs on Main because a coroutine cannot start, and stops running, on this object
            // once it is inactive.
            Main.Instance.StartCoroutine(waitForFrame(false));
        }

        //注册事件监听
        private void Awake()
        {
            mText = transform.Find("BG/UPbg/Text").GetComponent<LocalizationText>();
            mBtyCancle = transform.Find("BG/UPbg/Canel").GetComponent<Button>();
            mBtySure = transform.Find("BG/UPbg/Sure").GetComponent<Button>();
            mOkButton = transform.Find("BG/UPbg/OK").GetComponent<Button>();
            mBtyCancle.onClick.AddListener(onClickExit);
            mBtySure.onClick.AddListener(onClickSure);
            mOkButton.onClick.AddListener(clickOnOk);
            mImage = transform.Find("BG/UPbg/Worn").GetComponent<Image>();

            mJoy = transform.Find("BG/JoystcikNotice").gameObject;
            mKeyBoard = transform.Find("BG/KeyBoardNotice").gameObject;
        }
        public void setComMsg(KeyType type, CommonType commonType, string okName, string canleName = null, string msg = null, OnClick okCallback = null, OnClick cancelCallback = null)
        {
            // Must be read before a dialog button is selected below.
            mPreSelected = EventSystem.current.currentSelectedGameObject;
            if (type == KeyType.OK)
            {
                mBtyCancle.gameObject.SetActive(false);
                Vector3 okPos = mOkButton.transform.GetComponent<RectTransform>().anchoredPosition3D;
                // x = 0 centres the lone OK button.
                okPos.x = 0;
                mOkButton.transform.GetComponent<RectTransform>().anchoredPosition3D = okPos;
                mOkButton.GetComponent<LocalizationText>().text = okName;
                mOkButton.gameObject.SetActive(true);
                mOnClickBtyOk = okCallback;
                mOnClickBtyCancle = null;
                EventSystem.current.SetSelectedGameObject(mOkButton.gameObject);
            }
            else
            {
                mBtySure.GetComponent<LocalizationText>().text = okName;
                mBtyCancle.GetComponent<LocalizationText>().text = canleName;
                mBtySure.gameObject.SetActive(true);
                mBtyCancle.gameObject.SetActive(true);
                mOnClickBtySure = okCallback;
                mOnClickBtyCancle = cancelCallback;
                // Cancel is the default selection, so pressing Enter without moving chooses
                // cancel.
                EventSystem.current.SetSelectedGameObject(mBtyCancle.gameObject);
            }
            mText.appendText(msg);

            // Both enum values pass this test, so every call shows the warning icon. It is loaded
            // from Resources, placed 60 units up, and doubled from its native size.
            if (commonType == CommonType.Worn || commonType == CommonType.Reset)
            {
                mImage.sprite = Resources.Load<Sprite>("UI/Sprites/Notice/WornIcon");
                mImage.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 60, 0);
                mImage.SetNativeSize();
                mImage.transform.GetComponent<RectTransform>().sizeDelta = mImage.transform.GetComponent<RectTransform>().sizeDelta * 2;
                mImage.gameObject.SetActive(true);
            }

            ChangeWithCommonType(commonType);
        }

        private void ChangeWithCommonType(CommonType commonType)
        {
            switch (commonType)
            {
                // mTrueJoyOrKey true shows the joystick hint; false shows the keyboard hint.
                case CommonType.Worn
                :
                    if (Singleton<InputNewManager>.Instance.mTrueJoyOrKey)
                    {
                        mJoy.SetActive(true);
                        mKeyBoard.SetActive(false);
                    }
                    else
                    {
                        mJoy.SetActive(false);
                        mKeyBoard.SetActive(true);
                    }
                    break;
                // Reset always shows the keyboard hint.
                case CommonType.Reset:
                    mJoy.SetActive(false);
                    mKeyBoard.SetActive(true);
                    break;
            }
        }

        //取消
        public void onClickExit()
        {
            if (mOnClickBtyCancle != null)
            {
                // The callback runs before the sound and the close.
                mOnClickBtyCancle();
            }
            MonoSingleton<AudioManager>.Instance.uiAudio(UIAudioType.snd_cancel);
            MonoSingleton<UIManager>.Instance.close(UIManager.UIType.UI_Comom);
            // Selection is restored here and again in OnDisable.
            EventSystem.current.SetSelectedGameObject(mPreSelected);
        }

        /// <summary>
        /// 确定
        /// </summary>
        public void onClickSure()
        {
            if (mOnClickBtySure != null)
            {
                mOnClickBtySure();
            }
            MonoSingleton<AudioManager>.Instance.uiAudio(UIAudioType.snd_ok);
            MonoSingleton<UIManager>.Instance.close(UIManager.UIType.UI_Comom);
            EventSystem.current.SetSelectedGameObject(mPreSelected);
        }

        /// <summary>
        /// 点击Yes
        /// </summary>
        public void clickOnOk()
        {
            if (mOnClickBtyOk != null)
            {
                mOnClickBtyOk();
            }
            MonoSingleton<AudioManager>.Instance.uiAudio(UIAudioType.snd_ok);
            MonoSingleton<UIManager>.Instance.close(UIManager.UIType.UI_Comom);
            EventSystem.current.SetSelectedGameObject(mPreSelected);
        }

        public bool KeyPress(Key key)
        {
            switch (key)
            {
                case Key.Back:
                case Key.JoystickBack:
                    onClickExit();
                    break;
                case Key.Enter:
                case Key.JoystickEnter:
                    // Enter acts on whichever of the three buttons holds the selection; with none
                    // of them selected it does nothing.
                    if (EventSystem.current.currentSelectedGameObject == mOkButton.gameObject)
                    {
                        clickOnOk();
                    }
                    else if (EventSystem.current.currentSelectedGameObject == mBtySure.gameObject)
                    {
                        onClickSure();
                    }
                    else if (EventSystem.current.currentSelectedGameObject == mBtyCancle.gameObject)
                    {
                        onClickExit();
                    }
                    break;
            }
            // Returns true for every key, including the ones it ignores.
            return true;
        }

        public bool KeyRelease(Key key)
        {
            // Returns true for every release as well.
            return true;
        }
    }
}
