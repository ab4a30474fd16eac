/*
 * Persistent root object. On Start it survives scene loads, launches the initialise coroutine,
 * configures the ad SDK banner and starts analytics. Each frame it ticks input, game logic, the
 * event dispatcher and, when Steam is enabled, the Steam client. initialise brings services up in
 * a fixed order, waiting for ClientConfig and UserInfo to report done, then enters either the
 * lobby from the command line or the version check. It also runs coroutines for other objects and
 * loads scenes behind a FadePanel fade.
 */
using UnityEngine;
using System.Collections;
using SteamPlatform;
using FenteDor;
using FenteDor.Net;
using FenteDor.UI;
using UnityEngine.SceneManagement;

public class Main : MonoBehaviour
{
    public static Main Instance;
    private UIManager mUIManager;
    protected AsyncOperation _asyncOperation;

    void Start()
    {
        // Keeps this object and its coroutines alive across loadScene; other scripts reach it
        // through Instance.
        DontDestroyOnLoad(this);
        Instance = this;
        // Keeps frames, and the per-frame ticks in Update, running while the window is unfocused.
        Application.runInBackground = true;

        StartCoroutine(initialise());

        Together.TGSDK.Initialize(ClientConfig.TGSDK_APPID);
        Together.TGSDK.PreloadAd();

        //banner bottom center
        float bannerWidth = Screen.width * 0.5f;
        // Keeps the banner at a 320:90 ratio and half the screen width. On a 1920-wide screen that
        // is 960 by 270, placed at x 480 so it is centred.
        float bannerHeight = bannerWidth / 320 * 90;
        Together.TGSDK.SetBannerConfig(
            ClientConfig.TGSDK_SCENEID, 
            "TGBannerLarge", 
            Screen.width * 0.25f,  //center
            10,  //bottom margin
            bannerWidth, 
            bannerHeight,
            3
        );

        TapDB.onStart("YOUR_TAPDB_APP_ID", "Main", Application.version, true);
    }

    void Update()
    {
        InputNewManager.Instance.update();

        LogicManager.Instance.update();

        EventDispatcher.Instance.OnTick();

        if (ClientConfig.UseSteam)
        {
            CustomSteamClient.Instance.update();
        }
    }

    void OnDestroy()
    {
    }

    void OnApplicationQuit()
    {
        TapDB.onStop();
        CustomSteamClient.Instance.destroy();
        InputNewManager.Instance.destroy();
        SettingData.Instance.End();
        LogicManager.Instance.destroy();
        LogManager.Instance.close();
        // After shutdown, the process is killed outside the editor. In the editor, Kill would end
        // the editor process itself.
        if (!Application.isEditor)
        {
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }
    }

    void OnApplicationPause(bool pauseState)
    {
        if (!pauseState)
        {
            TapDB.onResume();
        }
        else
        {
            TapDB.onStop();
        }
    }

    public System.Collections.IEnumerator initialise()
    {
        Singleton<LogManager>.Instance.initialise();

        Singleton<ClientConfig>.Instance.initialise();
        // Polls every frame until the config is filled, so nothing below runs on unset values.
        while (!Singleton<ClientConfig>.Instance.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        Singleton<UserInfo>.Instance.initialise();
        while (!Singleton<UserInfo>.Instance.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        Singleton<SettingData>.Instance.Init();

        Singleton<Localization>.Instance.initialise();
        AudioManager.Instance.initialise();

        Singleton<InputNewManager>.Instance.initialise();
        // Expects a direct child named UIManager; otherwise Find returns null and the GetComponent
        // call throws.
        mUIManager = transform.Find("UIManager").GetComponent<UIManager>();

        Singleton<LogicManager>.Instance.initialise();

        if (ClientConfig.UseSteam)
        {
            CustomSteamClient.Instance.initialise();
            // A true result means the command line has already entered the hall, so the version
            // check is skipped.
            if (!CommandLineHandler.parseCommandLine())
                Singleton<LogicManager>.Instance.enterLogic(LogicManager.LogicType.LT_VERSION_CHECK);
        }
        else
        {
            Singleton<LogicManager>.Instance.enterLogic(LogicManager.LogicType.LT_VERSION_CHECK);
        }

    }

    public UIManager getUIManager()
    {
        return mUIManager;
    }

    /// <summary>
    /// Lets other objects run coroutines on this persistent object; UILogin uses it for its start
    /// delay.
    /// </summary>
    public Coroutine StartInnerCoroutine(IEnumerator e)
    {
        return StartCoroutine(e);
    }

    public void StopInnerCoroutine(Coroutine cor)
    {
        StopCoroutine(cor);
    }

    public void loadScene(string sceneName)
    {
        StartInnerCoroutine(loadSceneAsync(sceneName));
    }

    IEnumerator loadSceneAsync(string sceneName)
    {
        // Waits for the duration returned by fadeIn. If the panel is already opaque, that duration
        // is 0 and loading starts at once.
        float duration = FadePanel.Instance.fadeIn();
        yield return new WaitForSeconds(duration);
        _asyncOperation = SceneManager.LoadSceneAsync(sceneName);
        // isDone turns true once the new scene is loaded and activated; only then does the panel
        // fade out.
        while (!_asyncOperation.isDone)
        {
            yield return null;
        }
        FadePanel.Instance.fadeOut();
    }
}
