/*
 * Runs the host side of a Lidgren peer-to-peer game. It owns one LidgrenServerSocket and registers
 * handlers for the message types clients send, then routes each message to the local
 * CustomSteamClient or broadcasts it back out. Clients identify themselves by pinging, and each
 * ping maps a Lidgren connection ID to a user ID and refreshes a timestamp. update drives the
 * socket each frame, then drops any session whose last ping is three seconds old and tells the
 * client layer that the player left. initialise must run before update or clear do anything, and
 * clear keeps the socket so a later initialise can wake it.
 */
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using UnityEngine;
using System.Collections.Generic;
using System;
using Lidgren.Network;
using System.Net.Sockets;
namespace FenteDor.Net
{
    public class CustomSteamServer : Singleton<CustomSteamServer>
    {
        private LidgrenServerSocket mLidgrenSocket;
        private bool mInitialise = false;
        private List<Pw.Any> mSyncDataList = new List<Pw.Any>();
        /// <summary>
        /// Maps the Lidgren RemoteUniqueIdentifier of each connection to the user ID taken from its
        /// first PingToHost, so only connections that have pinged have an entry.
        /// </summary>
        private Dictionary<long, ulong> mSessionList = new Dictionary<long, ulong>();
        /// <summary>
        /// Uses the same connection key and stores the DateTime.Now ticks of that connection's
        /// latest ping, which sessionPingCheck reads to expire sessions.
        /// </summary>
        private Dictionary<long, ulong> mSessionPingTimeDic = new Dictionary<long,ulong>();
        public CustomSteamServer()
        {
        }

        /// <summary>
        /// Only the first call creates and starts the socket and registers the handlers; a call
        /// after clear reuses the socket through wakeup, so handlers are never added twice. A
        /// second call without clear in between returns at once.
        /// </summary>
        public void initialise(bool roomServerOnline)
        {
            if (mInitialise)
            {
                return;
            }

            if (mLidgrenSocket == null)
            {
                mLidgrenSocket = new LidgrenServerSocket();
                mLidgrenSocket.initialise();
                initMsg();
            }
            else
            {
                mLidgrenSocket.wakeup();
            }
          
            mInitialise = true;
        }

        /// <summary>
        /// Returns 0 until a socket exists; LidgrenSocketMission compares host IDs against this to
        /// skip the player's own host in the master server's list.
        /// </summary>
        public long getLidgrenHostID()
        {
            if (mLidgrenSocket == null)
            {
                return 0;
            }
            return mLidgrenSocket.getHostID();
        }

        public LidgrenServerSocket lidgrenServerSocket
        {
            get
            {
                return mLidgrenSocket;
            }
        }

        /// <summary>
        /// Reads the socket directly, so initialise must have created it first.
        /// </summary>
        public bool lidgrenServerRegisted
        {
            get
            {
                return mLidgrenSocket.registed;
            }
        }
        public bool isInitialised
        {
            get
            {
                return mInitialise;
            }
        }

        /// <summary>
        /// closeServer stops periodic registration with the master server and sleep clears the
        /// registered flag. Both session maps are emptied, so a later initialise starts with no
        /// known players.
        /// </summary>
        public void clear()
        {
            if (!mInitialise)
            {
                return;
            }
            
            mLidgrenSocket.closeServer();
            mLidgrenSocket.sleep();
            mInitialise = false;
            mSessionList.Clear();
            mSessionPingTimeDic.Clear();
        }

        /// <summary>
        /// The socket is pumped first, so pings received this frame refresh their timestamps before
        /// the timeout check runs.
        /// </summary>
        public void update(float deltaTime)
        {
            if (!mInitialise)
            {
                return;
            }
            mLidgrenSocket.update();
            sessionPingCheck();
        }

        private void initMsg()
        {
            //注册发给服务器的消息
            mLidgrenSocket.addMsgProcessFunc("rh.SyncMsg", onLidgrenSyncMsg);
            mLidgrenSocket.addMsgProcessFunc("FenteDor.InputSyncData", onLidgrenInputSyncData);
            mLidgrenSocket.addMsgProcessFunc("FenteDor.JoinRequest", onLidgrenJoinRequest);
            mLidgrenSocket.addMsgProcessFunc("FenteDor.SceneLoaded", onLidgrenSceneLoaded);
            mLidgrenSocket.addMsgProcessFunc("FenteDor.PingToHost", onLidgrenPingToHost);
        }


        //处理客户端消息

        public void onSyncMsg(Pw.Any any)
        {
            // The payload is parsed and repacked under OPCode_SyncMsg before the broadcast, so
            // every connected client receives it in the same envelope the host's own client then
            // handles.
            Rh.SyncMsg sm = Rh.SyncMsg.Parser.ParseFrom(any.Value);
            Pw.Any sdk = Utility.pack(OPCode.OPCode_SyncMsg, sm);
            mLidgrenSocket.sendToAll(sdk);
            // The host's own game reads what a client sends it, as it does through the relay server.
            Singleton<CustomSteamClient>.Instance.onSyncMsg(sdk);
        }

        private void onInputSyncData(Pw.Any any)
        {
            InputSyncData sd = InputSyncData.Parser.ParseFrom(any.Value);
            // The event name embeds the user ID built from Uid and LocalID, so only listeners
            // registered for that player receive the input.
            Singleton<EventDispatcher>.Instance.DispatchEvent(string.Format(EventNames.PlayerInputDataEvent, Utility.getUserID(sd.Uid, sd.LocalID)), sd);
        }
        private void onJoinRequest(Pw.Any data)
        {
            Singleton<CustomSteamClient>.Instance.onJoinRequest(data);
        }

        private void onSceneLoaded(Pw.Any data)
        {
            Singleton<CustomSteamClient>.Instance.onPlayerSceneLoaded(data);
        }

        /// <summary>
        /// Called by the socket on a Disconnected status. Only the session entry is removed here;
        /// the ping-time entry later expires in sessionPingCheck, which then finds no session and
        /// does not report the player a second time.
        /// </summary>
        public void clientDisconnect(long id)
        {
            if(mSessionList.ContainsKey(id))
            {
                Singleton<CustomSteamClient>.Instance.playerDisconnect(mSessionList[id]);
                mSessionList.Remove(id);
            }
            //把这个人的信息抹除
        }
        public void onLidgrenSyncMsg(Pw.Any any, NetConnection sender)
        {
            onSyncMsg(any);
        }
        private void onLidgrenInputSyncData(Pw.Any any, NetConnection sender)
        {
            onInputSyncData(any);
        }
        private void onLidgrenJoinRequest(Pw.Any data, NetConnection sender)
        {
            onJoinRequest(data);
        }

        private void onLidgrenSceneLoaded(Pw.Any data, NetConnection sender)
        {
            onSceneLoaded(data);
        }

        /// <summary>
        /// The host's own client sees the ping first. The same Any is then sent back only to the
        /// sender inside a SyncMsg, so the sender receives its own ping echoed.
        /// </summary>
        private void onLidgrenPingToHost(Pw.Any data, NetConnection sender)
        {
            Singleton<CustomSteamClient>.Instance.onPingToHost(data);
            PingToHost pingToHost = PingToHost.Parser.ParseFrom(data.Value);
            Rh.SyncMsg sm = new Rh.SyncMsg();
            sm.Data.Add(data);
            Pw.Any sdk = Utility.pack(OPCode.OPCode_SyncMsg, sm);
            mLidgrenSocket.send(sender, sdk);
            // The first ping of a connection fixes its user ID; later pings carrying another Uid
            // do not change it.
            if (!mSessionList.ContainsKey(sender.RemoteUniqueIdentifier))
            {
                mSessionList.Add(sender.RemoteUniqueIdentifier, pingToHost.Uid);
            }
            // Every ping, including the first, stores the current time, which keeps the session
            // alive for another three seconds.
            ulong time = (ulong)DateTime.Now.Ticks;
            if (!mSessionPingTimeDic.ContainsKey(sender.RemoteUniqueIdentifier))
            {
                mSessionPingTimeDic.Add(sender.RemoteUniqueIdentifier, time);
            }
            else
            {
                mSessionPingTimeDic[sender.RemoteUniqueIdentifier] = time;
            }
        }

        //session心跳检测，3秒
        private void sessionPingCheck()
        {
            DateTime nowTime = DateTime.Now;
            ulong time = (ulong)nowTime.Ticks;
            // Expired keys are collected here and removed after the loop, because a Dictionary
            // cannot be modified while it is being enumerated.
            List<long> removeList = new List<long>();
            foreach (KeyValuePair<long, ulong> kvp in mSessionPingTimeDic)
            {
                // 3 * 1000 * TicksPerMillisecond is 30,000,000 ticks. A ping stored at tick T
                // therefore expires on the first update at or after T + 30,000,000.
                if(time - kvp.Value >= 3 * 1000 * TimeSpan.TicksPerMillisecond)
                {
                    ulong uid;
                    if (mSessionList.TryGetValue(kvp.Key, out uid))
                    {
                        Singleton<CustomSteamClient>.Instance.playerDisconnect(uid);
                        mSessionList.Remove(kvp.Key);
                    }
                    removeList.Add(kvp.Key);
                }
            }

            if (removeList.Count > 0)
            {
                for (int i = 0; i < removeList.Count; i++)
                {
                    mSessionPingTimeDic.Remove(removeList[i]);
                }
            }
        }

    }
}
