/*
 * Singleton that owns the top-level UI panels, found by child name in Awake and keyed by UIType.
 * It tracks opened panels in mUIGameList as a stack whose last entry is the top. open and
 * openComom push a panel and announce UIPageExit "true". close removes it, restores the selection,
 * re-enables the new top's CanvasGroup and announces "false" once nothing but the login panel
 * remains. The settlement panel is shown and hidden without entering the stack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace FenteDor.UI
{
    public class UIManager : MonoSingleton<UIManager>
    {
        private Dictionary<UIType, GameObject> mUIList = new Dictionary<UIType, GameObject>();
        private GameObject mCurUIPanelGameObject;

        [HideInInspector]
        public List<GameObject> mUIGameList = new List<GameObject>();
        private bool isClickCount;

        private float mTime;
        /// <summary>
        /// Single slot for the selection to restore when the top panel closes. Each open overwrites
        /// it, so only the selection from before the most recent open is kept.
        /// </summary>
        private GameObject mLastObj;

        public RectTransform ADBGImage;

        public enum UIType
        {
            UI_Login,
            UI_Settlement,
            UI_Setting,
            UI_Comom,
            UI_Loading,
            UI_Match,
            UI_Chat,
            UI_VersionCheck
        }

        public override void Awake()
        {

            // transform.Find returns null for a missing child, and .gameObject then throws, so
            // every named child must exist.
            mUIList.Add(UIType.UI_Match, transform.Find("UIMatchPanel").gameObject);
            mUIList.Add(UIType.UI_Login, transform.Find("UILogin").gameObject);
            mUIList.Add(UIType.UI_Settlement, transform.Find("UISettlementPanel").gameObject);
            mUIList.Add(UIType.UI_Setting, transform.Find("UISettingPanel").gameObject);
            mUIList.Add(UIType.UI_Comom, transform.Find("UIComomPanel").gameObject);
            mUIList.Add(UIType.UI_Loading, transform.Find("UILoadingPanel").gameObject);
            mUIList.Add(UIType.UI_Chat, transform.Find("ChatInput").gameObject);
            mUIList.Add(UIType.UI_VersionCheck, transform.Find("UILoading").gameObject);

            base.Awake();
        }

        void Start()
        {
            Debug.Log(mUIList.Count);

            // The image is half the screen width with a 320:90 aspect. At 1920 px wide that is 960
            // by 270, so it is sized 965 by 275 and its y is set to -142.5.
            float diamonW = Screen.width * 0.5f;
            float diamonH = diamonW / 320f * 90f;
            ADBGImage.sizeDelta = new Vector2(diamonW + 5, diamonH + 5);
            ADBGImage.anchoredPosition3D = new Vector3(0, -diamonH * 0.5f - 7.5f, 0);

            ADBGImage.gameObject.SetActive(false);
        }

        public GameObject GetObj(UIType type)
        {
            return mUIList[type];
        }

        public void open(UIType type)
        {
            // Opening a panel already in the stack does nothing, so it is never listed twice and
            // mLastObj is not overwritten.
            if (mUIGameList.Contains(mUIList[type]))
                return;

            // The settlement panel is only shown: it is not pushed, does not change mLastObj and
            // sends no event.
            if (type == UIType.UI_Settlement)
            {
                mUIList[type].SetActive(true);
                return;
            }

            mCurUIPanelGameObject = mUIList[type];

            mUIGameList.Add(mUIList[type]);

            // Recorded before SetActive, so it holds the selection from before this panel
            // appeared.
            mLastObj = EventSystem.current.currentSelectedGameObject;

            mUIList[type].SetActive(true);

            Singleton<EventDispatcher>.Instance.DispatchEvent(EventNames.UIPageExit, "true");
        }

        public void close(UIType type)
        {

            if (mUIList.ContainsKey(type) && mUIList[type] != null)
            {
                mUIList[type].SetActive(false);

                if (type == UIType.UI_Settlement)
                    return;
               
                // Closing the top panel restores the selection saved when it opened, while closing
                // a lower panel saves the current selection as the next one to restore. With an
                // empty stack, IndexOf gives -1 and Count - 1 is also -1, so the saved selection
                // is restored as well.
                if (mUIGameList.IndexOf(mUIList[type]) == mUIGameList.Count - 1)
                {
                    EventSystem.current.SetSelectedGameObject(mLastObj);
                }
                else
                {
                    mLastObj = EventSystem.current.currentSelectedGameObject;
                }
            }

            if (mUIGameList.Contains(mUIList[type]))
                mUIGameList.Remove(mUIList[type]);

            if (mUIGameList.Count >= 1)
            {
                // The new top panel needs a CanvasGroup; otherwise GetComponent returns null and
                // this line throws.
                mUIGameList[mUIGameList.Count - 1].GetComponent<CanvasGroup>().interactable = true;
            }

            // Login alone at the bottom counts as no page open, so the current panel is cleared
            // and UIPageExit "false" fires.
            if (mUIGameList.Count == 0 || (mUIGameList[0].gameObject == mUIList[UIType.UI_Login] && mUIGameList.Count == 1))
            {
                mCurUIPanelGameObject = null;
                Singleton<EventDispatcher>.Instance.DispatchEvent(EventNames.UIPageExit, "false");
            }
        }

        /// <summary>
        /// Calls close for every UIType, the settlement panel included, then sends UIPageExit
        /// "false" once more whether or not close already sent it.
        /// </summary>
        public void CloseAllUIPanel()
        {
            foreach (KeyValuePair<UIType, GameObject> item in mUIList)
            {
                close(item.Key);
            }
            Singleton<EventDispatcher>.Instance.DispatchEvent(EventNames.UIPageExit, "false");
        }

        public GameObject getCurrentUIPanel()
        {
            return mCurUIPanelGameObject;
        }

        public void openComom(UIComomPanel.KeyType type, UIComomPanel.CommonType commonType, string okName, string canleName = null, string msg = null, UIComomPanel.OnClick okCallback = null, UIComomPanel.OnClick cancelCallback = null)
        {
            // The panel is shown and its message is set on every call, even when it is already
            // open; only the first call pushes it and sends the event. Unlike open, this records
            // no mLastObj and does not set the current panel.
            mUIList[UIType.UI_Comom].SetActive(true);
            mUIList[UIType.UI_Comom].GetComponent<UIComomPanel>().setComMsg(type, commonType, okName, canleName, msg, okCallback, cancelCallback);

            if (mUIGameList.Contains(mUIList[UIType.UI_Comom]))
                return;
            else
                mUIGameList.Add(mUIList[UIType.UI_Comom]);

            Singleton<EventDispatcher>.Instance.DispatchEvent(EventNames.UIPageExit, "true");
        }

    }
}
