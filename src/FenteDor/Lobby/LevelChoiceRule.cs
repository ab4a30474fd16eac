/*
 * Runs the level-choice room. It spawns an AI icon at every spawn point, then spawns a character
 * for each human in sorted id order on top of those slots, and puts players back into gates the
 * Steam client already has them in. Gate entries and exits arrive as GateChoiceEvent and are
 * tallied per voter (mSelects) and per level (mLevelSelects). After every change, checkPlayer runs
 * on the host only: it waits until every human has a choice, then either starts the game with the
 * winning level or, if only one choice exists, cycles an AI notice. Join, leave, robot-removal and
 * sync events keep the roster current.
 */
using FenteDor.Unit.Character;
using FenteDor.ELOSystem;
using FenteDor.Net;
using FenteDor.Unit;
using LobbyProto;
using Google.Protobuf.Collections;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using FenteDor.Unit.Props;

namespace FenteDor.Lobby
{
    public class GateChoiceEvent : EventBase
    {
        public int data;
        public string gateID;
        public bool cancel;
        public GateChoiceEvent(string eventName, object ev, int data, string gateID,bool cancel = false) : base(eventName, ev)
        {
            this.cancel = cancel;
            this.data = data;
            this.gateID = gateID;
        }
    }
    public class LevelChoiceRule : MonoSingleton<LevelChoiceRule>
    {
        [TooltipAttribute("Player出生点")]
        public List<Transform> Spawns = new List<Transform>();

        /// <summary>
        /// AI icon characters keyed by spawn index; the icon at index i stands on Spawns[i] and is
        /// hidden when a human takes that slot.
        /// </summary>
        Dictionary<int, CharacterBase> mRobotIcons = new Dictionary<int, CharacterBase>();

        /// <summary>
        /// Human characters keyed by user id; checkPlayer waits for a choice from each of these.
        /// </summary>
        Dictionary<string, CharacterBase> mPlayers = new Dictionary<string, CharacterBase>();

        /// <summary>
        /// Spawn slot index each human holds, keyed by user id.
        /// </summary>
        Dictionary<string, int> mPlayerSlots = new Dictionary<string, int>();

        /// <summary>
        /// Level id each voter, human or robot, has chosen, keyed by user id.
        /// </summary>
        Dictionary<string, int> mSelects = new Dictionary<string, int>();

        /// <summary>
        /// Voter count per level id; an entry is removed when its count reaches zero, so Count
        /// equals the number of distinct levels chosen.
        /// </summary>
        Dictionary<int, int> mLevelSelects = new Dictionary<int, int>();

        /// <summary>
        /// True while this client still waits for scenes to load; sync data is dropped until
        /// AllSceneLoadedEvent clears it.
        /// </summary>
        private bool mWaitSceneLoaded;
        private bool mNeedShowAINotice;
        private bool mAINoticeShowing;
        /// <summary>
        /// Seconds since the notice cycle last restarted.
        /// </summary>
        private float mShowAINoticeDelta;

        /// <summary>
        /// AI icon that displays the notice, taken as the first active icon when the notice was
        /// requested.
        /// </summary>
        private AIIconProps mShowAI;

        void Start()
        {
            StartCoroutine(init());
        }

        void OnEnable()
        {
            registerEvent();
            Utility.showTGSDKBanber(true);
        }
        void OnDisable()
        {
            unRegisterEvent();
            Utility.showTGSDKBanber(false);
        }

        /// <summary>
        /// While a notice is wanted, it stays hidden for the first 2 seconds and is shown from 2 to
        /// 4 seconds; then the timer resets, giving a repeating cycle of 2 seconds hidden and 2
        /// seconds shown.
        /// </summary>
        void Update()
        {
            if (mNeedShowAINotice)
            {
                mShowAINoticeDelta += Time.deltaTime;
                if (mShowAINoticeDelta - 2f >= 0 && !mAINoticeShowing)
                {
                    mAINoticeShowing = true;
                    mShowAI.showAINotice();
                }
                if(mShowAINoticeDelta - 4f >= 0 && mAINoticeShowing)
                {
                    mAINoticeShowing = false;
                    mShowAINoticeDelta = 0;
                    mShowAI.showAINotice(false);
                }
            }
        }

        IEnumerator init()
        {
            yield return new WaitForEndOfFrame();
            // Robot icons must exist before initPlayer, because addPlayer hides the icon in each
            // slot a human takes.
            initRobotIcons();
            initPlayer();
            MonoSingleton<AudioManager>.Instance.changeBGM(BGMType.LevelChoice);

            // Until AllSceneLoadedEvent arrives, sync events are ignored whenever sceneLoaded
            // returned true.
            mWaitSceneLoaded = Singleton<CustomSteamClient>.Instance.sceneLoaded();
        }

        /// <summary>
        /// Humans are checked first, then the AI icons are scanned linearly by id, so robot voters
        /// can also be placed into gates; returns null for an unknown id.
        /// </summary>
        public UnitControl getPlayerControlByID(string id)
        {
            CharacterBase cb = null;
            if (mPlayers.TryGetValue(id, out cb))
            {
                return cb.GetComponent<UnitControl>();
            }
            else
            {
                foreach (var r in mRobotIcons)
                {
                    if (r.Value.mPlayerID.Equals(id))
                    {
                        return r.Value.GetComponent<UnitControl>();
                    }
                }
            }
            return null;
        }

        public List<CharacterBase> getAllPlayers()
        {
            return mPlayers.Values.ToList();
        }

        void initPlayer()
        {
            List<string> pms = new List<string>();
            if (ClientConfig.UseSteam)
            {
                List<PlayerInfo> steamMembers = Singleton<CustomSteamClient>.Instance.getCurrentMembers();
                for (int i = 0; i < steamMembers.Count; i++)
                {
                    pms.Add(Utility.getUserID(steamMembers[i]));
                }
            }
            else
            {
                LogicGame game = Singleton<LogicManager>.Instance.getCurrent() as LogicGame;
                pms = game.getCurrentPlayers();
            }
            // Sorting makes the spawn slot each id gets depend only on the set of ids, not on the
            // order the source listed them in.
            pms.Sort();
            for (int i = 0; i < pms.Count; i++)
            {
                addPlayer(pms[i]);
            }
            // With four ids, AI icons whose ids are not among them are hidden; an icon whose id
            // appears in the list stays visible.
            if (pms.Count == 4)
            {
                foreach (var ri in mRobotIcons)
                {
                    if (pms.FindIndex(p => { return p.Equals(ri.Value.mPlayerID); }) == -1)
                    {
                        ri.Value.gameObject.SetActive(false);
                    }
                }
            }
        }

        void initRobotIcons()
        {
            // The host id is made non-negative and used as the prefix of every robot id.
            long id = Singleton<CustomSteamClient>.Instance.getHostID();
            if (id < 0)
            {
                id *= -1;
            }
            string uid = id.ToString();
            for (int i = 0; i < Spawns.Count; i++)
            {
                GameObject r = Instantiate(Resources.Load("Prefab/Character/CharacterAIIcon")) as GameObject;
                r.transform.position = Spawns[i].position;
                r.transform.localScale = Vector3.one;
                // Slot i maps to control type 10 + i + 1, so slot 0 gets type 11 and the id
                // "<hostid>#11".
                PlayerContorlType ctT = (PlayerContorlType)(10 + (i + 1));
                CharacterBase cb = r.GetComponent<CharacterBase>();
                string rid = uid + "#" + (int)ctT;
                cb.Init(rid, ctT, true, false);
                mRobotIcons.Add(i, cb);
            }
        }

        void addPlayer(string id)
        {
            // The slot is the lowest one no human holds, so the third human of a full join lands on
            // Spawns[2] and hides mRobotIcons[2]; robot ids take no slot.
            int index = 0;
            while (mPlayerSlots.ContainsValue(index))
            {
                index++;
            }
            if (!Utility.isRobot(id))
            {
                GameObject player = (Instantiate(Resources.Load("Prefab/Character/Character")) as GameObject);
                player.transform.position = Spawns[index].position;
                player.transform.localScale = Vector3.one;

                CharacterBase cb = player.GetComponent<CharacterBase>();
                PlayerContorlType ct = PlayerContorlType.POther;
                // Only local players get their own control type; every other human is POther.
                if (Utility.isLocalPlayer(id))
                {
                    ct = Singleton<UserInfo>.Instance.getControlTypeByID(id);
                }
                cb.Init(id, ct, true, false);
                mPlayers.Add(id, cb);
                mPlayerSlots.Add(id, index);
                Debug.Log("Player:" + id + "  spawn position:" + player.transform.position);
                mRobotIcons[index].gameObject.SetActive(false);
            }
            // Restores a gate the Steam client already records for this id: the character is moved
            // onto the gate and entered into it, which also casts its vote through onTrigger.
            string gateID = Singleton<CustomSteamClient>.Instance.getGateID(id);
            Debug.Log("user id: " + id + "  gateID: " + gateID);
            var uc = MonoSingleton<PropsInSceneDatabase>.Instance.getUnitControlByID(gateID);
            if(uc != null)
            {
                var pb = uc.GetComponent<PropsBase>();
                if(pb != null)
                {
                    var player_cb = getPlayerControlByID(id);
                    player_cb.transform.position = pb.transform.position;
                    (pb as GateTrigger).enterGate(GameState.GS_LevelChoice, id);
                }
            }
        }

        void registerEvent()
        {
            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.NewPlayerEnterEvent, onNewPlayerEnter);
            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.GateChoiceEvent, onLevelChoice);
            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.PlayerSyncEvent, onPlayerSync);
            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.PlayerLeaveEvent, onPlayerLeave);
            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.AllSceneLoadedEvent, onAllSceneLoadedEvent);
            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.RemoveRobotEvent, onRemoveRobotEvent);
        }

        void unRegisterEvent()
        {
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.NewPlayerEnterEvent, onNewPlayerEnter);
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.GateChoiceEvent, onLevelChoice);
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.PlayerSyncEvent, onPlayerSync);
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.PlayerLeaveEvent, onPlayerLeave);
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.AllSceneLoadedEvent, onAllSceneLoadedEvent);
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.RemoveRobotEvent, onRemoveRobotEvent);
        }

        /// <summary>
        /// Each joined player is added in list order and takes the next free slot.
        /// </summary>
        void onNewPlayerEnter(EventBase eb)
        {
            JoinResp resp = eb.eventValue as JoinResp;
            for (int i = 0; i < resp.JoinPlayerList.Count; i++)
            {
                addPlayer(Utility.getUserID(resp.JoinPlayerList[i]));
            }
        }

        /// <summary>
        /// eventValue carries the voter id, data the level id and gateID the gate's identify.
        /// </summary>
        void onLevelChoice(EventBase eb)
        {
            GateChoiceEvent geb = (eb as GateChoiceEvent);
            string uid = geb.eventValue as string;
            // For a known voter: cancel drops the choice and decrements that level's count,
            // removing it at zero; the same level again without cancel is a duplicate and returns
            // without rechecking; a different level without cancel leaves both tallies unchanged.
            if (mSelects.ContainsKey(uid))
            {
                if (geb.cancel)
                {
                    mSelects.Remove(uid);
                    if (mLevelSelects.ContainsKey(geb.data))
                    {
                        mLevelSelects[geb.data]--;
                        if (mLevelSelects[geb.data] == 0)
                        {
                            mLevelSelects.Remove(geb.data);
                        }
                    }
                }
                else
                {
                    if (mSelects[uid] == geb.data)
                    {
                        //接收到重复协议，return出去
                        return;
                    }
                }
            }
            else if (!geb.cancel)
            {
                // An id with no recorded choice entering a gate is recorded and counted for geb.data.
                mSelects[uid] = geb.data;
                if (mLevelSelects.ContainsKey(geb.data))
                {
                    mLevelSelects[geb.data] += 1;
                }
                else
                {
                    mLevelSelects.Add(geb.data, 1);
                }
                // The host reports robot votes to the Steam client together with the gate id.
                if (!geb.cancel && Singleton<CustomSteamClient>.Instance.isHost() && Utility.isRobot(uid))
                {
                    Singleton<CustomSteamClient>.Instance.addRobot(uid, geb.gateID);
                }
            }
            checkPlayer();
        }

        /// <summary>
        /// Non-hosts return at once, so only the host ever starts the game.
        /// </summary>
        void checkPlayer()
        {
            if (ClientConfig.UseSteam)
            {
                if (!Singleton<CustomSteamClient>.Instance.isHost())
                {
                    return;
                }
            }
            else
            {
                LogicGame game = Singleton<LogicManager>.Instance.getCurrent() as LogicGame;
                if (!game.isHost)
                {
                    return;
                }
            }
            // Only humans in mPlayers must have chosen; robot choices add to the tallies but are
            // not required.
            bool everyoneSelected = true;
            foreach (var p in mPlayers)
            {
                if (!mSelects.ContainsKey(p.Key))
                {
                    everyoneSelected = false;
                    break;
                }
            }
            if (everyoneSelected)
            {
                // At least two choices in total are needed; a lone human with no robot votes gets
                // the AI notice instead.
                if (mSelects.Count > 1)
                {
                    mNeedShowAINotice = false;
                    if (mShowAI != null)
                        mShowAI.showAINotice(false);
                    int count = mLevelSelects.Count;

                    // Levels are sorted by vote count, highest first; OrderByDescending is stable,
                    // so equal counts keep the dictionary's enumeration order.
                    var sortedSelectedlevels = mLevelSelects.OrderByDescending(o => o.Value).ToList();

                    int selected_level = 0;
                    // With four or more distinct levels no case matches and selected_level stays
                    // 0.
                    switch (count)
                    {
                        case 1:
                            {
                                var sl = sortedSelectedlevels[0];
                                selected_level = sl.Key;
                            }
                            break;
                        case 2:
                            {
                                var sl = sortedSelectedlevels[0];
                                // Two levels: an equal split such as 2 to 2 picks index 0 or 1
                                // with Random.Range(0, 2), whose int upper bound is excluded;
                                // otherwise the leader wins, as in 3 to 1.
                                if (sl.Value == sortedSelectedlevels[1].Value)
                                {
                                    int rand = UnityEngine.Random.Range(0, 2);
                                    var sl1 = sortedSelectedlevels[rand];
                                    selected_level = sl1.Key;
                                }
                                else
                                {
                                   var sl2 = sortedSelectedlevels[0];
                                    selected_level = sl2.Key;
                                }
                            }
                            break;
                        case 3:
                            {
                                var sl = sortedSelectedlevels[0];
                                // Three levels: a top count above 1 wins outright, as in 2-1-1;
                                // with 1-1-1 one of the three is drawn at random.
                                if (sl.Value > 1)
                                {
                                    var sl2 = sortedSelectedlevels[0];
                                    selected_level = sl2.Key;
                                }
                                else
                                {
                                    int rand = UnityEngine.Random.Range(0, 3);
                                    var sl1 = sortedSelectedlevels[rand];
                                    selected_level = sl1.Key;
                                }
                            }
                            break;
                    }
                    // The chosen level id goes to the Steam client or to the local game, depending
                    // on ClientConfig.UseSteam.
                    if (ClientConfig.UseSteam)
                    {
                        Singleton<CustomSteamClient>.Instance.gameStart(selected_level);
                    }
                    else
                    {
                        LogicGame game = Singleton<LogicManager>.Instance.getCurrent() as LogicGame;
                        game.gameStart(selected_level);
                    }
                }
                else
                {
                    // The timer restarts so the notice first appears 2 seconds later, on the first
                    // active AI icon.
                    mNeedShowAINotice = true;
                    mShowAINoticeDelta = 0;
                    foreach (var r in mRobotIcons)
                    {
                        if (r.Value.gameObject.activeSelf)
                        {
                            mShowAI = r.Value.GetComponent<AIIconProps>();
                            break;
                        }
                    }
                }
            }
            else
            {
                // Any human still without a choice cancels a pending notice.
                mNeedShowAINotice = false;
                if (mShowAI != null)
                    mShowAI.showAINotice(false);
            }
        }

        void onPlayerSync(EventBase eb)
        {
            // Sync data is dropped while scenes are still loading.
            if (mWaitSceneLoaded)
            {
                return;
            }
            SyncEvent se = eb.eventValue as SyncEvent;
            string uid = Utility.getUserID(se.Uid, se.LocalID);

            CharacterBase cb = null;
            if (mPlayers.TryGetValue(uid, out cb))
            {
                cb.handleSyncData(se);
            }
            // Ids that are not humans are matched only against active AI icons.
            if (cb == null)
            {
                foreach (var r in mRobotIcons)
                {
                    if (r.Value.gameObject.activeSelf && r.Value.mPlayerID.Equals(uid))
                    {
                        r.Value.handleSyncData(se);
                    }
                }
            }
        }

        void onPlayerLeave(EventBase eb)
        {
            string uid = eb.eventValue as string;

            CharacterBase cb = null;
            if (mPlayers.TryGetValue(uid, out cb))
            {
                // The character's catch is cancelled before the object is destroyed.
                cb.mCharCatch.cancelCatch();
                Destroy(cb.gameObject);
                mPlayers.Remove(uid);
                removeSelect(uid);
                // Reactivates the AI icon in the slot the leaving human held.
                int slot;
                if (mPlayerSlots.TryGetValue(uid, out slot))
                {
                    mRobotIcons[slot].gameObject.SetActive(true);
                    mPlayerSlots.Remove(uid);
                }
            }
            // Runs even when the id was not a human, so the host rechecks the votes after every
            // leave.
            checkPlayer();
        }

        void onAllSceneLoadedEvent(EventBase eb)
        {
            mWaitSceneLoaded = false;
        }

        /// <summary>
        /// Drops the voter's choice and decrements that level's count, removing it at zero.
        /// </summary>
        private void removeSelect(string uid)
        {
            int level;
            if (mSelects.TryGetValue(uid, out level))
            {
                mSelects.Remove(uid);
                if (mLevelSelects.ContainsKey(level))
                {
                    mLevelSelects[level]--;
                    if (mLevelSelects[level] == 0)
                    {
                        mLevelSelects.Remove(level);
                    }
                }
            }
        }
        /// <summary>
        /// Destroys the AI icon with this id and clears its choice, then places a fresh icon with
        /// the same id at the same spawn and leaves it inactive.
        /// </summary>
        void onRemoveRobotEvent(EventBase eb)
        {
            string uid = eb.eventValue as string;
            int removeRobot = -1;
            foreach (var r in mRobotIcons)
            {
                CharacterBase cb = r.Value;
                if (cb.mPlayerID.Equals(uid))
                {
                    cb.mCharCatch.cancelCatch();
                    Destroy(r.Value.gameObject);
                    removeSelect(uid);
                    removeRobot = r.Key;
                    break;
                }
            }
            if (removeRobot != -1)
            {
                string id;
                long hostID = Singleton<CustomSteamClient>.Instance.getHostID();
                if (hostID < 0)
                {
                    hostID *= -1;
                }
                id = hostID.ToString();
                GameObject r = Instantiate(Resources.Load("Prefab/Character/CharacterAIIcon")) as GameObject;
                r.transform.position = Spawns[removeRobot].position;
                // Uses the same id scheme as initRobotIcons: slot 2 gets type 13 and the id
                // "<hostid>#13".
                PlayerContorlType ctT = (PlayerContorlType)(10 + (removeRobot + 1));
                CharacterBase cb = r.GetComponent<CharacterBase>();
                string rid = id + "#" + (int)ctT;
                cb.Init(rid, ctT, true, false);
                mRobotIcons[removeRobot] = cb;
                r.SetActive(false);
            }
        }
    }
}
