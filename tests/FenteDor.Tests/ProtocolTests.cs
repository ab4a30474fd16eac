/*
 * Checks that the game's protobuf descriptors bind to generated classes, then plays the room relay
 * over loopback TCP to check that a GameStart reaches the host client. The relay test drives
 * shared singletons (Game, ClientConfig, CustomSteamClient, LogicManager) through a fixed order:
 * start the game, accept its server check, open a lobby with two players, accept the room
 * connection, then send one length-prefixed message. The assembly attribute runs the tests one at
 * a time, so no two tests touch those singletons at once.
 */
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using FenteDor;
using FenteDor.Net;
using FenteDor.Unit.Character;
using Google.Protobuf;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FenteDor.Tests
{
    public class ProtocolTests
    {
        [Fact]
        public void EveryDescriptorBindsToItsClasses()
        {
            // Covers five descriptor files. Every message type must resolve to a CLR type, and
            // every field must have an accessor.
            foreach (var file in new[] { FenteDorReflection.Descriptor, Rh.RhbaseReflection.Descriptor, Rh.RhReflection.Descriptor, Logon.LogonReflection.Descriptor, Pw.PwReflection.Descriptor })
                foreach (var type in file.MessageTypes)
                {
                    Assert.NotNull(type.ClrType);
                    // A null accessor means the field is not wired to a property of the generated
                    // class.
                    foreach (var field in type.Fields.InFieldNumberOrder()) Assert.NotNull(field.Accessor);
                }
        }

        // The test plays the room relay at the configured address: the host's MsgHandler connects to
        // it, and a GameStart sent back in a SyncMsg is dispatched by its OPCode to the client logic.
        [Fact]
        public void AGameStartFromTheRelayReachesTheHostOfTwoPlayersWithItsFields()
        {
            Game.Start();
            // The configuration is loaded before the listener is built, because the listener's
            // port comes from it.
            ClientConfig.Instance.initialise();
            // The listener stands in for the relay, so it must already be listening before the
            // client tries to connect.
            var listener = new TcpListener(IPAddress.Loopback, ClientConfig.Instance.config.Port);
            listener.Start();
            try
            {
                // The start's server check connects first and finds the relay online.
                var check = listener.AcceptTcpClientAsync();
                // StepUntil's return is not taken as proof, so the next line asserts the accept
                // separately.
                Game.StepUntil(() => check.IsCompleted && LogicManager.Instance.getCurrent() != null);
                Assert.True(check.IsCompleted);
                // This first connection only answers the online check and is closed. The room
                // connection is the second accept.
                check.Result.Dispose();

                CustomSteamClient.Instance.createDefaultLobby();
                // The default lobby plus this local P2 player gives the two members asserted at
                // the end.
                CustomSteamClient.Instance.addLocalPlayerInLobby(PlayerContorlType.P2);
                var accept = listener.AcceptTcpClientAsync();
                Game.StepUntil(() => accept.IsCompleted);
                Assert.True(accept.IsCompleted);
                using TcpClient relay = accept.Result;

                // Level and seed get distinct values so each assert can only pass on its own
                // field.
                var start = new GameStart { SessionID = 3, Level = 7, RandomSeed = 42 };
                // The message is packed twice: GameStart under its OPCode inside the SyncMsg, then
                // the SyncMsg under OPCode_SyncMsg inside a wrap.
                var sync = new Rh.SyncMsg { Uid = 3, Data = { Utility.pack(OPCode.OPCode_GameStart, start) } };
                byte[] body = new Pw.wrap { Data = { Utility.pack(OPCode.OPCode_SyncMsg, sync) } }.ToByteArray();
                byte[] head = new byte[4];
                // The frame is a 4-byte big-endian length followed by the body. A 30-byte body,
                // for example, gets the header 00 00 00 1E.
                BinaryPrimitives.WriteInt32BigEndian(head, body.Length);
                relay.GetStream().Write(head);
                relay.GetStream().Write(body);
                // The client reaching GS_Game is the sign that the dispatched GameStart was
                // handled.
                Game.StepUntil(() => CustomSteamClient.Instance.gameState == GameState.GS_Game);

                Assert.Equal(GameState.GS_Game, CustomSteamClient.Instance.gameState);
                Assert.Equal(7, CustomSteamClient.Instance.getLevelID());
                Assert.Equal(42, CustomSteamClient.Instance.getRandomSeed());
                Assert.Equal(2, CustomSteamClient.Instance.getCurrentMembers().Count);
            }
            finally
            {
                // Stopping in finally frees the port even when an assert fails, so a later run can
                // bind it again.
                listener.Stop();
            }
        }
    }
}
