// Stand-in for the game's first scene, which is not shipped: it builds the objects that the
// scripts find by name or type at the start (Main with its UIManager and panels, AudioManager,
// FadePanel, ScreenResolution, EventSystem) and fills their inspector fields, as loading the
// scene would.
using System.Reflection;
using FenteDor.UI;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class FirstScene
{
    /// <summary>
    /// Builds the scene and returns the root object Main, with its Main script. The managers sit
    /// under Main, which keeps itself across scene loads.
    /// </summary>
    public static GameObject Build()
    {
        GameObject root = Node("Main", null);
        GameObject audio = Node("AudioManager", root);
        foreach (string source in new[] { "BGM", "PropsAudio", "OtherAudio", "UIAudio" })
            Node(source, audio).AddComponent<AudioSource>();
        // The scene gives the music source a clip to start with; here a blank one.
        audio.transform.Find("BGM").GetComponent<AudioSource>().clip = new AudioClip();
        AudioManager audioManager = audio.AddComponent<AudioManager>();
        Set(audioManager, "mSoundMixer", new AudioMixerGroup());
        Set(audioManager, "mBGMMixer", new AudioMixerGroup());

        GameObject fade = Node("FadePanel", root);
        fade.AddComponent<RectTransform>();
        fade.AddComponent<Image>();
        fade.AddComponent<FadePanel>();
        Node("ScreenResolution", root).AddComponent<ScreenResolution>();
        GameObject events = Node("EventSystem", root);
        events.AddComponent<EventSystem>();
        events.AddComponent<CustomInputModule>();

        GameObject ui = Node("UIManager", root);
        foreach (string panel in new[] { "UIMatchPanel", "UISettlementPanel", "UISettingPanel",
                                         "UIComomPanel", "UILoadingPanel", "ChatInput" })
            Panel(panel, ui);
        GameObject login = Panel("UILogin", ui);
        foreach (string button in new[] { "StartButton", "SettingButton", "QuitButton" })
            Node(button, login).AddComponent<Button>();
        login.AddComponent<UILogin>().LogoBlink = Node("LogoBlink", login);
        GameObject loading = Panel("UILoading", ui);
        GameObject slider = Node("Slider", loading);
        Node("Text", Node("Handle Slide Area", slider)).AddComponent<Text>();
        slider.AddComponent<Slider>();
        Node("InfoText", loading).AddComponent<Text>();
        loading.AddComponent<UILoading>();
        GameObject banner = Node("ADBGImage", ui);
        UIManager uiManager = ui.AddComponent<UIManager>();
        uiManager.ADBGImage = banner.AddComponent<RectTransform>();
        CustomEasyTouch touch = Node("EasyTouch", root).AddComponent<CustomEasyTouch>();
        touch.pickButton = Node("Pick", touch.gameObject);
        touch.jumpButton = Node("Jump", touch.gameObject);
        touch.leftButton = Node("Left", touch.gameObject);
        touch.rightButton = Node("Right", touch.gameObject);
        touch.downButton = Node("Down", touch.gameObject);
        touch.joystickButton = Node("Joystick", touch.gameObject);
        root.AddComponent<Main>();
        return root;
    }

    static GameObject Panel(string name, GameObject ui)
    {
        GameObject panel = Node(name, ui);
        panel.AddComponent<CanvasGroup>();
        panel.SetActive(false);
        return panel;
    }

    static GameObject Node(string name, GameObject parent)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
}
