using System.IO;
using FenteDor.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace FenteDor.Tests
{
    public class SettingsTests
    {
        // On the login menu's settings panel the audio page raises the music volume with the
        // right arrow key; the volume is saved to the settings file and read back on the next
        // start.
        [Fact]
        public void AChangedSettingIsSavedAndReadBackOnTheNextStart()
        {
            string path = Path.Combine(Application.persistentDataPath, "FenteDorSetting.json");
            File.Delete(path);
            try
            {
                Game.Start();
                Game.StepUntil(() => LogicManager.Instance.getCurrent() is LogicLogin);
                Transform panel = OpenSettingsPage("AudioSetting");
                Assert.True(panel.gameObject.activeSelf);
                Input.SetKey(KeyCode.RightArrow, true);
                Engine.Step();
                Input.SetKey(KeyCode.RightArrow, false);
                Engine.Step();
                Transform music = panel.Find("BG/Right_BG/AudioSetting/Music/VoiceImageList");
                Assert.True(music.GetChild(5).GetChild(0).gameObject.activeSelf);
                Assert.False(music.GetChild(6).GetChild(0).gameObject.activeSelf);
                Assert.Equal("6", SettingData.Instance.GetSettingData("AudioSetting").one);

                Game.Start();
                Game.StepUntil(() => LogicManager.Instance.getCurrent() != null);
                Assert.Equal("6", SettingData.Instance.GetSettingData("AudioSetting").one);
                Assert.Equal("5", SettingData.Instance.GetSettingData("AudioSetting").two);
            }
            finally
            {
                File.Delete(path);
            }
        }

        // On the settings panel's video page the left arrow turns the window size from 960*540
        // to 1440*810; leaving the page saves it, and the next start opens at that size.
        [Fact]
        public void AWindowSizeChosenOnTheVideoPageIsTheNextStartsSize()
        {
            string path = Path.Combine(Application.persistentDataPath, "FenteDorSetting.json");
            File.Delete(path);
            try
            {
                Game.Start();
                Game.StepUntil(() => LogicManager.Instance.getCurrent() is LogicLogin);
                Assert.Equal(960, Screen.width);
                Transform menu = OpenSettingsPage("VideoSetting").Find("BG/Left_BG");
                Input.SetKey(KeyCode.LeftArrow, true);
                Engine.Step();
                Input.SetKey(KeyCode.LeftArrow, false);
                for (int i = 0; i < 10; i++) Engine.Step();
                Assert.Equal(1440, Screen.width);
                Assert.False(Screen.fullScreen);
                menu.Find("AudioSetting").GetComponent<Button>().onClick.Invoke();

                Game.Start();
                Game.StepUntil(() => LogicManager.Instance.getCurrent() is LogicLogin && Screen.width != 1920);
                Assert.Equal(1440, Screen.width);
                Assert.Equal(810, Screen.height);
            }
            finally
            {
                File.Delete(path);
            }
        }

        // On the key page a key row, confirmed with Enter, takes the next key pressed: player
        // one's fifth key becomes the up arrow, which player two's first key gives up; quitting
        // saves them.
        [Fact]
        public void ARebindingOnTheKeyPageTakesTheKeyFromItsEarlierSlot()
        {
            string path = Path.Combine(Application.persistentDataPath, "FenteDorSetting.json");
            File.Delete(path);
            try
            {
                Game.Start();
                Game.StepUntil(() => LogicManager.Instance.getCurrent() is LogicLogin);
                Transform panel = OpenSettingsPage("InputSetting");
                Transform rows = panel.Find("BG/Right_BG/InputSetting/Page/Scroll View/Viewport/Content");
                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(rows.Find("Join").gameObject);
                Press(KeyCode.Return);
                Assert.True(panel.Find("SmallPage").gameObject.activeSelf);
                Press(KeyCode.UpArrow);

                Assert.False(panel.Find("SmallPage").gameObject.activeSelf);
                Assert.Equal("UpArrow", SettingData.Instance.GetSettingData("P1").five);
                Assert.Equal("", SettingData.Instance.GetSettingData("P2").one);
                // Quitting writes the bindings; the next start reads them.
                Engine.Quit();
                Game.Start();
                Game.StepUntil(() => LogicManager.Instance.getCurrent() != null);
                Assert.Equal("UpArrow", SettingData.Instance.GetSettingData("P1").five);
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// The down arrow and Enter press the login menu's settings button, which opens the panel;
        /// the down arrow moves along its menu to the page's entry, and Enter opens the page.
        /// Keys are held back while the panel and the page slide in.
        /// </summary>
        static Transform OpenSettingsPage(string page)
        {
            Press(KeyCode.DownArrow);
            Press(KeyCode.Return);
            for (int i = 0; i < 30; i++) Engine.Step();
            Transform panel = MonoSingleton<UIManager>.Instance.GetObj(UIManager.UIType.UI_Setting).transform;
            for (int i = panel.Find("BG/Left_BG/" + page).GetSiblingIndex(); i > 0; i--) Press(KeyCode.DownArrow);
            Press(KeyCode.Return);
            for (int i = 0; i < 30; i++) Engine.Step();
            return panel;
        }

        static void Press(KeyCode key)
        {
            Input.SetKey(key, true);
            Engine.Step();
            Input.SetKey(key, false);
            Engine.Step();
        }

        // A language switch redraws each localized text from the language table; a key the table
        // lacks shows as itself.
        [Fact]
        public void ALanguageSwitchRedrawsTheLocalizedTexts()
        {
            Game.Start();
            Game.StepUntil(() => LogicManager.Instance.getCurrent() != null && Localization.Instance.getLanguageList().Count > 0);
            Text on = Localized("开启");
            Text missing = Localized("no such key");

            Localization.Instance.updateLanguage("English");
            Engine.Step();

            Assert.Equal("On", on.text);
            Assert.Equal("no such key", missing.text);
        }

        // The login menu plays its music, and a menu sound plays the clip loaded for its type.
        [Fact]
        public void SoundsPlayTheClipsOfTheirTypes()
        {
            Game.Start();
            Game.StepUntil(() => LogicManager.Instance.getCurrent() is LogicLogin);
            AudioSource music = AudioManager.Instance.transform.Find("BGM").GetComponent<AudioSource>();
            AudioSource menu = AudioManager.Instance.transform.Find("UIAudio").GetComponent<AudioSource>();

            AudioManager.Instance.uiAudio(UIAudioType.snd_ok);

            Assert.True(music.isPlaying);
            Assert.Equal(BGMType.main.ToString(), music.clip.name);
            Assert.True(menu.isPlaying);
            Assert.Equal(UIAudioType.snd_ok.ToString(), menu.clip.name);
        }

        // The pad's confirm button, read through InputNewManager, presses the login menu's
        // selected start button.
        [Fact]
        public void APadButtonPressesTheSelectedMenuButton()
        {
            Game.Start();
            Game.StepUntil(() => LogicManager.Instance.getCurrent() is LogicLogin);

            Input.SetKey(KeyCode.Joystick1Button0, true);
            Engine.Step();
            Input.SetKey(KeyCode.Joystick1Button0, false);
            Game.StepUntil(() => LogicManager.Instance.getCurrent() is LogicHall);

            Assert.IsType<LogicHall>(LogicManager.Instance.getCurrent());
        }

        // Escape on the login menu opens the quit dialog; the left arrow moves from its cancel
        // button to its confirm button, whose Enter quits the game, and the quit writes the
        // settings.
        [Fact]
        public void BackOnTheLoginMenuAsksAndItsConfirmQuitsSavingTheSettings()
        {
            string path = Path.Combine(Application.persistentDataPath, "FenteDorSetting.json");
            File.Delete(path);
            try
            {
                Game.Start();
                Game.StepUntil(() => LogicManager.Instance.getCurrent() is LogicLogin);
                Press(KeyCode.Escape);
                Assert.True(MonoSingleton<UIManager>.Instance.GetObj(UIManager.UIType.UI_Comom).activeSelf);
                Press(KeyCode.LeftArrow);
                Press(KeyCode.Return);

                Assert.False(File.Exists(path));
                Assert.Equal(0, Engine.Run(10));
                Assert.True(File.Exists(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        // In a round, the level's bomb blast rumbles for a second the pad of the player who
        // joined on it, and the next round's blast does not once the settings panel's game page
        // turns pad vibration off; once its screen row is off too, a blast shakes no camera.
        [Fact]
        public void APadRumblesAndTheScreenShakesUnlessTheGamePageTurnsThemOff()
        {
            Input.SetJoystickNames("Pad");
            try
            {
                RoundTests.StartARoundOfTwo(KeyCode.Joystick1Button0);
                Rewired.Joystick pad = Rewired.ReInput.controllers.GetJoysticks()[0];

                Game.StepUntil(() => pad.GetVibration(1) > 0f);
                Assert.Null(Object.FindObjectOfType<Unit.Boom.BoomTime>());
                Assert.Equal(1f, pad.GetVibration(1));
                Game.StepUntil(() => pad.GetVibration(1) == 0f);
                Assert.Equal(0f, pad.GetVibration(1));

                // The pad row of the settings panel's game page turns rumble off; leaving the
                // page saves it.
                MonoSingleton<UIManager>.Instance.open(UIManager.UIType.UI_Setting);
                Transform panel = MonoSingleton<UIManager>.Instance.GetObj(UIManager.UIType.UI_Setting).transform;
                panel.Find("BG/Left_BG/GameSetting").GetComponent<Button>().onClick.Invoke();
                for (int i = 0; i < 30; i++) Engine.Step();
                foreach (string row in new[] { "PadVibration", "ScreenVibration" })
                {
                    UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(panel.Find("BG/Right_BG/GameSetting/" + row).gameObject);
                    Press(KeyCode.RightArrow);
                    for (int i = 0; i < 30; i++) Engine.Step();
                }
                panel.Find("BG/Left_BG/AudioSetting").GetComponent<Button>().onClick.Invoke();
                Assert.Equal("关闭", SettingData.Instance.GetSettingData("GameSetting").two);

                Game.StepUntil(() => Object.FindObjectOfType<Unit.Boom.BoomTime>() != null);
                Game.StepUntil(() => Object.FindObjectOfType<Unit.Boom.BoomTime>() == null || pad.GetVibration(1) > 0f);
                Assert.Null(Object.FindObjectOfType<Unit.Boom.BoomTime>());
                Assert.Equal(0f, pad.GetVibration(1));
                ScreenVibration screen = MonoSingleton<ScreenVibration>.Instance;
                Vector3 still = screen.transform.position;
                screen.SharkScreen(FenteDor.Level.PropsType.PT_BigNuclearBoom, 1f);
                Engine.Step();
                Assert.Equal(still, screen.transform.position);
            }
            finally
            {
                Input.SetJoystickNames();
            }
        }

        // In English the game page's pad row, turned off, shows "Off" and redraws in Japanese; it
        // is saved as its key, so the next start keeps the pad still.
        [Fact]
        public void AVibrationRowTurnedOffInEnglishIsSavedAsItsKey()
        {
            string path = Path.Combine(Application.persistentDataPath, "FenteDorSetting.json");
            File.Delete(path);
            // A pad of its own: the stand-in keeps another test's pad, and its rumble, across starts.
            Input.SetJoystickNames("Pad 2");
            try
            {
                Game.Start();
                Game.StepUntil(() => LogicManager.Instance.getCurrent() is LogicLogin && Localization.Instance.getLanguageList().Count > 0);
                Localization.Instance.updateLanguage("English");
                Transform panel = OpenSettingsPage("GameSetting");
                Transform pad = panel.Find("BG/Right_BG/GameSetting/PadVibration");
                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(pad.gameObject);
                Press(KeyCode.RightArrow);
                Text label = pad.Find("ContenText").GetComponent<Text>();
                Assert.Equal("Off", label.text);
                Localization.Instance.updateLanguage("日本語");
                Engine.Step();
                Assert.Equal("オフ", label.text);
                panel.Find("BG/Left_BG/AudioSetting").GetComponent<Button>().onClick.Invoke();
                Engine.Quit();

                Game.Start();
                Game.StepUntil(() => LogicManager.Instance.getCurrent() is LogicLogin);
                Assert.Equal("关闭", SettingData.Instance.GetSettingData("GameSetting").two);
                Main.Instance.loadScene("Scene/level_test");
                Game.StepUntil(() => SceneManager.GetActiveScene().name == "level_test");
                new HandleVibration(0).SetVibration();
                Engine.Step();
                Assert.Equal(0f, Rewired.ReInput.controllers.GetJoysticks()[0].GetVibration(1));
            }
            finally
            {
                Input.SetJoystickNames();
                File.Delete(path);
            }
        }

        static Text Localized(string key)
        {
            var go = new GameObject(key);
            Text text = go.AddComponent<Text>();
            text.text = key;
            go.AddComponent<LocalizationText>();
            return text;
        }
    }
}
