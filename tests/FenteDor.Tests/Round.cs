using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenteDor.Level;
using FenteDor.Lobby;
using FenteDor.Unit;
using FenteDor.Unit.AI;
using FenteDor.Unit.Boom;
using FenteDor.Unit.Character;
using UnityEngine;

namespace FenteDor.Tests
{
    // The prefabs a round loads by path and the level scene's objects, which are not shipped: the
    // blank placeholders Resources gives are dressed with the components and named children the
    // scripts find, and the scene's managers are placed as loading level_test would.
    static class Round
    {
        public static void DressPrefabs(int levelID = 2)
        {
            Level(levelID);
            GameObject character = Prefab("Prefab/Character/Character");
            if (character.GetComponent<CharacterBase>() != null) return;
            GameObject bomb = Prefab("Prefab/Boom/SmallTimerBoom");
            bomb.layer = GameDefine.layer_boom;
            GameObject render = Node("Render", bomb, typeof(SpriteRenderer));
            GameObject number = Node("Number", render, typeof(BoomNumber));
            Node("Tens", number, typeof(SpriteRenderer));
            Node("Ones", number, typeof(SpriteRenderer));
            Node("H", Node("Colliders", bomb), typeof(BoxCollider2D)).layer = GameDefine.layer_boom;
            GameObject handle = Node("Pick", bomb, typeof(BoxCollider2D));
            handle.layer = GameDefine.layer_canPickUp;
            handle.GetComponent<BoxCollider2D>().isTrigger = true;
            foreach (Type type in new[] { typeof(Rigidbody2D), typeof(UnitMoveCommon), typeof(UnitControl), typeof(BoomRenderState), typeof(BoomTime) })
                bomb.AddComponent(type);
            bomb.GetComponent<Rigidbody2D>().isKinematic = true;
            Set(bomb.GetComponent<BoomTime>(), "mPropsType", PropsType.PT_TimerBoomSmall);
            Set(bomb.GetComponent<BoomTime>(), "mBoomBodyAnim", Node("body", render, typeof(SpriteRenderer), typeof(Animator)).GetComponent<Animator>());
            Set(bomb.GetComponent<BoomTime>(), "mBoomFireAnim", Node("fire", render, typeof(SpriteRenderer), typeof(Animator)).GetComponent<Animator>());
            foreach (SpriteRenderer blank in bomb.GetComponentsInChildren<SpriteRenderer>()) blank.sprite = new Sprite();

            GameObject pickIcon = Prefab("Prefab/Character/PickIcon");
            Node("PickIcon1", pickIcon, typeof(SpriteRenderer));
            pickIcon.AddComponent<CharacterPickIcon>();
            Character(character);
            Character(Prefab("Prefab/Character/CharacterAIIcon"));
        }

        static void Character(GameObject character)
        {
            GameObject sprite = Node("Character", Node("Render", character, typeof(SpriteRenderer)), typeof(SpriteRenderer), typeof(Animator));
            Node("catchScopeGif", Node("catchScope", sprite, typeof(SpriteRenderer)), typeof(SpriteRenderer));
            Node("H", Node("Colliders", character), typeof(BoxCollider2D)).layer = GameDefine.layer_character;
            Node("IdentifyIcon", character, typeof(CharacterIdentifyIcon));
            GameObject reach = Node("PickDetect", character, typeof(BoxCollider2D), typeof(CharacterPickDetect));
            reach.GetComponent<BoxCollider2D>().isTrigger = true;
            reach.GetComponent<BoxCollider2D>().size = new Vector2(3, 2);
            Node("Catch", character);
            GameObject bubble = Node("Content", Node("ChatMsg", character));
            Node("ChatMsgBG", bubble, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = new Sprite();
            Node("MsgContent", bubble, typeof(TextMesh));
            bubble.SetActive(false);
            GameObject chat = bubble.transform.parent.gameObject;
            chat.AddComponent<CharacterChatShowMsg>().mBottomPos = Node("Bottom", chat).transform;
            Node("Audio", character, typeof(AudioSource), typeof(AudioPlayer));
            foreach (Type type in new[] { typeof(Rigidbody2D), typeof(UnitMoveCharacter), typeof(UnitControl), typeof(BuffManager),
                typeof(CharacterRenderState), typeof(CharacterAnimatorState), typeof(CharacterCatch), typeof(CharacterBase) })
                character.AddComponent(type);
            character.GetComponent<UnitControl>().itemType = ItemType.Player;
            character.GetComponent<Rigidbody2D>().isKinematic = true;
            foreach (SpriteRenderer blank in character.GetComponentsInChildren<SpriteRenderer>()) blank.sprite = new Sprite();
        }

        /// <summary>
        /// After DressPrefabs: the robots' prefab, a character with an AI child that plans paths,
        /// and the level's path graph, whose nodes lie on the floor between the two spawns.
        /// </summary>
        public static void DressRobot()
        {
            GameObject robot = Prefab(GameDefine.res_path_characterAI01);
            if (robot.transform.childCount > 0) return;
            Character(robot);
            Node("AI", robot, typeof(Pathfinding.Seeker), typeof(AIPathDetector), typeof(AstarAI));
            GameObject root = Node("Root", Node("AstarPath", Prefab("Prefab/Level/Env_level_002"), typeof(AstarPath)));
            for (int i = 0; i < 4; i++) Node("Node" + i, root).transform.position = new Vector3(i * 4 - 6, 0, 0);
        }

        /// <summary>
        /// A level: its floor, two spawn points, and its bomb package, a small timer bomb next to
        /// the second spawn point half a second into the round.
        /// </summary>
        static void Level(int id)
        {
            GameObject level = Prefab("Prefab/Level/Env_level_" + id.ToString().PadLeft(3, '0'));
            if (level.transform.childCount > 0) return;
            Floor(level);
            var bombs = level.AddComponent<LevelPersistenceData>();
            bombs.firstSpawnBoomDelayTime = 0.5f;
            bombs.BoomPackageList = new List<LevelPersistenceData.BoomPackage> { new LevelPersistenceData.BoomPackage
            {
                randomRate = 1, nextDelayTimeMin = 100, nextDelayTimeMax = 100,
                BoomList = new List<LevelPersistenceData.BoomInfo> { new LevelPersistenceData.BoomInfo { type = PropsType.PT_TimerBoomSmall, position = new Vector3(8, 0, 0) } },
            } };
            for (int i = 0; i < 2; i++)
            {
                CharacterSpawn spawn = Node("Spawn" + i, level, typeof(CharacterSpawn)).GetComponent<CharacterSpawn>();
                spawn.type = (CharacterSpawn.PositionType)i;
                spawn.faceRight = i == 0;
                spawn.transform.position = new Vector3(i * 16 - 8, 0, 0);
            }
        }

        static void Floor(GameObject parent)
        {
            GameObject floor = parent == null ? new GameObject("Floor", typeof(BoxCollider2D)) : Node("Floor", parent, typeof(BoxCollider2D));
            floor.layer = GameDefine.layer_obstacle;
            floor.transform.position = new Vector3(0, -1, 0);
            floor.transform.localScale = new Vector3(20, 1, 1);
        }

        /// <summary>The level scene's managers, as level_test holds them.</summary>
        public static void BuildLevelScene()
        {
            new GameObject("GameRule").AddComponent<PropsSpawnManager>().gameObject.AddComponent<GameRuleManager>();
            new GameObject("BoomEffectManager").AddComponent<BoomEffectManager>();
            new GameObject("PropsInSceneDatabase").AddComponent<PropsInSceneDatabase>();
            var camera = new GameObject("Main Camera");
            camera.AddComponent<Camera>();
            camera.AddComponent<ScreenVibration>().mMainCarmera = camera.transform;
        }

        /// <summary>
        /// The lobby scene: the rule with its window and its two room gates, the entry door and
        /// the spawn point, on a floor.
        /// </summary>
        public static void BuildLobbyScene()
        {
            Floor(null);
            new GameObject("PropsInSceneDatabase").AddComponent<PropsInSceneDatabase>();
            var lobby = new GameObject("LobbyRule");
            lobby.SetActive(false);
            Node("Window", lobby, typeof(LobbyWindowPlayerManager));
            GameObject triggers = Node("Triggers", lobby);
            Set(Gate<RoomGateTrigger>("PrivateRoomGate", triggers, new Vector3(0, 0, 0), 1), "mRoomType", RoomGateTrigger.RoomType.Private);
            Gate<RoomGateTrigger>("PublicRoomGate", triggers, new Vector3(6, 0, 0), 2);
            LobbyRule rule = lobby.AddComponent<LobbyRule>();
            var door = Node("Door", lobby).AddComponent<LobbyGateController>();
            door.leftGate = Node("LeftGate", door.gameObject, typeof(DG.Tweening.DOTweenAnimation)).GetComponent<DG.Tweening.DOTweenAnimation>();
            door.rightGate = Node("RightGate", door.gameObject, typeof(DG.Tweening.DOTweenAnimation)).GetComponent<DG.Tweening.DOTweenAnimation>();
            door.leftLight = Node("LeftLight", door.gameObject).transform;
            door.leftDefaultLight = Node("LeftDefaultLight", door.gameObject).transform;
            door.rightLight = Node("RightLight", door.gameObject).transform;
            door.rightDefaultLight = Node("RightDefaultLight", door.gameObject).transform;
            door.gateLight = Node("GateLight", door.gameObject).transform;
            rule.leftGate = door;
            rule.playerSpawnPosition = Node("SpawnPosition", lobby).transform;
            rule.playerSpawnPosition.position = new Vector3(-3, 0, 0);
            lobby.SetActive(true);
        }

        /// <summary>The level choice scene: two spawn points and the first level gate, on a floor.</summary>
        public static void BuildLevelChoiceScene()
        {
            Floor(null);
            new GameObject("PropsInSceneDatabase").AddComponent<PropsInSceneDatabase>();
            LevelChoiceRule rule = new GameObject("LevelChoiceRule").AddComponent<LevelChoiceRule>();
            for (int i = 0; i < 2; i++)
                rule.Spawns.Add(Node("Spawn" + i, rule.gameObject).transform);
            rule.Spawns[0].position = new Vector3(-3, 0, 0);
            rule.Spawns[1].position = new Vector3(-2, 0, 0);
            Gate<LevelGateTrigger>("LevelGate0", null, new Vector3(0, 0, 0), 1, "level_Icon", "sprite4", "Number")
                .transform.Find("Render/sprite4").gameObject.AddComponent<DG.Tweening.DOTweenAnimation>();
        }

        /// <summary>
        /// A gate prop with its number in the scene: its render and collider children, and a
        /// trigger area of 2 by 2.
        /// </summary>
        static T Gate<T>(string name, GameObject parent, Vector3 position, int index, params string[] sprites) where T : Component
        {
            GameObject gate = parent == null ? new GameObject(name) : Node(name, parent);
            gate.transform.position = position;
            GameObject render = Node("Render", gate, typeof(SpriteRenderer));
            foreach (string sprite in new[] { "body" }.Concat(sprites)) Node(sprite, render, typeof(SpriteRenderer));
            Node("Anim", render, typeof(Animator));
            Node("Audio", gate, typeof(AudioSource), typeof(AudioPlayer));
            Node("H", Node("Colliders", gate), typeof(BoxCollider2D));
            gate.AddComponent<BoxCollider2D>().isTrigger = true;
            gate.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
            gate.AddComponent<Rigidbody2D>().isKinematic = true;
            gate.AddComponent<UnitMoveBase>();
            gate.AddComponent<UnitControl>().itemType = ItemType.Props;
            Set(gate.AddComponent<AddSceneDatabase>(), "mIndex", index);
            return gate.AddComponent<T>();
        }

        static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy).SetValue(target, value);

        static GameObject Prefab(string path) => (GameObject)Resources.Load(path);

        static GameObject Node(string name, GameObject parent, params Type[] components)
        {
            var node = new GameObject(name);
            node.transform.SetParent(parent.transform, false);
            foreach (Type type in components) node.AddComponent(type);
            return node;
        }
    }
}
