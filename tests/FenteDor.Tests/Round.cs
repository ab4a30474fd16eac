using System;
using System.Collections.Generic;
using System.Reflection;
using FenteDor.Level;
using FenteDor.Unit;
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
        public static void DressPrefabs()
        {
            GameObject level = Prefab("Prefab/Level/Env_level_002");
            if (level.transform.childCount > 0) return;
            // The level's floor, and its bomb packages: a small timer bomb next to the second
            // spawn point half a second into the round.
            GameObject floor = Node("Floor", level, typeof(BoxCollider2D));
            floor.layer = GameDefine.layer_obstacle;
            floor.transform.position = new Vector3(0, -1, 0);
            floor.transform.localScale = new Vector3(20, 1, 1);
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

            GameObject character = Prefab("Prefab/Character/Character");
            GameObject pickIcon = Prefab("Prefab/Character/PickIcon");
            Node("PickIcon1", pickIcon, typeof(SpriteRenderer));
            pickIcon.AddComponent<CharacterPickIcon>();
            GameObject sprite = Node("Character", Node("Render", character, typeof(SpriteRenderer)), typeof(SpriteRenderer), typeof(Animator));
            Node("catchScopeGif", Node("catchScope", sprite, typeof(SpriteRenderer)), typeof(SpriteRenderer));
            Node("H", Node("Colliders", character), typeof(BoxCollider2D)).layer = GameDefine.layer_character;
            Node("IdentifyIcon", character, typeof(CharacterIdentifyIcon));
            GameObject reach = Node("PickDetect", character, typeof(BoxCollider2D), typeof(CharacterPickDetect));
            reach.GetComponent<BoxCollider2D>().isTrigger = true;
            reach.GetComponent<BoxCollider2D>().size = new Vector2(3, 2);
            Node("Catch", character);
            Node("Audio", character, typeof(AudioSource), typeof(AudioPlayer));
            foreach (Type type in new[] { typeof(Rigidbody2D), typeof(UnitMoveCharacter), typeof(UnitControl), typeof(BuffManager),
                typeof(CharacterRenderState), typeof(CharacterAnimatorState), typeof(CharacterCatch), typeof(CharacterBase) })
                character.AddComponent(type);
            character.GetComponent<UnitControl>().itemType = ItemType.Player;
            character.GetComponent<Rigidbody2D>().isKinematic = true;
            foreach (SpriteRenderer blank in character.GetComponentsInChildren<SpriteRenderer>()) blank.sprite = new Sprite();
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
