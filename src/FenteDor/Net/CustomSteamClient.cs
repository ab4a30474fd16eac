/*
 * Keeps the client side of a small multiplayer room: who is in it, which session hosts, the game
 * state, levels, rounds and scores. The host is the peer whose message handler points at this
 * machine's own server, which isHost checks. Most outgoing actions build a protobuf message, pack
 * it with Utility.pack into a Pw.Any and send it through mMsgHandler; many host-side actions then
 * call the matching on* handler directly so the host updates its own state. The on* handlers parse
 * incoming messages, update mPlayers, mWaitPlayers and mLoadingPlayers, and raise EventDispatcher
 * events for the UI and game objects. update() must run each frame after initialise; it drives the
 * loading and scene-load timeouts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf;
using Pw;
using UnityEngine;
using FenteDor.ConfigTable;
using FenteDor.Unit;
using UnityEngine.Events;
using FenteDor.Unit.Character;
using FenteDor.UI;

namespace FenteDor.Net
{
    /// <summary>
    /// One shared instance holds all room state. initialise must run first, because mMsgHandler is
    /// created there and many methods use it without a null check.
    /// </summary>
    public class CustomSteamClient : Singleton<CustomSteamClient>
    {
        /// <summary>
        /// Starts offline; initialise and createDefaultLobby switch it to online when the logged-in
        /// flag is set.
        /// </summary>
        private GameMode mGameMode = GameMode.GM_Offline;
        /// <summary>
        /// Host session id as reported to lidgrenHostResponse. Host role itself is decided from
        /// mMsgHandler's host id, not from this field.
        /// </summary>
        private ulong mHostID;
        /// <summary>
        /// This client's session id. It forms the session part of every local player key built by
        /// Utility.getUserID.
        /// </summary>
        private ulong mSelfID;
        /// <summary>
        /// Keyed by session id string, not by full player key, so a session with several local
        /// players has one entry. The value turns true once that session reports its scene loaded.
        /// Robots are never added.
        /// </summary>
        private Dictionary<string, bool> mLoadingPlayers = new Dictionary<string, bool>();
        private bool mGuide = false;
        private bool mSteamLoggedStatus = false;
        /// <summary>
        /// Active players keyed by Utility.getUserID (session plus local id). Includes robots and
        /// every local player of every session.
        /// </summary>
        private Dictionary<string, PlayerInfo> mPlayers = new Dictionary<string, PlayerInfo>();
        private Dictionary<string, PlayerInfo> mWaitPlayers = new Dictionary<string, PlayerInfo>();  //等下回合进入的玩家
        /// <summary>
        /// Distinct session ids in the room; addSession refuses duplicates.
        /// </summary>
        private List<ulong> mAllSessions = new List<ulong>();
        /// <summary>
        /// Key of the player who scored last through addScore. Empty means the round had no winner.
        /// </summary>
        private string mRoundWinner = string.Empty;
        private GameState mGameState;
        private int mCurrentLevelID;
        /// <summary>
        /// The winner's score before this round's point (Score - 1). afterSettlement ends the match
        /// when it is at least 2.
        /// </summary>
        private int mWinnerLastScore = 0;
        private int mRoundNumber = 0;
        private bool mInitialise = false;
        private bool mMatching = false;
        private bool mJoining = false;
        private bool mEnteringLobby = false;
        /// <summary>
        /// Counts cancellations that happened while a lobby entry was in progress.
        /// </summary>
        private int mIgnoreEnterLobby = 0;
        /// <summary>
        /// Seed from the last GameStart or RoundRestart, handed out by getRandomSeed.
        /// </summary>
        private int mCurrentSeed = 0;
        /// <summary>
        /// Level ids offered at the level gates, indexed by gate. randomLevelInfo fills it with
        /// three distinct values, and clients copy it from host messages.
        /// </summary>
        private List<int> mLevelGateInfo = new List<int>();

        private bool mNeedShowRandom = true;

        /// <summary>
        /// Set when a scene switch is expected. While set, update counts mShowLoadingTime and falls
        /// back to a default lobby after 10 seconds; sceneLoaded clears it.
        /// </summary>
        private bool mNeedShowLoading = false;
        private float mShowLoadingTime = 0;

        private ServerStateDetector mServerStateDetector;
        /// <summary>
        /// Set by sceneLoaded while waiting for every peer to finish loading.
        /// checkWaitAllSceneLoaded gives up after 5 seconds on the host and 7 on a client.
        /// </summary>
        private bool mWaitAllSceneLoaded = false;
        private float mWaitAllSceneLoadedTime = 0;

        /// <summary>
        /// Set when the settlement screen ends. changeHostCompleted runs afterSettlement again if
        /// it is still set after a host switch, so the match does not stall.
        /// </summary>
        private bool mSettlementWaitForNext = false;
        private bool mChangeHost = false;
        private bool mDefaultLobbyEntering = false;

        /// <summary>
        /// Passed to every mMsgHandler.setHost call; updated by setRoomServerState.
        /// </summary>
        private bool mRoomServerIsOnline = false;

        /// <summary>
        /// Owns the network traffic. It is created in initialise with mSelfID and released in
        /// destroy.
        /// </summary>
        private MsgHandler mMsgHandler;
        /// <summary>
        /// Sent with the next JoinRequest, then reset to false.
        /// </summary>
        private bool mInvited = false;

        public void initialise()
        {
            // Repeated calls do nothing, so the handler and detector are created only once.
            if (mInitialise)
            {
                return;
            }

            mGameState = GameState.GS_None;

            // Clock ticks give each launch its own id; the same value is the session part of local
            // player keys.
            mSelfID = (ulong)DateTime.Now.Ticks;

            // As written here, the flag is true, so the mode below resolves to online.
            mSteamLoggedStatus = true;

            EventDispatcher.Instance.DispatchEvent(EventNames.SteamOnlineStatusUpdateEvent, mSteamLoggedStatus.ToString());

            mGameMode = mSteamLoggedStatus ? GameMode.GM_Online : GameMode.GM_Offline;

            Debug.Log("Steam logged status:" + mSteamLoggedStatus);

            UserInfo.Instance.setBaseInfo(mSelfID.ToString(), Utility.GenerateChineseWord(3), string.Empty);

            UserInfo.Instance.addLocalPlayer(PlayerContorlType.P1);

            // Built after mSelfID is set because the handler takes that id.
            mMsgHandler = new MsgHandler(mSelfID);

            mServerStateDetector = new ServerStateDetector();
            // The detector is destroyed again in setRoomServerState once a state is reported.
            mServerStateDetector.Detect(ClientConfig.Instance.config.ServerIP, ClientConfig.Instance.config.Port);

            mInitialise = true;
        }

        public void lidgrenHostResponse(long hostLidngreID, ulong hostID)
        {
            // Recorded before the branch so the host session id is known in both cases.
            mHostID = hostID;

            Debug.Log("lidgrenHostResponse:" + hostLidngreID);

            // A nonzero id means an existing host was found: point the handler at it and ask to
            // join. Zero means none was found: open this machine's server and become host.
            if (hostLidngreID != 0)
            {
                mMsgHandler.setHost(mHostID, hostLidngreID, string.Empty, string.Empty, mRoomServerIsOnline);

                sendJoinGame();
            }
            else
            {
                CustomSteamServer.Instance.lidgrenServerSocket.openServer();

                // Pointing the handler at the local server's id makes isHost() true, which
                // enterLevelChoice requires before it does anything.
                mMsgHandler.setHost(mSelfID, CustomSteamServer.Instance.getLidgrenHostID(), string.Empty, string.Empty, mRoomServerIsOnline);

                enterLevelChoice();
            }
        }

        public void matchLobby()
        {
            mMsgHandler.requestHostList();
        }

        // 获取房间备用方式,比如超时
        public void createDefaultLobby(bool alreadyInLobby = false)
        {
            if (!alreadyInLobby)
            {
                // The property setter is used so a GameStateChangeEvent is raised.
                gameState = GameState.GS_Lobby;

                ColorGenerator.Instance.reset();
            }

            if (mSteamLoggedStatus)
            {
                mGameMode = GameMode.GM_Online;

                CustomSteamServer.Instance.initialise(false);

                addSession(mSelfID);

                var lidgrenHostID = CustomSteamServer.Instance.getLidgrenHostID();

                mMsgHandler.setHost(mSelfID, lidgrenHostID, UserInfo.Instance.isp, UserInfo.Instance.countryCode, mRoomServerIsOnline);

                // An empty room is seeded with one entry per local player, each with a fresh
                // colour. An existing room keeps its players, and the colour generator is rebuilt
                // from their hues so new colours do not repeat theirs.
                if (mPlayers.Count == 0)
                {
                    var localPlayer = UserInfo.Instance.getLocalPlayerList();
                    for (int i = 0; i < localPlayer.Count; i++)
                    {
                        Debug.Log("player id = " + localPlayer[i]);
                        PlayerInfo playerInfo = new PlayerInfo();
                        playerInfo.Uid = mSelfID;
                        playerInfo.LocalID = int.Parse(Utility.getLocalID(localPlayer[i]));
                        playerInfo.Score = 0;
                        playerInfo.GateID = 0;
                        playerInfo.HueValue = ColorGenerator.Instance.genertatorColor();

                        // Dictionary.Add throws if two local players produce the same key.
                        mPlayers.Add(Utility.getUserID(playerInfo), playerInfo);
                    }

                    EventDispatcher.Instance.DispatchEvent(EventNames.EnterLobbyEvent);
                }
                else
                {
                    ColorGenerator.Instance.reset();
                    foreach (var info in mPlayers)
                    {
                        ColorGenerator.Instance.setUsedColor(info.Value.HueValue);
                    }
                }
            }
        }

        public void leaveLobby()
        {
            // The server is cleared before clearData, which also disconnects mMsgHandler.
            CustomSteamServer.Instance.clear();

            clearData();
        }

        public void setRoomServerState(bool online)
        {
            var state = online ? "online" : "offline";

            Debug.Log("Server state: " + state);

            // Later setHost calls pass this flag on; the detector has done its job and is
            // released.
            mRoomServerIsOnline = online;

            mServerStateDetector.destroy();
        }

        public void addLocalPlayerInLobby(PlayerContorlType type)
        {
            Debug.Log("addLocalPlayerInLobby " + type);

            // UserInfo assigns the new player's uid; its local id part is parsed below and must be
            // numeric, or int.Parse throws.
            string uid = UserInfo.Instance.addLocalPlayer(type);

            if (mSteamLoggedStatus)
            {
                var req = new AddLocalPlayerReq();
                req.SessionID = mSelfID;
                req.LocalID = int.Parse(Utility.getLocalID(uid));
                Pw.Any data = Utility.pack(OPCode.OPCode_AddLocalPlayerReq, req);

                // The host handles the request itself; onAddLocalPlayerReq assigns a colour and
                // broadcasts the response. A client sends it to the host and waits for that
                // response.
                if (isHost())
                {
                    onAddLocalPlayerReq(data);
                }
                else
                {
                    mMsgHandler.send(data);
                }
            }
            else
            {
                // Offline path: the player is added directly with a new colour and no round
                // message.
                PlayerInfo player = new PlayerInfo();
                player.Uid = mSelfID;
                player.LocalID = int.Parse(Utility.getLocalID(uid));
                player.HueValue = ColorGenerator.Instance.genertatorColor();
                player.Score = 0;
                player.GateID = 0;
                mPlayers.Add(uid, player);
                EventDispatcher.Instance.DispatchEvent(EventNames.NewLocalPlayerEnterEvent, player);
            }
        }

        /// <summary>
        /// Leave true removes the player in onCancelLeaveLobbyWithGate. Both values raise
        /// LeaveLobbyWithGateEvent there.
        /// </summary>
        public void LeaveLobbyWithGate(string uid, bool leave)
        {
            var req = new LeaveLobbyWithGate();
            req.PlayerID = ulong.Parse(Utility.getSessionID(uid));
            req.LocalID = int.Parse(Utility.getLocalID(uid));
            req.Leave = leave;

            Pw.Any setupdata = Utility.pack(OPCode.OPCode_LeaveLobbyWithGate, req);
            mMsgHandler.send(setupdata);

            // The host also runs the handler itself so its own player table changes too.
            if (isHost())
            {
                onCancelLeaveLobbyWithGate(setupdata);
            }
        }

        /// <summary>
        /// uid must be session id and local id in the form Utility's helpers parse, and gateID a
        /// decimal number. The robot gets a fresh colour and score 0.
        /// </summary>
        public void addRobot(string uid, string gateID)
        {
            AddRobotNotice notice = new AddRobotNotice();
            notice.PlayerInfo = new PlayerInfo();
            notice.PlayerInfo.HueValue = ColorGenerator.Instance.genertatorColor();
            notice.PlayerInfo.LocalID = int.Parse(Utility.getLocalID(uid));
            notice.PlayerInfo.Uid = ulong.Parse(Utility.getSessionID(uid));
            notice.PlayerInfo.Score = 0;
            notice.PlayerInfo.GateID = ulong.Parse(gateID);

            Pw.Any setupdata = Utility.pack(OPCode.OPCode_AddRobotNotice, notice);
            mMsgHandler.send(setupdata);

            // Applied locally whatever the role, so the sender's mPlayers holds the robot right
            // away.
            onAddRobotNotice(setupdata);
        }

        public void enterGate(string uid, string gateID)
        {
            // The local gate is updated only for known players, but the message is sent either
            // way. It carries the current game state, and onEnterGate ignores it on the host.
            if (mPlayers.ContainsKey(uid))
            {
                mPlayers[uid].GateID = ulong.Parse(gateID);
            }

            EnterGate req = new EnterGate();
            req.PlayerID = ulong.Parse(Utility.getSessionID(uid));
            req.LocalID = int.Parse(Utility.getLocalID(uid));
            req.GateID = ulong.Parse(gateID);
            req.GameState = (int)mGameState;
            Pw.Any data = Utility.pack(OPCode.OPCode_EnterGate, req);

            mMsgHandler.send(data);
        }

        public void leaveLevelGate(string uid)
        {
            // The indexer throws KeyNotFoundException if uid is not in mPlayers, so callers must
            // pass a current player.
            mPlayers[uid].GateID = 0;

            var req = new LeaveLevelGate();
            req.Uid = ulong.Parse(Utility.getSessionID(uid));
            req.LocalID = int.Parse(Utility.getLocalID(uid));

            Pw.Any data = Utility.pack(OPCode.OPCode_LeaveLevelGate, req);

            mMsgHandler.send(data);

            if (isHost())
            {
                onLeaveLevelGate(data);
            }
        }

        public void sendJoinGame()
        {
            LogManager.Instance.log("sendJoinGame");

            // Stays true until onJoinResp; while it is true, setting isMatching abandons the join.
            mJoining = true;

            JoinRequest req = new JoinRequest();
            req.SessionID = mSelfID;
            req.Invited = mInvited;
            req.IspCode = (int)Utility.getISPCode(UserInfo.Instance.isp);
            req.CountryCode = (int)Utility.getCountryCode(UserInfo.Instance.countryCode);
            var ip = PlayerPrefs.GetString("IP");
            // The address comes from the "IP" player preference and is sent as a number.
            req.Ip = (ulong)Utility.IPToLong(ip);

            var localPlayer = UserInfo.Instance.getLocalPlayerList();
            // Every entry carries mSelfID as Uid; onJoinRequest rejects the whole request if any
            // entry's Uid differs from SessionID.
            for (int i = 0; i < localPlayer.Count; i++)
            {
                PlayerInfo playerInfo = new PlayerInfo();
                playerInfo.Uid = mSelfID;
                playerInfo.LocalID = int.Parse(Utility.getLocalID(localPlayer[i]));
                playerInfo.Score = 0;
                playerInfo.GateID = 0;
                req.PlayerList.Add(playerInfo);
            }

            Pw.Any data = Utility.pack(OPCode.OPCode_JoinRequest, req);

            mMsgHandler.send(data, true /* 加入房间消息可靠发送 */);

            // An invitation applies to one join attempt only.
            mInvited = false;
        }

        public void gameStart(int level, bool guide = false)
        {
            mGuide = guide;
            if (mSteamLoggedStatus)
            {
                // Online start: the loading table is rebuilt with one false entry per distinct
                // human session, so sceneLoaded and onPlayerSceneLoaded can tell when everyone is
                // ready.
                mLoadingPlayers.Clear();
                foreach (var player in mPlayers)
                {
                    if (Utility.isRobot(player.Key))
                    {
                        continue;
                    }
                    var sessionID = Utility.getSessionID(player.Key);
                    if (mLoadingPlayers.ContainsKey(sessionID))
                    {
                        continue;
                    }
                    mLoadingPlayers.Add(sessionID, false);
                }
                GameStart req = new GameStart();
                req.SessionID = mSelfID;
                // The tick count is narrowed to int for the shared seed; every peer seeds from
                // this same value in onGameStart.
                req.RandomSeed = (int)DateTime.Now.Ticks;
                req.Level = level;

                Pw.Any data = Utility.pack(OPCode.OPCode_GameStart, req);

                mMsgHandler.send(data);

                // Only the host applies the start to its own state here; other peers apply it in
                // onGameStart.
                if (isHost())
                {
                    onGameStart(data);
                }
            }
            else
            {
                // Offline start: scores are reset and round 1 begins at once, with no loading
                // wait.
                mSettlementWaitForNext = false;
                mRoundWinner = string.Empty;

                foreach (var item in mPlayers)
                {
                    item.Value.Score = 0;
                }

                mCurrentLevelID = level;
                gameState = GameState.GS_Game;
                mRoundNumber = 1;
            }
        }

        public void roundRestart()
        {
            if (mSteamLoggedStatus)
            {
                // Online, only the host may start a new round; other calls are ignored.
                if (!isHost())
                {
                    return;
                }

                RoundRestart req = new RoundRestart();
                req.SessionID = mSelfID;
                req.RandomSeed = (int)DateTime.Now.Ticks;
                req.Level = mCurrentLevelID;

                Pw.Any data = Utility.pack(OPCode.OPCode_RoundRestart, req);

                mMsgHandler.send(data);

                // The host applies its own restart through the same handler the other peers use.
                onRoundRestart(data);
            }
            else
            {
                mSettlementWaitForNext = false;

                mRoundWinner = string.Empty;

                // Writing the field directly skips the GameStateChangeEvent the property would
                // raise.
                if (mGameState == GameState.GS_WaitGame)
                {
                    mGameState = GameState.GS_Game;
                }

                ++mRoundNumber;

                EventDispatcher.Instance.DispatchEvent(EventNames.GameRoundRestartEvent);
            }
        }

        public void playerDead(string id)
        {
            // Only the host announces deaths. It raises PlayerDeadEvent with the same notice it
            // sends, so its own game reacts too.
            if (!isHost())
            {
                return;
            }

            PlayerDeadNotice notice = new PlayerDeadNotice();
            notice.SessionID = mSelfID;
            notice.DeadPlayerID = ulong.Parse(Utility.getSessionID(id));
            notice.LocalID = int.Parse(Utility.getLocalID(id));
            Pw.Any data = Utility.pack(OPCode.OPCode_PlayerDeadNotice, notice);

            mMsgHandler.send(data);

            EventDispatcher.Instance.DispatchEvent(EventNames.PlayerDeadEvent, notice);
        }

        public void playerBodyDestroy(string id, string propsID)
        {
            // Host only; the body's props id must be a decimal number.
            if (!isHost())
            {
                return;
            }

            PlayerBodyDestroy req = new PlayerBodyDestroy();
            req.PlayerID = ulong.Parse(Utility.getSessionID(id));
            req.LocalID = int.Parse(Utility.getLocalID(id));
            req.PropsID = ulong.Parse(propsID);
            Pw.Any data = Utility.pack(OPCode.OPCode_PlayerBodyDestroy, req);

            mMsgHandler.send(data);

            EventDispatcher.Instance.DispatchEvent(EventNames.PlayerBodyDestroyEvent, req);
        }

        /// <summary>
        /// Host only. targetID is parsed whole as the target id; locally the catch is cancelled on
        /// the CharacterCatch found on the target's parents, if any.
        /// </summary>
        public void cancelCatch(string targetID)
        {
            if (!isHost())
            {
                return;
            }
            CancelCatchStateEvent req = new CancelCatchStateEvent();
            req.Uid = mSelfID;
            req.TargetID = ulong.Parse(targetID);

            Pw.Any data = Utility.pack(OPCode.OPCode_CancelCatchStateEvent, req);

            mMsgHandler.send(data);

            UnitControl control = MonoSingleton<PropsInSceneDatabase>.Instance.getUnitControlByID(targetID);
            if (control != null)
            {
                var catch_ = control.GetComponentInParent<CharacterCatch>();
                if (catch_ != null)
                {
                    catch_.cancelCatch();
                }
            }
        }

        public void settlementEvent()
        {
            if (mSteamLoggedStatus)
            {
                if (!isHost())
                {
                    return;
                }

                SettlementEvent req = new SettlementEvent();
                req.Uid = mSelfID;

                // No winner is sent as WinnerID 0 and LocalID 0, which onSettlementEvent turns
                // back into an empty winner.
                if (mRoundWinner == string.Empty)
                {
                    req.WinnerID = 0;
                    req.LocalID = 0;
                }
                else
                {
                    req.WinnerID = ulong.Parse(Utility.getSessionID(mRoundWinner));
                    req.LocalID = int.Parse(Utility.getLocalID(mRoundWinner));
                }

                foreach (var item in mPlayers)
                {
                    // The full player list carries every score, so clients copy scores rather than
                    // count them.
                    req.PlayerList.Add(item.Value);
                }

                if (mPlayers.ContainsKey(mRoundWinner))
                {
                    // Example: the winner went from 2 to 3 in addScore, so mWinnerLastScore
                    // becomes 2 and afterSettlement ends the match.
                    mWinnerLastScore = mPlayers[mRoundWinner].Score - 1;
                }

                Pw.Any data = Utility.pack(OPCode.OPCode_SettlementEvent, req);

                mMsgHandler.send(data);

                // On the host, onSettlementEvent skips its score block and only opens the
                // settlement UI when in GS_Game.
                onSettlementEvent(data);
            }
            else
            {
                if (mPlayers.ContainsKey(mRoundWinner))
                {
                    mWinnerLastScore = mPlayers[mRoundWinner].Score - 1;
                }

                // Offline, settlement opens directly without a message.
                Main.Instance.getUIManager().open(UIManager.UIType.UI_Settlement);
            }
        }

        /// <summary>
        /// 结算界面结束，服务器要继续游戏
        /// </summary>
        public void afterSettlement()
        {
            // Set before the guards so that, if a host switch is in progress, changeHostCompleted
            // can call this again once it ends.
            mSettlementWaitForNext = true;

            if (mChangeHost)
            {
                return;
            }

            if (!isHost())
            {
                return;
            }

            // A lone player goes back to the lobby instead of playing another round.
            if (mPlayers.Count == 1)
            {
                //关闭结算UI
                gameState = GameState.GS_Lobby;
                MonoSingleton<UIManager>.Instance.close(UIManager.UIType.UI_Settlement);
                return;
            }

            // Example: a winner whose score went from 2 to 3 has last score 2 and the match ends
            // with level choice; one who went from 1 to 2 has last score 1, so the next round
            // starts.
            if (mRoundWinner != string.Empty && mWinnerLastScore >= 2)
            {
                mRoundWinner = string.Empty;

                //进入选关阶段
                foreach (var item in mPlayers)
                {
                    item.Value.Score = 0;
                }

                mWinnerLastScore = 0;
                enterLevelChoice();
            }
            else
            {
                roundRestart();
            }
        }

        public void addScore(string id)
        {
            // Unknown ids are ignored; otherwise that player becomes the round winner, so the last
            // scorer wins.
            if (mPlayers.ContainsKey(id))
            {
                ++mPlayers[id].Score;
                mRoundWinner = id;
            }
        }

        public bool sceneLoaded()
        {
            // Returns false unless a scene switch was armed by a game start, level choice or join,
            // so stray scene loads report nothing.
            if (!mNeedShowLoading)
            {
                return false;
            }

            MonoSingleton<UIManager>.Instance.open(UIManager.UIType.UI_Loading);

            // Starts the timer that checkWaitAllSceneLoaded uses to stop waiting for peers.
            mWaitAllSceneLoaded = true;
            mWaitAllSceneLoadedTime = 0;

            if (isHost())
            {
                // The host marks its own session loaded directly, since it does not send
                // SceneLoaded to itself.
                if (mLoadingPlayers.ContainsKey(mSelfID.ToString()))
                {
                    mLoadingPlayers[mSelfID.ToString()] = true;

                    Debug.Log(mSelfID + " 场景加载完成");

                    // completed becomes true when some session is still loading; the broadcast
                    // happens only when it stays false.
                    bool completed = false;
                    foreach (var player in mLoadingPlayers)
                    {
                        if (!player.Value)
                        {
                            completed = true;
                            break;
                        }
                    }

                    if (!completed)
                    {
                        // Cleared before broadcasting so later SceneLoaded messages find no entry
                        // and trigger nothing.
                        mLoadingPlayers.Clear();

                        Debug.Log("所有人加载完成!");

                        var req = new AllPlayerSceneLoaded();
                        req.SessionID = mSelfID;
                        Pw.Any data = Utility.pack(OPCode.OPCode_AllPlayerSceneLoaded, req);
                        mMsgHandler.send(data);
                        onAllPlayerSceneLoaded(data);
                    }
                }
            }
            else
            {
                var req = new SceneLoaded();
                req.SessionID = mSelfID;
                Pw.Any data = Utility.pack(OPCode.OPCode_SceneLoaded, req);

                // Clients report with the reliable flag set, because a lost report keeps the host
                // waiting until its 5-second timeout.
                mMsgHandler.send(data, true);

                Debug.Log("send SceneLoaded to host!");
            }

            // Disarms update's 10-second loading fallback.
            mNeedShowLoading = false;

            return true;
        }

        public void enterLevelChoice()
        {
            // Only the host picks levels; it sends them and applies them through
            // onEnterLevelChoice.
            if (!isHost())
            {
                return;
            }

            if (mSteamLoggedStatus)
            {
                // Rebuilt like gameStart's table: one false entry per distinct human session.
                mLoadingPlayers.Clear();
                foreach (var player in mPlayers)
                {
                    if (Utility.isRobot(player.Key))
                    {
                        continue;
                    }
                    var sessionID = Utility.getSessionID(player.Key);
                    if (mLoadingPlayers.ContainsKey(sessionID))
                    {
                        continue;
                    }
                    mLoadingPlayers.Add(sessionID, false);
                }

                EnterLevelChoice req = new EnterLevelChoice();
                req.SessionID = mSelfID;

                // Run before copying so the message carries the newly picked gates.
                randomLevelInfo();

                req.LevelGateInfo.AddRange(mLevelGateInfo);

                Pw.Any data = Utility.pack(OPCode.OPCode_EnterLevelChoice, req);

                mMsgHandler.send(data);

                onEnterLevelChoice(data);
            }
            else
            {
                // Offline, new gates are picked and round counters reset without a loading wait.
                randomLevelInfo();

                gameState = GameState.GS_LevelChoice;

                mWinnerLastScore = 0;
                mRoundNumber = 0;
            }
        }

        public void generateProps(int index, List<BoomInfo> boomList)
        {
            // Host only; the spawn event is raised locally in either mode, and the message is sent
            // only when online.
            if (!isHost())
            {
                return;
            }

            var req = new BoomCreate();
            req.SessionID = mSelfID;
            req.Index = index;
            req.BoomList.AddRange(boomList);

            if (mSteamLoggedStatus)
            {
                Pw.Any data = Utility.pack(OPCode.OPCode_BoomCreate, req);

                mMsgHandler.send(data);
            }

            EventDispatcher.Instance.DispatchEvent(EventNames.BoomCreateEvent, req);
        }

        public void boomFire(string boomID, Vector3 pos, bool isCreatExplode)
        {
            if (!isHost())
            {
                return;
            }

            var req = new BoomFire();
            req.BoomID = ulong.Parse(boomID);
            req.FirPos = new Position2();
            // Positions go over the wire as integer hundredths, cut toward zero: x = 1.237 becomes
            // 123.
            int x = (int)(pos.x * 100.0f);
            req.FirPos.X = x;
            int y = (int)(pos.y * 100.0f);
            req.FirPos.Y = y;
            req.CreatExplode = isCreatExplode;

            Pw.Any data = Utility.pack(OPCode.OPCode_BoomFire, req);

            mMsgHandler.send(data);

            EventDispatcher.Instance.DispatchEvent(EventNames.BoomFireEvent, req);
        }

        public void addEffectToProps(string targetID, Vector3 pos, Vector2 effect)
        {
            if (!isHost())
            {
                return;
            }

            var req = new PropsAddForceEvent();
            req.PropsID = ulong.Parse(targetID);
            req.CurrentPos = new Position2();
            int x = (int)(pos.x * 100.0f);
            req.CurrentPos.X = x;
            int y = (int)(pos.y * 100.0f);
            req.CurrentPos.Y = y;
            req.Effect = new Position2();
            // The force vector uses the same hundredths scaling as the position.
            req.Effect.X = (int)(effect.x * 100.0f);
            req.Effect.Y = (int)(effect.y * 100.0f);
            Pw.Any data = Utility.pack(OPCode.OPCode_PropsAddForceEvent, req);

            mMsgHandler.send(data);

            EventDispatcher.Instance.DispatchEvent(EventNames.PropsAddForceEvent, req);
        }

        public void sendPropsSyncEvent(string id, Vector3 pos, Vector2 fallSpeed, bool left, bool right, bool bottom, bool isMagic)
        {
            if (!isHost())
            {
                return;
            }

            var req = new PropsSyncEvent();
            req.PropsID = ulong.Parse(id);

            req.CurrentPos = new Position2();
            req.CurrentPos.X = (int)(pos.x * 100.0f);
            req.CurrentPos.Y = (int)(pos.y * 100.0f);

            req.FallSpeed = new Position2();
            req.FallSpeed.X = (int)(fallSpeed.x * 100);
            req.FallSpeed.Y = (int)(fallSpeed.y * 100);

            // Contact flags go into Param as bits: left 1, right 2, bottom 4, magic 8. Example:
            // left and bottom give 5.
            req.Param = 0;

            if (left)
            {
                req.Param |= 1;
            }

            if (right)
            {
                req.Param |= 2;
            }

            if (bottom)
            {
                req.Param |= 4;
            }

            if (isMagic)
            {
                req.Param |= 8;
            }

            // Unlike boomFire, no local event is raised; this only informs the other peers.
            Pw.Any data = Utility.pack(OPCode.OPCode_PropsSyncEvent, req);
            mMsgHandler.send(data);
        }

        public void sendPropsAttachEvent(string id, Vector3 pos, string targetID)
        {
            if (!isHost())
            {
                return;
            }

            var req = new PropsAttachEvent();
            // Both ids must be decimal numbers; the attach point uses the hundredths scaling.
            req.ParentID = ulong.Parse(targetID);
            req.PropsID = ulong.Parse(id);

            req.AttachPos = new Position2();
            req.AttachPos.X = (int)(pos.x * 100.0f);
            req.AttachPos.Y = (int)(pos.y * 100.0f);

            Pw.Any data = Utility.pack(OPCode.OPCode_PropsAttachEvent, req);

            mMsgHandler.send(data);
        }

        public void frogJump(string id, bool jump)
        {
            if (!isHost())
            {
                return;
            }

            // Host only; sent to peers with no local event.
            var req = new FrogJump();
            req.FrogID = ulong.Parse(id);
            req.Jump = jump;

            Pw.Any data = Utility.pack(OPCode.OPCode_FrogJump, req);

            mMsgHandler.send(data);
        }

        public void diceResult(string id, bool isPlay, int result)
        {
            if (!isHost())
            {
                return;
            }

            // Host only; forwards the dice id, whether it played, and the result.
            var req = new DiceResult();
            req.DiceID = ulong.Parse(id);
            req.IsPlay = isPlay;
            req.Result = result;

            Pw.Any data = Utility.pack(OPCode.OPCode_DiceResult, req);

            mMsgHandler.send(data);
        }

        public void scaleChange(string id, float scale, bool isPlayer = false)
        {
            if (!isHost())
            {
                return;
            }

            var req = new ScaleChangeEvent();

            // Players are addressed by session id plus local id; props by their whole id, with
            // LocalID left at its default.
            if (isPlayer)
            {
                req.TargetID = ulong.Parse(Utility.getSessionID(id));
                req.LocalID = int.Parse(Utility.getLocalID(id));
            }
            else
            {
                req.TargetID = ulong.Parse(id);
            }

            // Scale is sent in hundredths: 1.5 becomes 150.
            req.Scale = (int)(scale * 100.0f);

            Pw.Any data = Utility.pack(OPCode.OPCode_ScaleChangeEvent, req);
            mMsgHandler.send(data);
        }

        public void propsDestroy(string id)
        {
            if (!isHost())
            {
                return;
            }

            // Host only; tells peers to remove the props object.
            var req = new PropsDestroyEvent();
            req.PropsID = ulong.Parse(id);

            Pw.Any data = Utility.pack(OPCode.OPCode_PropsDestroyEvent, req);
            mMsgHandler.send(data);
        }

        public void changeHostCompleted()
        {
            // Only the peer that has just become host resumes pending work; other peers only log.
            if (isHost())
            {
                // If a scene-load wait was running, the new host stops waiting on outstanding
                // reports and declares everyone loaded.
                if (mWaitAllSceneLoaded)
                {
                    mLoadingPlayers.Clear();

                    var req = new AllPlayerSceneLoaded();
                    req.SessionID = mSelfID;
                    Pw.Any data = Utility.pack(OPCode.OPCode_AllPlayerSceneLoaded, req);
                    mMsgHandler.send(data);
                    onAllPlayerSceneLoaded(data);
                }

                // A settlement that ended during the switch is continued now, because
                // afterSettlement returned early while it ran.
                if (mSettlementWaitForNext)
                {
                    afterSettlement();
                }

                EventDispatcher.Instance.DispatchEvent(EventNames.ChangeToHostEvent);
            }

            Debug.Log("主机切换完成。");
        }

        public void playerDisconnect(ulong playerID)
        {
            // Collects every entry of that session, all local players included. The wait list is
            // searched only when no active player matched.
            List<KeyValuePair<string, PlayerInfo>> rp = mPlayers.Where(m => Utility.getSessionID(m.Key).Equals(playerID.ToString())).ToList();
            if (rp.Count == 0)
            {
                rp = mWaitPlayers.Where(m => Utility.getSessionID(m.Key).Equals(playerID.ToString())).ToList();
            }

            for (int i = 0; i < rp.Count; i++)
            {
                if (mPlayers.ContainsKey(rp[i].Key))
                {
                    // The player's colour is handed back to the generator before the entry is
                    // removed.
                    ColorGenerator.Instance.collectColor(mPlayers[rp[i].Key].HueValue);
                }
                else
                {
                    ColorGenerator.Instance.collectColor(mWaitPlayers[rp[i].Key].HueValue);
                }

                // Removing from both tables is harmless because Remove ignores a missing key.
                mPlayers.Remove(rp[i].Key);
                mWaitPlayers.Remove(rp[i].Key);
                EventDispatcher.Instance.DispatchEvent(EventNames.PlayerLeaveEvent, rp[i].Key);
            }

            mAllSessions.Remove(playerID);

            if (isHost())
            {
                // Below four players in total, the server accepts joins again; onJoinRequest
                // closes it at four.
                if (mPlayers.Count + mWaitPlayers.Count < 4)
                {
                    CustomSteamServer.Instance.lidgrenServerSocket.openServer();
                }
                // Only the host drops the session from the handler and tells the others who left.
                mMsgHandler.removeSession(playerID);

                var req = new PlayerLeave();
                req.Uid = playerID;
                Pw.Any data = Utility.pack(OPCode.OPCode_PlayerLeave, req);
                mMsgHandler.send(data);
            }

            // A player left alone in a game wins the match: the score is forced to 3 and
            // settlement opens.
            if (mPlayers.Count == 1 && gameState == GameState.GS_Game)
            {
                var str = mPlayers.Keys.ToList();
                // The last score keeps the real value before forcing, e.g. 1, so settlement shows
                // 1 turning into 3.
                mWinnerLastScore = mPlayers[str[0]].Score;
                mPlayers[str[0]].Score = 3;
                mRoundWinner = str[0];
                MonoSingleton<UIManager>.Instance.open(UIManager.UIType.UI_Settlement);
            }

            // A host waiting for scene loads drops the leaver's entry so it does not wait for
            // someone who is gone.
            if (isHost() && mWaitAllSceneLoaded && mLoadingPlayers.Count > 0)
            {
                mLoadingPlayers.Remove(playerID.ToString());

                bool completed = false;
                foreach (var player in mLoadingPlayers)
                {
                    if (!player.Value)
                    {
                        completed = true;
                        break;
                    }
                }

                if (!completed)
                {
                    Debug.Log("所有人加载完成!");
                    mLoadingPlayers.Clear();

                    var req = new AllPlayerSceneLoaded();
                    req.SessionID = mSelfID;
                    Pw.Any data = Utility.pack(OPCode.OPCode_AllPlayerSceneLoaded, req);
                    mMsgHandler.send(data);
                    onAllPlayerSceneLoaded(data);
                }
            }
        }

        public bool needSync()
        {
            // Only the host syncs, and only when the handler says a sync is due.
            return isHost() && mMsgHandler.needSync;
        }

        public void update()
        {
            // Nothing runs before initialise, since mMsgHandler would not exist yet.
            if (!mInitialise)
            {
                return;
            }

            // The local server ticks before the handler so its output is ready when the handler
            // processes messages.
            CustomSteamServer.Instance.update(Time.deltaTime);

            mMsgHandler.update();

            // Timeouts pause while a host switch is in progress, so a slow switch does not count
            // as a failed load.
            if (!mMsgHandler.isChangingHost())
            {
                if (mNeedShowLoading)
                {
                    mShowLoadingTime += Time.deltaTime;

                    // After 10 seconds without sceneLoaded, the client gives up: it leaves, builds
                    // its own default lobby and shows an error dialog.
                    if (mShowLoadingTime - 10.0f >= 0)
                    {
                        mNeedShowLoading = false;

                        MonoSingleton<UIManager>.Instance.close(UIManager.UIType.UI_Loading);

                        //不匹配了
                        leaveLobby();
                        Debug.Log("mShowLoadingTime > 10  createDefaultLobby()");
                        createDefaultLobby();

                        MonoSingleton<UIManager>.Instance.openComom(UIComomPanel.KeyType.OK, UIComomPanel.CommonType.Worn, "确定2", string.Empty, "联网失败#1002");
                    }
                }

                checkWaitAllSceneLoaded();
            }
        }

        public void destroy()
        {
            // Runs first because clearData calls mMsgHandler.disconnect and needs the handler to
            // exist.
            clearData();

            if (mMsgHandler != null)
            {
                mMsgHandler.destroy();
                mMsgHandler = null;
            }
        }

        public bool isNeedShowRandom()
        {
            return mNeedShowRandom;
        }

        public bool isEnterDefault()
        {
            return mDefaultLobbyEntering;
        }

        public bool isMatching
        {
            // Whether a match search is running.
            get
            {
                return mMatching;
            }
            set
            {
                // Any write while a join is pending abandons the join and returns to a default
                // lobby. leaveLobby clears mMatching, so a false value then returns at the
                // equality check below.
                if (mJoining)
                {
                    leaveLobby();
                    Debug.Log("isMatching=" + value + "  createDefaultLobby()1");
                    createDefaultLobby();
                    EventDispatcher.Instance.DispatchEvent(EventNames.MatchCancelEvent);
                }

                if (mMatching == value)
                {
                    return;
                }

                mMatching = value;

                if (!value)
                {
                    // A lobby entry in progress when matching stops is counted and marked as no
                    // longer entering.
                    if (mEnteringLobby)
                    {
                        ++mIgnoreEnterLobby;
                        mEnteringLobby = false;
                    }

                    if (mJoining)
                    {
                        leaveLobby();
                        Debug.Log("isMatching=" + value + "  createDefaultLobby()1");
                        createDefaultLobby();
                    }
                    else if (isHost())
                    {
                        Debug.Log("取消匹配：" + mGameState.ToString() + "   房间人数：" + mAllSessions.Count);

                        if (mGameState != GameState.GS_Matching)
                        {
                            return;
                        }
                        mGameState = GameState.GS_Lobby;
                    }

                    EventDispatcher.Instance.DispatchEvent(EventNames.MatchCancelEvent);
                }
            }
        }

        public bool isOnline()
        {
            return mSteamLoggedStatus;
        }

        public long getHostID()
        {
            // The host's id as held by the handler; isHost compares it with the local server's id.
            return mMsgHandler.lidgrenHostID;
        }

        public int getLevelByGateIndex(int index)
        {
            // Out-of-range indices give 0.
            if (index >= 0 && index < mLevelGateInfo.Count)
            {
                return mLevelGateInfo[index];
            }

            return 0;
        }

        public List<PlayerInfo> getCurrentMembers()
        {
            // A new list, so callers may change it without touching mPlayers.
            return mPlayers.Values.ToList();
        }

        public List<ulong> getAllMembers()
        {
            // Returns the live list, so callers see later joins and leaves.
            return mAllSessions;
        }

        /// <summary>
        /// The setter always raises GameStateChangeEvent; methods that write mGameState directly
        /// raise no event.
        /// </summary>
        public GameState gameState
        {
            get
            {
                return mGameState;
            }
            set
            {
                mGameState = value;
                EventDispatcher.Instance.DispatchEvent(EventNames.GameStateChangeEvent, mGameState.ToString());
            }
        }

        public int getLevelID()
        {
            return mCurrentLevelID;
        }

        public int getRoundNumber()
        {
            return mRoundNumber;
        }

        public string getRoundWinner()
        {
            return mRoundWinner;
        }

        public int getWinnerLastScore()
        {
            return mWinnerLastScore;
        }

        public int getScore(string uid)
        {
            int score = 0;
            // Unknown players score 0, and scores are capped at 3 for display: 4 shows as 3.
            if (mPlayers.ContainsKey(uid))
            {
                score = mPlayers[uid].Score;
            }

            if (score > 3)
            {
                score = 3;
            }

            return score;
        }

        public int getHueValue(string uid)
        {
            if (mPlayers.ContainsKey(uid))
            {
                return mPlayers[uid].HueValue;
            }

            // Unknown players get hue 0.
            return 0;
        }

        public string getGateID(string uid)
        {
            if (mPlayers.ContainsKey(uid))
            {
                return mPlayers[uid].GateID.ToString();
            }

            // Unknown players get an empty gate id.
            return string.Empty;
        }

        public bool isHost()
        {
            // Before the local server is initialised no one here is host. After that, host means
            // the handler's host id equals the local server's id.
            if (!CustomSteamServer.Instance.isInitialised)
            {
                return false;
            }

            return mMsgHandler.lidgrenHostID.Equals(CustomSteamServer.Instance.getLidgrenHostID());
        }

        public int getRandomSeed()
        {
            return mCurrentSeed;
        }

        public void uploadSyncInput(string uid, int dir, bool jump, bool pick, int upDown, bool pickUp = false)
        {
            InputSyncData inputInfo = new InputSyncData();
            inputInfo.Uid = ulong.Parse(Utility.getSessionID(uid));
            inputInfo.LocalID = int.Parse(Utility.getLocalID(uid));
            inputInfo.Param = 0;
            // Direction goes into the low bits: 0 sets 1, 1 sets 4, -1 sets 2, and any other value
            // sets none.
            switch (dir)
            {
                case 0:
                    inputInfo.Param |= 1;
                    break;
                case 1:
                    inputInfo.Param |= (1 << 2);
                    break;
                case -1:
                    inputInfo.Param |= (1 << 1);
                    break;
                default:
                    break;
            }

            if (jump)
            {
                inputInfo.Param |= (1 << 3);
            }

            if (pick)
            {
                // A pick sets two bits, 16 and 128. Example: direction 1 with jump and pick gives
                // 4 + 8 + 16 + 128 = 156.
                inputInfo.Param |= (1 << 4);
                inputInfo.Param |= (1 << 7);
            }

            if (pickUp)
            {
                inputInfo.Param |= (1 << 6);
            }

            // Only a downward input (upDown below 0) sets bit 32; upward input adds nothing.
            if (upDown < 0)
            {
                inputInfo.Param |= (1 << 5);
            }

            if (mSteamLoggedStatus)
            {
                // The host raises the per-player input event itself; a client sends its input to
                // the host with the reliable flag set. Offline also raises the event locally.
                if (isHost())
                {
                    EventDispatcher.Instance.DispatchEvent(string.Format(EventNames.PlayerInputDataEvent, uid), inputInfo);
                }
                else
                {
                    Pw.Any data = Utility.pack(OPCode.OPCode_InputSyncData, inputInfo);
                    mMsgHandler.send(data, true);
                }
            }
            else
            {
                EventDispatcher.Instance.DispatchEvent(string.Format(EventNames.PlayerInputDataEvent, uid), inputInfo);
            }
        }

        public void broadcastPlayerSyncData(SyncEvent data)
        {
            // Each sync message is stamped with the sender's current game state.
            data.GameState = (int)mGameState;
            Pw.Any pdata = Utility.pack(OPCode.OPCode_SyncEvent, data);

            mMsgHandler.send(pdata);
        }

        public void removeBeCatchStatus(string uid)
        {
            // Online, peers are told. The per-player event is raised locally in every mode.
            if (mSteamLoggedStatus)
            {
                var req = new RemoveBeCatchStatus();
                req.Uid = ulong.Parse(Utility.getSessionID(uid));
                req.LocalID = int.Parse(Utility.getLocalID(uid));
                Pw.Any data = Utility.pack(OPCode.OPCode_RemoveBeCatchStatus, req);

                mMsgHandler.send(data);
            }

            EventDispatcher.Instance.DispatchEvent(string.Format(EventNames.PlayerRemoveBeCatchStatusEvent, uid));
        }

        public void propsAddEffectPlayer(string uid, string propsID)
        {
            // Uid takes uid parsed whole, while the session and local parts come from propsID.
            var req = new PropsAddEffectPlayer();
            req.Uid = ulong.Parse(uid);
            req.PropsID = ulong.Parse(Utility.getSessionID(propsID));
            req.LocalID = int.Parse(Utility.getLocalID(propsID));
            Pw.Any data = Utility.pack(OPCode.OPCode_PropsAddEffectPlayer, req);

            mMsgHandler.send(data);

            EventDispatcher.Instance.DispatchEvent(EventNames.PropsAddEffectPlayer, req);
        }

        private void matchLobbyWithFilter()
        {
        }

        private bool addSession(ulong sessionID)
        {
            // Returns true only when the session was not yet listed, keeping mAllSessions free of
            // duplicates.
            int index = mAllSessions.FindIndex((ulong s) => { return s.Equals(sessionID); });
            if (index == -1)
            {
                mAllSessions.Add(sessionID);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Resets room, round and join state and disconnects. Level gates, the loading table and
        /// the colour generator are left as they are.
        /// </summary>
        private void clearData()
        {
            mGameState = GameState.GS_None;
            mRoundWinner = string.Empty;

            mRoundNumber = 0;
            mWinnerLastScore = 0;
            mCurrentLevelID = 0;

            mAllSessions.Clear();
            mPlayers.Clear();
            mWaitPlayers.Clear();

            mJoining = false;
            mEnteringLobby = false;
            mMatching = false;
            mNeedShowLoading = false;

            mSettlementWaitForNext = false;
            mChangeHost = false;

            mMsgHandler.disconnect();
        }

        private void randomLevelInfo()
        {
            // Picks three distinct level ids from 1 to 15, since Unity's int Range excludes its
            // upper bound, skipping the current level. Example with current level 5: draws 5, 7,
            // 7, 2, 9 give 7, 2, 9. At least 14 values stay open, so the loop always ends.
            mLevelGateInfo.Clear();

            int level = UnityEngine.Random.Range(1, 16);

            int i = 0;
            while (i < 3)
            {
                while (level == mCurrentLevelID || mLevelGateInfo.FindIndex((int l) => { return l == level; }) != -1)
                {
                    level = UnityEngine.Random.Range(1, 16);
                }
                mLevelGateInfo.Add(level);
                ++i;
            }
        }

        /// <summary>
        /// Called from update each frame once sceneLoaded has started the wait.
        /// </summary>
        private void checkWaitAllSceneLoaded()
        {
            if (!mWaitAllSceneLoaded)
            {
                return;
            }

            mWaitAllSceneLoadedTime += Time.deltaTime;

            if (isHost())
            {
                // After 5 seconds the host stops waiting and declares all loaded, so one slow peer
                // cannot hold up the room.
                if (mWaitAllSceneLoadedTime - 5.0f >= 0)
                {
                    mWaitAllSceneLoaded = false;

                    mLoadingPlayers.Clear();

                    var req = new AllPlayerSceneLoaded();
                    req.SessionID = mSelfID;
                    Pw.Any data = Utility.pack(OPCode.OPCode_AllPlayerSceneLoaded, req);
                    mMsgHandler.send(data);
                    onAllPlayerSceneLoaded(data);
                }
            }
            else
            {
                // After 7 seconds a client stops waiting on its own and raises AllSceneLoadedEvent
                // locally, without any message.
                if (mWaitAllSceneLoadedTime - 7.0f >= 0)
                {
                    mWaitAllSceneLoaded = false;
                    mNeedShowLoading = false;

                    MonoSingleton<UIManager>.Instance.close(UIManager.UIType.UI_Loading);
                    EventDispatcher.Instance.DispatchEvent(EventNames.AllSceneLoadedEvent);
                }
            }
        }

        private void checkPlayerColor()
        {
            // Keys are sorted so each pass visits players in the same order for the same set of
            // keys.
            var keyList = mPlayers.Keys.ToList();
            keyList.Sort();

            // Hues already set are marked used first, so the -1 entries handled after them get
            // colours no one else has.
            ColorGenerator.Instance.reset();
            for (int i = 0; i < keyList.Count; ++i)
            {
                if (mPlayers[keyList[i]].HueValue != -1)
                {
                    ColorGenerator.Instance.setUsedColor(mPlayers[keyList[i]].HueValue);
                }
            }
            for (int i = 0; i < keyList.Count; ++i)
            {
                if (mPlayers[keyList[i]].HueValue == -1)
                {
                    Debug.Log("checkPlayerColor -1");
                    mPlayers[keyList[i]].HueValue = ColorGenerator.Instance.genertatorColor();
                }
            }
        }

        public void onPingToHost(Pw.Any data)
        {
            mMsgHandler.onPingToHost(data);
        }

        public void onSyncMsg(Pw.Any data)
        {
            mMsgHandler.onSyncMsg(data);
        }

        /// <summary>
        /// Handled by the host; a session not in the table, for example after the table was
        /// cleared, is ignored.
        /// </summary>
        public void onPlayerSceneLoaded(Pw.Any data)
        {
            var req = SceneLoaded.Parser.ParseFrom(data.Value.ToByteArray());

            if (mLoadingPlayers.ContainsKey(req.SessionID.ToString()))
            {
                mLoadingPlayers[req.SessionID.ToString()] = true;

                Debug.Log(req.SessionID + " 场景加载完成");

                // As in sceneLoaded, completed means some session is still loading.
                bool completed = false;
                foreach (var player in mLoadingPlayers)
                {
                    if (!player.Value)
                    {
                        completed = true;
                        break;
                    }
                }

                if (!completed)
                {
                    Debug.Log("所有人加载完成!");

                    mLoadingPlayers.Clear();

                    var resp = new AllPlayerSceneLoaded();
                    resp.SessionID = mSelfID;
                    Pw.Any respdata = Utility.pack(OPCode.OPCode_AllPlayerSceneLoaded, resp);
                    mMsgHandler.send(respdata);
                    onAllPlayerSceneLoaded(respdata);
                }
            }
        }

        public void onPlayerLeave(Pw.Any data)
        {
            // The leave is handled exactly like a local disconnect of that session.
            var req = PlayerLeave.Parser.ParseFrom(data.Value.ToByteArray());
            playerDisconnect(req.Uid);
        }

        public void onJoinRequest(Pw.Any data)
        {
            Debug.Log("onJoinRequest");

            var req = JoinRequest.Parser.ParseFrom(data.Value.ToByteArray());
            // An empty player list is rejected with no reply.
            if (req.PlayerList.Count == 0)
            {
                Debug.LogError("onJoinRequest empty player list:" + req.SessionID);
                return;
            }

            ulong sessionID = req.SessionID;

            var joinIDs = new HashSet<string>();
            for (int i = 0; i < req.PlayerList.Count; ++i)
            {
                string joinID = Utility.getUserID(req.PlayerList[i]);
                // The whole request is dropped with no reply if any entry belongs to another
                // session, repeats a key within the request, or already exists in the room or the
                // wait list.
                if (req.PlayerList[i].Uid != sessionID || !joinIDs.Add(joinID) || mPlayers.ContainsKey(joinID) || mWaitPlayers.ContainsKey(joinID))
                {
                    Debug.LogError("onJoinRequest repeat user:" + req.PlayerList[i].Uid);
                    return;
                }
            }

            if (addSession(sessionID))
            {
            }

            // The session was registered above, so a lone host plus this joiner gives a count of
            // 2. A non-invited rejoin into such a lobby is refused.
            bool rematch = false;
            if (!req.Invited && mGameState == GameState.GS_Lobby && mAllSessions.Count == 2 && mAllSessions.Contains(sessionID))
            {
                rematch = true;
            }

            int curCount = mPlayers.Count + mWaitPlayers.Count;

            List<string> haveRobot = new List<string>();
            foreach (var item in mPlayers)
            {
                if (Utility.isRobot(item.Key))
                {
                    haveRobot.Add(item.Key);
                }
            }

            JoinResp resp = new JoinResp();
            resp.SessionID = req.SessionID;

            if (rematch)
            {
                resp.Result = 1;
            }
            else
            {
                // Robots count as free slots during level choice and games because joiners replace
                // them. Example: 2 humans and 1 robot in a game, 2 joiners: 4 - 3 + 1 = 2,
                // accepted.
                int freeSlots = 4 - curCount + ((gameState == GameState.GS_LevelChoice || gameState == GameState.GS_Game) ? haveRobot.Count : 0);
                resp.Result = req.PlayerList.Count > freeSlots ? 1 : 0;
            }

            if (resp.Result == 0)
            {
                resp.RoomInfo = new RoomStatus();
                resp.RoomInfo.Level = mCurrentLevelID;
                resp.RoomInfo.RoundNumber = mRoundNumber;
                resp.WaitPlayerList.AddRange(mWaitPlayers.Values.ToList());

                // How many players beyond four this join would make; only then are robots
                // replaced.
                int needRemove = (mPlayers.Count + mWaitPlayers.Count + req.PlayerList.Count) - 4;
                if (needRemove > 0)
                {
                    if (gameState == GameState.GS_LevelChoice || gameState == GameState.GS_Game)
                    {
                        int ptotal = req.PlayerList.Count;
                        int count = 0;
                        // The first joiners take over the robots' hues and gates, one robot each,
                        // up to the overflow.
                        for (count = 0; count < haveRobot.Count; ++count)
                        {
                            if (count >= ptotal || count >= needRemove)
                            {
                                break;
                            }
                            req.PlayerList[count].HueValue = mPlayers[haveRobot[count]].HueValue;
                            req.PlayerList[count].GateID = mPlayers[haveRobot[count]].GateID;
                        }
                        // During level choice the replaced robots leave now. During a game they
                        // stay until onGameStart or onRoundRestart removes robots whose hue
                        // matches a waiting player.
                        if (gameState == GameState.GS_LevelChoice)
                        {
                            for (int i = 0; i < count; ++i)
                            {
                                mPlayers.Remove(haveRobot[i]);
                                EventDispatcher.Instance.DispatchEvent(EventNames.RemoveRobotEvent, haveRobot[i]);
                            }
                        }

                        if (count < ptotal)
                        {
                            // Joiners left without a robot get new colours.
                            for (; count < ptotal; ++count)
                            {
                                req.PlayerList[count].HueValue = ColorGenerator.Instance.genertatorColor();
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < req.PlayerList.Count; ++i)
                        {
                            req.PlayerList[i].HueValue = ColorGenerator.Instance.genertatorColor();
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < req.PlayerList.Count; ++i)
                    {
                        req.PlayerList[i].HueValue = ColorGenerator.Instance.genertatorColor();
                    }
                }

                resp.JoinPlayerList.AddRange(req.PlayerList);

                // Taken after any robot removal, so clients compare it against their own tables in
                // onJoinResp.
                resp.PlayerList.AddRange(mPlayers.Values.ToList());

                // A host still matching moves straight to level choice with this joiner: it picks
                // new gates and waits for both sessions to load.
                if (gameState == GameState.GS_Matching)
                {
                    resp.RoomInfo.GameState = (int)GameState.GS_LevelChoice;
                    if (resp.Result == 0)
                    {
                        randomLevelInfo();
                        mLoadingPlayers.Clear();
                        mLoadingPlayers.Add(sessionID.ToString(), false);
                        mLoadingPlayers.Add(mSelfID.ToString(), false);

                        mNeedShowLoading = true;
                        mShowLoadingTime = 0;
                    }
                }
                else
                {
                    resp.RoomInfo.GameState = (int)mGameState;
                }

                // Added after the re-pick so the joiner gets the current gates.
                resp.LevelGateInfo.AddRange(mLevelGateInfo);
            }

            Pw.Any setupdata = Utility.pack(OPCode.OPCode_JoinResp, resp);

            mMsgHandler.send(setupdata);

            if (resp.Result == 0)
            {
                // Joiners during a game wait for the next round; otherwise they become players at
                // once.
                if (mGameState == GameState.GS_Game)
                {
                    for (int i = 0; i < resp.JoinPlayerList.Count; ++i)
                    {
                        mWaitPlayers.Add(Utility.getUserID(resp.JoinPlayerList[i]), resp.JoinPlayerList[i]);
                    }
                }
                else
                {
                    for (int i = 0; i < resp.JoinPlayerList.Count; ++i)
                    {
                        mPlayers.Add(Utility.getUserID(resp.JoinPlayerList[i]), resp.JoinPlayerList[i]);
                    }

                    if (mGameState == GameState.GS_Matching)
                    {
                        // Going from matching to level choice raises only GameStateChangeEvent,
                        // not NewPlayerEnterEvent.
                        gameState = GameState.GS_LevelChoice;
                    }
                    else
                    {
                        EventDispatcher.Instance.DispatchEvent(EventNames.NewPlayerEnterEvent, resp);
                    }
                }

                // At four players in total the server stops accepting connections.
                if (mWaitPlayers.Count + mPlayers.Count == 4)
                {
                    CustomSteamServer.Instance.lidgrenServerSocket.closeServer();
                }
            }
        }

        public void onCancelMatch(Pw.Any data)
        {
            mMatching = false;

            EventDispatcher.Instance.DispatchEvent(EventNames.MatchCancelEvent);
        }

        public void onAddLocalPlayerReq(Pw.Any data)
        {
            // Only the host assigns colours to new local players.
            if (!isHost())
            {
                return;
            }

            var req = AddLocalPlayerReq.Parser.ParseFrom(data.Value.ToByteArray());

            var resp = new AddLocalPlayerResp();

            PlayerInfo player = new PlayerInfo();
            player.Uid = req.SessionID;
            player.LocalID = req.LocalID;
            player.HueValue = ColorGenerator.Instance.genertatorColor();
            player.Score = 0;
            player.GateID = 0;
            resp.PlayerInfo = player;
            resp.Result = 0;

            Pw.Any respdata = Utility.pack(OPCode.OPCode_AddLocalPlayerResp, resp);
            mMsgHandler.send(respdata);

            // The host applies its own response so its tables match what the clients receive.
            onAddLocalPlayerResp(respdata);
        }

        public void onAddLocalPlayerResp(Pw.Any data)
        {
            var resp = AddLocalPlayerResp.Parser.ParseFrom(data.Value.ToByteArray());

            if (resp.Result == 0)
            {
                // Add throws if the player key is already present.
                mPlayers.Add(Utility.getUserID(resp.PlayerInfo), resp.PlayerInfo);
                EventDispatcher.Instance.DispatchEvent(EventNames.NewLocalPlayerEnterEvent, resp.PlayerInfo);
            }
        }

        public void onCancelLeaveLobbyWithGate(Pw.Any data)
        {
            var info = FenteDor.LeaveLobbyWithGate.Parser.ParseFrom(data.Value.ToByteArray());

            // A confirmed leave hands the colour back and removes the player, and the local player
            // too if it belongs to this machine. mPlayers must contain the id, or the indexer
            // throws.
            if (info.Leave)
            {
                string id = Utility.getUserID(info.PlayerID, info.LocalID);
                ColorGenerator.Instance.collectColor(mPlayers[id].HueValue);
                mPlayers.Remove(id);
                EventDispatcher.Instance.DispatchEvent(EventNames.PlayerLeaveEvent, id);

                if (Utility.isLocalPlayer(id))
                {
                    // The control type is read before removeLocalPlayer runs, and the leave event
                    // carries it.
                    PlayerContorlType type = UserInfo.Instance.getControlTypeByID(id);
                    EventDispatcher.Instance.DispatchEvent(EventNames.LocalPlayerLeaveEvent, type.ToString());
                    UserInfo.Instance.removeLocalPlayer(id);
                }
            }

            EventDispatcher.Instance.DispatchEvent(EventNames.LeaveLobbyWithGateEvent, info);
        }

        public void onAddRobotNotice(Pw.Any data)
        {
            var req = AddRobotNotice.Parser.ParseFrom(data.Value.ToByteArray());
            // Add throws if the robot's key already exists.
            mPlayers.Add(Utility.getUserID(req.PlayerInfo), req.PlayerInfo);
        }

        public void onJoinResp(Pw.Any data)
        {
            // Join responses are only for clients; the host built them.
            if (isHost())
            {
                return;
            }

            Debug.Log("onJoinResp");

            var resp = JoinResp.Parser.ParseFrom(data.Value.ToByteArray());

            // The join is settled either way, so isMatching no longer abandons it.
            mJoining = false;

            // A refusal aimed at this client closes the loading and match UI and leaves. The
            // dialog's OK button then builds a default lobby. Refusals for other sessions are
            // ignored.
            if (resp.Result != 0)
            {
                ulong sessionID = resp.SessionID;
                if (sessionID.Equals(mSelfID))
                {
                    //还不知道为什么连了没有进来还会有房间加载ep界面，所以这里就强制把加载界面和匹配界面干掉
                    if (MonoSingleton<FadePanel>.Instance.isShowing())
                    {
                        MonoSingleton<FadePanel>.Instance.fadeOut();
                    }

                    MonoSingleton<UIManager>.Instance.close(UIManager.UIType.UI_Loading);
                    MonoSingleton<UIManager>.Instance.close(UIManager.UIType.UI_Match);
                    leaveLobby();
                    MonoSingleton<UIManager>.Instance.openComom(UIComomPanel.KeyType.OK, UIComomPanel.CommonType.Worn, "确定1", string.Empty, "房间已满员", () =>
                    {
                        Debug.Log("房间已满员  createDefaultLobby();");
                        createDefaultLobby();
                    });
                }

                return;
            }

            // Joiners during a game wait for the next round, whether they are this client or
            // another.
            if (resp.RoomInfo.GameState == (int)GameState.GS_Game)
            {
                for (int i = 0; i < resp.JoinPlayerList.Count; ++i)
                {
                    mWaitPlayers.Add(Utility.getUserID(resp.JoinPlayerList[i]), resp.JoinPlayerList[i]);
                }
            }

            // This client's own join: it rebuilds its tables from the host's snapshot, registering
            // every session in it.
            if (resp.SessionID.Equals(mSelfID))
            {
                mPlayers.Clear();

                addSession(mSelfID);

                for (int i = 0; i < resp.PlayerList.Count; ++i)
                {
                    mPlayers.Add(Utility.getUserID(resp.PlayerList[i]), resp.PlayerList[i]);
                    addSession(resp.PlayerList[i].Uid);
                }

                if (resp.RoomInfo.GameState != (int)GameState.GS_Game)
                {
                    for (int i = 0; i < resp.JoinPlayerList.Count; ++i)
                    {
                        mPlayers.Add(Utility.getUserID(resp.JoinPlayerList[i]), resp.JoinPlayerList[i]);
                    }
                }

                for (int i = 0; i < resp.WaitPlayerList.Count; ++i)
                {
                    mWaitPlayers.Add(Utility.getUserID(resp.WaitPlayerList[i]), resp.WaitPlayerList[i]);
                }

                //设置游戏状态
                mRoundNumber = resp.RoomInfo.RoundNumber;
                mCurrentLevelID = resp.RoomInfo.Level;
                mLevelGateInfo.Clear();
                mLevelGateInfo.AddRange(resp.LevelGateInfo);
                // Set last, so listeners of the state change see the players, round and gates
                // already in place.
                gameState = (GameState)resp.RoomInfo.GameState;
            }
            else
            {
                // When another client joins during level choice, the host may have removed robots;
                // local robots missing from the host's list are removed to match.
                if (resp.RoomInfo.GameState == (int)GameState.GS_LevelChoice && resp.PlayerList.Count != mPlayers.Count)
                {
                    var list = resp.PlayerList.ToList();
                    List<string> removeRobotList = new List<string>();
                    foreach (var id in mPlayers)
                    {
                        if (!Utility.isRobot(id.Key))
                        {
                            continue;
                        }

                        if (list.FindIndex((p) => { return Utility.getUserID(p).Equals(id.Key); }) == -1)
                        {
                            removeRobotList.Add(id.Key);
                        }
                    }

                    for (int i = 0; i < removeRobotList.Count; ++i)
                    {
                        mPlayers.Remove(removeRobotList[i]);
                        EventDispatcher.Instance.DispatchEvent(EventNames.RemoveRobotEvent, removeRobotList[i]);
                    }
                }

                if (resp.RoomInfo.GameState == (int)GameState.GS_LevelChoice || resp.RoomInfo.GameState == (int)GameState.GS_Lobby)
                {
                    // During lobby or level choice the new players join at once.
                    for (int i = 0; i < resp.JoinPlayerList.Count; ++i)
                    {
                        mPlayers.Add(Utility.getUserID(resp.JoinPlayerList[i]), resp.JoinPlayerList[i]);
                    }

                    EventDispatcher.Instance.DispatchEvent(EventNames.NewPlayerEnterEvent, resp);
                }

                if (!isHost())
                {
                    addSession(resp.SessionID);
                }
            }
        }

        public void onGameStart(Pw.Any data)
        {
            mSettlementWaitForNext = false;

            GameStart req = GameStart.Parser.ParseFrom(data.Value.ToByteArray());

            mRoundWinner = string.Empty;

            // Waiting players beyond four replace a robot. For each waiting player, while overflow
            // remains, the player whose hue equals theirs is removed, which is the robot whose hue
            // they took in onJoinRequest. Example: 3 players plus 1 robot and 1 waiting gives
            // overflow 1, so that robot goes.
            int needRemove = (mPlayers.Count + mWaitPlayers.Count) - 4;
            List<KeyValuePair<string, PlayerInfo>> removeRobotList = new List<KeyValuePair<string, PlayerInfo>>();
            foreach (var player in mWaitPlayers)
            {
                if (--needRemove >= 0)
                {
                    // Evaluated before the waiting player is added, so the match cannot be the
                    // waiting player itself.
                    removeRobotList.AddRange(mPlayers.Where(p => (p.Value.HueValue == player.Value.HueValue)).ToList());
                }
                mPlayers.Add(player.Key, player.Value);
            }

            for (int i = 0; i < removeRobotList.Count; ++i)
            {
                mPlayers.Remove(removeRobotList[i].Key);
            }

            mWaitPlayers.Clear();

            foreach (var item in mPlayers)
            {
                item.Value.Score = 0;
                item.Value.GateID = 0;
            }

            // Fills in hues for any player still at -1.
            checkPlayerColor();

            // Every peer seeds Unity's random generator with the same value, so their random
            // sequences agree.
            UnityEngine.Random.InitState(req.RandomSeed);
            mCurrentSeed = req.RandomSeed;

            mCurrentLevelID = req.Level;

            // Coming from level choice means a new scene loads, so the loading wait is armed.
            if (gameState == GameState.GS_LevelChoice)
            {
                mNeedShowLoading = true;
                mShowLoadingTime = 0;
            }

            gameState = GameState.GS_Game;

            // Starts at round 1; onRoundRestart adds one per restart.
            mRoundNumber = 1;
        }

        public void onRoundRestart(Pw.Any data)
        {
            mSettlementWaitForNext = false;

            RoundRestart req = RoundRestart.Parser.ParseFrom(data.Value.ToByteArray());

            mRoundWinner = string.Empty;

            // Merges waiting players and removes the robots they replace, as in onGameStart.
            int needRemove = (mPlayers.Count + mWaitPlayers.Count) - 4;
            List<KeyValuePair<string, PlayerInfo>> removeRobotList = new List<KeyValuePair<string, PlayerInfo>>();
            foreach (var player in mWaitPlayers)
            {
                if (--needRemove >= 0)
                {
                    removeRobotList.AddRange(mPlayers.Where(p => (p.Value.HueValue == player.Value.HueValue)).ToList());
                }
                mPlayers.Add(player.Key, player.Value);
            }

            for (int i = 0; i < removeRobotList.Count; ++i)
            {
                mPlayers.Remove(removeRobotList[i].Key);
            }

            mWaitPlayers.Clear();

            mCurrentLevelID = req.Level;

            checkPlayerColor();

            // Written directly, so no GameStateChangeEvent is raised.
            if (mGameState == GameState.GS_WaitGame)
            {
                mGameState = GameState.GS_Game;
            }

            ++mRoundNumber;

            // The seed is stored for getRandomSeed but not applied to Unity's generator here.
            mCurrentSeed = req.RandomSeed;
            EventDispatcher.Instance.DispatchEvent(EventNames.GameRoundRestartEvent);
        }

        public void onSyncEvent(Pw.Any data)
        {
            // The host produces sync data and ignores it; clients drop it while still waiting for
            // every scene to load.
            if (isHost())
            {
                return;
            }

            if (mWaitAllSceneLoaded)
            {
                return;
            }

            SyncEvent req = SyncEvent.Parser.ParseFrom(data.Value.ToByteArray());

            EventDispatcher.Instance.DispatchEvent(EventNames.PlayerSyncEvent, req);
        }

        public void onEnterLevelChoice(Pw.Any data)
        {
            mSettlementWaitForNext = false;

            EnterLevelChoice req = EnterLevelChoice.Parser.ParseFrom(data.Value.ToByteArray());
            mLevelGateInfo.Clear();
            mLevelGateInfo.AddRange(req.LevelGateInfo);

            // Level choice removes every robot and hands back its colour, then moves all waiting
            // players into the room.
            List<KeyValuePair<string, PlayerInfo>> removeRobotList = mPlayers.Where(p => Utility.isRobot(p.Key)).ToList();
            for (int i = 0; i < removeRobotList.Count; ++i)
            {
                mPlayers.Remove(removeRobotList[i].Key);
                ColorGenerator.Instance.collectColor(removeRobotList[i].Value.HueValue);
            }

            foreach (var item in mWaitPlayers)
            {
                mPlayers.Add(item.Key, item.Value);
            }

            mWaitPlayers.Clear();

            // Arms the loading wait for the level-choice scene.
            mNeedShowLoading = true;
            mShowLoadingTime = 0;

            checkPlayerColor();

            gameState = GameState.GS_LevelChoice;
            mWinnerLastScore = 0;
            mRoundNumber = 0;
        }

        /// <summary>
        /// Ends every loading wait and closes the loading UI.
        /// </summary>
        public void onAllPlayerSceneLoaded(Pw.Any data)
        {
            Debug.Log("关闭等待ui");
            mWaitAllSceneLoaded = false;
            mNeedShowLoading = false;

            MonoSingleton<UIManager>.Instance.close(UIManager.UIType.UI_Loading);
            EventDispatcher.Instance.DispatchEvent(EventNames.AllSceneLoadedEvent);
        }

        public void onEnterGate(Pw.Any data)
        {
            // Clients only; the host already updated its table in enterGate.
            if (isHost())
            {
                return;
            }

            EnterGate req = EnterGate.Parser.ParseFrom(data.Value.ToByteArray());

            string uid = Utility.getUserID(req.PlayerID, req.LocalID);
            if (mPlayers.ContainsKey(uid))
            {
                mPlayers[uid].GateID = req.GateID;
            }

            // The event name includes the gate id, so each gate's listener gets only its own
            // players.
            EventDispatcher.Instance.DispatchEvent(string.Format(EventNames.PlayerEnterGate, req.GateID), req);
        }

        public void onLeaveLevelGate(Pw.Any data)
        {
            LeaveLevelGate req = LeaveLevelGate.Parser.ParseFrom(data.Value.ToByteArray());

            string uid = Utility.getUserID(req.Uid, req.LocalID);
            // The indexer throws if the player is not in mPlayers.
            mPlayers[uid].GateID = 0;

            EventDispatcher.Instance.DispatchEvent(string.Format(EventNames.PlayerLeaveLevelGate, uid));
        }

        public void onSettlementEvent(Pw.Any data)
        {
            var req = SettlementEvent.Parser.ParseFrom(data.Value.ToByteArray());

            // Clients adopt the host's winner and scores and work out the winner's previous score
            // as the host did. The host already has these values.
            if (!isHost())
            {
                if (req.WinnerID == 0)
                {
                    mRoundWinner = string.Empty;
                }
                else
                {
                    mRoundWinner = Utility.getUserID(req.WinnerID, req.LocalID);
                }

                for (int i = 0; i < req.PlayerList.Count; ++i)
                {
                    if (mPlayers.ContainsKey(Utility.getUserID(req.PlayerList[i])))
                    {
                        mPlayers[Utility.getUserID(req.PlayerList[i])].Score = req.PlayerList[i].Score;
                    }
                }

                if (mPlayers.ContainsKey(mRoundWinner))
                {
                    mWinnerLastScore = mPlayers[mRoundWinner].Score - 1;
                }
            }

            // Settlement opens only during a game, so a late message after leaving the game shows
            // nothing.
            if (gameState == GameState.GS_Game)
            {
                Main.Instance.getUIManager().open(UIManager.UIType.UI_Settlement);
            }
        }
    }
}
