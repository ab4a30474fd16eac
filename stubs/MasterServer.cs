/*
 * Stands in for the game's master server, the one ClientConfig names by ServerIP and MasterPort:
 * hosts (LidgrenServerSocket) register with it, clients (LidgrenSocketMission) ask it for the host
 * list and for a NAT introduction to a host. It runs on Lidgren over loopback and answers only from
 * what it has been sent. Unconnected messages start with a byte: 0 register (host id, internal end
 * point, steam id; answered with 1), 2 host list, 3 introduction (client internal end point, host
 * id, token), 4 unregister (host id).
 */
using System.Collections.Generic;
using System.Net;
using System.Threading;
using Lidgren.Network;

namespace MasterServerStandIn
{
    public class MasterServer
    {
        class Host
        {
            public ulong steamID;
            public IPEndPoint internalEP, externalEP;
        }

        readonly NetPeer mPeer;
        readonly Dictionary<long, Host> mHosts = new Dictionary<long, Host>();
        readonly Thread mThread;
        volatile bool mRunning = true;

        public MasterServer(string appIdentifier, int port)
        {
            var config = new NetPeerConfiguration(appIdentifier) { Port = port, LocalAddress = IPAddress.Loopback };
            config.EnableMessageType(NetIncomingMessageType.UnconnectedData);
            mPeer = new NetPeer(config);
            mPeer.Start();
            mThread = new Thread(run) { IsBackground = true };
            mThread.Start();
        }

        public void Stop()
        {
            mRunning = false;
            mThread.Join();
            mPeer.Shutdown("bye");
            // Lidgren closes its socket on its own thread; the port is free once it has.
            while (mPeer.Status != NetPeerStatus.NotRunning) Thread.Sleep(10);
        }

        void run()
        {
            while (mRunning)
            {
                mPeer.MessageReceivedEvent.WaitOne(50);
                NetIncomingMessage msg;
                while ((msg = mPeer.ReadMessage()) != null)
                {
                    if (msg.MessageType == NetIncomingMessageType.UnconnectedData)
                        handle(msg);
                    mPeer.Recycle(msg);
                }
            }
        }

        void handle(NetIncomingMessage msg)
        {
            switch (msg.ReadByte())
            {
                case 0:
                    {
                        long id = msg.ReadInt64();
                        var host = new Host { internalEP = msg.ReadIPEndPoint(), steamID = msg.ReadUInt64(), externalEP = msg.SenderEndPoint };
                        mHosts[id] = host;
                        NetOutgoingMessage ack = mPeer.CreateMessage();
                        ack.Write((byte)1);
                        mPeer.SendUnconnectedMessage(ack, msg.SenderEndPoint);
                        break;
                    }
                case 2:
                    {
                        NetOutgoingMessage list = mPeer.CreateMessage();
                        list.Write(mHosts.Count);
                        foreach (var kvp in mHosts)
                        {
                            list.Write(kvp.Key);
                            list.Write(kvp.Value.steamID);
                            list.Write(kvp.Value.internalEP);
                            list.Write(kvp.Value.externalEP);
                        }
                        mPeer.SendUnconnectedMessage(list, msg.SenderEndPoint);
                        break;
                    }
                case 3:
                    {
                        IPEndPoint clientInternal = msg.ReadIPEndPoint();
                        long id = msg.ReadInt64();
                        string token = msg.ReadString();
                        Host host;
                        if (mHosts.TryGetValue(id, out host))
                            mPeer.Introduce(host.internalEP, host.externalEP, clientInternal, msg.SenderEndPoint, token);
                        break;
                    }
                case 4:
                    mHosts.Remove(msg.ReadInt64());
                    break;
            }
        }
    }
}
