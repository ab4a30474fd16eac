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
    }
}
