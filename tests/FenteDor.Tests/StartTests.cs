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
            Engine.Reset();
            FirstScene.Build();
            for (int i = 0; i < 600 && LogicManager.Instance.getCurrent() == null; i++) Engine.Step();
            Assert.IsType<LogicLoading>(LogicManager.Instance.getCurrent());
        }
    }
}
