/*
 * Runs the round for the bomb game. On start, it loads the level prefab, then spawns one character
 * per player at the spawn points whose types match the players' sorted order. Live characters are
 * kept in `mPlayers` and dead ones in `mCacheDeadCharacterLists`. Death, body-destroy and leave
 * events move or remove entries, and on the host they schedule a single end-of-frame check that
 * scores a lone survivor and raises settlement. A round-restart event then fades to black, swaps
 * in a fresh level, respawns everyone and restarts prop spawning, with flags blocking overlapping
 * checks and restarts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FenteDor.Unit.Character;
using System;
using FenteDor.UI;
using FenteDor.Net;
using FenteDor.Unit.Props;
using FenteDor.Unit;

namespace FenteDor
{
    /// <summary>
    /// Singleton placed on an object that also carries the `PropsSpawnManager` it starts and stops.
    /// </summary>
    public class GameRuleManager : MonoSingleton<GameRuleManager>
    {
        /// <summary>
        /// Spawn points keyed by position type. Players are placed by casting their sorted index to
        /// this type, so types must cover 0 to count-1, and a repeated type makes `Add` throw.
        /// </summary>
        private Dictionary<CharacterSpawn.PositionType, CharacterSpawn> mPlayerSpawns = new Dictionary<CharacterSpawn.PositionType, CharacterSpawn>();
        private List<int> winners = new List<int>();
        private List<int> losers = new List<int>();
        /// <summary>
        /// Live characters keyed by user id; a uid with a local-player suffix has the form
        /// "uid#localId".
        /// </summary>
        private Dictionary<string, CharacterBase> mPlayers = new Dictionary<string, CharacterBase>();
        /// <summary>
        /// Dead characters keyed by user id. A value can be null when a death arrives for a uid
        /// that was not live, but its key still counts toward the victory test.
        /// </summary>
        private Dictionary<string, CharacterBase> mCacheDeadCharacterLists = new Dictionary<string, CharacterBase>();

        /// <summary>
        /// Set once a round's outcome is decided and cleared only at the end of `roundRestart`, so
        /// later deaths and leaves do not trigger another check.
        /// </summary>
        private bool lock_restart = false;
        /// <summary>
        /// Makes a repeated restart event ignored while a restart coroutine is running.
        /// </summary>
        private bool mRoundRestarting = false;

        /// <summary>
        /// Collapses several deaths or leaves in one frame into a single victory check.
        /// </summary>
        private bool mCheckingVectory = false;

        /// <summary>
        /// Players at round start, lowered by one for each departure of a known uid. The victory
        /// test compares the dead count against it.
        /// </summary>
        private int mCurrentPlayerCount = 0;

        GameObject mCurrentLevel = null;

        void OnEnable()
        {
            // Every handler registered here is removed in `OnDisable`, so a disabled manager
            // receives no round events.
            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.PlayerSyncEvent, onPlayerSync);
            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.PlayerLeaveEvent, onPlayerLeave);
            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.GameRoundRestartEvent, onRoundRestart);
            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.PlayerDeadEvent, onPlayerDeadEvent);
            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.PlayerBodyDestroyEvent, onPlayerBodyDestroyEvent);
            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.ChangeToHostEvent, onChangeToHostEvent);
            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.AllSceneLoadedEvent, onAllSceneLoadedEvent);
        }

        void OnDisable()
        {
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.PlayerSyncEvent, onPlayerSync);
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.PlayerLeaveEvent, onPlayerLeave);
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.GameRoundRestartEvent, onRoundRestart);
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.PlayerDeadEvent, onPlayerDeadEvent);
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.PlayerBodyDestroyEvent, onPlayerBodyDestroyEvent);
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.ChangeToHostEvent, onChangeToHostEvent);
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.AllSceneLoadedEvent, onAllSceneLoadedEvent);
        }

        // Use this for initialization
        void Start()
        {
            // If the networked scene is not yet loaded, props start here. Otherwise they start in
            // `onAllSceneLoadedEvent`.
            Init();
            if (!CustomSteamClient.Instance.sceneLoaded())
            {
                this.GetComponent<PropsSpawnManager>().startSpawnProps(true);
            }
        }

        void OnDestroy()
        {
            Main.Instance.getUIManager().close(UIManager.UIType.UI_Settlement);
            StopAllCoroutines();
        }

        /// <summary>
        /// Rebuilds the spawn map from every `CharacterSpawn` currently in the scene, so it must
        /// run after the level prefab exists.
        /// </summary>
        void InitSpawn()
        {
            CharacterSpawn[] spawnPoints = GameObject.FindObjectsOfType<CharacterSpawn>();
            mPlayerSpawns.Clear();
            for (int i = 0; i < spawnPoints.Length; ++i)
            {
                mPlayerSpawns.Add(spawnPoints[i].type, spawnPoints[i]);
            }
        }

        /// <summary>
        /// Both maps are emptied first, so characters from a previous round are no longer tracked.
        /// </summary>
        void InitPlayer()
        {
            mCacheDeadCharacterLists.Clear();
            mPlayers.Clear();
            List<string> Players = new List<string>();
            if (ClientConfig.UseSteam)
            {
                List<PlayerInfo> list = CustomSteamClient.Instance.getCurrentMembers();
                for (int i = 0; i < list.Count; ++i)
                {
                    Players.Add(Utility.getUserID(list[i]));
                }
            }
            else
            {
                LogicGame game = (LogicGame)Singleton<LogicManager>.Instance.getCurrent();
                Players = game.getCurrentPlayers();
            }

            // Sorting gives every client the same order for the same set of ids, so each player
            // gets the same spawn point everywhere.
            Players.Sort();
            mCurrentPlayerCount = Players.Count;

            for (int i = 0; i < Players.Count; ++i)
            {
                PlayerContorlType controlType = PlayerContorlType.POther;
                string uid = Players[i];
                string path = "Prefab/Character/Character";

                // For a robot the local-id part of the uid is parsed as its control type, which
                // throws if that part is not an integer.
                if (Utility.isRobot(uid))
                {
                    controlType = (PlayerContorlType)Int32.Parse(Utility.getLocalID(uid));
                    path = "Prefab/Character/CharacterAI_01";
                }

                if (Utility.isLocalPlayer(uid) && !Utility.isRobot(uid))
                {
                    controlType = Singleton<UserInfo>.Instance.getControlTypeByID(uid);
                }

                GameObject GC = UnityEngine.Object.Instantiate(Resources.Load(path)) as GameObject;
                // Index i selects the spawn point: the first sorted id uses type 0, the second
                // type 1, and so on.
                GC.transform.position = mPlayerSpawns[ (CharacterSpawn.PositionType)i].transform.position;

                CharacterBase player = GC.GetComponent<CharacterBase>();
                player.Init(uid, controlType, mPlayerSpawns[(CharacterSpawn.PositionType)i].faceRight, false);

                mPlayers.Add(uid, player);

                // The camera follows only the character whose uid matches the local user's uid.
                if (uid.Equals(Singleton<UserInfo>.Instance.uid))
                {
                    CameraMoveController.Instance.SetTarget(GC.transform);
                }
            }
        }

        /// <summary>
        /// Initial setup order matters: the level is created before spawn points are searched, and
        /// spawn points before players are placed.
        /// </summary>
        public void Init()
        {
            changeLevel();
            InitSpawn();
            InitPlayer();
            MonoSingleton<AudioManager>.Instance.changeBGM(BGMType.game);
        }

        void onPlayerSync(EventBase eb)
        {
            SyncEvent syncEvent = eb.eventValue as SyncEvent;
            // Rebuilds the key used by the maps. Example: Uid 123 with LocalID 2 gives "123#2",
            // and LocalID 0 gives "123".
            string userid = "" + syncEvent.Uid;
            if (syncEvent.LocalID != 0)
            {
                userid += "#" + syncEvent.LocalID;
            }
    
            CharacterBase player = null;
            // A live entry ends the search even when its character is null. Dead characters still
            // take sync data, and other ids fall through to robot props in the scene.
            if (mPlayers.TryGetValue(userid,out player))
            {
                if (player != null)
                {
                    player.handleSyncData(syncEvent);
                }
                return;
            }

            if(mCacheDeadCharacterLists.TryGetValue(userid,out player))
            {
                if (player != null)
                {
                    player.handleSyncData(syncEvent);
                }
            }
            else
            {
                UnitControl unit = MonoSingleton<PropsInSceneDatabase>.Instance.getUnitControlByID(userid);
                if(unit != null)
                {
                     PropsRobot robot = unit.GetComponent<PropsRobot>();
                     if(robot != null)
                     {
                         robot.handleSyncData(syncEvent);
                     }
                }
            }
        }

        /// <summary>
        /// A leaver's character is destroyed and its entry removed from whichever map holds it, and
        /// the player count drops. An unknown uid changes nothing but still lets the host run a
        /// check.
        /// </summary>
        void onPlayerLeave(EventBase eb)
        {
            string uid = eb.eventValue as string;
            CharacterBase player = null;
            if (mPlayers.TryGetValue(uid, out player))
            {
                if (player != null)
                {
                    // A live leaver first cancels its catch before its object is destroyed.
                    player.mCharCatch.cancelCatch();
                    Destroy(player.gameObject);
                }
                mPlayers.Remove(uid);
                mCurrentPlayerCount--;
            }
            else if (mCacheDeadCharacterLists.TryGetValue(uid, out player))
            {
                if (player != null)
                {
                    Destroy(player.gameObject);
                }
                mCacheDeadCharacterLists.Remove(uid);
                mCurrentPlayerCount--;
            }

            // The same host-only guard appears in every death and leave handler:
            // `mCheckingVectory` is set before the coroutine starts, so a second event in the same
            // frame adds nothing.
            if (CustomSteamClient.Instance.isHost() && !lock_restart && !mCheckingVectory)
            {
                mCheckingVectory = true;
                JudgeVectory();
            }
        }

        /// <summary>
        /// The first restart event starts the coroutine, and any others arriving before it finishes
        /// are ignored.
        /// </summary>
        private void onRoundRestart(EventBase eb)
        {
            if (mRoundRestarting)
            {
                return;
            }
            mRoundRestarting = true;
            StartCoroutine(roundRestart());
        }

        void onPlayerDeadEvent(EventBase eb)
        {
            Debug.Log("onPlayerDeadEvent");
            PlayerDeadNotice syncEvent = eb.eventValue as PlayerDeadNotice;
            string uid = Utility.getUserID(syncEvent.DeadPlayerID, syncEvent.LocalID);
            CharacterBase player = null;
            // The character is looked up only among live players. If it is missing, null is stored
            // in the dead map, and the key still counts.
            mPlayers.TryGetValue(uid, out player);
            if (player != null)
            {
                player.dead();
            }
            mPlayers.Remove(uid);
            // The guard stops a repeated death notice from throwing on a duplicate key.
            if (!mCacheDeadCharacterLists.ContainsKey(uid))
            {
                mCacheDeadCharacterLists.Add(uid, player);
            }
            if (CustomSteamClient.Instance.isHost() && !lock_restart && !mCheckingVectory)
            {
                mCheckingVectory = true;
                JudgeVectory();
            }
        }

        /// <summary>
        /// Tries the live map, then the dead map, to destroy the body with the prop id, then
        /// records the uid as dead.
        /// </summary>
        void onPlayerBodyDestroyEvent(EventBase eb)
        {
            PlayerBodyDestroy syncEvent = eb.eventValue as PlayerBodyDestroy;
            string uid = Utility.getUserID(syncEvent.PlayerID, syncEvent.LocalID);
            CharacterBase player = null;
            mPlayers.TryGetValue(uid, out player);
            if(player != null)
            {
                player.destroy(syncEvent.PropsID.ToString());
            }
            else
            {
                mCacheDeadCharacterLists.TryGetValue(uid, out player);
                if (player != null)
                {
                    player.destroy(syncEvent.PropsID.ToString());
                }
            }
            mPlayers.Remove(uid);
            if (!mCacheDeadCharacterLists.ContainsKey(uid))
            {
                mCacheDeadCharacterLists.Add(uid, player);
            }

            if (CustomSteamClient.Instance.isHost() && !lock_restart && !mCheckingVectory)
            {
                mCheckingVectory = true;
                JudgeVectory();
            }
        }

        /// <summary>
        /// A client that becomes host starts prop spawning with the flag set to false, unlike scene
        /// load and restart, which pass true.
        /// </summary>
        void onChangeToHostEvent(EventBase eb)
        {
            this.GetComponent<PropsSpawnManager>().startSpawnProps(false);
        }

        void onAllSceneLoadedEvent(EventBase eb)
        {
            this.GetComponent<PropsSpawnManager>().startSpawnProps(true);
        }

        /// <summary>
        /// Order: pause, stop props and bombs, fade to black, close settlement, swap the level,
        /// fade back in, respawn, then clear the flags.
        /// </summary>
        IEnumerator roundRestart()
        {
            yield return new WaitForSeconds(2.0f);
            EventCenter.Broadcast(EGameEvent.Character_DeadVectory);
            this.GetComponent<PropsSpawnManager>().stopSpawnProps();
            this.GetComponent<PropsSpawnManager>().clearBoom();
            MonoSingleton<FadePanel>.Instance.fadeIn(FadePanel.Type.Black, false);
            yield return new WaitForSeconds(MonoSingleton<FadePanel>.Instance.fadeInTime);
            Main.Instance.getUIManager().close(UIManager.UIType.UI_Settlement);
            // With a level already loaded, the new one is created by `createLevelDelay` one second
            // later.
            changeLevel();
            // This one-second wait matches that delay, and the fade wait after it makes `ReStart`
            // run later still, provided `fadeInTime` is above zero, so its search for spawn points
            // sees the new level.
            yield return new WaitForSeconds(1.0f);
            MonoSingleton<FadePanel>.Instance.fadeOut();
            // The fade-in duration is also used as the wait after fading out.
            yield return new WaitForSeconds(MonoSingleton<FadePanel>.Instance.fadeInTime);
            ReStart();
            // The flags are cleared only now, so deaths during the restart cannot score and
            // restart events stay ignored.
            lock_restart = false;
            mRoundRestarting = false;
        }

        void JudgeVectory()
        {
            StartCoroutine(IEJudgeVectory());
        }

        /// <summary>
        /// Waiting until end of frame lets every death or leave from the same frame be counted
        /// before deciding.
        /// </summary>
        IEnumerator IEJudgeVectory()
        {
            yield return new WaitForEndOfFrame();
            mCheckingVectory = false;
            // Exactly one player not dead means a survivor. Example: 4 players with 3 in the dead
            // map scores the single key left in `mPlayers`.
            if (mCacheDeadCharacterLists.Count == mCurrentPlayerCount - 1)
            {
                lock_restart = true;
                string id = mPlayers.Keys.ToList()[0];

                if (ClientConfig.UseSteam)
                {
                    CustomSteamClient.Instance.addScore(id);
                }
                else
                {
                    LogicGame game = (LogicGame)Singleton<LogicManager>.Instance.getCurrent();
                    game.addScore(id);
                }
                // Settlement is raised one second after scoring; `roundRestart` later closes the
                // settlement UI.
                yield return new WaitForSeconds(1.0f);
                CustomSteamClient.Instance.settlementEvent();
            }
            else if (mCacheDeadCharacterLists.Count == mCurrentPlayerCount)//All die
            {
                // Every player dead: settlement is raised with no score. Any other count decides
                // nothing.
                lock_restart = true;
                Debug.Log("All die!");
                yield return new WaitForSeconds(1.0f);
                CustomSteamClient.Instance.settlementEvent();
            }
        }

        /// <summary>
        /// Old bomb sequences are stopped before the level is destroyed, so pending rectangular
        /// waves do not fire into the next level.
        /// </summary>
        void changeLevel()
        {
            bool delay = false;
            if (mCurrentLevel != null)
            {
                delay = true; 
                MonoSingleton<BoomEffectManager>.Instance.clear();
                Destroy(mCurrentLevel);
            }

            int level = 1;
            if (ClientConfig.UseSteam)
            {
                level = CustomSteamClient.Instance.getLevelID();
            }
            else
            {
                level = ((LogicGame)Singleton<LogicManager>.Instance.getCurrent()).getLevelID();
            }
            // Pads the level id to three digits: level 7 loads "Env_level_007". Larger ids are not
            // cut, so 1234 loads "Env_level_1234".
            string path = "Prefab/Level/Env_level_" + level.ToString().PadLeft(3, '0');
            Debug.Log("Path=" + path);
            // The first load is immediate so `Init` can find spawn points right away. Later loads
            // go through the one-second delay.
            if (delay)
            {
                StartCoroutine(createLevelDelay(path));
            }
            else
            {
                mCurrentLevel = Instantiate(Resources.Load(path) as GameObject);
                RenderOrderManager.Instance.reset();
            }
            CameraMoveController.Instance.Reset();
        }

        IEnumerator createLevelDelay(string path)
        {
            yield return new WaitForSeconds(1.0f);
            if (mCurrentLevel != null)
            {
                MonoSingleton<BoomEffectManager>.Instance.clear();
                Destroy(mCurrentLevel);
            }
            mCurrentLevel = Instantiate(Resources.Load(path) as GameObject);
            RenderOrderManager.Instance.reset();
        }

        /// <summary>
        /// `InitSpawn` runs before `InitPlayer` because players are placed at the spawn points it
        /// finds.
        /// </summary>
        void ReStart()
        {
            winners.Clear();
            losers.Clear();
            InitSpawn();
            GameLogic.mPlayData.isGameFreeze = false;
            InitPlayer();
           this.GetComponent<PropsSpawnManager>().startSpawnProps(true);
        }


        /// <summary>
        /// Returns a new list of live characters, so changes to it leave the map untouched.
        /// </summary>
        public List<CharacterBase> getPlayers()
        {
            return mPlayers.Values.ToList();
        }

        /// <summary>
        /// Live characters come first, then dead ones, and the dead part can include null values.
        /// </summary>
        public void getAllPlayers(out List<CharacterBase> list)
        {
            list = new List<CharacterBase>();
            list.AddRange(mPlayers.Values.ToList());
            list.AddRange(mCacheDeadCharacterLists.Values.ToList());
        }

        /// <summary>
        /// Looks up the live map first, then the dead map, and returns null for an unknown id.
        /// </summary>
        public UnitControl getPlayerControl(string id)
        {
            if (mPlayers.ContainsKey(id))
            {
               return mPlayers[id].GetComponent<UnitControl>();
            }  
            else if (mCacheDeadCharacterLists.ContainsKey(id))
            {
                return mCacheDeadCharacterLists[id] != null ? mCacheDeadCharacterLists[id].GetComponent<UnitControl>() : null;
            }
            return null;
        }
    }
}
