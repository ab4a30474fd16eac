using System.Linq;
using System.Net;
using FenteDor.Net;
using FenteDor.Unit.Character;
using Google.Protobuf;
using Lidgren.Network;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace FenteDor.Tests
{
    public class HostTests
    {
        // Online, a lone player in the lobby's public gate asks the master server (its stand-in at
        // ClientConfig's address) for a game; there is none, so the game hosts one on Lidgren and
        // registers it. The test plays a client that finds it through the master server, joins
        // with a JoinRequest and gets the host's JoinResp; its player walks by the input it syncs,
        // a second player on its machine is added; a second client joins and leaves alone, and
        // the first client's players leave when it disconnects. Alone again, the host takes a
        // client with two players, and their places and icons come back when they leave.
        [Fact]
        public void APlayerInThePublicGateHostsAGameThatAClientJoinsOverLidgren()
        {
            ClientConfig.Instance.initialise();
            var master = new MasterServerStandIn.MasterServer(ClientConfig.GameName, ClientConfig.Instance.config.MasterPort);
            var config = new NetPeerConfiguration(ClientConfig.GameName);
            config.EnableMessageType(NetIncomingMessageType.UnconnectedData);
            var client = new NetClient(config);
            client.Start();
            var second = new NetClient(new NetPeerConfiguration(ClientConfig.GameName));
            second.Start();
            try
            {
                Game.StartIntoTheLobby();
                Round.DressPrefabs();
                Round.BuildLobbyScene();
                Game.StepUntil(() => Lobby.LobbyRule.Instance.getPlayerControlByID(UserInfo.Instance.uid) != null);
                Transform host = Lobby.LobbyRule.Instance.getPlayerControlByID(UserInfo.Instance.uid).transform;
                host.position = GameObject.Find("PublicRoomGate").transform.position;
                Game.StepUntil(() => CustomSteamServer.Instance.lidgrenServerSocket.registed && SceneManager.GetActiveScene().name == "Level_Choice");
                Assert.True(CustomSteamServer.Instance.lidgrenServerSocket.registed);
                // The host goes on to the level choice, where the client's player will appear.
                Round.DressPrefabs(CustomSteamClient.Instance.getLevelByGateIndex(0));
                Round.BuildLevelChoiceScene();

                // The client asks the master server for the hosts and connects to this one.
                var endPoint = new IPEndPoint(IPAddress.Loopback, ClientConfig.Instance.config.MasterPort);
                NetOutgoingMessage ask = client.CreateMessage();
                ask.Write((byte)2);
                client.SendUnconnectedMessage(ask, endPoint);
                IPEndPoint hostEndPoint = null;
                Game.StepUntil(() =>
                {
                    NetIncomingMessage msg = client.ReadMessage();
                    if (msg?.MessageType == NetIncomingMessageType.UnconnectedData && msg.ReadInt32() == 1)
                    {
                        msg.ReadInt64();
                        msg.ReadUInt64();
                        hostEndPoint = msg.ReadIPEndPoint();
                    }
                    return hostEndPoint != null;
                });
                Join(client, hostEndPoint.Port, 77);
                JoinResp resp = JoinResp.Parser.ParseFrom(Receive(client, OPCode.OPCode_JoinResp).Value);
                Assert.Equal(0, resp.Result);
                Assert.Equal(77ul, resp.JoinPlayerList.Single().Uid);
                Assert.Contains(resp.PlayerList, p => p.Uid.ToString() == UserInfo.Instance.uid);

                // The joined player walks by the input the client syncs, and leaves with it.
                Game.StepUntil(() => Lobby.LevelChoiceRule.Instance.getPlayerControlByID("77") != null);
                Transform joined = Lobby.LevelChoiceRule.Instance.getPlayerControlByID("77").transform;
                float x = joined.position.x;
                Send(client, Utility.pack(OPCode.OPCode_PingToHost, new PingToHost { Uid = 77 }));
                Send(client, Utility.pack(OPCode.OPCode_InputSyncData, new InputSyncData { Uid = 77, Param = (int)InputDataParam.Right }));
                Game.StepUntil(() => joined == null || joined.position.x > x + 0.5f);
                Assert.True(joined.position.x > x + 0.5f);

                // A second player on the client's machine joins through the host's relay.
                Send(client, Utility.pack(OPCode.OPCode_SyncMsg, new Rh.SyncMsg { Uid = 77, Data = { Utility.pack(OPCode.OPCode_AddLocalPlayerReq, new AddLocalPlayerReq { SessionID = 77, LocalID = 1 }) } }));
                Game.StepUntil(() => CustomSteamClient.Instance.getCurrentMembers().Any(p => p.Uid == 77 && p.LocalID == 1));
                Assert.Contains(CustomSteamClient.Instance.getCurrentMembers(), p => p.Uid == 77 && p.LocalID == 1);

                // A second client joins; each client's pings keep its own session, so its leave
                // removes its player alone.
                Join(second, hostEndPoint.Port, 99);
                Game.StepUntil(() => Lobby.LevelChoiceRule.Instance.getPlayerControlByID("99") != null);
                Send(client, Utility.pack(OPCode.OPCode_PingToHost, new PingToHost { Uid = 77 }));
                Send(second, Utility.pack(OPCode.OPCode_PingToHost, new PingToHost { Uid = 99 }));
                Receive(client, OPCode.OPCode_PingToHost);
                Receive(second, OPCode.OPCode_PingToHost);
                second.Disconnect("bye");
                Game.StepUntil(() => Lobby.LevelChoiceRule.Instance.getPlayerControlByID("99") == null);
                Assert.Null(Lobby.LevelChoiceRule.Instance.getPlayerControlByID("99"));
                Assert.NotNull(Lobby.LevelChoiceRule.Instance.getPlayerControlByID("77"));
                client.Disconnect("bye");
                Game.StepUntil(() => Lobby.LevelChoiceRule.Instance.getPlayerControlByID("77") == null);
                Assert.Null(Lobby.LevelChoiceRule.Instance.getPlayerControlByID("77"));
                Assert.Single(CustomSteamClient.Instance.getCurrentMembers());

                // Alone again, the host takes a client with two players on its machine, who stand
                // in the first free places; a client after them takes the last, and when the two
                // leave, the robots' icons come back on their places alone.
                Join(second, hostEndPoint.Port, 99, 2);
                resp = JoinResp.Parser.ParseFrom(Receive(second, OPCode.OPCode_JoinResp).Value);
                Assert.Equal(0, resp.Result);
                Assert.Equal(2, resp.JoinPlayerList.Count);
                Join(client, hostEndPoint.Port, 77);
                Game.StepUntil(() => Lobby.LevelChoiceRule.Instance.getPlayerControlByID("77") != null);
                Assert.Equal(-5f, Lobby.LevelChoiceRule.Instance.getPlayerControlByID("77").transform.position.x, 0);
                Send(second, Utility.pack(OPCode.OPCode_PingToHost, new PingToHost { Uid = 99 }));
                Receive(second, OPCode.OPCode_PingToHost);
                second.Disconnect("bye");
                Game.StepUntil(() => Lobby.LevelChoiceRule.Instance.getPlayerControlByID("99") == null);
                string[] icons = Object.FindObjectsOfType<CharacterBase>().Where(c => Utility.isRobot(c.mPlayerID)).Select(c => Utility.getLocalID(c.mPlayerID)).OrderBy(id => id).ToArray();
                Assert.Equal(new[] { "12", "13" }, icons);
            }
            finally
            {
                client.Shutdown("bye");
                second.Shutdown("bye");
                master.Stop();
            }
        }

        // Online, a player in the lobby's public gate asks the master server for a game and is
        // given one: the test plays its host, a Lidgren server registered there. The game connects
        // through the master's introduction and pings the host, which answers as the game's host
        // does; the ping shows in the ping corner, and the JoinRequest sent once the host answered
        // gets a JoinResp that takes the game to the host's level choice.
        [Fact]
        public void APlayerInThePublicGateJoinsTheGameTheMasterServerGives()
        {
            ClientConfig.Instance.initialise();
            var master = new MasterServerStandIn.MasterServer(ClientConfig.GameName, ClientConfig.Instance.config.MasterPort);
            var config = new NetPeerConfiguration(ClientConfig.GameName);
            config.EnableMessageType(NetIncomingMessageType.UnconnectedData);
            config.EnableMessageType(NetIncomingMessageType.NatIntroductionSuccess);
            var host = new NetServer(config);
            host.Start();
            try
            {
                // The host registers with the master server, as LidgrenServerSocket does.
                NetOutgoingMessage register = host.CreateMessage();
                register.Write((byte)0);
                register.Write(host.UniqueIdentifier);
                register.Write(new IPEndPoint(IPAddress.Loopback, host.Port));
                register.Write(88ul);
                host.SendUnconnectedMessage(register, new IPEndPoint(IPAddress.Loopback, ClientConfig.Instance.config.MasterPort));

                Game.StartIntoTheLobby();
                Round.DressPrefabs();
                Round.BuildLobbyScene();
                Game.StepUntil(() => Lobby.LobbyRule.Instance.getPlayerControlByID(UserInfo.Instance.uid) != null);
                Lobby.LobbyRule.Instance.getPlayerControlByID(UserInfo.Instance.uid).transform.position = GameObject.Find("PublicRoomGate").transform.position;

                JoinRequest join = null;
                Game.StepUntil(() =>
                {
                    for (NetIncomingMessage msg; (msg = host.ReadMessage()) != null;)
                    {
                        if (msg.MessageType != NetIncomingMessageType.Data) continue;
                        foreach (Pw.Any any in Pw.wrap.Parser.ParseFrom(msg.ReadBytes(msg.ReadInt32())).Data)
                        {
                            Pw.Any answer = any;
                            if (any.Code == (int)OPCode.OPCode_JoinRequest)
                            {
                                join = JoinRequest.Parser.ParseFrom(any.Value);
                                answer = Utility.pack(OPCode.OPCode_JoinResp, new JoinResp
                                {
                                    SessionID = join.SessionID,
                                    RoomInfo = new RoomStatus { GameState = (int)GameState.GS_LevelChoice },
                                    PlayerList = { new PlayerInfo { Uid = 88 } },
                                    JoinPlayerList = { join.PlayerList },
                                });
                            }
                            Send(host, msg.SenderConnection, Utility.pack(OPCode.OPCode_SyncMsg, new Rh.SyncMsg { Uid = 88, Data = { answer } }));
                        }
                    }
                    return SceneManager.GetActiveScene().name == "Level_Choice";
                });
                Assert.Equal(UserInfo.Instance.uid, join.SessionID.ToString());
                Assert.Equal("Level_Choice", SceneManager.GetActiveScene().name);
                Assert.Equal(host.UniqueIdentifier, CustomSteamClient.Instance.getHostID());
                Text ping = GameObject.Find("PingText").GetComponent<Text>();
                Assert.True(ping.gameObject.activeInHierarchy);
                Assert.True(ulong.TryParse(ping.text, out _));
            }
            finally
            {
                host.Shutdown("bye");
                master.Stop();
            }
        }

        static void Send(NetPeer peer, NetConnection to, Pw.Any any)
        {
            byte[] body = new Pw.wrap { Data = { any } }.ToByteArray();
            NetOutgoingMessage send = peer.CreateMessage();
            send.Write(body.Length);
            send.Write(body);
            peer.SendMessage(send, to, NetDeliveryMethod.ReliableOrdered);
        }

        static void Send(NetClient client, Pw.Any any) => Send(client, client.ServerConnection, any);

        // Connects the client to the host on the loopback port with the password, and asks to join with its players.
        static void Join(NetClient client, int port, ulong uid, int players = 1)
        {
            NetOutgoingMessage hail = client.CreateMessage();
            hail.Write("Secret");
            client.Connect(new IPEndPoint(IPAddress.Loopback, port), hail);
            Game.StepUntil(() => { client.ReadMessage(); return client.ConnectionStatus == NetConnectionStatus.Connected; });
            Assert.Equal(NetConnectionStatus.Connected, client.ConnectionStatus);
            Send(client, Utility.pack(OPCode.OPCode_JoinRequest, new JoinRequest { SessionID = uid, PlayerList = { Enumerable.Range(0, players).Select(i => new PlayerInfo { Uid = uid, LocalID = i }) } }));
        }

        // Steps until the host's SyncMsg (its messages of a frame) brings the client a message of this code.
        static Pw.Any Receive(NetClient client, OPCode code)
        {
            Pw.Any any = null;
            Game.StepUntil(() =>
            {
                NetIncomingMessage msg = client.ReadMessage();
                if (msg?.MessageType == NetIncomingMessageType.Data)
                    any = Pw.wrap.Parser.ParseFrom(msg.ReadBytes(msg.ReadInt32())).Data.Where(a => a.Code == (int)OPCode.OPCode_SyncMsg)
                        .SelectMany(a => Rh.SyncMsg.Parser.ParseFrom(a.Value).Data).FirstOrDefault(a => a.Code == (int)code);
                return any != null;
            });
            Assert.NotNull(any);
            return any;
        }
    }
}
