using FenteDor.Net;
using FenteDor.Unit.Character;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace FenteDor.Tests
{
    public class AITests
    {
        // In the lobby the host adds a robot, as a robot entering a level gate does, and starts a
        // round: from its spawn at one end, the robot's AI plans a path over the level's graph (to
        // the host or a node, all further in) and the input it uploads walks it along.
        [Fact]
        public void ARobotInARoundPlansAPathAndWalksAlongIt()
        {
            Game.StartIntoTheLobby();
            string robot = System.Math.Abs(CustomSteamClient.Instance.getHostID()) + "#11";
            CustomSteamClient.Instance.addRobot(robot, "1");
            Round.DressPrefabs();
            Round.DressRobot();
            CustomSteamClient.Instance.gameStart(2);
            Game.StepUntil(() => SceneManager.GetActiveScene().name == "level_test");
            Round.BuildLevelScene();
            Engine.Step();

            CharacterBase bot = GameRuleManager.Instance.getPlayers().Find(p => p.mPlayerID == robot);
            float spawn = bot.transform.position.x;
            Game.StepUntil(() => Mathf.Abs(bot.transform.position.x) < 4f);
            Assert.True(Mathf.Abs(bot.transform.position.x) < 4f);
            Assert.Equal(spawn < 0, bot.mCharRenderState.IsFaceRight);
        }
    }
}
