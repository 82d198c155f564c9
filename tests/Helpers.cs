using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MuseLibrary.Packets;
using Xunit;

// The UI tests share the working directory (usercontext.xml) and one WinForms thread at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MuseTests
{
    /// <summary>
    /// Builds headset bytes: 10-bit values packed low bit first, and compressed EEG bitstreams.
    /// </summary>
    public static class Bytes
    {
        public static List<int> Pack10(params int[] values)
        {
            long packed = 0;
            for (var i = 0; i < values.Length; i++)
                packed |= (long)values[i] << (10 * i);

            return Enumerable.Range(0, (values.Length * 10 + 7) / 8).Select(i => (int)(packed >> (8 * i)) & 0xFF).ToList();
        }

        public static Packet Read(params int[] bytes)
        {
            var packet = PacketFactory.MakePacket(bytes[0]);
            foreach (var b in bytes)
                packet.ReadByte(b);

            return packet;
        }

        /// <summary>
        /// A compressed EEG packet: per channel a median (the remainder's alphabet) and a
        /// quantisation code, then the bits written by the caller's samples.
        /// </summary>
        public static int[] Compressed(int[] medians, int[] quantisationCodes, List<bool> bits)
        {
            var header = Pack10(Enumerable.Range(0, 4).Select(i => medians[i] | quantisationCodes[i] << 6).ToArray());
            var data = new List<int> { 0xC0 };
            data.AddRange(header);
            data.Add(bits.Count >> 8);
            data.Add(bits.Count & 0xFF);
            for (var i = 0; i < bits.Count; i += 8)
                data.Add(Enumerable.Range(0, 8).Sum(k => i + k < bits.Count && bits[i + k] ? 1 << (7 - k) : 0));

            return data.ToArray();
        }

        /// <summary>
        /// One sample: the quotient in unary (or, from 15, fifteen ones then its Elias code),
        /// the remainder in truncated binary, then the sign.
        /// </summary>
        public static void Sample(List<bool> bits, int median, int delta)
        {
            var quotient = Math.Abs(delta) / median;
            var remainder = Math.Abs(delta) % median;
            if (quotient < 15)
                bits.AddRange(Enumerable.Repeat(true, quotient).Concat(new[] { false }));
            else
            {
                var length = Log2(quotient);
                bits.AddRange(Enumerable.Repeat(true, 15).Concat(Enumerable.Repeat(false, length)));
                bits.AddRange(Binary(quotient, length + 1));
            }

            var minBits = Log2(median);
            var threshold = (1 << (minBits + 1)) - median;
            bits.AddRange(remainder < threshold ? Binary(remainder, minBits) : Binary(remainder + threshold, minBits + 1));
            bits.Add(delta < 0);
        }

        private static int Log2(int value)
        {
            var log = 0;
            while ((value >>= 1) > 0)
                log++;

            return log;
        }

        private static IEnumerable<bool> Binary(int value, int length)
        {
            return Enumerable.Range(0, length).Select(i => (value >> (length - 1 - i) & 1) == 1);
        }
    }

    /// <summary>
    /// The headset's side of the loopback "radio": collects the command lines and sends bytes.
    /// </summary>
    public sealed class FakeHeadset : IDisposable
    {
        public const string Address = "00:06:66:00:00:01";
        private readonly TcpListener _listener;
        private readonly List<string> _lines = new List<string>();
        private NetworkStream _stream;

        public FakeHeadset(int port = 0)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            Environment.SetEnvironmentVariable("BLUETOOTH_STANDIN_DEVICES", Address + "=" + Port);
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port { get; private set; }

        /// <summary>
        /// True once the other side has closed the link.
        /// </summary>
        public bool IsClosed { get; private set; }

        public string[] Lines
        {
            get { lock (_lines) return _lines.ToArray(); }
        }

        private void Serve()
        {
            try
            {
                var client = _listener.AcceptTcpClient();
                // Disposing resets the link, as a headset that goes out of range does.
                client.LingerState = new LingerOption(true, 0);
                _stream = client.GetStream();
                var reader = new StreamReader(_stream);
                string line;
                while ((line = reader.ReadLine()) != null)
                    lock (_lines) _lines.Add(line);
                IsClosed = true;
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException)
            {
            }
        }

        public void Send(params int[] bytes)
        {
            _stream.Write(bytes.Select(b => (byte)b).ToArray(), 0, bytes.Length);
        }

        public void WaitForLines(params string[] expected)
        {
            UI.WaitFor(() => Lines.Length >= expected.Length);
            Assert.Equal(expected, Lines.Take(expected.Length));
        }

        public void Dispose()
        {
            _listener.Stop();
            if (_stream != null)
                _stream.Close();
        }
    }

    public static class UI
    {
        /// <summary>
        /// Pumps the WinForms queue of this thread until the condition holds; fails after 10 s.
        /// </summary>
        public static void WaitFor(Func<bool> condition, int timeoutMs = 10000)
        {
            var end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "Timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        public static object Call(object owner, string name, params object[] args)
        {
            return owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, args);
        }

        /// <summary>
        /// Runs the action on the first tick of the modal loop that the next call starts.
        /// </summary>
        public static void OnNextDialog(Action<Form> action)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                if (dialog == null)
                    return;
                timer.Stop();
                action(dialog);
            };
            timer.Start();
        }
    }
}
