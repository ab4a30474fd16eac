using FenteDor.Net;
using FenteDor.UI;
using FenteDor.Unit.Character;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace FenteDor.Tests
{
    public class RoundTests
    {
        /// <summary>
        /// From the start to the lobby, where a second player joins on the keyboard, then a round
        /// of level 2 as the host starts it, with its level and managers placed.
        /// </summary>
        internal static void StartARoundOfTwo()
        {
            Game.Start();
            Game.StepUntil(() => LogicManager.Instance.getCurrent() is LogicLogin);
            MonoSingleton<UIManager>.Instance.GetObj(UIManager.UIType.UI_Login).transform.GetChild(0).GetComponent<Button>().onClick.Invoke();
            Game.StepUntil(() => SceneManager.GetActiveScene().name == "Level_Lobby");
            new GameObject("LocalJoinPayer").AddComponent<LocalJoinPayer>();
            Engine.Step();
            Input.SetKey(KeyCode.Keypad1, true);
            Engine.Step();
            Input.SetKey(KeyCode.Keypad1, false);
            Round.DressPrefabs();
            CustomSteamClient.Instance.gameStart(2);
            Game.StepUntil(() => SceneManager.GetActiveScene().name == "level_test");
            Round.BuildLevelScene();
            Engine.Step();
        }

        // The level's bomb package drops a small timer bomb beside the second player: it counts
        // down, explodes, the player in range dies, and the survivor wins the round on the
        // results screen.
        [Fact]
        public void ABombEliminatesThePlayerBesideItAndTheSurvivorWinsTheRound()
        {
            StartARoundOfTwo();
            Assert.Equal(2, GameRuleManager.Instance.getPlayers().Count);
            string host = UserInfo.Instance.uid, second = host + "#1";

            GameObject results = MonoSingleton<UIManager>.Instance.GetObj(UIManager.UIType.UI_Settlement);
            Game.StepUntil(() => results.activeSelf);

            Assert.Null(Object.FindObjectOfType<Unit.Boom.BoomTime>());
            Assert.True(GameRuleManager.Instance.getPlayers().TrueForAll(p => p.mPlayerID == host));
            Assert.Equal(host, CustomSteamClient.Instance.getRoundWinner());
            Assert.Equal(1, CustomSteamClient.Instance.getScore(host));
            Assert.Equal(0, CustomSteamClient.Instance.getScore(second));
            Text title = results.transform.Find("Bottom/Text/TitleText").GetComponent<Text>();
            Game.StepUntil(() => title.text == "- Win -");
            Assert.Equal("- Win -", title.text);
        }
    }
}
