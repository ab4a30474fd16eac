/*
 * Tests SocketMission against a loopback TCP echo server, against a port with nothing listening,
 * and runs the game as its own dotnet process. The mission makes progress only while a test pumps
 * its update() in a loop, and the pump stops as soon as the awaited callback has set its flag.
 * Frames on the wire are a four-byte big-endian length followed by the body.
 */
using System;
using System.Buffers.Binary;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Google.Protobuf;
using Xunit;

namespace FenteDor.Tests
{
    public class NetTests
    {
        // Pumps the mission like a frame loop until done() or about 5 s have passed.
        static void pump(SocketMission mission, System.Func<bool> done)
        {
            // 500 rounds of a 10 ms sleep give the bound; running out ends quietly and leaves the
            // caller's assertion to fail.
            for (int i = 0; i < 500 && !done(); i++)
            {
                mission.update();
                Thread.Sleep(10);
            }
        }

        [Fact]
        public void SocketMissionSendsAFrameAndDispatchesTheAnswerByOPCode()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The server side answers with the frame it was sent.
            Task server = Task.Run(() =>
            {
                using var client = listener.AcceptTcpClient();
                var stream = client.GetStream();
                var head = new byte[4];
                stream.ReadExactly(head);
                // The body length comes from the big-endian header: a 12-byte body arrives as 00
                // 00 00 0C.
                var body = new byte[BinaryPrimitives.ReadInt32BigEndian(head)];
                stream.ReadExactly(body);
                // The header and body go back unchanged, so the answer carries the same code the
                // mission sent.
                stream.Write(head);
                stream.Write(body);
                // Blocks until the client closes, keeping the connection open until the mission is
                // destroyed.
                stream.ReadByte();
            });

            var mission = new SocketMission();
            bool connected = false;
            Pw.Any got = null;
            mission.init("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, () => connected = true, null);
            // The handler is keyed by the message's type name while the frame carries
            // OPCode_SyncMsg, so delivery relies on the mission matching that code to this name.
            mission.addMsgProcessFunc("rh.SyncMsg", any => got = any);
            mission.startConnect();
            pump(mission, () => connected);
            var sent = new Pw.Any { Code = (int)OPCode.OPCode_SyncMsg, Value = new Rh.SyncMsg { Uid = 5, Roomid = { 9 } }.ToByteString() };
            mission.send(sent);
            pump(mission, () => got != null);
            mission.destroy();
            listener.Stop();

            Assert.Equal(sent, got);
            Assert.False(mission.isConnected());
        }

        [Fact]
        public void SocketMissionReportsARefusedConnection()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Stopping the listener frees the port with nothing listening, so the connect is
            // refused.
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var mission = new SocketMission();
            bool failed = false;
            mission.init("127.0.0.1", port, null, () => failed = true);
            mission.startConnect();
            pump(mission, () => failed);

            Assert.True(failed);
            Assert.False(mission.isConnected());
        }

        // A player's command line `connect_lobby <address>` skips the version check and enters
        // the hall, in a run of the start as its own process.
        [Fact]
        public void ConnectLobbyOnTheCommandLineEntersTheHall()
        {
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "example.dll"), "connect_lobby", "127.0.0.1", "--frames", "60" })
                start.ArgumentList.Add(arg);
            using Process run = Process.Start(start);
            // ReadToEnd returns only once the process closes its output, so the test relies on the
            // run ending by itself.
            string output = run.StandardOutput.ReadToEnd();
            run.WaitForExit();

            Assert.Contains("[Logic] entered LT_HALL", output);
            Assert.DoesNotContain("LT_VERSION_CHECK", output);
        }
    }
}
