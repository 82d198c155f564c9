/*
 * Connects a Muse headset's packet stream to a WinForms chart view. The constructor builds the
 * view and one data holder per chart type. It creates two timers that stay disabled until a
 * Connected status arrives, and it can also start a one-shot connect. Each packet goes to
 * OnMusePacketReceived, which counts it and feeds samples into the matching holder. The chart
 * timer pulls series from the selected holder and hands them to the UI thread, while the packet
 * timer pushes the running count. InitialiseChartingData must run before SwitchChart or either
 * timer, because they all index the holder dictionary.
 */
using MuseLibrary;
using MuseLibrary.Events;
using MuseUI.ObservableData;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Timers;
using InTheHand.Net.Sockets;
using InTheHand.Windows.Forms;
using System.Windows.Forms;
using Timer = System.Timers.Timer;

namespace MuseUI
{
    public class MainPresenter
    {
        private Dictionary<MuseChartType, IObservableData> _observableDataCollection;
        private UserContext _userContext;
        private MainView _view;
        private MuseConnection _museConnection;
        private Timer _timerChartUpdate;
        private Timer _timerPacketUpdate;
        private MuseChartType _selectedMuseChartType;
        private BindingList<ObservableDataOption> _chartingOptions;
        private bool _isRecording;
        private int _selectedFourierChannel;

        /// <summary>
        /// Spacing between compressed EEG samples, 1/220 s or about 4.545 ms, so those samples are
        /// placed at 220 per second.
        /// </summary>
        const double _timeBetweenCompressedSamples = (double) 1 / 220;
        /// <summary>
        /// Stays null until the first uncompressed EEG packet, and compressed packets are dropped
        /// until then.
        /// </summary>
        private DateTime? _lastUncompressed = null;
        private int _compressedSamplesSinceLastUncompressed = 0;

        /// <summary>
        /// Total of every packet received, whatever its type, and it is not reset when a new
        /// connection is made.
        /// </summary>
        private int _packetCounter = 0;

        public MainPresenter(UserContext userContext)
        {
            _userContext = userContext;
            _view = new MainView(this);
            _view.Show();
            _selectedMuseChartType = _userContext.MuseChartType;

            InitialiseChartingData();

            _timerChartUpdate = new Timer
            {
                Enabled = false,
                Interval = (int)Math.Ceiling(1000 / _userContext.ChartUpdateFrequency)
            };
            _timerChartUpdate.Elapsed += OnTimerChartUpdateElapsed;

            _timerPacketUpdate = new Timer
            {
                Enabled = false,
                Interval = 200
            };
            _timerPacketUpdate.Elapsed += OnTimerPacketCountUpdateElapsed;

            SwitchChart(UserContext.MuseChartType);

            if (!string.IsNullOrEmpty(_userContext.MuseAddress))
            {
                // A one-shot delay: after one second it disables itself, builds the connection
                // (opening it only when AutoConnect is set) and disposes itself. The handler runs
                // on a thread-pool thread, not the UI thread.
                var timer = new Timer()
                {
                    Interval = 1000,
                    Enabled = true
                };
                timer.Elapsed += (s, e) =>
                {
                    timer.Enabled = false;
                    MakeMuseConnection(_userContext.AutoConnect);
                    timer.Dispose();
                };
            }
        }

        /// <summary>
        /// Only Eeg and Accelerometer get holders, so any other chart type makes the dictionary
        /// lookups elsewhere throw KeyNotFoundException.
        /// </summary>
        private void InitialiseChartingData()
        {
            _observableDataCollection = new Dictionary<MuseChartType, IObservableData>();
            _observableDataCollection.Add(MuseChartType.Eeg, new EegObservableData());
            _observableDataCollection.Add(MuseChartType.Accelerometer, new AccelerometerObservableData());
        }

        private void OnTimerPacketCountUpdateElapsed(object sender, ElapsedEventArgs e)
        {
            _view.UpdatePacketsCount(_packetCounter);
        }

        /// <summary>
        /// UpdateSeries runs on the timer's thread. Only UpdateChart is marshalled to the UI
        /// thread, and BeginInvoke queues it without waiting for it.
        /// </summary>
        private void OnTimerChartUpdateElapsed(object sender, ElapsedEventArgs e)
        {
            List<System.Windows.Forms.DataVisualization.Charting.Series> series = _observableDataCollection[_selectedMuseChartType].UpdateSeries();
            _view.BeginInvoke((MethodInvoker)(() => _view.UpdateChart(series)));
        }

        /// <summary>
        /// The view's chart is emptied first so the areas and series of the previous type don't
        /// remain alongside the new ones.
        /// </summary>
        internal void SwitchChart(MuseChartType type)
        {
            _view.MainChart.ChartAreas.Clear();
            _view.MainChart.Series.Clear();

            IObservableData observableData = _observableDataCollection[type];

            // This must be set before BindChartingOptions, since the view reads it back through
            // the ChartingOptions property.
            _chartingOptions = observableData.ChartingOptions;
            _view.BindChartingOptions();

            foreach (var chartArea in observableData.ChartAreas)
                _view.MainChart.ChartAreas.Add(chartArea);

            foreach (var series in observableData.AllSeries)
                _view.MainChart.Series.Add(series);
        }

        private void MakeMuseConnection(bool connect)
        {
            // A previous connection is let go first, so its link closes and its packets are not
            // counted twice.
            if (_museConnection != null)
            {
                _museConnection.PacketReceived -= OnMusePacketReceived;
                _museConnection.ConnectionStatusUpdated -= OnMuseConnectionStatusUpdated;
                _museConnection.Disconnect();
            }

            // The second argument is true only for a 50 Hz notch, so 60 Hz, or any other stored
            // value, passes false.
            _museConnection = new MuseConnection(_userContext.MuseAddress, _userContext.NotchFrequency == 50);
            _museConnection.PacketReceived += OnMusePacketReceived;
            _museConnection.ConnectionStatusUpdated += OnMuseConnectionStatusUpdated;
            // With connect false, the connection is built and its events are wired but it is not
            // opened, so no status event enables the timers yet.
            if (connect)
            {
                _museConnection.Connect();
            }
        }

        /// <summary>
        /// Maps each status to a label and background colour; ConnectionFailed and Disconnected
        /// share the same colour. The timers are only switched on here and are never switched off
        /// by a later status.
        /// </summary>
        private void OnMuseConnectionStatusUpdated(object sender, ConnectionEventArgs e)
        {
            var status = "";
            System.Drawing.Color backColor;
            switch (e.ConnectionStatus)
            {
                case ConnectionStatus.Connecting:
                    status = "Connecting...";
                    backColor = System.Drawing.Color.FromArgb(200, 190, 225);
                    break;
                case ConnectionStatus.Connected:
                    status = "Connected";
                    backColor = System.Drawing.Color.FromArgb(190, 225, 200);
                    break;
                case ConnectionStatus.ConnectionFailed:
                    status = "Connection failed, retrying...";
                    backColor = System.Drawing.Color.FromArgb(225, 190, 200);
                    break;
                case ConnectionStatus.Disconnected:
                    status = "Disconnected";
                    backColor = System.Drawing.Color.FromArgb(225, 190, 200);
                    break;
                default:
                    // An unrecognised status throws on whichever thread raised the event, before
                    // the view is updated.
                    throw new ArgumentOutOfRangeException(string.Format("Unknown connection status: {0}", e.ConnectionStatus.ToString()));

            }
            _view.UpdateConnectionStatus(status, backColor);
            if (e.ConnectionStatus == ConnectionStatus.Connected)
            {
                _timerChartUpdate.Enabled = true;
                _timerPacketUpdate.Enabled = true;
            }
        }

        private void OnMusePacketReceived(object sender, PacketEventArgs e)
        {
            _packetCounter++;
            // Arrival time on the local clock. It is used for uncompressed EEG and accelerometer
            // data, and it sets the base time for later compressed samples.
            var timestamp = DateTime.Now;

            switch (e.Packet.Type)
            {
                case MuseLibrary.Packets.PacketType.UncompressedEeg:
                    _observableDataCollection[MuseChartType.Eeg].InsertData(timestamp, ((MuseLibrary.Packets.UncompressedEegPacket)e.Packet).Channels);
                    _lastUncompressed = timestamp;
                    _compressedSamplesSinceLastUncompressed = 0;
                    break;
                case MuseLibrary.Packets.PacketType.CompressedEeg:
                    // With no base time there is nothing to offset from, so the packet is
                    // discarded, although it was already counted above.
                    if (!_lastUncompressed.HasValue)
                        return;
                    var packet = (MuseLibrary.Packets.CompressedEegPacket)e.Packet;
                    // Each compressed packet yields 16 samples of four channels. The offset keeps
                    // growing across packets until the next uncompressed packet resets it. After
                    // an uncompressed packet at T, the first sample lands at T+1/220 s and the
                    // 16th at T+16/220, about 72.7 ms later. The next packet's first sample then
                    // lands at T+17/220.
                    for (int i = 0; i < 16; i++)
                    {
                        var channel = packet.Channels;
                        var data = new int[] { channel[0][i], channel[1][i], channel[2][i], channel[3][i] };
                        var timestampAdjustment = _lastUncompressed.Value.AddSeconds((++_compressedSamplesSinceLastUncompressed) * _timeBetweenCompressedSamples);
                        _observableDataCollection[MuseChartType.Eeg].InsertData(timestampAdjustment, data);
                    }
                    break;
                case MuseLibrary.Packets.PacketType.Accelerometer:
                    _observableDataCollection[MuseChartType.Accelerometer].InsertData(timestamp, ((MuseLibrary.Packets.AccelerometerPacket)e.Packet).Channels);
                    break;
                case MuseLibrary.Packets.PacketType.Battery:
                    // The raw value is scaled down by 10000, so 8500 becomes 0.85.
                    double batteryPercent = ((MuseLibrary.Packets.BatteryPacket)e.Packet).PercentageBatteryRemaining / 10000.0;
                    _view.UpdateBatteryPercent(batteryPercent);
                    break;
            }
        }

        public MainView View
        {
            get { return _view; }
        }

        public MuseChartType SelectedMuseChartType
        {
            get { return _selectedMuseChartType; }
        }

        /// <summary>
        /// Cancelling leaves the stored address and any existing connection untouched. Otherwise
        /// the chosen address replaces the stored one and a connection is opened at once.
        /// </summary>
        internal void DiscoverDevices()
        {
            var dialog = new InTheHand.Windows.Forms.SelectBluetoothDeviceDialog();
            if (dialog.ShowDialog() == DialogResult.Cancel)
                return;
            var device = dialog.SelectedDevice;
            _userContext.MuseAddress = device.DeviceAddress.ToString();
            MakeMuseConnection(true);
        }

        /// <summary>
        /// The choice is written to the user context as well as to the field, then the chart is
        /// rebuilt for it.
        /// </summary>
        internal void SetMuseChartType(MuseChartType museChartType)
        {
            _userContext.MuseChartType = museChartType;
            _selectedMuseChartType = museChartType;
            SwitchChart(_selectedMuseChartType);
        }

        /// <summary>
        /// Stops and disposes both timers after asking the connection, if any, to disconnect.
        /// </summary>
        internal void CloseMuseConnection()
        {
            if (_museConnection != null)
                _museConnection.Disconnect();
            _timerChartUpdate.Enabled = false;
            _timerChartUpdate.Dispose();
            _timerPacketUpdate.Enabled = false;
            _timerPacketUpdate.Dispose();
        }

        internal void Connect()
        {
            // Without a stored address there is nothing to connect to, so the user is told to run
            // discovery instead.
            if (string.IsNullOrEmpty(_userContext.MuseAddress))
            {
                _view.UpdateConnectionStatus("Need to discover a device first", System.Drawing.Color.FromArgb(225, 190, 200));
                return;
            }
            MakeMuseConnection(true);
        }

        public UserContext UserContext
        {
            get { return _userContext; }
        }

        public BindingList<ObservableDataOption> ChartingOptions
        {
            get { return _chartingOptions; }
        }

        internal void ToggleRecording()
        {
            // Toggling requires at least one option in the selected holder to be flagged for
            // recording; otherwise the state stays unchanged.
            if (!_observableDataCollection[_selectedMuseChartType].ChartingOptions.Any(x => x.IsRecording))
            {
                // This sets the label text directly, so unlike UpdateConnectionStatus the
                // background colour is left as it was.
                _view.connectionStatusLabel.Text = "Need to select series to record first";
                return;
            }
            _isRecording = !_isRecording;
            _observableDataCollection[_selectedMuseChartType].IsRecording = _isRecording;
            // Starting a recording only sets the flags. The save dialog and output happen when
            // recording is turned off.
            if (_isRecording)
                return;

            string filename = "";
            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.DefaultExt = ".csv";
                saveFileDialog.Filter = "csv files (*.csv)|*.csv";
                saveFileDialog.FilterIndex = 0;
                saveFileDialog.RestoreDirectory = true;

                // If the dialog is not confirmed, nothing is written, although recording has
                // already been switched off.
                if (saveFileDialog.ShowDialog() != DialogResult.OK)
                    return;
                filename = saveFileDialog.FileName;
            }

            _observableDataCollection[_selectedMuseChartType].OutputRecordedData(filename);
        }

        public bool IsRecording
        {
            get { return _isRecording; }
        }

        internal void SetNotchFrequency(int frequency)
        {
            MessageType messageType;
            // Only 50 and 60 are accepted, and any other value throws before the user context
            // changes.
            switch (frequency)
            {
                case 50:
                    messageType = MessageType.NotchFrequency50Hz;
                    break;
                case 60:
                    messageType = MessageType.NotchFrequency60Hz;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // The value is stored even when disconnected, so a later connection is created with
            // the matching flag. The headset is told immediately only when a connection is open.
            _userContext.NotchFrequency = frequency;
            if (_museConnection != null && _museConnection.IsConnected)
                _museConnection.SendMessage(messageType, null);
        }

        internal void SetFourierChannel(int channel)
        {
            SelectedFourierChannel = channel;
            ((EegObservableData)_observableDataCollection[_selectedMuseChartType]).ChannelForFourier = channel;
        }

        public int SelectedFourierChannel
        {
            get { return _selectedFourierChannel; }
            set { _selectedFourierChannel = value; }
        }
    }
}
