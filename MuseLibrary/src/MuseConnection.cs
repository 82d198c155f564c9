using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Timers;
using Common;
using InTheHand.Net;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;
using MuseLibrary.Events;
using MuseLibrary.Packets;
using Timer = System.Timers.Timer;

namespace MuseLibrary
{
    /// <summary>
    /// Owns the Bluetooth link, sends configuration and keep-alive commands, and turns the incoming
    /// byte stream into packet events.
    /// </summary>
    public class MuseConnection
    {
        public event Delegates.ConnectionEventHandler ConnectionStatusUpdated;
        public event Delegates.PacketEventHandler PacketReceived;

        private readonly BluetoothAddress _address;
        /// <summary>
        /// Defaults to 60 Hz; only a 50 Hz request sends a notch command at connect time.
        /// </summary>
        private int _notchFrequency = 60;

        private readonly Guid _serialPort = BluetoothService.SerialPort;
        private BluetoothClient _client;
        private AsyncCallback _connectionCallback;
        private StreamWriter _writer;
        private NetworkStream _networkStream;
        private readonly Queue<byte> _byteQueue = new Queue<byte>();
        /// <summary>
        /// Running per-channel accumulator shared across packets; uncompressed packets reset it and
        /// compressed packets add deltas to it.
        /// </summary>
        private readonly int[] _channelValues;
        private Encoding _encoding;
        private Thread _dataStreamThread;
        private bool _isConnected = false;
        private readonly List<Packet> _packets = new List<Packet>();
        private readonly Timer _keepAliveTimer;
        private readonly Dictionary<MessageType, String> _museMessages = new Dictionary<MessageType, string>();
        private readonly object _lockKillReceiveThread = new object();
        private readonly object _lockWriter = new object();
        private bool _killReceiveThread = false;

        public MuseConnection(string address, bool is50HzNotchFrequency)
        {
            _address = BluetoothAddress.Parse(address);
            // Must be ascii for the handshake; in theory other encodings could follow it.
            _encoding = Encoding.ASCII;
            _client = new BluetoothClient();
            _client.SetPin("1234");
            _channelValues = new int[4];
            InitialiseMessages();
            if (is50HzNotchFrequency)
                _notchFrequency = 50;
            // Sends a keep-alive every 8 seconds once connected.
            _keepAliveTimer = new Timer
                                  {
                                      Interval = 8*1000,
                                      Enabled = false
                                  };
            _keepAliveTimer.Elapsed += (s, e)
                => SendKeepAliveMessage();
        }

        public void Connect()
        {
            // A reader thread started after a Disconnect must not stop at once.
            lock (_lockKillReceiveThread)
                _killReceiveThread = false;

            if (ConnectionStatusUpdated != null)
                ConnectionStatusUpdated(this, new ConnectionEventArgs(_client, ConnectionStatus.Connecting));

            _connectionCallback = new AsyncCallback(Callback);
            // Completes on a pool thread through Callback, which sets up the stream and the reader
            // thread.
            _client.BeginConnect(_address, _serialPort, _connectionCallback, new object());
        }

        private void InitialiseMessages()
        {
            _museMessages.Add(MessageType.KeepAlive, "k");
            _museMessages.Add(MessageType.KillStreaming, "h");
            _museMessages.Add(MessageType.StartStreaming, "s");
            _museMessages.Add(MessageType.VersionInformation, "v");
            _museMessages.Add(MessageType.Preset10, "% 10");
            _museMessages.Add(MessageType.Preset14, "% 14");
            _museMessages.Add(MessageType.NotchFrequency50Hz, "g 407C");
            _museMessages.Add(MessageType.NotchFrequency60Hz, "g 408C");
        }

        public bool IsConnected
        {
            get { return _isConnected; }
        }

        private void SendKeepAliveMessage()
        {
            SendMessage(MessageType.KeepAlive);
        }

        /// <summary>
        /// Send a message to the headset
        /// </summary>
        /// <param name="message">Message to send</param>
        /// <param name="delay">Delay (ms) before sending the message</param>
        public void SendMessage(MessageType message, int? delay = null)
        {
            // Without a delay the write is immediate and throws if no writer exists yet. Timers and
            // the caller write from different threads, so one message is written at a time.
            if (!delay.HasValue)
            {
                lock (_lockWriter)
                {
                    _writer.Write(String.Format("{0}\r\n", _museMessages[message]));
                    _writer.Flush();
                }
            }
            else
            {
                // Each delayed send gets its own one-shot timer that disposes itself after
                // sending.
                var delayTimer = new Timer
                                     {
                                         Enabled = true,
                                         Interval = delay.Value
                                     };

                delayTimer.Elapsed +=
                    (s, e) =>
                        {
                            delayTimer.Enabled = false;
                            SendMessage(message);
                            delayTimer.Dispose();
                        };  
            }
        }

        private void ReceivePersist(object state)
        {
            var reader = new BinaryReader(_networkStream);
            var data = new byte[500];
            int dataCount;
            Packet packet = null;
            // Runs until the stream ends or fails, or the kill flag is seen.
            try
            {
                while ((dataCount = reader.Read(data, 0, data.Length)) != 0)
                {
                    // populate our input buffer with the newly recieved data
                    var i = 0;
                    while (i < dataCount)
                    {
                        _byteQueue.Enqueue(data[i++]);
                    }

                    // whilst there are some bytes left to read we will try to parse them
                    while (_byteQueue.Count > 0)
                    {
                        // check we've not received the stop message
                        var killThread = false;
                        lock (_lockKillReceiveThread)
                            killThread = _killReceiveThread;

                        if (killThread)
                            return;

                        // A new packet starts only when none is in progress; a partially read packet
                        // carries over between reads.
                        if (packet == null)
                        {
                            var byteRead = _byteQueue.Dequeue();
                            packet = PacketFactory.MakePacket(byteRead);

                            // the byte received was not a valid packet header

                            if (packet == null)
                                continue;

                            packet.ReadByte(byteRead);
                        }

                        while (!packet.IsInitialised && _byteQueue.Count > 0)
                            packet.ReadByte(_byteQueue.Dequeue());

                        // the rest of the packet has not arrived yet, wait for more data
                        if (!packet.IsInitialised)
                            break;

                        var completed = packet;
                        packet = null;

                        _packets.Add(completed);

                        // Post-initialisation runs here, on this thread and in arrival order, because
                        // it updates the shared accumulator.
                        if (completed.HasPostInitialisation)
                            completed.PostInitialisation(_channelValues);

                        if (PacketReceived != null)
                            OneLineThread.Start(() => PacketReceived(this, new PacketEventArgs(_client, completed)));
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                // The link dropped, or Disconnect closed it.
            }

            // A link that ended without Disconnect is closed and reported as disconnected.
            lock (_lockKillReceiveThread)
                if (_killReceiveThread)
                    return;
            _isConnected = false;
            Disconnect();
        }

        private void Callback(IAsyncResult result)
        {
            ConnectionStatus connectionStatus;

            try
            {
                // Throws the connect attempt's own error when it failed.
                _client.EndConnect(result);
                _networkStream = _client.GetStream();
                _writer = new StreamWriter(_networkStream, _encoding);
                // The reader thread starts before commands are sent so replies are not missed.
                _dataStreamThread = OneLineThread.Start(ReceivePersist);
                _keepAliveTimer.Enabled = true;
                // Commands are spaced 200 ms apart: preset first, then the optional notch, then
                // start streaming.
                SendMessage(MessageType.Preset14, 200);
                if (_notchFrequency != 60)
                    SendMessage(MessageType.NotchFrequency50Hz, 400);
                SendMessage(MessageType.StartStreaming, 600);
                _isConnected = true;

                connectionStatus = ConnectionStatus.Connected;
            }
            catch
            {
                _networkStream = null;
                _writer = null;
                _keepAliveTimer.Enabled = false;

                connectionStatus = ConnectionStatus.ConnectionFailed;
            }

            if (ConnectionStatusUpdated != null)
                ConnectionStatusUpdated(this, new ConnectionEventArgs(_client, connectionStatus));

            if (connectionStatus == ConnectionStatus.ConnectionFailed)
            {
                // on connection failure we'll try to reconnect after a timeout
                var reconnectTimer = new Timer
                                         {
                                             Enabled = true,
                                             Interval = 1000
                                         };
                reconnectTimer.Elapsed +=
                    (s, e) =>
                        {
                            reconnectTimer.Enabled = false;
                            // A Disconnect since the failure ends the retries.
                            lock (_lockKillReceiveThread)
                                if (_killReceiveThread)
                                    return;
                            Connect();
                        };
            }
        }

        public int NotchFrequency
        {
            get { return _notchFrequency; }
            set { _notchFrequency = value; }
        }

        /// <summary>
        /// Sends stop only while connected, stops the keep-alive and closes the link, which ends
        /// the reader thread; Connect may be called again afterwards.
        /// </summary>
        public void Disconnect()
        {
            if (_isConnected)
                SendMessage(MessageType.KillStreaming);
            lock (_lockKillReceiveThread)
                _killReceiveThread = true;
            _keepAliveTimer.Enabled = false;
            _isConnected = false;
            // Closing the client ends the reader, which is waited for so that it cannot outlive
            // this call; a closed client cannot dial again, so a new one takes its place.
            _client.Close();
            if (_dataStreamThread != null && _dataStreamThread != Thread.CurrentThread)
                _dataStreamThread.Join();
            _client = new BluetoothClient();
            _client.SetPin("1234");

            if (ConnectionStatusUpdated != null)
                ConnectionStatusUpdated(this, new ConnectionEventArgs(_client, ConnectionStatus.Disconnected));
        }
    }
}
