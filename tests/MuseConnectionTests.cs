/*
 * Tests MuseConnection against FakeHeadset without any window. It covers the lines sent on
 * connecting and disconnecting, how incoming bytes become packets, how status events report
 * connects, drops and failures, and how failed attempts repeat. Events are collected into lists
 * under locks because they are raised off the test's thread. The tests poll until enough events
 * have arrived.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MuseLibrary;
using MuseLibrary.Packets;
using Xunit;

namespace MuseTests
{
    public class MuseConnectionTests
    {
        [Fact]
        public void ConnectionConfiguresStreamsPacketsKeepsAliveAndStops()
        {
            using (var headset = new FakeHeadset())
            {
                var statuses = new List<ConnectionStatus>();
                var packets = new List<Packet>();
                // With true as the second argument, "g 407C" is sent between "% 14" and "s"; the
                // other tests pass false and never see it.
                var connection = new MuseConnection(FakeHeadset.Address, true);
                connection.ConnectionStatusUpdated += (s, e) => { lock (statuses) statuses.Add(e.ConnectionStatus); };
                connection.PacketReceived += (s, e) => { lock (packets) packets.Add(e.Packet); };

                connection.Connect();
                headset.WaitForLines("% 14", "g 407C", "s");
                Assert.Equal("Connecting Connected", string.Join(" ", statuses));
                Assert.True(connection.IsConnected);

                // Bytes before the first header are skipped, and a packet split across two reads
                // is put together.
                headset.Send(0x01, 0x02, 0xB0, 0x22, 0x2E);
                // The pause lets the first piece arrive as a read of its own, so the battery
                // packet really is split.
                Thread.Sleep(100);
                // The remainder completes the battery packet and is followed by a packet starting
                // with 0xFF, which is read as Synchronisation; the zero bytes after it add no
                // packet.
                headset.Send(new[] { 0x0F, 0x3C, 0x0F, 0x28, 0x00, 0x1F, 0xFF, 0x00, 0x00, 0x00 }.Concat(new int[100]).ToArray());
                UI.WaitFor(() => { lock (packets) return packets.Count == 2; });
                Assert.Equal("Battery Synchronisation", string.Join(" ", packets.Select(p => p.Type).OrderBy(t => t)));
                Assert.Equal(8750, packets.OfType<BatteryPacket>().Single().PercentageBatteryRemaining);

                // The test sends nothing here. Waiting up to 9 seconds for a fourth line gives the
                // connection time to send "k" by itself, before Disconnect adds "h".
                UI.WaitFor(() => headset.Lines.Length == 4, 9000);
                connection.Disconnect();
                headset.WaitForLines("% 14", "g 407C", "s", "k", "h");
            }
        }

        [Fact]
        public void DisconnectAndALostLinkCloseTheConnectionWhichConnectsAgain()
        {
            var statuses = new List<ConnectionStatus>();
            var packets = new List<Packet>();
            MuseConnection connection;
            int port;
            using (var headset = new FakeHeadset())
            {
                port = headset.Port;
                // The same connection object is used with both headsets below.
                connection = new MuseConnection(FakeHeadset.Address, false);
                connection.ConnectionStatusUpdated += (s, e) => { lock (statuses) statuses.Add(e.ConnectionStatus); };
                connection.PacketReceived += (s, e) => { lock (packets) packets.Add(e.Packet); };
                connection.Connect();
                headset.WaitForLines("% 14", "s");

                connection.Disconnect();
                // Disconnect closes the socket from the connection's side.
                UI.WaitFor(() => headset.IsClosed);
                Assert.False(connection.IsConnected);
            }

            // A new headset on the same port lets the existing connection connect again.
            using (var headset = new FakeHeadset(port))
            {
                connection.Connect();
                headset.WaitForLines("% 14", "s");
                headset.Send(0xB0, 0x22, 0x2E, 0x0F, 0x3C, 0x0F, 0x28, 0x00, 0x1F);
                UI.WaitFor(() => { lock (packets) return packets.Count == 1; });
            }

            // The headset reset the link: the loss is reported.
            UI.WaitFor(() => { lock (statuses) return statuses.Count == 6; });
            // Disposing the second headset ends the link, which produces the sixth status,
            // Disconnected, without any Disconnect call.
            Assert.Equal("Connecting Connected Disconnected Connecting Connected Disconnected", string.Join(" ", statuses));
            Assert.False(connection.IsConnected);
        }

        [Fact]
        public void FailedConnectionRetriesEverySecondUntilTheHeadsetAnswers()
        {
            // Port 0 lets the system pick a free port. Stopping the listener leaves nothing on
            // that port, so every attempt fails until a headset starts there.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // Pairs FakeHeadset.Address with that port in the BLUETOOTH_STANDIN_DEVICES variable;
            // the setting stays for the rest of the process.
            System.Environment.SetEnvironmentVariable("BLUETOOTH_STANDIN_DEVICES", FakeHeadset.Address + "=" + port);

            var statuses = new List<ConnectionStatus>();
            var connection = new MuseConnection(FakeHeadset.Address, false);
            connection.ConnectionStatusUpdated += (s, e) => { lock (statuses) statuses.Add(e.ConnectionStatus); };
            connection.Connect();
            UI.WaitFor(() => { lock (statuses) return statuses.Count >= 4; });
            // Two failed rounds are enough to show that the attempts repeat.
            Assert.Equal("Connecting ConnectionFailed Connecting ConnectionFailed", string.Join(" ", statuses.Take(4)));

            // Connect is not called again: the repeated attempts reach the new headset on their
            // own, and the last status is Connected.
            using (var headset = new FakeHeadset(port))
            {
                headset.WaitForLines("% 14", "s");
                Assert.Equal(ConnectionStatus.Connected, statuses.Last());
                connection.Disconnect();
            }
        }
    }
}
