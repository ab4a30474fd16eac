using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace FenteDor.Tests
{
    public class StartTests
    {
        [Fact]
        public void SceneChangeManagerLoadsTheGameSceneAndKeepsItself()
        {
            Engine.Reset();
            SceneChangeManager manager = SceneChangeManager.Instance;
            Engine.Step();
            manager.JumpToGameScene();
            Assert.Equal("level_test", SceneManager.GetActiveScene().name);
            Assert.True(manager != null);
        }

        [Fact]
        public void MainStartReachesTheVersionCheck()
        {
            Game.Start();
            Game.StepUntil(() => LogicManager.Instance.getCurrent() != null);
            Assert.IsType<LogicLoading>(LogicManager.Instance.getCurrent());
        }

        [Fact]
        public void LogManagerWritesDebugLinesToItsFileOnClose()
        {
            string path = System.IO.Path.Combine(Application.persistentDataPath, "log.txt");
            System.IO.File.Delete(path);
            LogManager.Instance.initialise();
            Debug.Log("start sequence line");
            LogManager.Instance.close();
            Assert.Contains("[Log] start sequence line", System.IO.File.ReadAllText(path));
        }
    }
}
