/*
 * Runs the login menu; its first three children are the start, settings and quit buttons. Mouse
 * clicks go through the listeners added in Awake. Keyboard and joystick keys arrive through
 * KeyPress, because the menu registers with InputNewManager while enabled. Start either enters the
 * hall directly under Steam or asks the current login logic to connect, flashing the logo for 0.7
 * seconds. Update keeps some menu item selected so controller navigation always has a focus.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using FenteDor.UI;
using FenteDor;

public class UILogin : MonoBehaviour,KeyInputListener {
    public GameObject LogoBlink;

    private Button mStartBty;
    private Button mSettingBty;
    private GameObject mLastCurentGameObject;
    // Use this for initialization
    void Awake () {
        // Child order matters: index 0 is start and 1 is settings, and KeyPress also treats index
        // 2 as quit.
        mStartBty = transform.GetChild(0).GetComponent<Button>();
        mStartBty.onClick.AddListener(this.onClick);

        mSettingBty = transform.GetChild(1).GetComponent<Button>();
        mSettingBty.onClick.AddListener(this.OnClickSetting);
    }

    public void onClick () {
        // A mouse click sends only this false PlayerLockHandle event for P1; the joystick path
        // follows it with a true one.
        Singleton<EventDispatcher>.Instance.DispatchEvent(new PlayerHandleEvent(EventNames.PlayerLockHandle, string.Empty, "P1", false, 1));
        // The coroutine runs on Main's persistent object, so the delay continues even if this menu
        // is disabled meanwhile.
        Main.Instance.StartInnerCoroutine(this.delay());
    }

    public void OnClickSetting () {
        MonoSingleton<UIManager>.Instance.open(UIManager.UIType.UI_Setting);
    }

    public void OnClickExit () {
        this.gameObject.GetComponentInParent<UIManager>().openComom(UIComomPanel.KeyType.OKAndCancel, UIComomPanel.CommonType.Worn, "确定1", "取消1", "确定要退出游戏吗", QuitGame);
    }

    void OnEnable()
    {
        // Preselects the start button so a controller can act without a mouse.
        EventSystem.current.SetSelectedGameObject(transform.GetChild(0).gameObject);
        InputNewManager.Instance.Register(this);
        InputNewManager.Instance.BothControl();
        InputNewManager.Instance.mIsoystickP1 = false;
        InputNewManager.Instance.mIsoystickP2 = false;
        InputNewManager.Instance.mIsoystickP3 = false;
        InputNewManager.Instance.mIsoystickP4 = false;
    }

    void OnDisable()
    { 
        InputNewManager.Instance.UnRegister(this);
    }
	// Update is called once per frame
	void Update ()
    {
        // The first check covers an empty selection, and the second covers a selected object that
        // has been deactivated. Both act only while the CanvasGroup is interactable, and both need
        // a CanvasGroup on this object.
        if (GetComponent<CanvasGroup>().interactable && EventSystem.current.currentSelectedGameObject == null)
        {
            EventSystem.current.SetSelectedGameObject(transform.GetChild(0).gameObject);
        }
        if (GetComponent<CanvasGroup>().interactable && EventSystem.current.currentSelectedGameObject.activeInHierarchy == false)
        {
            EventSystem.current.SetSelectedGameObject(transform.GetChild(0).gameObject);
        }
    }

    void OnGUI()
    {
        // Draws the build version in a 100 by 50 box at the bottom edge, 50 px from the left.
        GUI.Label(new Rect(50, Screen.height - 50, 100, 50), Application.version);
    }

    void QuitGame()
    {
        Application.Quit();
    }

    private System.Collections.IEnumerator delay()
    {
        LogoBlink.SetActive(true);
        // With Steam, the hall logic starts directly. Otherwise the current logic must be a
        // LogicLogin, or the cast throws InvalidCastException.
        if (ClientConfig.UseSteam)
        {
            LogicManager.Instance.enterLogic(LogicManager.LogicType.LT_HALL);
        }
        else
        {
            LogicLogin logic = (LogicLogin)LogicManager.Instance.getCurrent();
            logic.connect();
        }

        // The logo shows for 0.7 s whatever the outcome of the connect.
        yield return new WaitForSeconds(0.7f);
        LogoBlink.SetActive(false);
    }

    /// <summary>
    /// Returns true for Back, JoystickBack, Enter and JoystickEnter, and false for any other key.
    /// Back opens the quit dialog, JoystickBack and Enter do nothing here, and JoystickEnter
    /// presses whichever of the three buttons is selected.
    /// </summary>
    public bool KeyPress(Key key)
    {
        if (key==Key.Back){
            this.gameObject.GetComponentInParent<UIManager>()
                .openComom(UIComomPanel.KeyType.OKAndCancel, UIComomPanel.CommonType.Worn, "确定1", "取消1", "确定要退出游戏吗", QuitGame);
            AudioManager.Instance.uiAudio(UIAudioType.snd_ok);
            return true;
        }
        if (key == Key.JoystickBack)
        {
            return true;
        }
        if (key==Key.Enter)
        {
            return true;
        }
        if (key==Key.JoystickEnter)
        {
            if (EventSystem.current.currentSelectedGameObject == transform.GetChild(0).gameObject)
            {
                this.onClick();
                AudioManager.Instance.uiAudio(UIAudioType.snd_ok);
                // After onClick's false event, this sends a true PlayerLockHandle event for P1, so
                // a joystick start ends on true.
                Singleton<EventDispatcher>.Instance.DispatchEvent(new PlayerHandleEvent(EventNames.PlayerLockHandle, string.Empty, "P1", true, 1));
            }
            if (EventSystem.current.currentSelectedGameObject == transform.GetChild(1).gameObject)
            {
                this.OnClickSetting();
                AudioManager.Instance.uiAudio(UIAudioType.snd_ok);
                // mTrueJoyOrKey is set only when settings is opened from the joystick, not on a
                // mouse click.
                InputNewManager.Instance.mTrueJoyOrKey = true;
                Singleton<EventDispatcher>.Instance.DispatchEvent(EventNames.JoystickSetting);
            }
            if (EventSystem.current.currentSelectedGameObject == transform.GetChild(2).gameObject)
            {
                this.OnClickExit();
                AudioManager.Instance.uiAudio(UIAudioType.snd_ok);
            }
            return true;
        }
        return false;
    }
    public bool KeyRelease(Key key)
    {
        // Every key release is reported as handled.
        return true;
    }
}
