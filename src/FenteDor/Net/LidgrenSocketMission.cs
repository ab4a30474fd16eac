/*
 * Client side of the Lidgren connection. It asks the master server for the list of hosts, picks
 * one, requests a NAT introduction to it, and connects with the hail the host expects. Messages
 * sent before the connection is up are queued and flushed in order once the status turns
 * Connected. update must run each frame: it drains incoming messages, dispatches framed data to
 * handlers keyed by OPCode, and counts down the three-second wait for a NAT result, after which
 * the MsgHandler is told of the timeout. An unexpected disconnect opens an error dialog that sends
 * the player back to a default lobby.
 */
using UnityEngine;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net;
using System.IO;
using Lidgren.Network;
using FenteDor.UI;

namespace FenteDor.Net
{
    public class LidgrenSocketMission
    {
        /// <summary>
        /// Unlike the server's delegate, handlers here receive only the Any, because a client has a
        /// single remote peer.
        /// </summary>
        public delegate void MsgProcess(Pw.Any data);

        private NetClient mClient;
        private IPEndPoint mMasterServer;
        private long mHostID;
        private bool mDisconnectRequest;

        private int mLastReceivedPackets;
        private int mLastReceivedMessages;
        private int mLastReceivedBytes;

        /// <summary>
        /// True from requestHostList until the next reply from the master server has been parsed;
        /// unconnected data arriving at any other time is ignored.
        /// </summary>
        private bool mRequesthost;
        //wait nat result
        private bool mWaitNATResult;
        /// <summary>
        /// Seconds spent waiting for the NAT introduction; it only advances while mWaitNATResult is
        /// true.
        /// </summary>
        private float mWaitNATTime;

        private MsgHandler mHandler;

        private Dictionary<OPCode, MsgProcess> mMsgProcessDic = new Dictionary<OPCode, MsgProcess>();
        /// <summary>
        /// Holds messages passed to send while not connected. They are flushed in order on
        /// Connected and discarded by disconnect or clear.
        /// </summary>
        protected List<Pw.Any> mCacheList = new List<Pw.Any>();
        /// <summary>
        /// Host entries from the latest host list reply, each a pair of Lidgren host ID and the
        /// second ID the master sent; hostSelect consumes them from the front.
        /// </summary>
        private List<KeyValuePair<long, ulong>> mRequestHostIDList = new List<KeyValuePair<long, ulong>>();

        private static UIComomPanel.OnClick mw;

        public LidgrenSocketMission(MsgHandler handler)
        {
            mHandler = handler;
            mMasterServer = new IPEndPoint(NetUtility.Resolve(Singleton<ClientConfig>.Instance.config.ServerIP), Singleton<ClientConfig>.Instance.config.MasterPort);
            NetPeerConfiguration Config = new NetPeerConfiguration(ClientConfig.GameName); //set local app identifier
            Config.EnableMessageType(NetIncomingMessageType.DiscoveryResponse);
            Config.EnableMessageType(NetIncomingMessageType.UnconnectedData);
            Config.EnableMessageType(NetIncomingMessageType.NatIntroductionSuccess); //Enable  "NatIntroductionSuccess"
            mClient = new NetClient(Config);
            // The client is started at construction, so master-server requests can be sent before
            // any connection exists.
            mClient.Start();
        }

        /// <summary>
        /// Stores the target host ID and sends type byte 3 to the master server with this client's
        /// local endpoint and the host ID. The resulting NatIntroductionSuccess is handled in
        /// update.
        /// </summary>
        public void connect(long hostID)
        {

            Debug.Log("send NAT request to Master server!");
            mHostID = hostID;
            //send NAT request to Master server   
            NetOutgoingMessage msg = mClient.CreateMessage();
            msg.Write((byte)3); //request message
            IPAddress ip = Utility.getLocalAdress();
            msg.Write(new IPEndPoint(ip, mClient.Port));
            msg.Write(hostID); //NAT request 

            msg.Write("FenteDor");
            mClient.SendUnconnectedMessage(msg, mMasterServer);
        }
        public void connectToLocalServer()
        {
            NetOutgoingMessage apv = mClient.CreateMessage("Secret");
        }
        /// <summary>
        /// Clearing the list and setting mRequesthost first means the next master reply rebuilds
        /// the list from scratch.
        /// </summary>
        public void requestHostList()
        {
            mRequesthost = true;
            mRequestHostIDList.Clear();
            NetOutgoingMessage msg = mClient.CreateMessage();
            msg.Write((byte)2); //request all hosts
            mClient.SendUnconnectedMessage(msg, mMasterServer);
            Debug.Log("send request host list");
        }
        public long hostID
        {
            get
            {
                return mHostID;
            }
        }

        public long selfID
        {
            get
            {
                return mClient.UniqueIdentifier;
            }
        }

        public bool isConnected()
        {
            return mClient.ConnectionStatus == NetConnectionStatus.Connected;
        }

        /// <summary>
        /// Nothing is lost while connecting: two sends made before Connected, for example, are
        /// cached and go out in the same order when the status changes.
        /// </summary>
        public void send(Pw.Any any)
        {
            if(isConnected())
            {
                sendData(any);
            }
            else
            {
                mCacheList.Add(any);
            }
        }

        /// <summary>
        /// Follows the same name-to-OPCode rule as the server socket, so "rh.SyncMsg" maps to
        /// OPCode_SyncMsg, and a duplicate keeps the first handler.
        /// </summary>
        public void addMsgProcessFunc(string type, MsgProcess func)
        {
            string str = "OPCode_" + type.Split('.')[1];
            OPCode opCode = (OPCode)System.Enum.Parse(typeof(OPCode), str);
            if (mMsgProcessDic.ContainsKey(opCode))
            {
                Debug.LogWarning("Process func with MsgType:" + type + " is already exist!");
                return;
            }
            mMsgProcessDic.Add(opCode, func);
        }

        #region updateprocess
        public void update()
        {
            NetIncomingMessage msg;
            while ((msg = mClient.ReadMessage()) != null)
            {

                switch (msg.MessageType)
                {
                    case NetIncomingMessageType.NatIntroductionSuccess:
                        {
                            // An introduction that arrives when no host selection is pending is
                            // not used. Returning here leaves any further queued messages, and
                            // this frame's NAT timer step, until the next update.
                            if(!mWaitNATResult)
                            {
                                Debug.Log("这是废弃的连接");
                                return;
                            }
                            Debug.Log("NatIntroductionSuccess Connect to Server!");
                            // The hail must be the string the host's ConnectionApproval compares
                            // against, otherwise the host denies the connection.
                            NetOutgoingMessage apv = mClient.CreateMessage("Secret");
                            mClient.Connect(msg.SenderEndPoint, apv);
                            // Clearing the wait flag stops natCheck from reporting a timeout for
                            // this attempt.
                            mWaitNATResult = false;
                            mWaitNATTime = 0;
                            break;
                        }
                    case NetIncomingMessageType.Data:
                        {
                            int messageSize = msg.ReadInt32();
                            handleSocketData(msg.ReadBytes(messageSize));
                            break;
                        }

                    case NetIncomingMessageType.DebugMessage:
                    case NetIncomingMessageType.WarningMessage:
                    case NetIncomingMessageType.ErrorMessage:
                        {
                            Debug.Log(msg.ReadString());
                            break;
                        }
                    case NetIncomingMessageType.UnconnectedData:
                        {
                            Debug.Log("UnConnected data:");
                            // A reply is parsed only if it comes from the master server address
                            // while a list request is pending; everything else falls through to
                            // break.
                            if (msg.SenderEndPoint.Equals(mMasterServer) && mRequesthost)
                            {
                                // The reply holds an entry count, then for each host its ID, a
                                // 64-bit ID, and local and remote endpoints. The endpoints are
                                // read only to advance past them.
                                int count = msg.ReadInt32();
                                for (int i = 0; i < count; i++)
                                {
                                    long hostID = msg.ReadInt64();
                                    ulong steamID = msg.ReadUInt64();
                                    IPEndPoint localEP = msg.ReadIPEndPoint();
                                    IPEndPoint remoteEP = msg.ReadIPEndPoint();
                                    // The player's own host, if one is running, is skipped so the
                                    // client never selects itself; getLidgrenHostID returns 0 when
                                    // no host socket exists.
                                    if (hostID == Singleton<CustomSteamServer>.Instance.getLidgrenHostID())
                                    {
                                        continue;
                                    }
                                    mRequestHostIDList.Add(new KeyValuePair<long, ulong>(hostID, steamID));
                                }
                                // hostSelect runs right after the list is built, so one request
                                // both fetches the list and starts a connection attempt.
                                hostSelect();
                                mRequesthost = false;
                            }
                            else
                            {
                                break;
                            }
                            break;
                        }
                    case NetIncomingMessageType.StatusChanged:
                        {
                            Debug.Log("NetIncomingMessageType.Status:" + msg.SenderConnection.Status);
                            switch(msg.SenderConnection.Status)
                            {
                                case NetConnectionStatus.Connected:
                                    { 
                                        Debug.Log("Connect to Server!");
                                        // Cached messages are flushed in the order they were sent,
                                        // then the cache is emptied.
                                        if(mCacheList.Count > 0)
                                        {
                                            for (int i = 0; i < mCacheList.Count; i++)
                                            {
                                                sendData(mCacheList[i]);
                                            }
                                            mCacheList.Clear();
                                        }
                                        break;
                                    }
                                case NetConnectionStatus.Disconnected:
                                    {
                                        // A disconnect requested through disconnect only resets
                                        // the flag; any other disconnect shows the dialog.
                                        if (mDisconnectRequest)
                                        {                                          
                                            mDisconnectRequest = false;
                                        }                                    
                                        else
                                        {
                                            // The OK callback leaves the current lobby and then
                                            // creates a default lobby.
                                            MonoSingleton<UIManager>.Instance.openComom(UIComomPanel.KeyType.OK
                                                , UIComomPanel.CommonType.Worn
                                                , "确定1"
                                                , string.Empty 
                                                , "联网失败#1004"
                                                , delegate ()
                                                {
                                                    //kick player
                                                    Singleton<CustomSteamClient>.Instance.leaveLobby();
                                                    Debug.Log("联网失败#1004  NetConnectionStatus.Disconnected");
                                                    Singleton<CustomSteamClient>.Instance.createDefaultLobby(false);
                                                });
                                        }
                                        break;
                                    }                             
                            }
                            
                            break;
                        }

                    default:
                        {
                            break;
                        }
                }
            }

            mClient.Recycle(msg);
                                   
            // Takes a snapshot of the cumulative receive statistics and stores it in the fields
            // for the next update.
            int rmsg = mClient.Statistics.ReceivedMessages;
            int rpac = mClient.Statistics.ReceivedPackets;
            int rbyt = mClient.Statistics.ReceivedBytes;
            
            mLastReceivedBytes = rbyt;
            mLastReceivedMessages = rmsg;
            mLastReceivedPackets = rpac;
            // Runs after the queue is drained, so an introduction handled this frame clears the
            // wait before the timeout is checked.
            natCheck();
        }
        #endregion

        public void disconnect()
        {
            mCacheList.Clear();
            // Set before disconnecting, so the resulting Disconnected status is treated as
            // intended and shows no dialog.
            mDisconnectRequest = true;
            mClient.Disconnect("byte");       
        }
        public void clear()
        {
            mMsgProcessDic.Clear();
            mCacheList.Clear();
            mClient.Shutdown("byte");
            // The client is released here, so update, send and the other members must not be
            // called afterwards.
            mClient = null;
        }

        /// <summary>
        /// Decodes the same way as the server side: the whole buffer is one wrap, and an exception
        /// stops handling of the remaining entries and is only logged.
        /// </summary>
        private void handleSocketData(byte[] buffer)
        {
            try
            {
                Pw.wrap wrap = Pw.wrap.Parser.ParseFrom(buffer);

                for (int i = 0; i < wrap.Data.Count; ++i)
                {
                    Pw.Any any = wrap.Data[i];
                    OPCode type = (OPCode)any.Code;
                    if (mMsgProcessDic.ContainsKey(type))
                    {
                        mMsgProcessDic[type](any);
                    }
                    else
                    {
                        Debug.LogError("SteamSocketMission -----> MsgType:" + type.ToString() + " is not handled!");
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.StackTrace);
            }
        }
        private void sendData(Pw.Any any)
        {          
            Pw.wrap wrap = new Pw.wrap();
            wrap.Data.Add(any);
            //Any transform to wrap
            MemoryStream stream = new MemoryStream();
            CodedOutputStream protocolStream = new CodedOutputStream(stream);
            wrap.WriteTo(protocolStream);
            protocolStream.Flush();
            //--size--content--
            byte[] bytes = stream.ToArray();
            // The frame is a 32-bit length followed by the serialized wrap, matching what the
            // host's update reads.
            NetOutgoingMessage outmsg = mClient.CreateMessage(4 + bytes.Length);
            outmsg.Write(bytes.Length);
            outmsg.Write(bytes, 0, bytes.Length);
            mClient.SendMessage(outmsg, NetDeliveryMethod.ReliableOrdered);
        }
        private void natCheck()
        {
            if(!mWaitNATResult)
            {
                return;
            }
            mWaitNATTime += Time.deltaTime;
            // Times out after three accumulated seconds. At 50 frames per second, with deltaTime
            // 0.02, the handler is told on the 150th update; the flag is then cleared, so the
            // timeout fires once per attempt.
            if (mWaitNATTime - 3f >= 0)
            {
                mWaitNATResult = false;
                mHandler.natTimeout();
            }
        }
        //invoke after request host list
        public void hostSelect()
        {
            // Takes the first remaining host and removes it, so repeated calls walk through the
            // list. With [(A,a),(B,b)] the first call reports (A,a), the next (B,b), and the next
            // (0, the handler's selfID). A zero host ID also cancels the NAT wait, because no
            // introduction will follow.
            mWaitNATResult = true;
            mWaitNATTime = 0;
            long bestHostID = 0;
            ulong bestSteamID = mHandler.selfID;

            int index = -1;
            for (int i = 0; i < mRequestHostIDList.Count; i++)
            {
                KeyValuePair<long, ulong> kvp = mRequestHostIDList[i];
                bestHostID = kvp.Key;
                bestSteamID = mRequestHostIDList[i].Value;
                index = i;
                break;
            }
            if (index != -1)
            {
                mRequestHostIDList.RemoveAt(index);
            }
            Singleton<CustomSteamClient>.Instance.lidgrenHostResponse(bestHostID, bestSteamID);

            if (bestHostID == 0)
            {
                mWaitNATResult = false;
                mWaitNATTime = 0;
            }
        }
    }
}
