using System.Collections.Generic;
using FenteDor.Level;
using FenteDor.Net;
using FenteDor.UI;
using FenteDor.Unit.Boom;
using FenteDor.Unit.Character;
using FenteDor.Unit.Props;
using UnityEngine;
using Xunit;

namespace FenteDor.Tests
{
    public class PropsTests
    {
        // A round of two, waited on until the level's bomb has dropped.
        static void StartARound()
        {
            RoundTests.StartARoundOfTwo();
            Round.DressProps();
            Game.StepUntil(() => Object.FindObjectOfType<BoomTime>() != null);
        }

        // Apart from the scene props' ids (from 1) and the spawn manager's own (from 1000).
        static ulong sId = 100;

        // The host sends one prop the way PropsSpawnManager.generateProps does, in the level's package.
        static T Spawn<T>(PropsType type, float x, float y) where T : Object
        {
            var info = new BoomInfo { Id = sId++, Type = (int)type, Pos = new Position2 { X = (int)(x * 100), Y = (int)(y * 100) }, Scale = 100 };
            CustomSteamClient.Instance.generateProps(0, new List<BoomInfo> { info });
            Engine.Step();
            return Object.FindObjectOfType<T>();
        }

        static CharacterBase Host => GameRuleManager.Instance.getPlayers().Find(p => p.mPlayerID == UserInfo.Instance.uid);

        // The host stands beside a prop, catches it with a pick release and throws it with a press.
        static void CatchAndThrow(Component prop)
        {
            CustomEasyTouch touch = MonoSingleton<CustomEasyTouch>.Instance;
            Host.transform.position = prop.transform.position + Vector3.left;
            Steps(1);
            touch.onPickDown();
            touch.onPickUp();
            Steps(2);
            touch.onPickDown();
            Steps(2);
            touch.onPickUp();
        }

        static void Steps(int frames)
        {
            for (int i = 0; i < frames; i++) Engine.Step();
        }

        // The host picks up a shield and stands by the bomb with the second player: the blast
        // breaks the shield instead of killing the host, who wins the round.
        [Fact]
        public void AHeldShieldBreaksInsteadOfItsHolderInABlast()
        {
            StartARound();
            PropsShiled shield = Spawn<PropsShiled>(PropsType.PT_Shiled, -6, 0);
            CharacterBase host = Host;
            Steps(60);
            host.transform.position = shield.transform.position + Vector3.left;
            Steps(1);
            MonoSingleton<CustomEasyTouch>.Instance.onPickDown();
            MonoSingleton<CustomEasyTouch>.Instance.onPickUp();
            Steps(2);
            Assert.Same(host.transform.Find("Catch"), shield.transform.parent);

            host.transform.position = Object.FindObjectOfType<BoomTime>().transform.position + Vector3.left;
            GameObject results = MonoSingleton<UIManager>.Instance.GetObj(UIManager.UIType.UI_Settlement);
            Game.StepUntil(() => results.activeSelf);
            Assert.True(shield == null);
            Assert.False(host.isDead);
            Assert.Equal(host.mPlayerID, CustomSteamClient.Instance.getRoundWinner());
        }

        // A weight dropped beside the host falls after its warm-up and, landing, shakes the
        // camera and throws the grounded host up and away from it; the camera comes back.
        [Fact]
        public void ALandingWeightThrowsAGroundedPlayerAway()
        {
            StartARound();
            Transform camera = MonoSingleton<ScreenVibration>.Instance.transform;
            Vector3 still = camera.position;
            PropsWeight weight = Spawn<PropsWeight>(PropsType.PT_Weight, -6, 4);
            CharacterBase host = Host;
            Game.StepUntil(() => camera.position != still);
            Assert.NotEqual(still, camera.position);
            Assert.Equal(0f, weight.transform.position.y, 1);
            Game.StepUntil(() => host.transform.position.y > 1);
            Assert.True(host.transform.position.x < -8);
            Game.StepUntil(() => camera.position == still);
            Assert.Equal(still, camera.position);
        }

        // The host walks right into a mushroom, which bounces it up and back to the left and
        // shows its other body sprite.
        [Fact]
        public void AMushroomBouncesAPlayerWhoWalksIntoIt()
        {
            StartARound();
            MushRoom mushroom = Spawn<MushRoom>(PropsType.PT_MushRoom, -5, 0);
            CharacterBase host = Host;
            Steps(40);
            MonoSingleton<CustomEasyTouch>.Instance.onRightDown();
            Game.StepUntil(() => host.transform.position.y > 2);
            Assert.True(host.transform.position.x < -6);
            Assert.True(mushroom.transform.Find("Render/body_1").gameObject.activeSelf);
        }

        // Once the level's bomb has warmed up, a magnet dropped near it draws it in and holds it.
        [Fact]
        public void AMagnetDrawsInAPropAndHoldsIt()
        {
            StartARound();
            BoomTime bomb = Object.FindObjectOfType<BoomTime>();
            Steps(70);
            PropsMagnet magnet = Spawn<PropsMagnet>(PropsType.PT_Magnet, 5, 0);
            Game.StepUntil(() => bomb.transform.parent == magnet.MagnetHolder());
            Assert.Same(magnet.MagnetHolder(), bomb.transform.parent);
            Assert.True(bomb.transform.position.x < 7);
        }

        // Knuckles drawn towards a magnet fly into the second player, who is punched on along
        // their way, and their hit light comes on.
        [Fact]
        public void FlyingKnucklesPunchThePlayerInTheirWay()
        {
            StartARound();
            PropsKnuckles knuckles = Spawn<PropsKnuckles>(PropsType.PT_Knuckles, 1, 0);
            Steps(70);
            CharacterBase second = GameRuleManager.Instance.getPlayers().Find(p => p != Host);
            second.transform.position = new Vector3(3, 0, 0);
            Spawn<PropsMagnet>(PropsType.PT_Magnet, 5, 0);
            Steps(10);
            Assert.True(second.transform.position.x > 4);
            Assert.True(knuckles.transform.Find("Render/PuEffect/Render/body").gameObject.activeSelf);
        }

        // Held, the remote control sends a flash to the control bomb; thrown, it lights the
        // bomb's fuse and raises the wave on the camera.
        [Fact]
        public void ARemoteControlFlashesAtAControlBombAndThrownLightsItsFuse()
        {
            StartARound();
            Camera.main.gameObject.AddComponent<ControllerWave>();
            PropsControl control = Spawn<PropsControl>(PropsType.PT_PropsControl, -6, 0);
            BoomControl bomb = Spawn<BoomControl>(PropsType.PT_ContorlBoom, -2, 0);
            Steps(60);
            CharacterBase host = Host;
            CustomEasyTouch touch = MonoSingleton<CustomEasyTouch>.Instance;
            host.transform.position = control.transform.position + Vector3.left;
            Steps(1);
            touch.onPickDown();
            touch.onPickUp();
            Steps(125);
            Assert.NotNull(Object.FindObjectOfType<PropsFlashMove>());
            Assert.Equal(Boom.BoomState.BS_Normal, bomb.boomState);

            touch.onPickDown();
            Steps(2);
            touch.onPickUp();
            Steps(1);
            Assert.Equal(Boom.BoomState.BS_PreBoom, bomb.boomState);
            Assert.True(Camera.main.GetComponent<ControllerWave>().playing);
        }

        // A host walking into a level's fan is lifted by its wind, and falls again once it has
        // drifted out of it.
        [Fact]
        public void AFanLiftsAPlayerInItsWindWhoFallsOutsideIt()
        {
            StartARound();
            Round.PlaceInLevel("Prefab/Props/Fan", -6, 1);
            CharacterBase host = Host;
            Steps(60);
            MonoSingleton<CustomEasyTouch>.Instance.onRightDown();
            Game.StepUntil(() => host.transform.position.y > 3);
            Assert.True(host.transform.position.x < -6);
            Game.StepUntil(() => host.transform.position.x > -2);
            float y = host.transform.position.y;
            Steps(1);
            Assert.True(host.transform.position.y < y);
        }

        // Walking into one of a level's two linked gateways, the host comes out above the other.
        [Fact]
        public void AGatewayMovesAPlayerWhoEntersItToTheLinkedOne()
        {
            StartARound();
            PropsGateWay a = Round.PlaceInLevel("Prefab/Props/GateWay", -6, 1).GetComponent<PropsGateWay>();
            PropsGateWay b = Round.PlaceInLevel("Prefab/Props/GateWay", 4, 2).GetComponent<PropsGateWay>();
            a.propsGateWatList.Add(b);
            b.propsGateWatList.Add(a);
            CharacterBase host = Host;
            Steps(60);
            MonoSingleton<CustomEasyTouch>.Instance.onRightDown();
            Game.StepUntil(() => host.transform.position.x > 0);
            Assert.Equal(4f, host.transform.position.x, 0);
            Assert.True(host.transform.position.y > 0.5f);
            Assert.True(host.mCharCatch.BeGateWay);
        }

        // A level's UFO the host throws flies up with its flame stretched down to the floor, and
        // a bomb it touches in flight goes off long before its fuse is out.
        [Fact]
        public void AThrownUFOFliesUpWithItsFlameAndSetsOffABombItTouches()
        {
            StartARound();
            PropsUFO ufo = Round.PlaceInLevel("Prefab/Props/UFO", -6, 1).GetComponent<PropsUFO>();
            BoomTime bomb = Object.FindObjectOfType<BoomTime>();
            Steps(60);
            CatchAndThrow(ufo);
            Game.StepUntil(() => ufo.transform.position.y > 3);
            Transform flame = ufo.transform.Find("Render/Fire");
            Assert.True(flame.gameObject.activeSelf);
            Assert.Equal(ufo.transform.position.y + 0.5f, flame.localScale.y * 0.06f, 1);

            bomb.transform.position = ufo.transform.position;
            Steps(3);
            Assert.True(bomb == null);
        }

        // A level's big light over the level's bomb, grown to five times its size, grows it by
        // the light's step while it stands in the light, until it is past the light's limit of
        // six times its size.
        [Fact]
        public void ABigLightGrowsABombInItsLightUpToItsLimit()
        {
            StartARound();
            BoomTime bomb = Object.FindObjectOfType<BoomTime>();
            bomb.transform.localScale = new Vector3(5, 5, 1);
            Round.PlaceInLevel("Prefab/Props/BigLight", bomb.transform.position.x, 1);
            Steps(20);
            Assert.InRange(bomb.transform.localScale.x, 5.15f, 5.3f);
            Steps(100);
            Assert.InRange(bomb.transform.localScale.x, 6f, 6.05f);
        }

        // A level's excavator the host carries and throws opens when it lands, drives on along
        // the floor, and once its shovel is out flings the second player up and ahead of it.
        [Fact]
        public void AnExcavatorSetDownOpensDrivesOnAndFlingsAPlayer()
        {
            StartARound();
            PropsExcava excavator = Round.PlaceInLevel("Prefab/Props/Excava", -6, 1).GetComponent<PropsExcava>();
            CharacterBase host = Host;
            CharacterBase second = GameRuleManager.Instance.getPlayers().Find(p => p != host);
            Steps(60);
            second.transform.position = new Vector3(2, 0, 0);
            CatchAndThrow(excavator);
            Assert.Equal(ExcavaState.Lock, excavator.ExcavaCurState);
            Game.StepUntil(() => excavator.ExcavaCurState == ExcavaState.Open);
            float x = excavator.transform.position.x;
            Steps(30);
            Assert.True(excavator.transform.position.x > x + 1);

            Game.StepUntil(() => second.transform.position.y > 0.3f);
            Assert.True(second.transform.position.x > 2.5f);
        }

        // A level's frog beside the host catches it on its tongue, draws it in and eats it, and
        // the second player wins the round.
        [Fact]
        public void AFrogEatsThePlayerItsTongueCatches()
        {
            StartARound();
            CharacterBase host = Host;
            string second = GameRuleManager.Instance.getPlayers().Find(p => p != host).mPlayerID;
            Round.PlaceInLevel("Prefab/Props/Frog", -6, 1);
            Game.StepUntil(() => host.transform.position.x > -7);
            Assert.Equal(-6f, host.transform.position.x, 1);
            GameObject results = MonoSingleton<UIManager>.Instance.GetObj(UIManager.UIType.UI_Settlement);
            Game.StepUntil(() => results.activeSelf);
            Assert.True(host == null);
            Assert.Equal(second, CustomSteamClient.Instance.getRoundWinner());
        }

        // The host throws a level's robot, which lands beside a shield and comes under the host's
        // control: the release of the throwing press, passed on to the robot, picks the shield
        // up, the next press throws it, and the host's walk moves the robot along.
        [Fact]
        public void AThrownRobotTakesItsThrowersControlsToCatchThrowAndWalk()
        {
            StartARound();
            PropsShiled shield = Spawn<PropsShiled>(PropsType.PT_Shiled, -3.5f, 0);
            PropsRobot robot = Round.PlaceInLevel("Prefab/Props/Robot", -6, 1).GetComponent<PropsRobot>();
            CustomEasyTouch touch = MonoSingleton<CustomEasyTouch>.Instance;
            Steps(60);
            CatchAndThrow(robot);
            Game.StepUntil(() => shield.transform.parent == robot.transform.Find("Catch"));
            Assert.True(robot.hasController());
            Assert.Same(robot.transform.Find("Catch"), shield.transform.parent);

            touch.onPickDown();
            Steps(2);
            touch.onPickUp();
            Steps(20);
            Assert.NotSame(robot.transform.Find("Catch"), shield.transform.parent);
            Assert.True(shield.transform.position.x > robot.transform.position.x + 1);

            float x = robot.transform.position.x;
            touch.onLeftDown();
            Steps(20);
            Assert.True(robot.transform.position.x < x - 1);
        }

        // A level's gungun the host carries and throws opens when it lands, rolls on, and once
        // its roller is out flings the second player up and ahead of it.
        [Fact]
        public void AGungunSetDownRollsOnAndFlingsAPlayer()
        {
            StartARound();
            PropsGungun gungun = Round.PlaceInLevel("Prefab/Props/Gungun", -6, 1).GetComponent<PropsGungun>();
            CharacterBase host = Host;
            CharacterBase second = GameRuleManager.Instance.getPlayers().Find(p => p != host);
            Steps(60);
            second.transform.position = new Vector3(2, 0, 0);
            CatchAndThrow(gungun);
            Game.StepUntil(() => gungun.mState == PropsGungun.PropsGungunState.Open);
            float x = gungun.transform.position.x;
            Steps(30);
            Assert.True(gungun.transform.position.x > x + 1);

            Game.StepUntil(() => second.transform.position.y > 0.3f);
            Assert.True(second.transform.position.x > 2.5f);
        }
    }
}
