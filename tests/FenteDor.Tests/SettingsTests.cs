using System.IO;
using UnityEngine;
using Xunit;

namespace FenteDor.Tests
{
    public class SettingsTests
    {
        // The music volume the audio panel saves is written to the settings file and read back
        // on the next start.
        [Fact]
        public void AChangedSettingIsSavedAndReadBackOnTheNextStart()
        {
            string path = Path.Combine(Application.persistentDataPath, "FenteDorSetting.json");
            File.Delete(path);
            try
            {
                Game.Start();
                Game.StepUntil(() => LogicManager.Instance.getCurrent() != null);
                GameSettingOther audio = SettingData.Instance.GetSettingData("AudioSetting");
                audio.one = "3";
                SettingData.Instance.SaveVideoSetting(audio, "AudioSetting");

                Game.Start();
                Game.StepUntil(() => LogicManager.Instance.getCurrent() != null);
                Assert.Equal("3", SettingData.Instance.GetSettingData("AudioSetting").one);
                Assert.Equal("5", SettingData.Instance.GetSettingData("AudioSetting").two);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
