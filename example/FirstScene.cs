// Stand-in for the game's first scene, which is not shipped: it builds the objects that the
// scripts find by name or type (Main with its UIManager and panels — login menu, chat box, results
// screen, loading screen, confirm dialog, match panel —, AudioManager, FadePanel, GameLogic with its buff table, ScreenResolution, EventSystem with its input
// module, touch controls) and fills their inspector fields, as loading the scene would. Art is
// blank placeholders.
using System.Collections.Generic;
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

        GameObject fade = Rect("FadePanel", root);
        fade.AddComponent<Image>();
        fade.AddComponent<FadePanel>();
        Node("ScreenResolution", root).AddComponent<ScreenResolution>();
        GameObject events = Node("EventSystem", root);
        events.AddComponent<EventSystem>();
        events.AddComponent<CustomInputModule>();

        GameObject ui = Node("UIManager", root);
        Dialog(Panel("UIMatchPanel", ui), "OK").AddComponent<UIMatchPanel>();
        Dialog(Panel("UIComomPanel", ui), "Sure", "Canel", "OK").AddComponent<UIComomPanel>();
        Panel("UILoadingPanel", ui);
        Settings(Panel("UISettingPanel", ui));
        GameObject chatInput = Panel("ChatInput", ui);
        UIChat chat = chatInput.AddComponent<UIChat>();
        chat.inputField = Rect("InputField", chatInput).AddComponent<InputField>();
        chat.inputField.onEndEdit.AddListener(text => chat.onEndEdit());
        Settlement(Panel("UISettlementPanel", ui), root);
        GameObject login = Panel("UILogin", ui);
        foreach (string button in new[] { "StartButton", "SettingButton", "QuitButton" })
            Below(Node(button, login).AddComponent<Button>());
        UILogin menu = login.AddComponent<UILogin>();
        menu.LogoBlink = Node("LogoBlink", login);
        login.transform.Find("QuitButton").GetComponent<Button>().onClick.AddListener(menu.OnClickExit);
        GameObject loading = Panel("UILoading", ui);
        GameObject slider = Node("Slider", loading);
        Node("Text", Node("Handle Slide Area", slider)).AddComponent<Text>();
        slider.AddComponent<Slider>();
        Node("InfoText", loading).AddComponent<Text>();
        loading.AddComponent<UILoading>();
        // The ping corner: its quality icon with four blank sprites, the ping and the connection.
        GameObject ping = Rect("PingDisplay", ui);
        ping.SetActive(false);
        PingDisplay pingDisplay = ping.AddComponent<PingDisplay>();
        pingDisplay.mPingSpriteRender = Rect("Icon", ping).AddComponent<Image>();
        pingDisplay.pingText = Rect("PingText", ping).AddComponent<Text>();
        pingDisplay.connectionText = Rect("ConnectionText", ping).AddComponent<Text>();
        for (int i = 0; i < 4; i++) pingDisplay.mSpriteList.Add(new Sprite());
        ping.SetActive(true);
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
        // The game's data object, which keeps itself across scene loads, with its buff table.
        GameObject data = Node("GameLogic", null);
        Node("DataEditor", data).AddComponent<FenteDor.BuffDataEditor>().buffs = new FenteDor.Unit.Affix[0];
        data.AddComponent<FenteDor.GameLogic>();
        root.AddComponent<Main>();
        return root;
    }

    // The settings panel: the left menu (resume, the pages, the creator page, back), the right
    // panel with a page of each name, the video page with its screen and language rows, the game
    // page with its two vibration rows, the audio
    // page with its music and effects rows of ten volume marks, the key page with a player row and
    // six key rows, and the key prompt.
    static void Settings(GameObject panel)
    {
        GameObject bg = Rect("BG", panel);
        Rect("JoystcikNotice", bg);
        Rect("KeyBoardNotice", bg);
        GameObject menu = Rect("Left_BG", bg), pages = Rect("Right_BG", bg);
        foreach (string entry in new[] { "Resume", "VideoSetting", "AudioSetting", "GameSetting", "InputSetting", "UICreator", "BackGame" })
        {
            Below(Rect(entry, menu).AddComponent<Button>());
            Rect(entry, pages).SetActive(false);
        }
        menu.transform.Find("BackGame").gameObject.AddComponent<Text>().gameObject.AddComponent<LocalizationText>();
        foreach (string page in new[] { "JoysticSetting", "CreatorUI" }) Rect(page, pages).SetActive(false);
        GameObject audio = pages.transform.Find("AudioSetting").gameObject;
        foreach (string row in new[] { "Music", "Effects" })
        {
            GameObject marks = Rect("VoiceImageList", Row(row, audio));
            for (int i = 0; i < 10; i++) Rect("On", Rect("Mark" + i, Rect("Slot" + i, marks)));
        }
        audio.AddComponent<AudioSetting>();
        Rows(pages.transform.Find("VideoSetting").gameObject, "Screen", "Language").AddComponent<VideoSetting>();
        Rows(pages.transform.Find("GameSetting").gameObject, "ScreenVibration", "PadVibration").AddComponent<GameSetting>();
        GameObject keys = Rows(Rect("Content", Rect("Viewport", Rect("Scroll View", Rect("Page", pages.transform.Find("InputSetting").gameObject)))),
            "Player", "Up", "Down", "Left", "Right", "Join", "Pick");
        Below(Rect("ResetToDefault", keys).AddComponent<Button>());
        keys.AddComponent<GameControllerSetting>();
        GameObject prompt = Rect("SmallPage", panel);
        Rect("Time", prompt).AddComponent<Text>();
        prompt.SetActive(false);
        prompt.AddComponent<SmallPage>();
        panel.AddComponent<UISettingPanel>();
    }

    // A settings page's rows, each with the label its value shows in.
    static GameObject Rows(GameObject page, params string[] rows)
    {
        foreach (string row in rows)
            Rect("ContenText", Row(row, page)).AddComponent<Text>().gameObject.AddComponent<LocalizationText>();
        return page;
    }

    // A settings row is selectable and stands under the one before, for the up and down arrows to
    // reach; left and right change its value, so its navigation is vertical.
    static GameObject Row(string name, GameObject page)
    {
        GameObject row = Rect(name, page);
        Selectable selectable = row.AddComponent<Selectable>();
        selectable.navigation = new Navigation { mode = Navigation.Mode.Vertical };
        Below(selectable);
        return row;
    }

    // A dialog (the confirm dialog, the match panel): its message, warning icon and named buttons
    // in a row above the menus, each with its label, and the pad and keyboard hints.
    static GameObject Dialog(GameObject panel, params string[] buttons)
    {
        GameObject bg = Rect("BG", panel), box = Rect("UPbg", bg);
        box.transform.localPosition = new Vector3(0, 300);
        Rect("Text", box).AddComponent<Text>().gameObject.AddComponent<LocalizationText>();
        Rect("Worn", box).AddComponent<Image>();
        for (int i = 0; i < buttons.Length; i++)
        {
            GameObject button = Rect(buttons[i], box);
            button.transform.localPosition = new Vector3(200 * i - 100, 0);
            button.AddComponent<Button>();
            button.AddComponent<Text>().gameObject.AddComponent<LocalizationText>();
        }
        Rect("JoystcikNotice", bg);
        Rect("KeyBoardNotice", bg);
        return panel;
    }

    // The round's results screen: stage blocks, a row for the players' chairs, the bottom banner,
    // and the chair prefab, kept under an inactive holder as an asset would be.
    static void Settlement(GameObject panel, GameObject root)
    {
        GameObject prefabs = Node("Prefabs", root);
        prefabs.SetActive(false);
        GameObject chair = Rect("PlayerChair", prefabs);
        GameObject seat = Rect("Chair", chair);
        GameObject player = Rect("SettlementPlayer", seat);
        GameObject figure = Rect("Player", player);
        figure.AddComponent<Image>().material = new Material();
        figure.AddComponent<Animator>();
        Rect("UIBoomExplode", player);
        Rect("WinnerBG", player).AddComponent<Image>();
        GameObject chat = Rect("ChatUI", player);
        GameObject content = Rect("Content", chat);
        Rect("BG", content).AddComponent<Image>();
        Rect("Text", content).AddComponent<Text>();
        Rect("BottomImage", content);
        Set(chat.AddComponent<UISettlementChatMsg>(), "mBGList", Blank<Sprite>(4));
        SettlementPlayer figureScript = player.AddComponent<SettlementPlayer>();
        Set(figureScript, "mThrowBoom", Boom("ThrowBoom", player));
        Set(figureScript, "mDownBoom", Boom("DownBoom", player));
        Set(figureScript, "mAnimatorControllerList", Blank<RuntimeAnimatorController>(2));
        Set(figureScript, "mSpriteList", Blank<Sprite>(2));
        UISettlementPlayerChair chairScript = chair.AddComponent<UISettlementPlayerChair>();
        Set(chairScript, "mChair", seat.GetComponent<RectTransform>());
        Set(chairScript, "mBottom", Rect("Bottom", chair).GetComponent<RectTransform>());
        Set(chairScript, "mNickName", Rect("NickName", chair).AddComponent<Text>());
        Set(chairScript, "mPlayer", figureScript);

        var blocks = new List<RectTransform>();
        for (int i = 0; i < 4; i++) blocks.Add(Rect("Stage" + i, panel).GetComponent<RectTransform>());
        GameObject bottom = Rect("Bottom", panel);
        bottom.AddComponent<Image>();
        Rect("Image", bottom).AddComponent<Animator>();
        GameObject texts = Rect("Text", bottom);
        UISettlementBottom bottomScript = bottom.AddComponent<UISettlementBottom>();
        foreach (string field in new[] { "mRoundText", "mTitleText", "mWinnerNameText", "mGameOverTitleText", "mGameOverWinnerNameText" })
        {
            GameObject text = Rect(field.Substring(1), texts);
            text.AddComponent<Text>();
            text.AddComponent<FrontStyle>();
            Set(bottomScript, field, text.AddComponent<LocalizationText>());
        }
        Set(bottomScript, "mDefaultSprite", new Sprite());
        UISettlement screen = panel.AddComponent<UISettlement>();
        Set(screen, "mStageBlockList", blocks);
        Set(screen, "mPlayerRoot", Rect("Players", panel).transform);
        Set(screen, "PlayerPrefab", chair);
        Set(screen, "mBottom", bottomScript);
    }

    static SettlementBoom Boom(string name, GameObject parent)
    {
        GameObject go = Rect(name, parent);
        Rect("BGImage", go).AddComponent<Image>();
        GameObject image = Rect("BoomImage", go);
        image.AddComponent<Image>();
        Rect("Image", image).AddComponent<Image>();
        SettlementBoom boom = go.AddComponent<SettlementBoom>();
        boom.SpriteList = Blank<Sprite>(4);
        boom.BlinkSpriteList = Blank<Sprite>(3);
        boom.BGSpriteList = Blank<Sprite>(3);
        boom.PathList.Add(go.transform);
        return boom;
    }

    // Blank placeholders for the art the scene would hold.
    static List<T> Blank<T>(int count) where T : new()
    {
        var list = new List<T>();
        for (int i = 0; i < count; i++) list.Add(new T());
        return list;
    }

    // A menu's buttons stand in a column, each under the one before, for the arrow keys to move
    // the selection between them.
    static void Below(Selectable button) =>
        button.transform.localPosition = new Vector3(0, -100 * button.transform.GetSiblingIndex());

    static GameObject Rect(string name, GameObject parent)
    {
        GameObject go = Node(name, parent);
        go.AddComponent<RectTransform>();
        return go;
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
