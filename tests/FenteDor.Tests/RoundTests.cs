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
        /// From the start to the lobby, where a second player joins by its join key (the keyboard's
        /// by default), then a round of level 2 as the host starts it, with its level and managers
        /// placed.
        /// </summary>
        internal static void StartARoundOfTwo(KeyCode join = KeyCode.Keypad1)
        {
            Game.StartIntoTheLobby();
            new GameObject("LocalJoinPayer").AddComponent<LocalJoinPayer>();
            Engine.Step();
            Input.SetKey(join, true);
            Engine.Step();
            Input.SetKey(join, false);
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
            Game.StepUntil(() => title.text == "- 胜利 -");
            Assert.Equal("- 胜利 -", title.text);

            // After the results a game of fewer than three wins goes on: the round restarts in a
            // fresh level with both players back, and its bomb package spawns again.
            Game.StepUntil(() => !results.activeSelf && GameRuleManager.Instance.getPlayers().Count == 2);
            Assert.Equal(2, GameRuleManager.Instance.getPlayers().Count);
            Assert.False(results.activeSelf);
            Game.StepUntil(() => Object.FindObjectOfType<Unit.Boom.BoomTime>() != null);
            Assert.NotNull(Object.FindObjectOfType<Unit.Boom.BoomTime>());
        }
    

        // The touch controls drive the host's character: it walks right, jumps and lands on the
        // floor; beside the bomb, a pick release catches it into its hands and a press throws it.
        [Fact]
        public void ACharacterWalksJumpsAndCatchesAndThrowsABomb()
        {
            StartARoundOfTwo();
            CharacterBase host = GameRuleManager.Instance.getPlayers().Find(p => p.mPlayerID == UserInfo.Instance.uid);
            CustomEasyTouch touch = MonoSingleton<CustomEasyTouch>.Instance;
            Steps(60);

            touch.onRightDown();
            Steps(20);
            touch.onRightUp();
            Assert.True(host.transform.position.x > -7.5f);
            touch.onJumpDown();
            Steps(5);
            touch.onJumpUp();
            Assert.True(host.transform.position.y > 0.3f);
            Steps(60);
            Assert.Equal(0f, host.transform.position.y, 2);

            Unit.Boom.BoomTime bomb = Object.FindObjectOfType<Unit.Boom.BoomTime>();
            host.transform.position = bomb.transform.position + Vector3.left;
            Steps(1);
            touch.onPickDown();
            touch.onPickUp();
            Steps(2);
            Assert.True(host.mCharCatch.IsCatch);
            Assert.Equal(host.transform.Find("Catch"), bomb.transform.parent);

            touch.onLeftDown();
            touch.onPickDown();
            Steps(2);
            touch.onPickUp();
            touch.onLeftUp();
            Vector3 thrown = bomb.transform.position;
            Steps(20);
            Assert.False(host.mCharCatch.IsCatch);
            Assert.NotEqual(host.transform.Find("Catch"), bomb.transform.parent);
            Assert.True(bomb.transform.position.x < thrown.x - 1f);
        }

        // Each local player walks by its own keys: the host by D, player one's right key, and the
        // player who joined on the keyboard by the left arrow, player two's left key.
        [Fact]
        public void EachLocalPlayerWalksByItsOwnKeys()
        {
            StartARoundOfTwo();
            CharacterBase host = GameRuleManager.Instance.getPlayers().Find(p => p.mPlayerID == UserInfo.Instance.uid);
            CharacterBase second = GameRuleManager.Instance.getPlayers().Find(p => p != host);
            Steps(60);
            float hostAt = host.transform.position.x, secondAt = second.transform.position.x;

            Input.SetKey(KeyCode.D, true);
            Steps(20);
            Input.SetKey(KeyCode.D, false);
            Assert.True(host.transform.position.x > hostAt + 0.5f);
            Assert.Equal(secondAt, second.transform.position.x, 2);

            Input.SetKey(KeyCode.LeftArrow, true);
            Steps(20);
            Input.SetKey(KeyCode.LeftArrow, false);
            Assert.True(second.transform.position.x < secondAt - 0.5f);
        }

        // A player who starts from the login menu with the pad's confirm button walks in the lobby
        // by the pad's stick.
        [Fact]
        public void APlayerWhoStartsOnThePadWalksByItsStick()
        {
            Game.Start();
            Game.StepUntil(() => LogicManager.Instance.getCurrent() is LogicLogin);
            Input.SetKey(KeyCode.Joystick1Button0, true);
            Steps(1);
            Input.SetKey(KeyCode.Joystick1Button0, false);
            Game.StepUntil(() => SceneManager.GetActiveScene().name == "Level_Lobby");
            Round.DressPrefabs();
            Round.BuildLobbyScene();
            Game.StepUntil(() => Lobby.LobbyRule.Instance.getPlayerControlByID(UserInfo.Instance.uid) != null);
            Steps(30);
            Transform host = Lobby.LobbyRule.Instance.getPlayerControlByID(UserInfo.Instance.uid).transform;
            float at = host.position.x;

            Input.SetAxis("x-xbox-1", 1f);
            Steps(20);
            Input.SetAxis("x-xbox-1", 0f);
            Assert.True(host.position.x > at + 0.5f);
        }

        /// <summary>From the start to the lobby scene, where a second player joins on the keyboard.</summary>
        static void StartALobbyOfTwo()
        {
            Game.StartIntoTheLobby();
            Round.DressPrefabs();
            Round.BuildLobbyScene();
            new GameObject("LocalJoinPayer").AddComponent<LocalJoinPayer>();
            Steps(1);
            Input.SetKey(KeyCode.Keypad1, true);
            Steps(1);
            Input.SetKey(KeyCode.Keypad1, false);
            Game.StepUntil(() => Lobby.LobbyRule.Instance.getPlayerControlByID(UserInfo.Instance.uid + "#1") != null);
            Steps(30);
        }

        // In the lobby both local players walk into the private room gate, which starts the
        // level choice; there both walk into the first level gate, and the round of its level
        // loads.
        [Fact]
        public void TwoPlayersInThePrivateGateChooseTheLevelThatTheRoundLoads()
        {
            StartALobbyOfTwo();

            CustomEasyTouch touch = MonoSingleton<CustomEasyTouch>.Instance;
            touch.onRightDown();
            Game.StepUntil(() => SceneManager.GetActiveScene().name == "Level_Choice");
            touch.onRightUp();
            Assert.Equal(GameState.GS_LevelChoice, CustomSteamClient.Instance.gameState);

            int level = CustomSteamClient.Instance.getLevelByGateIndex(0);
            Round.DressPrefabs(level);
            Round.BuildLevelChoiceScene();
            touch.onRightDown();
            Game.StepUntil(() => SceneManager.GetActiveScene().name == "level_test");
            touch.onRightUp();
            Assert.Equal(GameState.GS_Game, CustomSteamClient.Instance.gameState);
            Assert.Equal(level, CustomSteamClient.Instance.getLevelID());
        }

        // The local players walk into the private room gate one after another. While only the
        // host is in, the lobby stays; once the gate's lock has passed the host jumps back out,
        // lands and walks by its keys. When the host and then the second player are in, the level
        // choice loads.
        [Fact]
        public void PlayersWhoEnterThePrivateGateOneAfterAnotherStartTheLevelChoice()
        {
            StartALobbyOfTwo();
            Unit.UnitControl host = Lobby.LobbyRule.Instance.getPlayerControlByID(UserInfo.Instance.uid);
            Input.SetKey(KeyCode.D, true);
            Game.StepUntil(() => host.isInLevelGate());
            Input.SetKey(KeyCode.D, false);
            Steps(200);
            Assert.Equal("Level_Lobby", SceneManager.GetActiveScene().name);

            Input.SetKey(KeyCode.J, true);
            Steps(1);
            Input.SetKey(KeyCode.J, false);
            Game.StepUntil(() => !host.isInLevelGate());
            Input.SetKey(KeyCode.A, true);
            Game.StepUntil(() => host.transform.position.x < -2f);
            Input.SetKey(KeyCode.A, false);
            Assert.True(host.transform.position.x < -2f);

            Input.SetKey(KeyCode.D, true);
            Game.StepUntil(() => host.isInLevelGate());
            Input.SetKey(KeyCode.D, false);
            Input.SetKey(KeyCode.RightArrow, true);
            Game.StepUntil(() => SceneManager.GetActiveScene().name == "Level_Choice");
            Input.SetKey(KeyCode.RightArrow, false);
            Assert.Equal(GameState.GS_LevelChoice, CustomSteamClient.Instance.gameState);
        }

        static void Steps(int frames)
        {
            for (int i = 0; i < frames; i++) Engine.Step();
        }
    }
}
