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
    /// <summary>Builds the scene and returns the root object Main, with its Main script.</summary>
    public static GameObject Build()
    {
        GameObject audio = Node("AudioManager", null);
        foreach (string source in new[] { "BGM", "PropsAudio", "OtherAudio", "UIAudio" })
            Node(source, audio).AddComponent<AudioSource>();
        AudioManager audioManager = audio.AddComponent<AudioManager>();
        Set(audioManager, "mSoundMixer", new AudioMixerGroup());
        Set(audioManager, "mBGMMixer", new AudioMixerGroup());

        GameObject fade = Node("FadePanel", null);
        fade.AddComponent<RectTransform>();
        fade.AddComponent<Image>();
        fade.AddComponent<FadePanel>();
        Node("ScreenResolution", null).AddComponent<ScreenResolution>();
        Node("EventSystem", null).AddComponent<EventSystem>();

        GameObject root = Node("Main", null);
        GameObject ui = Node("UIManager", root);
        foreach (string panel in new[] { "UIMatchPanel", "UILogin", "UISettlementPanel", "UISettingPanel",
                                         "UIComomPanel", "UILoadingPanel", "ChatInput" })
            Panel(panel, ui);
        GameObject loading = Panel("UILoading", ui);
        GameObject slider = Node("Slider", loading);
        Node("Text", Node("Handle Slide Area", slider)).AddComponent<Text>();
        slider.AddComponent<Slider>();
        Node("InfoText", loading).AddComponent<Text>();
        loading.AddComponent<UILoading>();
        GameObject banner = Node("ADBGImage", ui);
        UIManager uiManager = ui.AddComponent<UIManager>();
        uiManager.ADBGImage = banner.AddComponent<RectTransform>();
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
