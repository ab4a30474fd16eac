/*
 * Moves game messages between this client and the match host over one of two sockets: the relay
 * socket `mSocket` or the Lidgren socket `mLidgrenSocket`. On the host, `send` adds each message
 * to `mServerSyncList`, and `update` sends the whole batch once per frame as a single `SyncMsg`.
 * That batch goes to every relay session and to every Lidgren peer. On a client, `send` picks a
 * transport from `mConnectionType`, or holds the message in `mCacheList` until a `PingToHost`
 * reply marks the host as reached. Incoming `SyncMsg` packets from either socket are unpacked, and
 * each inner `Pw.Any` is dispatched through `mMsgProcessDic` by its `OPCode`. Construct the
 * handler, then call `setHost`, then call `update` every frame.
 */
using FenteDor.Net;
using FenteDor.Unit.Character;
using FenteDor.UI;
using MetaCore.Net;
using Pathfinding.RVO;
using Rewired;
using Rh;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FenteDor.Net
{
    public class MsgHandler
    {
        /// <summary>
        /// Maps each room opcode to its handler. `initRoomMsg` fills it once from the constructor,
        /// and `onSyncMsg` reads it for every unpacked message.
        /// </summary>
        private Dictionary<OPCode, MsgProcess> mMsgProcessDic = new Dictionary<OPCode, MsgProcess>();

        private ulong mSelfID;
        /// <summary>
        /// The constructor overwrites this initial value through the `connectionType` setter, so
        /// the starting mode is `P2P`.
        /// </summary>
        private ConnectionType mConnectionType = ConnectionType.Steam;
        private string mISP;
        private ulong mHostID;
        private string mHostISP;
        private long mLidgrenHostID;
        public string mHostCountryCode;
        /// <summary>
        /// Says whether the relay server may be used. `setHost` connects the host to the relay only
        /// when this is true, and a slow P2P client switches to the relay only when it is true.
        /// </summary>
        private bool mRoomServerOnline;
        private bool mStartHostPing = false;
        private float mHostPingDelta = 0;
        /// <summary>
        /// Seconds between `PingToHost` messages sent by a client.
        /// </summary>
        private float mHostPingGap = 1f;
        /// <summary>
        /// Starts at 20, above the 10 s threshold in `sendPing`, so the first relay ping goes out
        /// on the first update after the relay socket connects.
        /// </summary>
        private float mServerPingDelta = 20f;
        /// <summary>
        /// Pairs of (message, `toServer` flag) queued by a client that has not reached the host
        /// yet. `onPingToHost` replays them in their original order.
        /// </summary>
        private List<KeyValuePair<Pw.Any, bool>> mCacheList = new List<KeyValuePair<Pw.Any, bool>>();
        private SocketMission mSocket;
        private LidgrenSocketMission mLidgrenSocket;
        /// <summary>
        /// Set while a client is trying to reach the host through the relay. While set,
        /// `clientUpdate` adds frame time to `mConnectingTime`.
        /// </summary>
        private bool mConnectingHostViaServer = false;
        /// <summary>
        /// Client-side flag for a confirmed route to the host. It decides between sending and
        /// caching in `send`, and it turns on the 3 s receive timeout.
        /// </summary>
        private bool mConnectedToHost = false;
        private float mConnectingTime = 0;
        /// <summary>
        /// Host-side record of which transport each player's pings arrived through. `addSession`
        /// and `removeSession` keep it in step with `mSessionList`, so each id sits in exactly the
        /// list named by its entry here.
        /// </summary>
        private Dictionary<ulong, ConnectionType> mSessions = new Dictionary<ulong, ConnectionType>();
        /// <summary>
        /// Holds only the `Server` and `P2P` keys, created in the constructor. Indexing any other
        /// type throws `KeyNotFoundException`.
        /// </summary>
        private Dictionary<ConnectionType, List<ulong>> mSessionList = new Dictionary<ConnectionType, List<ulong>>();

        private bool mWaitChangingHost = false;
        /// <summary>
        /// Seconds since the last `SyncMsg` arrived. `onSyncMsg` resets it, and `clientUpdate`
        /// compares it against 3 s.
        /// </summary>
        private float mLastReceiveServerMsgTime = 0;

        private Coroutine mConnectCoroutine;

        /// <summary>
        /// Host-only record of the latest `DateTime` tick at which each relay-connected player
        /// pinged. `sessionPingCheck` reports a player as disconnected after 3 s of silence.
        /// </summary>
        private Dictionary<ulong, ulong> mServerSessionPingDic = new Dictionary<ulong, ulong>();
        /// <summary>
        /// Host outgoing batch. `send` appends to it and `hostSendMsg` flushes it each frame.
        /// </summary>
        private List<Pw.Any> mServerSyncList = new List<Pw.Any>();
        /// <summary>
        /// Seconds since the host last flushed a batch; it grows only on frames with nothing to
        /// send. It starts at 2, so `needSync` is true before the first flush.
        /// </summary>
        private float mLastSendSyncTime = 2f;
        /// <summary>
        /// Builds the relay socket from `ClientConfig`'s IP and port, and the Lidgren socket with a
        /// back-reference to this handler. It then registers the socket and room handlers, last,
        /// once both sockets exist.
        /// </summary>
        public MsgHandler(ulong id)
        {
            mSelfID = id;

            mSocket = new SocketMission();
            mSocket.init(Singleton<ClientConfig>.Instance.config.ServerIP, Singleton<ClientConfig>.Instance.config.Port, onConnectSuccess, onConnectFailed);

            mLidgrenSocket = new LidgrenSocketMission(this);

            // Assigned through the property rather than the field, so `ConnectionTypeEvent` fires
            // for the starting mode.
            connectionType = ConnectionType.P2P;

            mSessionList.Add(ConnectionType.Server, new List<ulong>());
            mSessionList.Add(ConnectionType.P2P, new List<ulong>());

            initMsg();
        }

        /// <summary>
        /// Records the host's identity and relay availability. A host opens the relay only when the
        /// room server is online. A client resets to `P2P`, reconnects Lidgren to `lidgrenHost`,
        /// and arms host pings. Setting the delta to 10, above the 1 s gap, makes the first ping go
        /// out on the next client update.
        /// </summary>
        public void setHost(ulong hostID, long lidgrenHost, String isp, string countryCode, bool roomServerOnlineState)
        {
            Debug.Log("set host:" + hostID);
            mLidgrenHostID = lidgrenHost;
            mHostID = hostID;
            mHostISP = isp;
            mHostCountryCode = countryCode;
            mRoomServerOnline = roomServerOnlineState;
            if (isHost())
            {
                if (roomServerOnlineState)
                {
                    mSocket.startConnect();
                }
            }
            else
            {
				connectionType = ConnectionType.P2P;

                // Drops an existing Lidgren link first, so a new host always gets a fresh
                // connection.
                if (mLidgrenSocket.isConnected())
                    mLidgrenSocket.disconnect();
                mLidgrenSocket.connect(lidgrenHost);
                // Sends made after this point are cached until the new host answers a ping.
                mConnectedToHost = false;
                mHostPingDelta = 10;
                mStartHostPing = true;
            }
        }

        /// <summary>
        /// Blocks `send` by raising the wait flag, then re-targets the host while keeping the
        /// current relay availability. If this client becomes the host, both session maps are
        /// cleared, so `addSession` can recount players as their pings arrive. It then clears the
        /// flag when every other lobby member has a session. When `completed` is true,
        /// `CustomSteamClient` is told at once.
        /// </summary>
        public void changeHost(long hostID, long lidgrenHostID, string isp, string countryCode, bool completed)
        {
            Debug.Log("开始切换主机");
            mWaitChangingHost = true;
            setHost((ulong)hostID, lidgrenHostID, isp, countryCode, mRoomServerOnline);
            if (isHost())
            {
                mSessions.Clear();
                foreach (var kvp in mSessionList)
                {
                    kvp.Value.Clear();
                }
            }

            if (completed)
            {
                Singleton<CustomSteamClient>.Instance.changeHostCompleted();
            }
        }

        /// <summary>
        /// 请求主机列表信息
        /// </summary>
        public void requestHostList()
        {
            mLidgrenSocket.requestHostList();
        }

        /// <summary>
        /// NAT连通超时，启用服务器进行数据传输
        /// </summary>
        public void natTimeout()
        {
            connectionType = ConnectionType.Server;
            if (!mSocket.isConnected())
            {
                mSocket.startConnect();
            }
            mConnectingHostViaServer = true;
            mConnectingTime = 0;
            mConnectedToHost = false;
        }

        /// <summary>
        /// Drops messages while a host change is pending. A host passes each message to `sendSteam`
        /// and also queues it for the batched `SyncMsg` sent in the next `update`. A connected
        /// client sends through its current transport. An unconnected client caches the message
        /// with its `toServer` flag.
        /// </summary>
        public void send(Pw.Any any, bool toServer = false)
        {
            if (!isValid() || mWaitChangingHost)
                return;
            if (isHost())
            {
                sendSteam(any, toServer);
                mServerSyncList.Add(any);
            }
            else if (mConnectedToHost)
            {
                switch (mConnectionType)
                {
                    case ConnectionType.Steam:
                        sendSteam(any, toServer);
                        break;
                    case ConnectionType.Server:
                        sendSocket(any);
                        break;
                    case ConnectionType.P2P:
                        sendLidgrenSocket(any, toServer);
                        break;
                }
            }
            else
            {
                Debug.Log("add cache list: code=" + any.Code);
                mCacheList.Add(new KeyValuePair<Pw.Any, bool>(any, toServer));
            }
        }

        /// <summary>
        /// Runs once per frame. The relay ping runs for both roles. The host flushes its batch
        /// before pumping both sockets, then expires silent relay sessions.
        /// </summary>
        public void update()
        {
            if (!isValid())
            {
                return;
            }
            sendPing();
            if (isHost())
            {
                hostSendMsg();
                mSocket.update();
                mLidgrenSocket.update();

                sessionPingCheck();
            }
            else
            {
                clientUpdate();
            }
        }

        /// <summary>
        /// Ends the connection but keeps the socket objects. It stops any pending relay retry
        /// coroutine so that the coroutine cannot reconnect afterwards, and it clears the cache and
        /// relay ping times.
        /// </summary>
        public void disconnect()
        {
            mStartHostPing = false;
            mSocket.destroy();
            if (mConnectCoroutine != null)
            {
                Main.Instance.StopInnerCoroutine(mConnectCoroutine);
                mConnectCoroutine = null;
            }
            mLidgrenSocket.disconnect();
            mConnectedToHost = false;
            mConnectingHostViaServer = false;
            mWaitChangingHost = false;
            mCacheList.Clear();
            mServerSessionPingDic.Clear();
        }

        /// <summary>
        /// Unlike `disconnect`, this releases the relay socket reference and calls `clear` on the
        /// Lidgren socket instead of `disconnect`.
        /// </summary>
        public void destroy()
        {
            if (mSocket != null)
            {
                mSocket.destroy();
                mSocket = null;
            }
            mLidgrenSocket.clear();

            if (mConnectCoroutine != null)
            {
                Main.Instance.StopInnerCoroutine(mConnectCoroutine);
                mConnectCoroutine = null;
            }
            mConnectingHostViaServer = false;
            mStartHostPing = false;
            mCacheList.Clear();
            mServerSessionPingDic.Clear();
        }

        public bool isValid()
        {
            return true;
        }

        public bool isChangingHost()
        {
            return mWaitChangingHost;
        }

        public long lidgrenHostID
        {
            get
            {
                return mLidgrenHostID;
            }
        }

        public ulong selfID { get { return mSelfID; } }

        /// <summary>
        /// True once the host has gone at least 1 s without a batch. For example, at 0.016 s per
        /// frame, about 63 idle frames after a flush are needed.
        /// </summary>
        public bool needSync
        {
            get
            {
                return mLastSendSyncTime - 1f >= 0;
            }
        }

        /// <summary>
        /// Sent as a byte inside `PingToHost`. The host accepts only the values that are keys of
        /// `mSessionList`.
        /// </summary>
        public enum ConnectionType : byte
        {
            None = 0,
            Steam = 1,
            P2P = 2,//via hole punching
            Server = 3,
        }

        public delegate void MsgProcess(Pw.Any data);

        private bool isHost()
        {
            return Singleton<CustomSteamClient>.Instance.isHost();
        }

        /// <summary>
        /// Stamps the ping with the current tick count. When the host answers through the relay
        /// branch, the reply returns the same stamp, and `onPingToHost` turns it into a round-trip
        /// time. The connection type tells the host which session list to put this client in.
        /// </summary>
        private void sendHostPing()
        {
            PingToHost data = new PingToHost()
            {
                Uid = mSelfID,
                ClientTime = (ulong)DateTime.Now.Ticks,
                ConnectionType = (byte)mConnectionType
            };

            Pw.Any any = Utility.pack(OPCode.OPCode_PingToHost, data);
            switch (mConnectionType)
            {
                // `toServer` is true here so the Lidgren branch sends the ping raw instead of
                // wrapping it in a `SyncMsg`.
                case ConnectionType.Steam:
                    sendSteam(any, true);
                    break;
                case ConnectionType.Server:
                    sendSocket(any);
                    break;
                case ConnectionType.P2P:
                    sendLidgrenSocket(any, true);
                    break;
            }
        }

        /// <summary>
        /// Keeps the relay connection alive with a `Ping` every 10 s of frame time, and only while
        /// the relay socket is connected.
        /// </summary>
        private void sendPing()
        {
            if (!mSocket.isConnected())
            {
                return;
            }
            mServerPingDelta += Time.deltaTime;
            if (mServerPingDelta - 10 >= 0)
            {
                mServerPingDelta = 0;
                Rh.Ping data = new Rh.Ping()
                {
                    Uid = mSelfID,
                    ClientTime = (ulong)DateTime.Now.Ticks
                };
                mSocket.send(Utility.pack(OPCode.OPCode_Ping, data));
            }
        }

        /// <summary>
        /// Pumps only the socket that matches the current transport.
        /// </summary>
        private void clientUpdate()
        {
            switch (mConnectionType)
            {
                case ConnectionType.Steam:
                    break;
                case ConnectionType.Server:
                    mSocket.update();
                    if (mConnectingHostViaServer)
                    {
                        mConnectingTime += Time.deltaTime;
                    }
                    // Once 5 s of relay connecting have been counted, `hostSelect` is called on
                    // each client update while the timer stays at or above 5.
                    if (mConnectingTime - 5 >= 0)
                    {
                        mLidgrenSocket.hostSelect();
                    }
                    break;
                case ConnectionType.P2P:
                    mLidgrenSocket.update();
                    break;
            }

            // Sends a host ping every `mHostPingGap` seconds; this fires every second with the gap
            // of 1.
            if (mStartHostPing)
            {
                mHostPingDelta += Time.deltaTime;
                if (mHostPingDelta - mHostPingGap >= 0)
                {
                    sendHostPing();
                    mHostPingDelta = 0;
                }
            }

            // After the host is reached, 3 s with no `SyncMsg` makes the client leave the lobby,
            // create a default lobby and show an error dialog.
            if (mConnectedToHost)
            {
                mLastReceiveServerMsgTime += Time.deltaTime;
                if (mLastReceiveServerMsgTime - 3 >= 0)
                {
                    Singleton<CustomSteamClient>.Instance.leaveLobby();
                    Singleton<CustomSteamClient>.Instance.createDefaultLobby(false);
                    MonoSingleton<UIManager>.Instance.openComom(UIComomPanel.KeyType.OK, UIComomPanel.CommonType.Worn, "确定2", string.Empty, "联网失败#1002", null, null);
                }
            }
        }

        /// <summary>
        /// Every assignment, including one to the same value, raises `ConnectionTypeEvent` with the
        /// enum name.
        /// </summary>
        public ConnectionType connectionType
        {
            get
            {
                return mConnectionType;
            }

            set
            {
                mConnectionType = value;

                Singleton<EventDispatcher>.Instance.DispatchEvent(EventNames.ConnectionTypeEvent, mConnectionType.ToString());
                Debug.Log("Connection Type:" + mConnectionType.ToString());
            }
        }

        /// <summary>
        /// Returns the live list held in `mSessionList`, not a copy, so changes made by the caller
        /// alter the session state.
        /// </summary>
        public List<ulong> getSessions(ConnectionType type)
        {
            return mSessionList[type];
        }

        /// <summary>
        /// Removes the id from both maps together; an unknown id does nothing. Entries in
        /// `mServerSessionPingDic` are left as they are.
        /// </summary>
        public void removeSession(ulong id)
        {
            if (mSessions.ContainsKey(id))
            {
                mSessionList[mSessions[id]].Remove(id);
                mSessions.Remove(id);
            }
        }

        /// <summary>
        /// `DateTime` ticks are 100 ns, so 30,000,000 ticks is 3 s. Expired ids are collected first
        /// and removed after the loop, because removing from a `Dictionary` during `foreach`
        /// throws.
        /// </summary>
        private void sessionPingCheck()
        {
            ulong curTick = (ulong)DateTime.Now.Ticks;
            var list = new List<ulong>();
            foreach (var kvp in mServerSessionPingDic)
            {
                if (curTick - kvp.Value >= 30000000UL)
                {
                    Singleton<CustomSteamClient>.Instance.playerDisconnect(kvp.Key);
                    list.Add(kvp.Key);
                }
            }
            if (list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    mServerSessionPingDic.Remove(list[i]);
                }
            }
        }

        /// <summary>
        /// Packs every queued message into one `SyncMsg` in queue order, with `Roomid` listing all
        /// relay sessions. For example, 3 queued messages and 2 relay players give one packet with
        /// 3 `Data` entries and 2 `Roomid` entries. The relay gets it only if relay sessions exist,
        /// while Lidgren broadcasts it to every peer.
        /// </summary>
        private void hostSendMsg()
        {
            if (mServerSyncList.Count == 0)
            {
                mLastSendSyncTime += Time.deltaTime;
                return;
            }
            SyncMsg msg = new SyncMsg()
            {
                Uid = mSelfID
            };
            for (int i = 0; i < mServerSyncList.Count; i++)
            {
                msg.Data.Add(mServerSyncList[i]);
            }
            for (int i = 0; i < mSessionList[ConnectionType.Server].Count; i++)
            {
                msg.Roomid.Add(mSessionList[ConnectionType.Server][i]);
            }
            var any = Utility.pack(OPCode.OPCode_SyncMsg, msg);
            if (mSessionList[ConnectionType.Server].Count > 0)
            {
                mSocket.send(any);
            }
            Singleton<CustomSteamServer>.Instance.lidgrenServerSocket.sendToAll(any);
            mServerSyncList.Clear();
            mLastSendSyncTime = 0;
        }

        /// <summary>
        /// Sends a single message at once, wrapped in a `SyncMsg` addressed to every relay session.
        /// It returns without sending when there are none.
        /// </summary>
        private void hostSendSocket(Pw.Any any)
        {
            if (mSessionList[ConnectionType.Server].Count == 0)
            {
                return;
            }
            SyncMsg msg = new SyncMsg()
            {
                Uid = mSelfID,
            };
            for (int i = 0; i < mSessionList[ConnectionType.Server].Count; i++)
            {
                msg.Roomid.Add(mSessionList[ConnectionType.Server][i]);
            }
            msg.Data.Add(any);

            mSocket.send(Utility.pack(OPCode.OPCode_SyncMsg, msg));
        }

        /// <summary>
        /// Same batching as `hostSendMsg`, but sent only to Lidgren peers.
        /// </summary>
        private void hostSendLidgrenSocket()
        {
            if (mServerSyncList.Count == 0)
            {
                mLastSendSyncTime += Time.deltaTime;
                return;
            }
            SyncMsg msg = new SyncMsg()
            {
                Uid = mSelfID
            };
            for (int i = 0; i < mServerSyncList.Count; i++)
            {
                msg.Data.Add(mServerSyncList[i]);
            }

            Pw.Any any = Utility.pack(OPCode.OPCode_SyncMsg, msg);
            Singleton<CustomSteamServer>.Instance.lidgrenServerSocket.sendToAll(any);
            mServerSyncList.Clear();
            mLastSendSyncTime = 0;
        }

        /// <summary>
        /// Goes through `send`, which drops messages while `mWaitChangingHost` is set, so
        /// `addSession` clears that flag before calling this.
        /// </summary>
        private void sendHostChange()
        {
            HostChangeCompleted data = new HostChangeCompleted()
            {
                Uid = mSelfID,
            };
            Pw.Any any = Utility.pack(OPCode.OPCode_HostChangeCompleted, data);
            send(any, false);
        }

        /// <summary>
        /// Adds a new id to both maps, or moves a known id into the list for its new type. While a
        /// host change is pending, it checks whether the sessions now cover every lobby member
        /// except the host. For example, with 4 members the change completes on the third distinct
        /// session.
        /// </summary>
        private void addSession(ulong id, ConnectionType type = ConnectionType.Steam)
        {
            if (mSessions.ContainsKey(id))
            {
                if (mSessions[id] != type)
                {
                    ConnectionType oldType = mSessions[id];
                    mSessions[id] = type;

                    mSessionList[oldType].Remove(id);
                    mSessionList[type].Add(id);
                }
            }
            else
            {
                Debug.Log("收到客户端，连通渠道：ConnectionType=" + type.ToString());
                mSessions.Add(id, type);
                mSessionList[type].Add(id);
            }

            if (mWaitChangingHost && mSessions.Count == Singleton<CustomSteamClient>.Instance.getAllMembers().Count - 1)
            {
                Singleton<CustomSteamClient>.Instance.changeHostCompleted();

                mWaitChangingHost = false;

                sendHostChange();
            }
        }

        private void sendSteam(Pw.Any any, bool toServer)
        {
        }

        /// <summary>
        /// Wraps the message in a `SyncMsg` whose only `Roomid` is the host id, so the relay
        /// forwards it to the host alone.
        /// </summary>
        private void sendSocket(Pw.Any any)
        {
            SyncMsg msg = new SyncMsg()
            {
                Uid = mSelfID,
                Roomid = { mHostID },
            };
            msg.Data.Add(any);
            mSocket.send(Utility.pack(OPCode.OPCode_SyncMsg, msg));
        }

        /// <summary>
        /// A raw message goes to the host's Lidgren server as is. Anything else is wrapped in a
        /// `SyncMsg`, so the receiver's `onSyncMsg` can unpack and dispatch it.
        /// </summary>
        private void sendLidgrenSocket(Pw.Any any, bool toServer)
        {
            if (toServer)
            {
                mLidgrenSocket.send(any);
            }
            else
            {
                SyncMsg msg = new SyncMsg()
                {
                    Uid = mSelfID,
                };
                msg.Data.Add(any);
                Pw.Any anyPackage = Utility.pack(OPCode.OPCode_SyncMsg, msg);
                mLidgrenSocket.send(anyPackage);
            }
        }

        /// <summary>
        /// Both sockets route `rh.SyncMsg` to `onSyncMsg`; only the relay socket also handles
        /// `rh.Ping`.
        /// </summary>
        private void initMsg()
        {
            mSocket.addMsgProcessFunc("rh.SyncMsg", onSyncMsg);
            mSocket.addMsgProcessFunc("rh.Ping", onServerRoomPing);
            mLidgrenSocket.addMsgProcessFunc("rh.SyncMsg", onSyncMsg);
            initRoomMsg();
        }

        private void initRoomMsg()
        {
            addRoomMsgProcessFunc("FenteDor.PingToHost", onPingToHost);
            addRoomMsgProcessFunc("FenteDor.HostChangeCompleted", onHostChangeCompleted);
            addRoomMsgProcessFunc("FenteDor.InputSyncData", onInputSyncData);
            addRoomMsgProcessFunc("FenteDor.JoinRequest", Singleton<CustomSteamClient>.Instance.onJoinRequest);
            addRoomMsgProcessFunc("FenteDor.SceneLoaded", Singleton<CustomSteamClient>.Instance.onPlayerSceneLoaded);
            addRoomMsgProcessFunc("FenteDor.PlayerLeave", Singleton<CustomSteamClient>.Instance.onPlayerLeave);
            addRoomMsgProcessFunc("FenteDor.CancelMatch", Singleton<CustomSteamClient>.Instance.onCancelMatch);
            addRoomMsgProcessFunc("FenteDor.AddLocalPlayerReq", Singleton<CustomSteamClient>.Instance.onAddLocalPlayerReq);
            addRoomMsgProcessFunc("FenteDor.AddLocalPlayerResp", Singleton<CustomSteamClient>.Instance.onAddLocalPlayerResp);
            addRoomMsgProcessFunc("FenteDor.LeaveLobbyWithGate", Singleton<CustomSteamClient>.Instance.onCancelLeaveLobbyWithGate);
            addRoomMsgProcessFunc("FenteDor.AddRobotNotice", Singleton<CustomSteamClient>.Instance.onAddRobotNotice);
            addRoomMsgProcessFunc("FenteDor.JoinResp", Singleton<CustomSteamClient>.Instance.onJoinResp);
            addRoomMsgProcessFunc("FenteDor.GameStart", Singleton<CustomSteamClient>.Instance.onGameStart);
            addRoomMsgProcessFunc("FenteDor.RoundRestart", Singleton<CustomSteamClient>.Instance.onRoundRestart);
            addRoomMsgProcessFunc("FenteDor.PlayerDeadNotice", onPlayerDeadNotice);
            addRoomMsgProcessFunc("FenteDor.PlayerBodyDestroy", onPlayerBodyDestroy);
            addRoomMsgProcessFunc("FenteDor.BoomCreate", onBoomCreate);
            addRoomMsgProcessFunc("FenteDor.SyncEvent", Singleton<CustomSteamClient>.Instance.onSyncEvent);
            addRoomMsgProcessFunc("FenteDor.EnterLevelChoice", Singleton<CustomSteamClient>.Instance.onEnterLevelChoice);
            addRoomMsgProcessFunc("FenteDor.AllPlayerSceneLoaded", Singleton<CustomSteamClient>.Instance.onAllPlayerSceneLoaded);
            addRoomMsgProcessFunc("FenteDor.CancelCatchStateEvent", onCancelCatchStateEvent);
            addRoomMsgProcessFunc("FenteDor.BoomFire", onBoomFire);

            addRoomMsgProcessFunc("FenteDor.PropsAddForceEvent", onPropsAddForceEvent);
            addRoomMsgProcessFunc("FenteDor.PropsSyncEvent", onPropsSyncEvent);
            addRoomMsgProcessFunc("FenteDor.PropsAttachEvent", onPropsAttachEvent);

            addRoomMsgProcessFunc("FenteDor.EnterGate", Singleton<CustomSteamClient>.Instance.onEnterGate);
            addRoomMsgProcessFunc("FenteDor.LeaveLevelGate", Singleton<CustomSteamClient>.Instance.onLeaveLevelGate);
            addRoomMsgProcessFunc("FenteDor.SettlementEvent", Singleton<CustomSteamClient>.Instance.onSettlementEvent);
            addRoomMsgProcessFunc("FenteDor.RemoveBeCatchStatus", onRemoveBeCatchStatus);
            addRoomMsgProcessFunc("FenteDor.PropsAddEffectPlayer", onPropsAddEffectPlayerEvent);
            addRoomMsgProcessFunc("FenteDor.FrogJump", onFrogJump);
            addRoomMsgProcessFunc("FenteDor.ScaleChangeEvent", onScaleChangeEvent);
            addRoomMsgProcessFunc("FenteDor.PropsDestroyEvent", onPropsDestroyEvent);
            addRoomMsgProcessFunc("FenteDor.DiceResult", onDiceResult);
        }

        /// <summary>
        /// Derives the opcode from the text after the first dot. For example, "FenteDor.PingToHost"
        /// becomes "OPCode_PingToHost", which is parsed into `OPCode`. A name with no matching
        /// member makes `Enum.Parse` throw. A second handler for the same opcode is logged and
        /// ignored, so the first one stays.
        /// </summary>
        private void addRoomMsgProcessFunc(string type, MsgProcess cb)
        {
            string opcodeStr = "OPCode_" + type.Split('.')[1];
            OPCode opcode = (OPCode)Enum.Parse(typeof(OPCode), opcodeStr);
            if (mMsgProcessDic.ContainsKey(opcode))
            {
                Debug.LogWarning("Process func with MsgType:" + type + " is already exist!");
            }
            else
            {
                mMsgProcessDic.Add(opcode, cb);
            }
        }

        /// <summary>
        /// Any `SyncMsg` from either socket resets the receive timeout. Inner messages are
        /// dispatched in packet order, and codes with no handler are logged as errors.
        /// </summary>
        public void onSyncMsg(Pw.Any any)
        {
            mLastReceiveServerMsgTime = 0;
            var msg = SyncMsg.Parser.ParseFrom(any.Value.ToByteArray());
            for (int i = 0; i < msg.Data.Count; i++)
            {
                OPCode code = (OPCode)msg.Data[i].Code;
                if (mMsgProcessDic.ContainsKey(code))
                {
                    mMsgProcessDic[code].Invoke(msg.Data[i]);
                }
                else
                {
                    Debug.LogError("MissionRoom -----> MsgType:" + code.ToString() + " is not handled!");
                }
            }
        }

        private void onServerRoomPing(Pw.Any any)
        {

        }

        private void onConnectSuccess()
        {

        }

        /// <summary>
        /// Schedules a reconnect 1 s later. The coroutine handle is stored so that `disconnect` and
        /// `destroy` can cancel it. A further failure schedules another retry, so the attempts
        /// repeat every second.
        /// </summary>
        private void onConnectFailed()
        {
            Debug.Log("连接服务器失败，1秒后重新连接");
            mConnectCoroutine = Main.Instance.StartInnerCoroutine(connectDelay());
        }

        private IEnumerator connectDelay()
        {
            yield return new WaitForSeconds(1f);
            mSocket.startConnect();
        }

        /// <summary>
        /// On the host, this validates the sender's transport, which must be `P2P` (2) or `Server`
        /// (3) since only those keys exist. A relay ping is echoed back through the relay to its
        /// sender and timestamped for `sessionPingCheck`, and then the sender is registered as a
        /// session. On a client, the echoed stamp gives the round trip in milliseconds, which is
        /// published with `PingValueUpdateEvent`. The first reply also decides whether the current
        /// route is accepted.
        /// </summary>
        public void onPingToHost(Pw.Any any)
        {
            var data = PingToHost.Parser.ParseFrom(any.Value.ToByteArray());
            if (isHost())
            {
                // The byte check guards the cast to `ConnectionType`, because the field can hold
                // values wider than a byte.
                if (data.ConnectionType > byte.MaxValue || !mSessionList.ContainsKey((ConnectionType)data.ConnectionType))
                {
                    Debug.LogWarning("Ping to host with unknown ConnectionType:" + data.ConnectionType);
                    return;
                }
                if (data.ConnectionType == ((byte)ConnectionType.Server))
                {
                    SyncMsg syncMsg = new SyncMsg();
                    syncMsg.Uid = mSelfID;
                    syncMsg.Roomid.Add(data.Uid);
                    syncMsg.Data.Add(any);
                    mSocket.send(Utility.pack(OPCode.OPCode_SyncMsg, syncMsg));

                    ulong curTick = (ulong)DateTime.Now.Ticks;
                    if (mServerSessionPingDic.ContainsKey(data.Uid))
                    {
                        mServerSessionPingDic[data.Uid] = curTick;
                    }
                    else
                    {
                        mServerSessionPingDic.Add(data.Uid, curTick);
                    }
                }
                addSession(data.Uid, (ConnectionType)data.ConnectionType);
            }
            else
            {
                ulong curTick = (ulong)DateTime.Now.Ticks;
                // There are 10,000 ticks per millisecond. For example, a 12,500,000-tick
                // difference gives 1250 ms.
                ulong ms = (curTick - data.ClientTime) / 10000;
                Debug.Log("Ping to host: " + ms);
                Singleton<EventDispatcher>.Instance.DispatchEvent(EventNames.PingValueUpdateEvent, ms.ToString());
                if (!mConnectedToHost)
                {
                    // A P2P round trip of 1000 ms or more moves the client to the relay when the
                    // relay is online. With the relay offline, the slow P2P route is accepted
                    // anyway.
                    if (mConnectionType == ConnectionType.P2P && ms >= 1000)
                    {
                        Debug.Log("Change to server! Ping to host: " + ms);
                        if (mRoomServerOnline)
                        {
                            connectionType = ConnectionType.Server;
                            if (!mSocket.isConnected())
                            {
                                // The connect timer starts only when the relay socket still has to
                                // connect.
                                mConnectingHostViaServer = true;
                                mSocket.startConnect();
                                mConnectingTime = 0;
                            }
                        }
                        else
                        {
                            Debug.Log("联通上主机");
                            // `mConnectedToHost` is set before the replay, so `send` transmits the
                            // cached messages instead of caching them again.
                            mConnectedToHost = true;
                            mConnectingHostViaServer = false;
                            for (int i = 0; i < mCacheList.Count; i++)
                            {
                                send(mCacheList[i].Key, mCacheList[i].Value);
                            }
                            mCacheList.Clear();
                        }
                    }
                    else
                    {
                        // A fast reply, or any reply outside P2P mode, accepts the current route
                        // and flushes the cache in order.
                        Debug.Log("联通上主机");
                        mConnectedToHost = true;
                        mConnectingHostViaServer = false;
                        for (int i = 0; i < mCacheList.Count; i++)
                        {
                            send(mCacheList[i].Key, mCacheList[i].Value);
                        }
                        mCacheList.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Ends the host-change wait on clients, so `send` works again.
        /// </summary>
        private void onHostChangeCompleted(Pw.Any any)
        {
            mWaitChangingHost = false;
            Singleton<CustomSteamClient>.Instance.changeHostCompleted();
        }

        /// <summary>
        /// The event name is formatted with the user id built from `Uid` and `LocalID`, so only
        /// that player's listeners receive the input.
        /// </summary>
        private void onInputSyncData(Pw.Any any)
        {
            InputSyncData msg = InputSyncData.Parser.ParseFrom(any.Value.ToByteArray());
            Singleton<EventDispatcher>.Instance.DispatchEvent(string.Format(EventNames.PlayerInputDataEvent, Utility.getUserID(msg.Uid, msg.LocalID)), msg);
        }

        /// <summary>
        /// The host returns early, and only clients raise `PlayerDeadEvent`; the other handlers
        /// that start with an `isHost` check follow the same pattern.
        /// </summary>
        private void onPlayerDeadNotice(Pw.Any data)
        {
            if (isHost())
                return;
            PlayerDeadNotice msg = PlayerDeadNotice.Parser.ParseFrom(data.Value.ToByteArray());
            Singleton<EventDispatcher>.Instance.DispatchEvent(EventNames.PlayerDeadEvent, msg);
        }

        private void onPlayerBodyDestroy(Pw.Any data)
        {
            if (isHost())
                return;
            PlayerBodyDestroy msg = PlayerBodyDestroy.Parser.ParseFrom(data.Value.ToByteArray());
            Singleton<EventDispatcher>.Instance.DispatchEvent(EventNames.PlayerBodyDestroyEvent, msg);
        }

        private void onBoomCreate(Pw.Any data)
        {
            BoomCreate msg = BoomCreate.Parser.ParseFrom(data.Value.ToByteArray());
            Singleton<EventDispatcher>.Instance.DispatchEvent(EventNames.BoomCreateEvent, msg);
        }

        /// <summary>
        /// Finds the target unit by its `TargetID` text and searches its parents for
        /// `CharacterCatch`. If either lookup finds nothing, no catch is cancelled.
        /// </summary>
        private void onCancelCatchStateEvent(Pw.Any data)
        {
            CancelCatchStateEvent msg = CancelCatchStateEvent.Parser.ParseFrom(data.Value.ToByteArray());
            FenteDor.Unit.UnitControl uc = MonoSingleton<PropsInSceneDatabase>.Instance.getUnitControlByID(msg.TargetID.ToString());
            if (uc != null)
            {
                FenteDor.Unit.Character.CharacterCatch cc = uc.GetComponentInParent<FenteDor.Unit.Character.CharacterCatch>();
                if (cc != null)
                {
                    cc.cancelCatch();
                }
            }
        }

        private void onBoomFire(Pw.Any data)
        {
            if (isHost())
                return;
            BoomFire msg = BoomFire.Parser.ParseFrom(data.Value.ToByteArray());
            Singleton<EventDispatcher>.Instance.DispatchEvent(EventNames.BoomFireEvent, msg);
        }

        private void onPropsAddForceEvent(Pw.Any data)
        {
            PropsAddForceEvent msg = PropsAddForceEvent.Parser.ParseFrom(data.Value.ToByteArray());
            Singleton<EventDispatcher>.Instance.DispatchEvent(EventNames.PropsAddForceEvent, msg);
        }

        private void onPropsSyncEvent(Pw.Any data)
        {
            if (isHost())
                return;
            PropsSyncEvent msg = PropsSyncEvent.Parser.ParseFrom(data.Value.ToByteArray());
            Singleton<EventDispatcher>.Instance.DispatchEvent(EventNames.PropsSyncEvent, msg);
        }

        private void onPropsAttachEvent(Pw.Any data)
        {
            if (isHost())
                return;
            PropsAttachEvent msg = PropsAttachEvent.Parser.ParseFrom(data.Value.ToByteArray());
            Singleton<EventDispatcher>.Instance.DispatchEvent(EventNames.PropsAttachedEvent, msg);
        }

        private void onRemoveBeCatchStatus(Pw.Any data)
        {
            RemoveBeCatchStatus msg = RemoveBeCatchStatus.Parser.ParseFrom(data.Value.ToByteArray());
            // Raises an event named for the player's user id, with no payload.
            Singleton<EventDispatcher>.Instance.DispatchEvent(string.Format(EventNames.PlayerRemoveBeCatchStatusEvent, Utility.getUserID(msg.Uid, msg.LocalID)));
        }

        private void onPropsAddEffectPlayerEvent(Pw.Any data)
        {
            PropsAddEffectPlayer msg = PropsAddEffectPlayer.Parser.ParseFrom(data.Value.ToByteArray());
            Singleton<EventDispatcher>.Instance.DispatchEvent(EventNames.PropsAddEffectPlayer, msg);
        }

        private void onFrogJump(Pw.Any data)
        {
            if (isHost())
                return;
            FrogJump msg = FrogJump.Parser.ParseFrom(data.Value.ToByteArray());
            // The event name contains `FrogID`, so only listeners for that frog receive the
            // message.
            Singleton<EventDispatcher>.Instance.DispatchEvent(string.Format(EventNames.PropsFrogJumpEvent, msg.FrogID), msg);
        }

        private void onScaleChangeEvent(Pw.Any data)
        {
            if (isHost())
                return;
            ScaleChangeEvent msg = ScaleChangeEvent.Parser.ParseFrom(data.Value.ToByteArray());
            // `TargetID` and `LocalID` form the user id used in the per-player event name.
            string playerID = Utility.getUserID(msg.TargetID, msg.LocalID);
            Singleton<EventDispatcher>.Instance.DispatchEvent(string.Format(EventNames.ItemScaleChangeEvent, playerID), msg);
        }

        private void onPropsDestroyEvent(Pw.Any data)
        {
            if (isHost())
                return;
            PropsDestroyEvent msg = PropsDestroyEvent.Parser.ParseFrom(data.Value.ToByteArray());
            // Only `PropsID`, as text, is passed to listeners, not the whole message.
            Singleton<EventDispatcher>.Instance.DispatchEvent(EventNames.PropsDestroyEvent, msg.PropsID.ToString());
        }

        private void onDiceResult(Pw.Any data)
        {
            if (isHost())
                return;
            Debug.Log("steam接受到房间信息");
            DiceResult msg = DiceResult.Parser.ParseFrom(data.Value.ToByteArray());
            // The event name contains `DiceID`, so each dice's listeners get only their own
            // result.
            Singleton<EventDispatcher>.Instance.DispatchEvent(string.Format(EventNames.DiceResultEvent, msg.DiceID), msg);
        }
    }
}
