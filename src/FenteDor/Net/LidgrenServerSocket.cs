/*
 * Wraps a Lidgren NetServer for the hosting player. It accepts NAT-introduced clients, frames
 * outgoing protobuf messages, dispatches incoming ones to handlers keyed by OPCode, and keeps the
 * host listed on a master server. Construction reads the master server address and the numeric
 * user ID; initialise starts the server, and update must then be called each frame to re-register
 * and drain the incoming queue. Registration runs only between openServer and closeServer,
 * repeating every five seconds, and a type-1 reply from the master marks the host as registered.
 * Disconnections are reported to CustomSteamServer by connection ID.
 */
using UnityEngine;
using System;
using System.Collections;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net;
using System.IO;
using Lidgren.Network;

namespace FenteDor.Net
{
    public class LidgrenServerSocket
    {
        /// <summary>
        /// Handlers receive both the Any envelope and the connection it came from, so a reply can
        /// be sent back to that one client.
        /// </summary>
        public delegate void MsgProcess(Pw.Any data, NetConnection sender);

        private NetServer mServer;
        private IPEndPoint mMasterServer;
        private bool mRegisted;
        /// <summary>
        /// Set only by openServer; while it is false, registerMasterServer sends nothing.
        /// </summary>
        private bool mCanRegister = false;
        /// <summary>
        /// Counts the seconds since the last registration message, advanced by Time.deltaTime in
        /// registerMasterServer.
        /// </summary>
        private float mLastRegisterTime;
        private ulong mSelfID;

        private Dictionary<OPCode, MsgProcess> mMsgProcessDic = new Dictionary<OPCode, MsgProcess>();

        public LidgrenServerSocket()
        {
            mMasterServer = new IPEndPoint(NetUtility.Resolve(Singleton<ClientConfig>.Instance.config.ServerIP), Singleton<ClientConfig>.Instance.config.MasterPort);
            NetPeerConfiguration Config = new NetPeerConfiguration(ClientConfig.GameName); //set local app identifier
            // These message types are enabled so that ReadMessage also returns them, on top of the
            // types Lidgren delivers by default.
            Config.EnableMessageType(NetIncomingMessageType.DiscoveryRequest); //Enable  "DiscoveryRequest" events
            Config.EnableMessageType(NetIncomingMessageType.ConnectionApproval);
            Config.EnableMessageType(NetIncomingMessageType.NatIntroductionSuccess);
            Config.EnableMessageType(NetIncomingMessageType.UnconnectedData);
            mServer = new NetServer(Config);
            // ulong.Parse throws if the user ID is not a plain unsigned number, so the user info
            // must be set before this socket is constructed.
            mSelfID = ulong.Parse(Singleton<UserInfo>.Instance.uid);
        }

        public void initialise()
        {
            mServer.Start();
            Debug.Log("LidgrenServerSocket: Server is ready!");
        }
        public void openServer()
        {
            mCanRegister = true;
            // Starting above the five-second interval makes the very next update send a
            // registration instead of waiting five seconds.
            mLastRegisterTime = 100f;
        }
        /// <summary>
        /// Stops further registrations and sends one unregister message to the master server.
        /// </summary>
        public void closeServer()
        {
            mCanRegister = false;
            unRegisterMasterServer();
        }

        public bool registed
        {
            get
            {
                return mRegisted;
            }
        }

        public long getHostID()
        {
            return mServer.UniqueIdentifier;
        }

        /// <summary>
        /// With no connections there is no one to send to, so it returns before serializing
        /// anything.
        /// </summary>
        public void sendToAll(Pw.Any any)
        {
            if (mServer.Connections.Count == 0)
            {
                return;
            }
            Pw.wrap wrap = new Pw.wrap();
            wrap.Data.Add(any);
            //Any transform to wrap
            MemoryStream stream = new MemoryStream();
            CodedOutputStream protocolStream = new CodedOutputStream(stream);
            wrap.WriteTo(protocolStream);
            protocolStream.Flush();
            //--size--content--
            byte[] bytes = stream.ToArray();
            // The frame is a 32-bit length followed by the serialized wrap holding this one Any,
            // and the capacity of 4 + length covers both. Receivers read the length with ReadInt32
            // and then exactly that many bytes.
            NetOutgoingMessage outmsg = mServer.CreateMessage(4 + bytes.Length);
            outmsg.Write(bytes.Length);
            outmsg.Write(bytes);
            mServer.SendToAll(outmsg, NetDeliveryMethod.ReliableOrdered);
        }

        /// <summary>
        /// Uses the same framing as sendToAll but targets a single connection, and sends even when
        /// no other client is connected.
        /// </summary>
        public void send(NetConnection remote, Pw.Any any)
        {
            Pw.wrap wrap = new Pw.wrap();
            wrap.Data.Add(any);
            MemoryStream stream = new MemoryStream();
            CodedOutputStream protocolStream = new CodedOutputStream(stream);
            wrap.WriteTo(protocolStream);
            protocolStream.Flush();
            //--size--content--
            byte[] bytes = stream.ToArray();
            NetOutgoingMessage outmsg = mServer.CreateMessage(4 + bytes.Length);
            outmsg.Write(bytes.Length);
            outmsg.Write(bytes);
            mServer.SendMessage(outmsg, remote, NetDeliveryMethod.ReliableOrdered);
        }

        #region udpsocket
        /// <summary>
        /// Drains every queued message on each call; messages whose type the switch does not handle
        /// are read and dropped.
        /// </summary>
        public void update()
        {
            registerMasterServer();
            NetIncomingMessage msg;
            while ((msg = mServer.ReadMessage()) != null)
            {
                switch (msg.MessageType)
                {
                    case NetIncomingMessageType.UnconnectedData:
                        {
                            // The first byte of data from the master server is a message type.
                            // Only type 1 is acted on, setting the registered flag; other types
                            // are ignored.
                            byte type = msg.ReadByte();
                            if(type == 1)
                            {
                                mRegisted = true;
                            }
                            // 终于到底收到了UnconnectedData
                            break;
                        }
                    case NetIncomingMessageType.DiscoveryRequest:
                        {
                            //那么，好奇怪，为什么我发了NatIntroductionRequest，还会接到这个消息呢？
                            NetOutgoingMessage response = mServer.CreateMessage("My server name!");
                            mServer.SendDiscoveryResponse(response, msg.SenderEndPoint);
                            break;
                        }
                    case NetIncomingMessageType.ConnectionApproval:
                        {
                            //验证连接密码
                            string text = msg.ReadString();
                            // The hail string must match the one LidgrenSocketMission sends with
                            // Connect; any other hail is denied.
                            if (text.Equals("Secret")) {
                                msg.SenderConnection.Approve();
                            } else {
                                msg.SenderConnection.Deny();
                            }
                            break;
                        }
                    case NetIncomingMessageType.Data:
                        {
                            // Reads the 32-bit length written by send or sendToAll, then exactly
                            // that many payload bytes.
                            int messageSize = msg.ReadInt32();  
                            handleSocketData(msg.ReadBytes(messageSize), msg.SenderConnection);
                            break;
                        }
                    case NetIncomingMessageType.StatusChanged:
                        {
                            Debug.Log("status changed:" + msg.SenderConnection.Status);
                            if (msg.SenderConnection.Status == NetConnectionStatus.Connected)
                            {
                                Debug.Log("New connection! " + msg.SenderConnection.Peer.UniqueIdentifier);
                            }else if (msg.SenderConnection.Status == NetConnectionStatus.Disconnected)
                            {
                                // Reports by RemoteUniqueIdentifier, the same key
                                // CustomSteamServer uses for its session maps.
                                Singleton<CustomSteamServer>.Instance.clientDisconnect(msg.SenderConnection.RemoteUniqueIdentifier);
                            }
                            break;
                        }

                    case NetIncomingMessageType.DebugMessage:
                    case NetIncomingMessageType.WarningMessage:
                        {
                            Debug.Log(msg.ReadString());
                            break;
                        }
                }
            }
            mServer.Recycle(msg);
        }
        #endregion

        public void sleep()
        {
            mRegisted = false;
            unRegisterMasterServer();
        }

        /// <summary>
        /// Also resets the registration timer past the five-second interval, so the first
        /// registration check after this does not wait.
        /// </summary>
        public void wakeup()
        {
            mRegisted = true;
            mLastRegisterTime = 100f;
        }
        /// <summary>
        /// Handlers are cleared here, so addMsgProcessFunc must be called again before this socket
        /// can dispatch data.
        /// </summary>
        public void clear()
        {
            mRegisted = false;
            unRegisterMasterServer();
            mMsgProcessDic.Clear();
            Main.Instance.StartInnerCoroutine(shutdown());
        }

        /// <summary>
        /// Waits for the end of the current frame before shutting the peer down.
        /// </summary>
        private IEnumerator shutdown()
        {
            yield return new WaitForEndOfFrame();
            mServer.Shutdown("bye");
        }

        /// <summary>
        /// The part after the first dot selects the OPCode, so "FenteDor.JoinRequest" becomes
        /// OPCode_JoinRequest. A name with no dot throws IndexOutOfRangeException, a name with no
        /// matching enum member throws ArgumentException, and a duplicate keeps the first handler
        /// and logs a warning.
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

        /// <summary>
        /// A wrap may carry several Anys, which are handled in order by their Code. Any exception,
        /// whether from parsing or from a handler, is logged and ends processing of the rest of
        /// that buffer.
        /// </summary>
        private void handleSocketData(byte[] buffer, NetConnection sender)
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
                        mMsgProcessDic[type](any, sender);
                    }
                    else
                    {
                        Debug.LogError("LidgrenServerSocket -----> MsgType:" + type.ToString() + " is not handled!");
                    }
                }
            }catch(Exception e)
            {
                Debug.Log(e.StackTrace);
            }
        }
        private void registerMasterServer()
        {
            if(!mCanRegister)
            {
                return;
            }
            mLastRegisterTime += Time.deltaTime;
            // Example: after openServer the timer is 100, so the first update passes this check
            // and resets it to 0. At 60 frames per second the next registration goes out after
            // about 300 frames, when the sum reaches 5.
            if (mLastRegisterTime - 5f < 0)
            {
                return;
            }
            mLastRegisterTime = 0;


            NetOutgoingMessage msg = mServer.CreateMessage();
            // The layout is type byte 0, the host's unique ID, its local endpoint, then the user
            // ID.
            msg.Write((byte)0);
            //ping，等ack。
            IPAddress ip = Utility.getLocalAdress();
            msg.Write(mServer.UniqueIdentifier);
            msg.Write(new IPEndPoint(ip, mServer.Port));
            msg.Write(mSelfID);
            mServer.SendUnconnectedMessage(msg, mMasterServer);

            Debug.Log("register server!  " + mServer.UniqueIdentifier + "    " + mServer.Port.ToString());
        }

        private void unRegisterMasterServer()
        {
            NetOutgoingMessage msg = mServer.CreateMessage();
            // Type byte 4 followed by the unique ID tells the master server which registration to
            // drop.
            msg.Write((byte)4);
            //ping，等ack。
            msg.Write(mServer.UniqueIdentifier);
            mServer.SendUnconnectedMessage(msg, mMasterServer);

            Debug.Log("unregister master server!");
        }
    }
}
