/*
 * Drives a two-panel settings menu: on enable the left menu slides in from its hidden position,
 * menu buttons open one page under the right panel and slide that panel in, and Back input slides
 * the panels out in reverse order. The flags mLeft and mRight record which panels have finished
 * sliding in, and each slide method checks them together with the panel's x position, so a panel
 * only moves from its resting state. Sliding the left panel out also closes the whole settings UI
 * through UIManager and then runs an optional callback, which the exit and back-to-title paths use
 * to show their confirmation dialog. OnDisable undoes the InputNewManager registration and the
 * JoystickSetting listener.
 */
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine;
using UM = UnityEngine.Events.UnityAction;
using System.Collections.Generic;
using System.Collections;

namespace FenteDor.UI
{
    /// <summary>
    /// Receives keys through KeyPress once OnEnable registers it with InputNewManager.
    /// </summary>
    public class UISettingPanel : MonoBehaviour, KeyInputListener
    {
        #region 游戏设置界面的组件

        private Button mResume;

        private Button mBack, mVideo, mAudio, mInput, mCreator, mGameSettings;

        private List<Button> mSettingButtonList = new List<Button>();

        /// <summary>
        /// Every child of the menu, in child order, filled once in Awake.
        /// </summary>
        private List<GameObject> mList = new List<GameObject>();

        /// <summary>
        /// mMenu and mLeftBG are found by the same path, so both refer to the left panel.
        /// </summary>
        private GameObject mRightBG, mLeftBG, mJoystickNotice, mKeyBoardNotice, mMenu;

        /// <summary>
        /// mLeft is true once the left panel has finished sliding in, and mRight once the right
        /// panel has; both are set only in tween OnComplete callbacks and reset to false in
        /// OnEnable.
        /// </summary>
        private bool mRight, mLeft;

        /// <summary>
        /// When true at disable time, a save-or-revert dialog is shown; both dialogs clear it.
        /// </summary>
        [HideInInspector]
        public bool mDataChange;

        /// <summary>
        /// Set by the JoystickSetting event and cleared on disable; chooses between gamepad and
        /// keyboard handling here and in VideoSetting.
        /// </summary>
        [HideInInspector]
        public bool mIsJoystick;

        /// <summary>
        /// Set from the CustomSettingKey event; while true, keyboard Back does not slide any panel.
        /// </summary>
        private bool mIsCustomKey;

        #endregion 游戏设置界面的组件

        #region 逻辑

        /// <summary>
        /// Logic that is current when the panel is enabled; SettingButton uses it to choose what
        /// the back button does.
        /// </summary>
        private ILogic mGame;

        #region 事件委托

        public delegate void OnBack();

        /// <summary>
        /// Holds the callback passed to OnClickLeftMoveLeft so it can run after that slide
        /// completes.
        /// </summary>
        private OnBack BackAnimation;
        #endregion
        #endregion 逻辑

        #region 生命周期

        private void Awake()
        {
            mMenu = transform.Find("BG/Left_BG").gameObject;

            mRightBG = transform.Find("BG/Right_BG").gameObject;

            mLeftBG = transform.Find("BG/Left_BG").gameObject;

            mJoystickNotice = transform.Find("BG/JoystcikNotice").gameObject;

            mKeyBoardNotice = transform.Find("BG/KeyBoardNotice").gameObject;

            mResume = mMenu.transform.GetChild(0).GetComponent<Button>();

            mBack = mLeftBG.transform.Find("BackGame").GetComponent<Button>();

            mVideo = mLeftBG.transform.Find("VideoSetting").GetComponent<Button>();

            mVideo.onClick.AddListener(OnClickVideo);

            mAudio = mLeftBG.transform.Find("AudioSetting").GetComponent<Button>();

            mAudio.onClick.AddListener(OnClickAudio);

            mCreator = mLeftBG.transform.Find("UICreator").GetComponent<Button>();

            mInput = mLeftBG.transform.Find("InputSetting").GetComponent<Button>();

            mInput.onClick.AddListener(OnClickInput);

            mGameSettings = mLeftBG.transform.Find("GameSetting").GetComponent<Button>();

            mGameSettings.onClick.AddListener(OnClickGame);

            // Child 0 returns to the game, children 5 and 6 get no listener here, and every other
            // child slides the right panel in; all children are recorded in mList.
            for (int i = 0; i < mMenu.transform.childCount; i++)
            {
                if (i == 0)
                {
                    mMenu.transform.GetChild(i).GetComponent<Button>().onClick.AddListener(OnClickBackGame);
                }
                else if (i != 5 && i != 6)
                {
                    mMenu.transform.GetChild(i).GetComponent<Button>().onClick.AddListener(OnClickMoveLeft);
                }
                mList.Add(mMenu.transform.GetChild(i).gameObject);
            }
        }

        private void OnEnable()
        {
            // Both panels start hidden (left at -1265, right at 1595) with both flags false, so
            // the check in OnClickLeftMoveRight passes and the left menu slides in.
            mLeftBG.transform.localPosition = new Vector3(-1265, 56);
            mRightBG.transform.localPosition = new Vector3(1595, 56);
            mLeft = false;
            mRight = false;
            InputNewManager.Instance.mFalseUGUI = false;
            InputNewManager.Instance.KeyBoradControl();
            InputNewManager.Instance.mTrueJoyOrKey = false;
            // Focus starts on menu child 0, the button wired to OnClickBackGame.
            EventSystem.current.SetSelectedGameObject(mMenu.transform.GetChild(0).gameObject);
            OnClickLeftMoveRight();
            mGame = LogicManager.Instance.getCurrent();
            EventDispatcher.Instance.RegistEventListener(EventNames.JoystickSetting, GetWhichJoystick);
            EventDispatcher.Instance.RegistEventListener(EventNames.CustomSettingKey, CustomKey);

            InputNewManager.Instance.Register(this);

            transform.GetComponent<CanvasGroup>().interactable = true;

            SettingButton();
            // The creator page button is shown and wired only while the login logic is current.
            if (LogicManager.Instance.getCurrent() is LogicLogin)
            {
                mCreator.gameObject.SetActive(true);
                mCreator.onClick.RemoveListener(CreatorClick);
                mCreator.onClick.RemoveListener(OnClickMoveLeft);
                mCreator.onClick.AddListener(CreatorClick);
                mCreator.onClick.AddListener(OnClickMoveLeft);
            }
            else
            {
                mCreator.gameObject.SetActive(false);
            }

        }

        /// <summary>
        /// Under hall logic the back button returns to the title screen through OnClickBack; under
        /// login logic or any other logic it quits through OnClickExit, and its label is set to
        /// match.
        /// </summary>
        private void SettingButton()
        {
            mBack.onClick.RemoveListener(OnClickExit);
            mBack.onClick.RemoveListener(OnClickBack);
            if (mGame is LogicLogin)
            {
                mBack.GetComponent<LocalizationText>().text = "退出游戏";
                mBack.onClick.AddListener(OnClickExit);
            }
            else if (mGame is LogicHall)
            {
                mBack.GetComponent<LocalizationText>().text = "退出至标题界面";
                mBack.onClick.AddListener(OnClickBack);
            }
            else
            {
                mBack.GetComponent<LocalizationText>().text = "退出游戏";
                mBack.onClick.AddListener(OnClickExit);
            }
        }

        /// <summary>
        /// Switches the panel to gamepad mode: swaps the keyboard notice for the gamepad notice and
        /// tells InputNewManager to use gamepad control.
        /// </summary>
        public void GetWhichJoystick(EventBase data)
        {
            mIsJoystick = true;
            mKeyBoardNotice.SetActive(false);
            mJoystickNotice.SetActive(true);
            InputNewManager.Instance.JoystickControl();
        }

        void CustomKey(EventBase data)
        {
            // A null or non-string event value leaves the flag unchanged; bool.Parse accepts
            // "true" or "false" in any case and throws on any other text.
            var sd = data.eventValue as string;
            if (sd == null)
            {
                return;
            }
            var sv = bool.Parse(sd);
            mIsCustomKey = sv;
        }

        /// <summary>
        /// OK saves the settings to JSON and Cancel reloads them with Init; mDataChange is cleared
        /// as soon as the dialog opens, before the player answers.
        /// </summary>
        public void OpenCommPanel(UIComomPanel.CommonType type = UIComomPanel.CommonType.Worn)
        {
            MonoSingleton<UIManager>.Instance.openComom(UIComomPanel.KeyType.OKAndCancel, type, "确定1", "取消1", "您确定保存游戏设置吗",
                   () =>
                   {
                       MonoSingleton<AudioManager>.Instance.uiAudio(UIAudioType.snd_ok);

                       SettingData.Instance.SaveJson();
                   },
                   () =>
                   {
                       MonoSingleton<AudioManager>.Instance.uiAudio(UIAudioType.snd_ok);
                       SettingData.Instance.Init();
                   });

            mDataChange = false;
        }

        private void OnDisable()
        {
            // Unsaved changes are offered for saving or reverting as the panel goes away.
            if (mDataChange)
            {
                MonoSingleton<UIManager>.Instance.openComom(UIComomPanel.KeyType.OKAndCancel, UIComomPanel.CommonType.Worn, "确定1", "取消1", "您确定保存您的修改吗",
                    () =>
                    {
                        SettingData.Instance.SaveJson();
                    },
                    () =>
                    {
                        SettingData.Instance.Init();
                    });
            }
            InputNewManager.Instance.UnRegister(this);
            // Resets to keyboard mode with both panels hidden, so the next OnEnable starts from
            // the same state.
            mDataChange = false;
            mIsJoystick = false;
            EventDispatcher.Instance.UnregistEventListener(EventNames.JoystickSetting, GetWhichJoystick);
            EventDispatcher.Instance.UnregistEventListener(EventNames.CustomSettingKey, CustomKey);
            mKeyBoardNotice.SetActive(true);
            mJoystickNotice.SetActive(false);
            mLeftBG.transform.localPosition = new Vector3(-1265, 56);
            mRightBG.transform.localPosition = new Vector3(1595, 56);
            InputNewManager.Instance.BothControl();
        }

        /// <summary>
        /// Opens the creator page only while the login logic is current; GetCheck then hides every
        /// other page.
        /// </summary>
        public void CreatorClick()
        {
            if (LogicManager.Instance.getCurrent() is LogicLogin)
            {
                mRightBG.transform.Find("CreatorUI").gameObject.SetActive(true);
                GetCheck("CreatorUI");
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// OK restores defaults through SettingData.Reset; Cancel reloads the stored settings.
        /// </summary>
        public void ResetKey()
        {
            MonoSingleton<UIManager>.Instance.openComom(UIComomPanel.KeyType.OKAndCancel, UIComomPanel.CommonType.Reset, "确定1", "取消1", "您确定恢复默认设置吗",
               () =>
               {
                   SettingData.Instance.Reset();
               },
               () =>
               {
                   SettingData.Instance.Init();
               });
        }

        #endregion 生命周期

        #region 退出和返回

        /// <summary>
        /// Slides the right panel out if it is in, then slides the left one; the quit dialog opens
        /// only after the left tween completes and the settings UI is closed. If mLeft is false,
        /// nothing slides and no dialog appears.
        /// </summary>
        private void OnClickExit()
        {
            OnClickMoveRight();
            OnClickLeftMoveLeft(() =>
            {
                MonoSingleton<UIManager>.Instance.openComom(UIComomPanel.KeyType.OKAndCancel, UIComomPanel.CommonType.Worn, "确定1", "取消1", "确定要退出游戏吗",
                     () =>
                     {
                         Application.Quit();
                     }, () =>
                     {
                         return;
                     });
            });
        }

        /// <summary>
        /// On confirm: the local player list is reset to P1 alone, the lobby is left, all panels
        /// close, and the login logic is entered with "True" as its argument.
        /// </summary>
        private void OnClickBack()
        {
            OnClickMoveRight();
            OnClickLeftMoveLeft(() =>
            {
                MonoSingleton<UIManager>.Instance.openComom(UIComomPanel.KeyType.OKAndCancel, UIComomPanel.CommonType.Worn, "确定1", "取消1", "确定要退出至标题界面吗",
                   () =>
                   {
                       UserInfo.Instance.clearLocalPlayerList();
                       UserInfo.Instance.addLocalPlayer(FenteDor.Unit.Character.PlayerContorlType.P1);
                       Net.CustomSteamClient.Instance.leaveLobby();
                       MonoSingleton<UIManager>.Instance.CloseAllUIPanel();
                       LogicManager.Instance.enterLogic(LogicManager.LogicType.LT_LOGIN, true.ToString());
                   }, null);
            });
        }

        #endregion 退出和返回

        #region 游戏设置界面的按钮操作

        /// <summary>
        /// Each page method activates its page under the right panel first, because GetCheck hides
        /// only the children whose names differ.
        /// </summary>
        private void OnClickVideo()
        {
            mRightBG.transform.Find("VideoSetting").gameObject.SetActive(true);
            GetCheck("VideoSetting");
        }

        private void OnClickAudio()
        {
            mRightBG.transform.Find("AudioSetting").gameObject.SetActive(true);
            GetCheck("AudioSetting");
        }

        private void OnClickGame()
        {
            mRightBG.transform.Find("GameSetting").gameObject.SetActive(true);
            GetCheck("GameSetting");
        }

        /// <summary>
        /// The gamepad mapping page or the keyboard page opens depending on mIsJoystick.
        /// </summary>
        private void OnClickInput()
        {
            if (mIsJoystick)
            {
                mRightBG.transform.Find("JoysticSetting").gameObject.SetActive(true);
                GetCheck("JoysticSetting");
            }
            else
            {
                mRightBG.transform.Find("InputSetting").gameObject.SetActive(true);
                GetCheck("InputSetting");
            }
        }

        #endregion 游戏设置界面的按钮操作

        #region 子界面的激活判断

        /// <summary>
        /// Hides every right-panel child whose name is not str and leaves the named child as it is;
        /// a name that matches no child hides them all.
        /// </summary>
        private void GetCheck(string str)
        {
            for (int i = 0; i < mRightBG.transform.childCount; i++)
            {
                if (mRightBG.transform.GetChild(i).gameObject.name != str)
                {
                    mRightBG.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }

        #endregion 子界面的激活判断

        #region UGUI的选中和选择

        /// <summary>
        /// For the menu child whose name matches obj, shows the right-panel page with the same name
        /// and deactivates the pages named after every other menu child. Each menu child needs a
        /// same-named child under Right_BG, or Find returns null and .gameObject throws.
        /// </summary>
        private void OnSelected(GameObject obj)
        {
            for (int i = 0; i < mMenu.transform.childCount; i++)
            {
                if (mMenu.transform.GetChild(i).name == obj.name)
                {
                    var inputManager = transform.Find("BG/Right_BG/" + obj.name).gameObject;
                    // If the right panel is already active, focus moves into the page; otherwise
                    // the panel is only activated.
                    if (inputManager.transform.parent.gameObject.activeSelf)
                    {
                        if (inputManager.name == "InputSetting")
                        {
                            // The input page's first focusable item sits inside the scroll view
                            // content, while other pages use the first child of Page.
                            Main.Instance.StartCoroutine(setSelected(inputManager.transform.Find("Page/Scroll View/Viewport/Content").GetChild(0).gameObject));
                        }
                        else
                        {
                            Main.Instance.StartCoroutine(setSelected(inputManager.transform.Find("Page").GetChild(0).gameObject));
                        }
                        inputManager.gameObject.SetActive(true);
                    }
                    else
                    {
                        transform.Find("BG/Right_BG").gameObject.SetActive(true);
                        if (inputManager.gameObject.activeSelf)
                        {
                        }
                        else
                        {
                            inputManager.gameObject.SetActive(true);
                        }
                    }
                }
                else
                {
                    transform.Find("BG/Right_BG/" + mMenu.transform.GetChild(i).name).gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Waits for the end of the frame so the selection is set after this frame's activation
        /// changes.
        /// </summary>
        IEnumerator setSelected(GameObject obj)
        {
            yield return new WaitForEndOfFrame();
            EventSystem.current.SetSelectedGameObject(obj);
        }

        #endregion UGUI的选中和选择
        #region 左右按钮
        /// <summary>
        /// Back steps out one level: the right panel if it is in, otherwise the left panel, which
        /// closes the settings UI.
        /// </summary>
        public void isMove()
        {
            if (mRight)
            {
                OnClickMoveRight();
            }
            else if (mLeft)
            {
                OnClickLeftMoveLeft();
            }
        }
        void OnClickLeftMoveRight()
        {
            // Runs only from the hidden side (x < -559) with neither panel in. For the 0.3 s tween
            // mFalseUGUI is cleared and mFalseRefliction is set, and OnComplete swaps them back.
            if (transform.Find("BG/Left_BG").localPosition.x < -559 && !mLeft && !mRight)
            {
                InputNewManager.Instance.mFalseUGUI = false;
                InputNewManager.Instance.mFalseRefliction = true;
                transform.Find("BG/Left_BG").DOLocalMoveX(-559f, 0.3f).OnComplete(() =>
                {
                    mLeft = true;
                    InputNewManager.Instance.mFalseUGUI = true;
                    InputNewManager.Instance.mFalseRefliction = false;
                });
            }
        }

        void OnClickLeftMoveLeft(OnBack backAnimatin = null)
        {
            // Runs only when the left panel has fully slid in; when the tween finishes, the
            // settings UI is closed through the parent UIManager and then the callback runs.
            if (transform.Find("BG/Left_BG").localPosition.x > -1265 && mLeft)
            {
                InputNewManager.Instance.mFalseUGUI = false;
                InputNewManager.Instance.mFalseRefliction = true;
                transform.Find("BG/Left_BG").DOLocalMoveX(-1265, 0.3f).OnComplete(() =>
                {
                    mLeft = false;
                    InputNewManager.Instance.mFalseUGUI = true;
                    InputNewManager.Instance.mFalseRefliction = false;
                    transform.GetComponentInParent<UIManager>().close(UIManager.UIType.UI_Setting);
                    BackAnimation = backAnimatin;
                    if (BackAnimation != null)
                    {
                        BackAnimation();
                    }
                });
            }
        }

        void OnClickMoveLeft()
        {
            // The right panel is activated even when no slide follows; it slides to 268 only when
            // the left panel is in and the right one is not.
            transform.Find("BG/Right_BG").gameObject.SetActive(true);
            if (transform.Find("BG/Right_BG").localPosition.x > 268 && mLeft && !mRight)
            {
                InputNewManager.Instance.mFalseUGUI = false;
                InputNewManager.Instance.mFalseRefliction = true;
                transform.Find("BG/Right_BG").DOLocalMoveX(268, 0.3f).OnComplete(() =>
                 {
                     InputNewManager.Instance.mFalseUGUI = true;
                     InputNewManager.Instance.mFalseRefliction = false;
                     mRight = true;
                 });
            }
        }

        void OnClickMoveRight()
        {
            // CloseSettingJoystick is dispatched before the tween starts (VideoSetting sets
            // isMouse from it), and the right panel is deactivated when the slide ends.
            if (transform.Find("BG/Right_BG").localPosition.x < 1595 && mRight && mLeft)
            {
                InputNewManager.Instance.mFalseUGUI = false;
                InputNewManager.Instance.mFalseRefliction = true;
                EventDispatcher.Instance.DispatchEvent(EventNames.CloseSettingJoystick);
                transform.Find("BG/Right_BG").DOLocalMoveX(1595, 0.3f).OnComplete(() =>
                {
                    mRight = false;
                    InputNewManager.Instance.mFalseUGUI = true;
                    InputNewManager.Instance.mFalseRefliction = false;
                    transform.Find("BG/Right_BG").gameObject.SetActive(false);
                });
            }
        }

        void OnClickBackGame()
        {
            // When the right panel is in, both tweens start in the same call; the left slide
            // checks only mLeft, which the right slide does not change, so the two run together.
            if (mRight)
            {
                OnClickMoveRight();
                OnClickLeftMoveLeft();
            }
            else
            {
                OnClickLeftMoveLeft();
            }
        }

        #endregion 左右按钮

        /// <summary>
        /// Saves the settings and makes the panel interactive again.
        /// </summary>
        private void SureChangeSetting()
        {
            transform.GetComponent<CanvasGroup>().interactable = true;
            mDataChange = false;
            SettingData.Instance.SaveJson();
        }

        /// <summary>
        /// Back, JoystickBack, Enter and JoystickEnter always return true, even when nothing is
        /// done; every other key returns false. Keyboard Back is ignored in gamepad mode and while
        /// mIsCustomKey is set, and JoystickBack works only in gamepad mode.
        /// </summary>
        public bool KeyPress(Key key)
        {
            switch (key)
            {
                case Key.Back:
                    if (!mIsJoystick && !mIsCustomKey)
                    {
                        isMove();
                        MonoSingleton<AudioManager>.Instance.uiAudio(UIAudioType.snd_ok);
                    }
                    return true;

                case Key.JoystickBack:
                    if (mIsJoystick)
                    {
                        isMove();
                        MonoSingleton<AudioManager>.Instance.uiAudio(UIAudioType.snd_ok);
                    }
                    return true;

                case Key.Enter:
                case Key.JoystickEnter:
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
    }
}
