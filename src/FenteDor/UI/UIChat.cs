/***************************************  聊 天 功 能 ***********************************/

using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace FenteDor.UI
{
    /// <summary>
    /// Chat input that slides up by mUpHeight when enabled and then focuses its field. It slides
    /// back down and closes UI_Chat when editing ends or a back key is pressed.
    /// </summary>
    public class UIChat : MonoBehaviour, KeyInputListener
    {
        public InputField inputField;

        [SerializeField]
        [Tooltip("上升高度")]
        private float mUpHeight = 400f;

        [SerializeField]
        [Tooltip("上升时间")]
        private float mUpDuration = 0.5f;

        /// <summary>
        /// Rest position taken in Awake; close tweens back to it.
        /// </summary>
        private Vector3 mDefaultPos;

        private RectTransform mInputRT;

        /// <summary>
        /// Blocks a second open while the panel is up. It is cleared only after the closing tween
        /// completes.
        /// </summary>
        private bool mOpening = false;


        public UIChat() { }

        private void Awake()
        {
            mInputRT = inputField.GetComponent<RectTransform>();
            mDefaultPos = mInputRT.anchoredPosition3D;
        }

        private void OnEnable()
        {
            // Registers for keys before opening, so back keys can close the panel right away.
            Singleton<InputNewManager>.Instance.Register(this);
            open();
        }

        private void OnDisable()
        {
            Singleton<InputNewManager>.Instance.UnRegister(this);
        }

        private void open()
        {
            if (mOpening) return;
            mOpening = true;

            Vector3 p = new Vector3(mDefaultPos.x, mDefaultPos.y + mUpHeight, mDefaultPos.z);
            mInputRT.DOAnchorPos3D(p, mUpDuration, false).OnComplete(delegate
            {
            });
            // The field is focused a frame later through activeInput.
            StartCoroutine(activeInput());
        }

        IEnumerator activeInput()
        {//解决点击回车后再调用ActivateInputField（）,框体闪烁一下再出现的问题
            yield return new WaitForEndOfFrame();
            inputField.ActivateInputField();
        }

        public void onEndEdit()
        {
            string msg = inputField.text;
            if (!string.IsNullOrEmpty(msg))
            {
                int length = msg.Length;
                // Only messages over 50 characters are measured. Codes 0 to 255 weigh 1 and others
                // weigh 2, with the total capped at 80.
                if (length > 50)
                {
                    int currMsgLength = 0;
                    for (int i = 0; i < length; i++)
                    {
                        char c = msg[i];
                        short asciiVal = (short)c;
                        if (asciiVal >= 0 && asciiVal <= 255)
                        {
                            currMsgLength += 1;
                        }
                        else//包含汉字的這種情況
                        {
                            currMsgLength += 2;
                        }

                        if (currMsgLength > 80)
                        {
                            // For example, 90 ASCII characters pass 80 at i = 80, so the first 79
                            // are kept and a null character is appended. The 50-character gate
                            // means i is at least 40 here, so i − 1 is never negative.
                            msg = msg.Substring(0, i - 1) + "\0";
                            break;
                        }
                    }
                }
                Debug.Log("Send msg length:" + msg.Length);
                Singleton<EventDispatcher>.Instance.DispatchEvent(string.Format(EventNames.PlayerChatMessageEvent, UserInfo.Instance.uid), msg);
                    
            }
            // Runs for empty text too, so ending an empty edit also closes the panel.
            close();
        }

        void close()
        {
            inputField.text = string.Empty;
            inputField.DeactivateInputField();
            // UIManager closes the UI only after the slide-down finishes.
            mInputRT.DOAnchorPos3D(mDefaultPos, mUpDuration, false).OnComplete(delegate
             {
                 mOpening = false;
                 MonoSingleton<UIManager>.Instance.close(UIManager.UIType.UI_Chat);
             });
        }

        public bool KeyPress(Key key)
        {
            switch (key)
            {
                // Back keys close the panel and return true; other keys return false.
                case Key.Back:
                case Key.JoystickBack:
                    close();
                    return true;
            }
            return false;
        }

        public bool KeyRelease(Key key)
        {
            return false;
        }
    }
}
