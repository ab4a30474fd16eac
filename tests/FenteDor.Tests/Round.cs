/*
 * Builds the prefabs and scene objects the game scripts expect, for tests to use. Prefab loads the
 * asset at a path. Node hangs named children and components beneath it, and Set writes private
 * fields by reflection. Each Dress method first looks for a marker (a component or existing
 * children) and returns early if it is found, so a second call adds nothing. DressRobot expects
 * DressPrefabs to have run. The Build methods create fresh scene objects on every call, so they
 * are meant to run once per loaded scene.
 */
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
using FenteDor.Unit.Props;
using UnityEngine;

namespace FenteDor.Tests
{
    // The prefabs a round loads by path and the level scene's objects, which are not shipped: the
    // blank placeholders Resources gives are dressed with the components and named children the
    // scripts find, and the scene's managers are placed as loading level_test would.
    static class Round
    {
        /// <summary>
        /// The default levelID of 2 dresses the prefab "Prefab/Level/Env_level_002".
        /// </summary>
        public static void DressPrefabs(int levelID = 2)
        {
            // The level is dressed before the character check. A call with a new levelID therefore
            // still dresses that level, even when the characters are already done.
            Level(levelID);
            GameObject character = Prefab("Prefab/Character/Character");
            // A CharacterBase on the character prefab marks every prefab below as already dressed.
            if (character.GetComponent<CharacterBase>() != null) return;
            GameObject bomb = Prefab("Prefab/Boom/SmallTimerBoom");
            // The bomb and its H collider sit on the boom layer, so masks built from layer_boom
            // (the UFO beam, the big light) can find them.
            bomb.layer = GameDefine.layer_boom;
            GameObject render = Node("Render", bomb, typeof(SpriteRenderer));
            GameObject number = Node("Number", render, typeof(BoomNumber));
            Node("Tens", number, typeof(SpriteRenderer));
            Node("Ones", number, typeof(SpriteRenderer));
            // Colliders/H is the bomb's solid body.
            Node("H", Node("Colliders", bomb), typeof(BoxCollider2D)).layer = GameDefine.layer_boom;
            // The Pick child is a trigger on the canPickUp layer, kept apart from the body's
            // collider.
            GameObject handle = Node("Pick", bomb, typeof(BoxCollider2D));
            handle.layer = GameDefine.layer_canPickUp;
            handle.GetComponent<BoxCollider2D>().isTrigger = true;
            foreach (Type type in new[] { typeof(Rigidbody2D), typeof(UnitMoveCommon), typeof(UnitControl), typeof(BoomRenderState), typeof(BoomTime) })
                bomb.AddComponent(type);
            // Kinematic bodies are not moved by physics gravity.
            bomb.GetComponent<Rigidbody2D>().isKinematic = true;
            // mPropsType is private, so it is written by reflection. PT_TimerBoomSmall matches the
            // type the level's bomb package asks for.
            Set(bomb.GetComponent<BoomTime>(), "mPropsType", PropsType.PT_TimerBoomSmall);
            // The body and fire animators live on children of Render and are handed to BoomTime by
            // field.
            Set(bomb.GetComponent<BoomTime>(), "mBoomBodyAnim", Node("body", render, typeof(SpriteRenderer), typeof(Animator)).GetComponent<Animator>());
            Set(bomb.GetComponent<BoomTime>(), "mBoomFireAnim", Node("fire", render, typeof(SpriteRenderer), typeof(Animator)).GetComponent<Animator>());
            // This runs after every renderer has been added, including the Tens, Ones, body and
            // fire nodes, so none of them is left without a sprite.
            foreach (SpriteRenderer blank in bomb.GetComponentsInChildren<SpriteRenderer>()) blank.sprite = new Sprite();

            GameObject pickIcon = Prefab("Prefab/Character/PickIcon");
            Node("PickIcon1", pickIcon, typeof(SpriteRenderer));
            pickIcon.AddComponent<CharacterPickIcon>();
            // The same layout is given to both the player prefab and the AI-icon prefab.
            Character(character);
            Character(Prefab("Prefab/Character/CharacterAIIcon"));
        }

        /// <summary>
        /// Builds the shared character layout: a render tree, a body collider on the character
        /// layer, a 3 by 2 pick trigger, a catch point, a hidden chat bubble, audio and the
        /// character scripts. DressRobot reuses this for the robot prefab.
        /// </summary>
        static void Character(GameObject character)
        {
            // The layout is Render/Character, with catchScope/catchScopeGif beneath the sprite.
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
            // The bubble's Content starts hidden.
            bubble.SetActive(false);
            // The bubble's parent is the ChatMsg node created just above.
            GameObject chat = bubble.transform.parent.gameObject;
            // CharacterChatShowMsg goes on ChatMsg, not on Content, so it stays on an active
            // object while the bubble is hidden.
            chat.AddComponent<CharacterChatShowMsg>().mBottomPos = Node("Bottom", chat).transform;
            Node("Audio", character, typeof(AudioSource), typeof(AudioPlayer));
            foreach (Type type in new[] { typeof(Rigidbody2D), typeof(UnitMoveCharacter), typeof(UnitControl), typeof(BuffManager),
                typeof(CharacterRenderState), typeof(CharacterAnimatorState), typeof(CharacterCatch), typeof(CharacterBase) })
                character.AddComponent(type);
            // The player item type distinguishes characters from props, which Gate marks as
            // ItemType.Props.
            character.GetComponent<UnitControl>().itemType = ItemType.Player;
            character.GetComponent<Rigidbody2D>().isKinematic = true;
            // This is repeated after all renderers exist, as with the bomb.
            foreach (SpriteRenderer blank in character.GetComponentsInChildren<SpriteRenderer>()) blank.sprite = new Sprite();
        }

        /// <summary>
        /// After DressPrefabs: the robots' prefab, a character with an AI child that plans paths,
        /// and the level's path graph, whose nodes lie on the floor between the two spawns.
        /// </summary>
        public static void DressRobot()
        {
            // Having any child marks the robot as already dressed.
            GameObject robot = Prefab(GameDefine.res_path_characterAI01);
            if (robot.transform.childCount > 0) return;
            Character(robot);
            Node("AI", robot, typeof(Pathfinding.Seeker), typeof(AIPathDetector), typeof(AstarAI));
            // The path graph always goes on the level-2 prefab, whatever levelID DressPrefabs was
            // given.
            GameObject root = Node("Root", Node("AstarPath", Prefab("Prefab/Level/Env_level_002"), typeof(AstarPath)));
            // Nodes sit at x = -6, -2, 2 and 6. That puts them between the spawns at -8 and 8.
            for (int i = 0; i < 4; i++) Node("Node" + i, root).transform.position = new Vector3(i * 4 - 6, 0, 0);
        }

        /// <summary>
        /// A level: its floor, two spawn points, and its bomb package, a small timer bomb next to
        /// the second spawn point half a second into the round.
        /// </summary>
        static void Level(int id)
        {
            // PadLeft pads the id to three digits: 2 becomes "002" and 12 becomes "012". Ids of
            // four or more digits stay as they are.
            GameObject level = Prefab("Prefab/Level/Env_level_" + id.ToString().PadLeft(3, '0'));
            // A level that has children is treated as already dressed.
            if (level.transform.childCount > 0) return;
            Floor(level);
            var bombs = level.AddComponent<LevelPersistenceData>();
            bombs.firstSpawnBoomDelayTime = 0.5f;
            bombs.BoomPackageList = new List<LevelPersistenceData.BoomPackage> { new LevelPersistenceData.BoomPackage
            {
                // The next delay has min and max both 100, so it has no spread.
                randomRate = 1, nextDelayTimeMin = 100, nextDelayTimeMax = 100,
                BoomList = new List<LevelPersistenceData.BoomInfo> { new LevelPersistenceData.BoomInfo { type = PropsType.PT_TimerBoomSmall, position = new Vector3(8, 0, 0) } },
            } };
            for (int i = 0; i < 2; i++)
            {
                CharacterSpawn spawn = Node("Spawn" + i, level, typeof(CharacterSpawn)).GetComponent<CharacterSpawn>();
                // The cast gives spawn 0 and spawn 1 the first two PositionType values.
                spawn.type = (CharacterSpawn.PositionType)i;
                spawn.faceRight = i == 0;
                // Spawns land at x = -8 and x = 8, both on the floor.
                spawn.transform.position = new Vector3(i * 16 - 8, 0, 0);
            }
        }

        /// <summary>
        /// A floor on the obstacle layer, centred at y = -1 and scaled 20 wide. A unit collider
        /// then spans x from -10 to 10, which covers both spawns.
        /// </summary>
        static void Floor(GameObject parent)
        {
            // Node needs a parent, so a floor for a bare scene (lobby, level choice) is made as a
            // root object instead.
            GameObject floor = parent == null ? new GameObject("Floor", typeof(BoxCollider2D)) : Node("Floor", parent, typeof(BoxCollider2D));
            floor.layer = GameDefine.layer_obstacle;
            floor.transform.position = new Vector3(0, -1, 0);
            floor.transform.localScale = new Vector3(20, 1, 1);
        }

        /// <summary>The props PropsSpawnManager loads by path: a shield, a weight and a mushroom.</summary>
        public static void DressProps()
        {
            // The shield alone is the dressed check. Prop returns null for it once its prefab has
            // children, and every later Prop call in this method is then skipped.
            GameObject shield = Prop("Prefab/Props/Shiled", PropsType.PT_Shiled, typeof(PropsShiled));
            if (shield == null) return;
            // The broken-shield prefab is handed over as loaded, without dressing.
            Set(shield.GetComponent<PropsShiled>(), "BrokenPrefab", Prefab("Prefab/Props/ShiledBroken"));
            Prop("Prefab/Props/Weight", PropsType.PT_Weight, typeof(PropsWeight));
            // The mushroom bounces characters that enter its sensor, and swaps body sprites.
            GameObject mushroom = Prop("Prefab/Props/MushRoom", PropsType.PT_MushRoom, typeof(MushRoom), typeof(UnitMushRoom));
            // The Render child exists because Prop created it.
            Node("body_1", mushroom.transform.Find("Render").gameObject, typeof(SpriteRenderer)).SetActive(false);
            GameObject sensor = Node("Sensor", mushroom, typeof(BoxCollider2D), typeof(PropsMushRoom));
            sensor.GetComponent<BoxCollider2D>().isTrigger = true;
            // Shifting 1 by a layer index gives a mask with only that layer's bit set.
            Set(sensor.GetComponent<PropsMushRoom>(), "mLayerMask", (LayerMask)(1 << GameDefine.layer_character));
            // The knuckles punch what their sensor touches while flying, and light up.
            GameObject knuckles = Prop("Prefab/Props/Knuckles", PropsType.PT_Knuckles, typeof(PropsKnuckles));
            // The effect body is added under Knuckles' Render/PuEffect/Render and starts hidden.
            Node("body", Node("Render", Node("PuEffect", knuckles.transform.Find("Render").gameObject)), typeof(SpriteRenderer)).SetActive(false);
            GameObject fist = Node("Sensor", knuckles, typeof(BoxCollider2D), typeof(PropsKnuckleDetecter));
            fist.GetComponent<BoxCollider2D>().isTrigger = true;
            fist.GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
            // The magnet pulls props in its outer field and holds those that reach its inner one.
            GameObject magnet = Prop("Prefab/Props/Magnet", PropsType.PT_Magnet, typeof(PropsMagnet));
            Node("Magnets", magnet);
            // Each field child is named after its enum value, and its detector is told which kind
            // it is.
            foreach (PropsMagnetDetector.MagnetDectorType type in new[] { PropsMagnetDetector.MagnetDectorType.Dector, PropsMagnetDetector.MagnetDectorType.Magnet })
            {
                GameObject field = Node(type.ToString(), magnet, typeof(BoxCollider2D), typeof(PropsMagnetDetector));
                field.GetComponent<BoxCollider2D>().isTrigger = true;
                // The outer Dector field is 8 wide. The inner Magnet field is 1.5 wide, with the
                // same 0.8 height.
                field.GetComponent<BoxCollider2D>().size = type == PropsMagnetDetector.MagnetDectorType.Dector ? new Vector2(8, 0.8f) : new Vector2(1.5f, 0.8f);
                field.GetComponent<PropsMagnetDetector>().type = type;
            }
            // The remote control flashes at the control bombs while held and sets them off when thrown.
            GameObject control = Prop("Prefab/Props/ProPsControl", PropsType.PT_PropsControl, typeof(PropsControl), typeof(PropsControlMove));
            control.GetComponent<PropsControl>().mAnimationPoint = Node("Point", control).transform;
            Prefab("Prefab/Props/FlashPrefab").AddComponent<SpriteRenderer>();
            GameObject controlBomb = Prop("Prefab/Boom/ControlBoom", PropsType.PT_ContorlBoom, typeof(BoomControl));
            controlBomb.AddComponent<BoomRenderState>();
            // Render/body is the node Prop created. Finding it here adds an Animator to the same
            // object rather than a new one.
            controlBomb.transform.Find("Render/body").gameObject.AddComponent<Animator>();
            Node("animation", controlBomb.transform.Find("Render").gameObject, typeof(SpriteRenderer), typeof(Animator));
            Node("Point", controlBomb);
            // A level's fan turns gravity up for what stands in its wind.
            GameObject fan = Prop("Prefab/Props/Fan", PropsType.None, typeof(PropsFan));
            fan.AddComponent<AddSceneDatabase>();
            Node("fan", fan.transform.Find("Render/body").gameObject, typeof(SpriteRenderer), typeof(Animator));
            fan.transform.Find("Render/body").gameObject.AddComponent<Animator>();
            Node("body_light", fan.transform.Find("Render").gameObject, typeof(SpriteRenderer));
            GameObject wind = Node("Wind", fan, typeof(BoxCollider2D), typeof(PorpsFanDecetor));
            wind.GetComponent<BoxCollider2D>().isTrigger = true;
            wind.GetComponent<BoxCollider2D>().size = new Vector2(2, 3);
            // An offset of 2 puts the 3-high wind box over y from 0.5 to 3.5 above the fan's
            // origin.
            wind.GetComponent<BoxCollider2D>().offset = new Vector2(0, 2);
            // A level's gateway moves what enters it to the gateway it is linked to.
            GameObject gateway = Prop("Prefab/Props/GateWay", PropsType.PT_GateWay, typeof(PropsGateWay));
            gateway.AddComponent<AddSceneDatabase>();
            GameObject door = Node("Door", gateway, typeof(BoxCollider2D), typeof(PropsGateWayDecetor));
            door.GetComponent<BoxCollider2D>().isTrigger = true;
            door.GetComponent<BoxCollider2D>().size = new Vector2(1, 1);
            // A level's UFO flies up once thrown, with its flame out, and sets off bombs it touches.
            GameObject ufo = Prop("Prefab/Props/UFO", PropsType.None, typeof(PropsUFO), typeof(PropsUFOMove));
            ufo.AddComponent<AddSceneDatabase>();
            // mGrivity is negative here.
            Set(ufo.GetComponent<PropsUFOMove>(), "mGrivity", -10f);
            Transform ufoRender = ufo.transform.Find("Render");
            ufoRender.Find("body").gameObject.AddComponent<Animator>();
            // The Bottom sprite starts hidden, as does the flame below.
            Node("Bottom", ufoRender.Find("body").gameObject, typeof(SpriteRenderer)).SetActive(false);
            GameObject flame = Node("Fire", ufoRender.gameObject);
            Node("FireAnimation", flame, typeof(SpriteRenderer));
            flame.SetActive(false);
            ufo.GetComponent<PropsUFO>().mFixPos = Node("FirePoint", ufoRender.gameObject).transform;
            GameObject beam = Node("Beam", ufo, typeof(BoxCollider2D), typeof(PropsUFODecetor));
            beam.GetComponent<BoxCollider2D>().isTrigger = true;
            // The beam's mask holds only the boom layer.
            beam.GetComponent<PropsUFODecetor>().mDecetorLayer = 1 << GameDefine.layer_boom;
            // A level's big light grows the bombs standing in its light.
            GameObject bigLight = Prop("Prefab/Props/BigLight", PropsType.None, typeof(PropsBigLight));
            bigLight.AddComponent<AddSceneDatabase>();
            GameObject light = Node("Light", bigLight, typeof(BoxCollider2D), typeof(PropsBigLightDecetor));
            light.GetComponent<BoxCollider2D>().isTrigger = true;
            light.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
            // The big light also masks only the boom layer.
            light.GetComponent<PropsBigLightDecetor>().mDecetorMask = 1 << GameDefine.layer_boom;
            // A level's excavator, once carried and set down, opens and drives on, its shovel
            // flinging what it meets.
            GameObject excava = Prop("Prefab/Props/Excava", PropsType.None, typeof(PropsExcava), typeof(PropsExcavaMove));
            excava.AddComponent<AddSceneDatabase>();
            Transform excavaRender = excava.transform.Find("Render");
            excavaRender.Find("body").gameObject.AddComponent<Animator>();
            // The opened body (body_1) holds upper body, wheel and shovel, each with a sprite and
            // an animator, and starts hidden.
            GameObject opened = Node("body_1", excavaRender.gameObject);
            foreach (string part in new[] { "UpBody", "Wheel", "Shovel" }) Node(part, opened, typeof(SpriteRenderer), typeof(Animator));
            opened.SetActive(false);
            GameObject excavaColliders = excava.transform.Find("Colliders").gameObject;
            // H keeps Prop's box collider and gains a circle collider.
            excavaColliders.transform.Find("H").gameObject.AddComponent<CircleCollider2D>();
            Node("Canpick", excavaColliders, typeof(CircleCollider2D), typeof(PolygonCollider2D)).GetComponent<PolygonCollider2D>().enabled = false;
            // The shovel detector is told the excavator's root transform as its centre.
            Detector("ExcavaDecetor", excavaColliders, typeof(PropsExcavaDecetor)).GetComponent<PropsExcavaDecetor>().mCenter = excava.transform;
            // A level's frog: what comes in reach of its tongue, the tongue's nine frames catch.
            GameObject frog = Prop("Prefab/Props/Frog", PropsType.PT_Frog, typeof(PropsFrog), typeof(PropsFrogMove));
            frog.AddComponent<AddSceneDatabase>();
            GameObject frogRender = frog.transform.Find("Render").gameObject;
            // Ten sprites, body0 to body9, sit under Render/body.
            for (int i = 0; i < 10; i++) Node("body" + i, frogRender.transform.Find("body").gameObject, typeof(SpriteRenderer));
            Node("leg", frogRender, typeof(SpriteRenderer), typeof(Animator));
            // The second leg starts hidden.
            Node("leg_2", frogRender, typeof(SpriteRenderer), typeof(Animator)).SetActive(false);
            GameObject frogChat = Node("ChatMsg", frog);
            GameObject frogChatContent = Node("Content", frogChat);
            Node("MsgContent", frogChatContent, typeof(TextMesh));
            Node("ChatMsgBG", frogChatContent, typeof(SpriteRenderer));
            frogChat.AddComponent<PropsFrogChatMessage>();
            GameObject tongue = Node("Tongue", frog, typeof(BoxCollider2D));
            tongue.GetComponent<BoxCollider2D>().isTrigger = true;
            tongue.GetComponent<BoxCollider2D>().size = new Vector2(5, 1);
            Node("Audio", tongue, typeof(AudioSource), typeof(AudioPlayer));
            var frames = new List<GameObject>();
            for (int i = 0; i < 9; i++)
            {
                GameObject frame = Node("Frame" + i, tongue, typeof(BoxCollider2D));
                frame.GetComponent<BoxCollider2D>().isTrigger = true;
                // Frame widths grow by 0.5 per frame, from 1 (Frame0) to 5 (Frame8), which matches
                // the tongue's width of 5.
                frame.GetComponent<BoxCollider2D>().size = new Vector2(1 + i * 0.5f, 1);
                Node("Tip", frame);
                // Every frame starts hidden, each with a Tip child.
                frame.SetActive(false);
                frames.Add(frame);
            }
            PropsFrogDector eat = tongue.AddComponent<PropsFrogDector>();
            eat.mDecetorLayerMask = 1 << GameDefine.layer_character;
            // Small and big eating share the same nine frames.
            eat.mSmallEatList = frames;
            eat.mBigEatList = frames;
            // A level's robot: the player who throws it steers it with the same controls.
            GameObject robot = Prop("Prefab/Props/Robot", PropsType.PT_Robot, typeof(PropsRobot), typeof(UnitMovePropsRobot));
            robot.AddComponent<AddSceneDatabase>();
            // The robot copies the parts of the character layout its scripts look up, but not the
            // whole layout.
            GameObject robotSprite = Node("Character", robot.transform.Find("Render").gameObject, typeof(SpriteRenderer));
            Node("catchScopeGif", Node("catchScope", robotSprite, typeof(SpriteRenderer)), typeof(SpriteRenderer));
            Node("Catch", robot);
            GameObject robotReach = Node("PickDetect", robot, typeof(BoxCollider2D), typeof(CharacterPickDetect));
            robotReach.GetComponent<BoxCollider2D>().isTrigger = true;
            robotReach.GetComponent<BoxCollider2D>().size = new Vector2(3, 2);
            robot.AddComponent<CharacterRenderState>();
            robot.AddComponent<PropsRobotCatch>();
            // A level's gungun, once carried and set down, rolls on and flings what it meets.
            GameObject gungun = Prop("Prefab/Props/Gungun", PropsType.None, typeof(PropsGungun), typeof(PropsGungunMove));
            gungun.AddComponent<AddSceneDatabase>();
            gungun.AddComponent<FlashSetting>();
            gungun.transform.Find("Render/body").gameObject.AddComponent<Animator>();
            GameObject gungunColliders = gungun.transform.Find("Colliders").gameObject;
            gungunColliders.transform.Find("H").gameObject.AddComponent<CircleCollider2D>();
            gungunColliders.transform.Find("H").gameObject.AddComponent<PolygonCollider2D>().enabled = false;
            Node("CanPickUp", gungunColliders, typeof(CircleCollider2D), typeof(PolygonCollider2D)).GetComponent<PolygonCollider2D>().enabled = false;
            // mCenter is written through Set here, whereas the excavator's detector field is
            // assigned directly.
            Set(Detector("GungunDecetor", gungunColliders, typeof(PropsGungunDecetor)).GetComponent<PropsGungunDecetor>(), "mCenter", gungun.transform);
        }

        /// <summary>A prop the level holds, placed at x on its floor with its scene id.</summary>
        public static GameObject PlaceInLevel(string path, float x, int id)
        {
            // Only the copy is moved and indexed, so the prefab itself stays at its origin for the
            // next placement.
            GameObject prop = UnityEngine.Object.Instantiate(Prefab(path));
            prop.transform.position = new Vector3(x, 0, 0);
            // The path must name a prop that has AddSceneDatabase, such as the fan or the gateway.
            // Otherwise GetComponent gives null, and Set throws when it calls GetType on it.
            Set(prop.GetComponent<AddSceneDatabase>(), "mIndex", id);
            return prop;
        }

        // A prop's body, collider, pick-up handle and sound under a placeholder; null once dressed.
        static GameObject Prop(string path, PropsType type, Type script, Type mover = null)
        {
            // Returns null instead of a prop when the prefab already has children, so callers can
            // use null as the already-dressed signal.
            GameObject prop = Prefab(path);
            if (prop.transform.childCount > 0) return null;
            // The root goes on the props layer, while the Pick handle goes on canPickUp, as with
            // the bomb.
            prop.layer = GameDefine.layer_props;
            Node("body", Node("Render", prop), typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = new Sprite();
            Node("H", Node("Colliders", prop), typeof(BoxCollider2D)).layer = GameDefine.layer_props;
            GameObject handle = Node("Pick", prop, typeof(BoxCollider2D));
            handle.layer = GameDefine.layer_canPickUp;
            handle.GetComponent<BoxCollider2D>().isTrigger = true;
            Node("Audio", prop, typeof(AudioSource), typeof(AudioPlayer));
            prop.AddComponent<Rigidbody2D>().isKinematic = true;
            // Without a mover argument, UnitMoveCommon is used. The script is added last.
            foreach (Type t in new[] { mover ?? typeof(UnitMoveCommon), typeof(UnitControl), script }) prop.AddComponent(t);
            // The script's private mPropsType receives the type passed in, which may be None.
            Set(prop.GetComponent(script), "mPropsType", type);
            return prop;
        }

        /// <summary>The level scene's managers, as level_test holds them.</summary>
        public static void BuildLevelScene()
        {
            // PropsSpawnManager and GameRuleManager share the one GameRule object.
            new GameObject("GameRule").AddComponent<PropsSpawnManager>().gameObject.AddComponent<GameRuleManager>();
            new GameObject("BoomEffectManager").AddComponent<BoomEffectManager>();
            new GameObject("PropsInSceneDatabase").AddComponent<PropsInSceneDatabase>();
            var camera = new GameObject("Main Camera");
            camera.AddComponent<Camera>();
            // ScreenVibration is given the camera's own transform.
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
            // The object stays inactive while it is built, so LobbyRule and the door's scripts do
            // not wake until all their fields are set when it is activated below.
            lobby.SetActive(false);
            Node("Window", lobby, typeof(LobbyWindowPlayerManager));
            GameObject triggers = Node("Triggers", lobby);
            // The private gate has index 1 and sits at x = 0. Its room type is set by reflection.
            // The public gate has index 2, sits at x = 6 and keeps its default room type.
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
            // The rule's leftGate is the door controller itself, not a gate animation.
            rule.leftGate = door;
            rule.playerSpawnPosition = Node("SpawnPosition", lobby).transform;
            // Players spawn at x = -3, left of both room gates.
            rule.playerSpawnPosition.position = new Vector3(-3, 0, 0);
            lobby.SetActive(true);
        }

        /// <summary>The level choice scene: four spawn points, one a player, and the first level gate, on a floor.</summary>
        public static void BuildLevelChoiceScene()
        {
            Floor(null);
            new GameObject("PropsInSceneDatabase").AddComponent<PropsInSceneDatabase>();
            LevelChoiceRule rule = new GameObject("LevelChoiceRule").AddComponent<LevelChoiceRule>();
            for (int i = 0; i < 4; i++)
            {
                // Spawns are children of the rule object. Their x values in order are -3, -2, -4
                // and -5.
                rule.Spawns.Add(Node("Spawn" + i, rule.gameObject).transform);
                rule.Spawns[i].position = new Vector3(new[] { -3, -2, -4, -5 }[i], 0, 0);
            }
            // The gate's Render gets body, level_Icon, sprite4 and Number sprites. Only sprite4
            // gains a tween animation.
            Gate<LevelGateTrigger>("LevelGate0", null, new Vector3(0, 0, 0), 1, "level_Icon", "sprite4", "Number")
                .transform.Find("Render/sprite4").gameObject.AddComponent<DG.Tweening.DOTweenAnimation>();
        }

        /// <summary>
        /// A gate prop with its number in the scene: its render and collider children, and a
        /// trigger area of 2 by 2.
        /// </summary>
        static T Gate<T>(string name, GameObject parent, Vector3 position, int index, params string[] sprites) where T : Component
        {
            // A null parent makes the gate a root object, as Floor does, because Node cannot
            // parent to null.
            GameObject gate = parent == null ? new GameObject(name) : Node(name, parent);
            gate.transform.position = position;
            GameObject render = Node("Render", gate, typeof(SpriteRenderer));
            // "body" always comes first, followed by any extra sprite names in the order given.
            foreach (string sprite in new[] { "body" }.Concat(sprites)) Node(sprite, render, typeof(SpriteRenderer));
            Node("Anim", render, typeof(Animator));
            Node("Audio", gate, typeof(AudioSource), typeof(AudioPlayer));
            Node("H", Node("Colliders", gate), typeof(BoxCollider2D));
            // The trigger sits on the gate root itself, separate from the Colliders/H body.
            gate.AddComponent<BoxCollider2D>().isTrigger = true;
            gate.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
            gate.AddComponent<Rigidbody2D>().isKinematic = true;
            gate.AddComponent<UnitMoveBase>();
            gate.AddComponent<UnitControl>().itemType = ItemType.Props;
            Set(gate.AddComponent<AddSceneDatabase>(), "mIndex", index);
            // T is added last, after the scene index is set, and is the value returned.
            return gate.AddComponent<T>();
        }

        /// <summary>The shovel or roller of a prop: a trigger area above its centre, off until it opens.</summary>
        static GameObject Detector(string name, GameObject colliders, Type script)
        {
            GameObject detector = Node(name, colliders, typeof(PolygonCollider2D), script);
            PolygonCollider2D area = detector.GetComponent<PolygonCollider2D>();
            area.isTrigger = true;
            area.enabled = false;
            area.size = new Vector2(1.5f, 0.6f);
            // The area is raised 0.2 above the centre.
            area.offset = new Vector2(0, 0.2f);
            return detector;
        }

        /// <summary>
        /// The field must be declared on the target's runtime type. GetField returns null for an
        /// unknown name, and SetValue is then called on null.
        /// </summary>
        static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy).SetValue(target, value);

        /// <summary>
        /// The cast returns null for a path with no resource, and a later transform access then
        /// throws.
        /// </summary>
        static GameObject Prefab(string path) => (GameObject)Resources.Load(path);

        /// <summary>
        /// The new node takes each listed component, in the order given.
        /// </summary>
        static GameObject Node(string name, GameObject parent, params Type[] components)
        {
            var node = new GameObject(name);
            // Passing false keeps the node's local position at zero under its parent. Setting
            // world positions afterwards, as callers do, is what places it.
            node.transform.SetParent(parent.transform, false);
            foreach (Type type in components) node.AddComponent(type);
            return node;
        }
    }
}
