using FenteDor.Net;
using FenteDor.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace FenteDor.Tests
{
    public class FlowTests
    {
        // From the start the failed version check leads to the login menu; its start button
        // enters the hall, which opens a lobby of this player; a round the host starts there
        // loads the level, and its end shows the results, where a chat line shows in the
        // player's bubble.
        [Fact]
        public void StartGoesThroughLoginAndTheHallToARoundAndItsResults()
        {
            Game.Start();
            Game.StepUntil(() => LogicManager.Instance.getCurrent() is LogicLogin);
            GameObject login = MonoSingleton<UIManager>.Instance.GetObj(UIManager.UIType.UI_Login);
            Assert.True(login.activeSelf);

            login.transform.GetChild(0).GetComponent<Button>().onClick.Invoke();
            Game.StepUntil(() => LogicManager.Instance.getCurrent() is LogicHall);

            Assert.IsType<LogicHall>(LogicManager.Instance.getCurrent());
            Game.StepUntil(() => SceneManager.GetActiveScene().name == "Level_Lobby");

            // The host starts a round, as the lobby's gates do: the level scene loads.
            CustomSteamClient.Instance.gameStart(2);
            Game.StepUntil(() => SceneManager.GetActiveScene().name == "level_test");
            Assert.Equal(GameState.GS_Game, CustomSteamClient.Instance.gameState);
            Assert.Equal(2, CustomSteamClient.Instance.getLevelID());

            // The round's end shows the results, then the lone host goes back to the lobby.
            CustomSteamClient.Instance.settlementEvent();
            GameObject results = MonoSingleton<UIManager>.Instance.GetObj(UIManager.UIType.UI_Settlement);
            Assert.True(results.activeSelf);

            // A line typed in the chat box shows in this player's bubble on the results screen.
            MonoSingleton<UIManager>.Instance.open(UIManager.UIType.UI_Chat);
            InputField field = MonoSingleton<UIManager>.Instance.GetObj(UIManager.UIType.UI_Chat).GetComponent<UIChat>().inputField;
            field.text = "gg";
            field.onEndEdit.Invoke(field.text);
            Text bubble = results.GetComponentInChildren<UISettlementChatMsg>().transform.Find("Content/Text").GetComponent<Text>();
            Game.StepUntil(() => bubble.text.Contains("gg"));
            Assert.Contains("gg", bubble.text);
            Game.StepUntil(() => SceneManager.GetActiveScene().name == "Level_Lobby");
            Assert.Equal(GameState.GS_Lobby, CustomSteamClient.Instance.gameState);
            Assert.False(results.activeSelf);
        }

        // During a round a line typed in the chat box shows in the bubble over this player's
        // character.
        [Fact]
        public void AChatLineShowsOverThePlayersCharacterInARound()
        {
            RoundTests.StartARoundOfTwo();
            Unit.Character.CharacterBase host = GameRuleManager.Instance.getPlayers().Find(p => p.mPlayerID == UserInfo.Instance.uid);
            MonoSingleton<UIManager>.Instance.open(UIManager.UIType.UI_Chat);
            InputField field = MonoSingleton<UIManager>.Instance.GetObj(UIManager.UIType.UI_Chat).GetComponent<UIChat>().inputField;
            field.text = "gg";
            field.onEndEdit.Invoke(field.text);
            Transform bubble = host.transform.Find("ChatMsg/Content");
            Game.StepUntil(() => bubble.gameObject.activeSelf);
            Assert.True(bubble.gameObject.activeSelf);
            Assert.Contains("gg", bubble.Find("MsgContent").GetComponent<TextMesh>().text);
        }

        // A bomb's countdown shows its digits from the number sprites ResourcesManager loads by
        // path, once a second, and the question mark in place of a number.
        [Fact]
        public void ABombCountdownShowsItsDigitsFromTheLoadedNumberSprites()
        {
            Game.Start();
            var number = new GameObject("Number");
            SpriteRenderer tens = new GameObject("Tens").AddComponent<SpriteRenderer>();
            SpriteRenderer ones = new GameObject("Ones").AddComponent<SpriteRenderer>();
            tens.transform.SetParent(number.transform, false);
            ones.transform.SetParent(number.transform, false);
            BoomNumber countdown = number.AddComponent<BoomNumber>();
            Engine.Step();

            countdown.ShowNumber(47.2f);
            Assert.StartsWith("4", tens.sprite.name);
            Assert.StartsWith("8", ones.sprite.name);
            // The next frame's call within the same second keeps the digits it shows.
            Sprite shown = tens.sprite;
            countdown.ShowNumber(47.1f);
            Assert.Same(shown, tens.sprite);
            countdown.ShowQuestion();
            Assert.StartsWith("question", tens.sprite.name);
            Assert.False(ones.gameObject.activeSelf);
        }
    }
}
