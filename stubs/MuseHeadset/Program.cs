// Stand-in for the EEG headset, which these machines don't have. MuseHeadset PORT RECORDING
// listens on 127.0.0.1:PORT, prints each command line it gets, and after "s" streams the
// recording's bytes (one decimal byte a line, as MuseFromFile reads) over and over until "h".
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace MuseHeadset
{
    class Program
    {
        /// <summary>
        /// Bytes sent every 20 ms: about 1.1 kB a second, the sample recording's own pace of 220
        /// EEG samples a second.
        /// </summary>
        private const int CHUNK_SIZE = 22;

        private static byte[] _recording;
        private static volatile bool _isStreaming;

        static void Main(string[] args)
        {
            _recording = File.ReadAllLines(args[1]).Where(l => l.Trim() != "").Select(byte.Parse).ToArray();
            var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("Listening on {0}", listener.LocalEndpoint);

            while (true)
            {
                using (var client = listener.AcceptTcpClient())
                {
                    Console.WriteLine("Connected");
                    Serve(client.GetStream());
                    _isStreaming = false;
                    Console.WriteLine("Disconnected");
                }
            }
        }

        private static void Serve(NetworkStream stream)
        {
            var reader = new StreamReader(stream);
            string command;
            try
            {
                while ((command = reader.ReadLine()) != null)
                {
                    Console.WriteLine(command);
                    if (command == "s" && !_isStreaming)
                    {
                        _isStreaming = true;
                        new Thread(() => Stream(stream)) { IsBackground = true }.Start();
                    }
                    else if (command == "h")
                        _isStreaming = false;
                }
            }
            catch (IOException)
            {
            }
        }

        private static void Stream(NetworkStream stream)
        {
            try
            {
                var i = 0;
                while (_isStreaming)
                {
                    var count = Math.Min(CHUNK_SIZE, _recording.Length - i);
                    stream.Write(_recording, i, count);
                    i = (i + count) % _recording.Length;
                    Thread.Sleep(20);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
            }
        }
    }
}
