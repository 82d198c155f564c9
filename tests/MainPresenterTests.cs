/*
 * Drives the main window through its presenter the way a user would: it clicks menu items, calls
 * handlers named by string, and reads status labels and chart series, while FakeHeadset plays the
 * device end of the link. Each test runs in a fresh temporary working directory, so the
 * usercontext.xml file that is read and written through relative paths belongs to that test alone.
 * Start and Connected keep the current presenter in _presenter, and Dispose closes it at the end.
 * SavedSettings pauses before reading the file because saves run on other threads.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using MuseLibrary;
using MuseLibrary.Events;
using MuseUI;
using MuseUI.ObservableData;
using Xunit;

namespace MuseTests
{
    /// <summary>
    /// The main window as Program.Main starts it, in a working directory of its own.
    /// </summary>
    public class MainPresenterTests : IDisposable
    {
        /// <summary>
        /// This is new for each test, since xUnit builds a new instance of the class for every
        /// fact.
        /// </summary>
        private readonly string _directory;
        private MainPresenter _presenter;

        public MainPresenterTests()
        {
            _directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(_directory);
            // Setting the process-wide current directory makes every relative path here, including
            // usercontext.xml, resolve inside _directory.
            Environment.CurrentDirectory = _directory;
        }

        public void Dispose()
        {
            // The IsDisposed check skips windows that a test has already closed itself.
            if (_presenter != null && !_presenter.View.IsDisposed)
                _presenter.View.Close();
            // Settings are saved on threads of their own.
            Thread.Sleep(300);
        }

        /// <summary>
        /// Without an argument, the settings come from UserContext.Load, that is from
        /// usercontext.xml in the test directory. DoEvents then runs the messages queued while the
        /// window was built, before any assertion looks at it.
        /// </summary>
        private MainPresenter Start(UserContext userContext = null)
        {
            _presenter = new MainPresenter(userContext ?? UserContext.Load());
            Application.DoEvents();
            return _presenter;
        }

        private string Label(string name)
        {
            return UI.Field<ToolStripStatusLabel>(_presenter.View, name).Text;
        }

        private void Click(string menuItem)
        {
            UI.Field<ToolStripMenuItem>(_presenter.View, menuItem).PerformClick();
        }

        /// <summary>
        /// Sends a right-button press at (x, y) to the view's OnMainChartMouseDown and returns what
        /// the chart's context menu holds afterwards, so callers can see which menu the clicked
        /// spot selects.
        /// </summary>
        private ToolStripItemCollection RightClick(int x, int y)
        {
            UI.Call(_presenter.View, "OnMainChartMouseDown", _presenter.View.MainChart, new MouseEventArgs(MouseButtons.Right, 1, x, y, 0));
            return _presenter.View.MainChart.ContextMenuStrip.Items;
        }

        /// <summary>
        /// The notch frequency is 50 when is50Hz is set and 60 otherwise. The address is
        /// FakeHeadset's, so the connect item has a device to reach, and the method returns only
        /// once the status label reads Connected.
        /// </summary>
        private MainPresenter Connected(FakeHeadset headset, bool is50Hz = false)
        {
            var userContext = new UserContext { MuseAddress = FakeHeadset.Address, NotchFrequency = is50Hz ? 50 : 60 };
            Start(userContext);
            Click("connectToolStripMenuItem");
            UI.WaitFor(() => Label("connectionStatusLabel") == "Connected");
            return _presenter;
        }

        /// <summary>
        /// Waits the same 300 ms as Dispose, so a save started by the previous step has written the
        /// file before it is read.
        /// </summary>
        private static string SavedSettings()
        {
            Thread.Sleep(300);
            return File.ReadAllText("usercontext.xml");
        }

        [Fact]
        public void StartShowsTheEegChartWithDefaultsAndDisconnectedStatus()
        {
            // A file that is not XML is put where the settings are loaded from; the assertions
            // below show that Start deletes it and carries on with defaults.
            File.WriteAllText("usercontext.xml", "not xml");

            Start();

            Assert.False(File.Exists("usercontext.xml"));
            // There are six options, one per EEG channel plus two Fourier views, which the three
            // chart areas match.
            Assert.Equal(new[] { "EEG CH1", "EEG CH2", "EEG CH3", "EEG CH4", "Fourier", "Fourier scroll" }, _presenter.ChartingOptions.Select(o => o.OptionName));
            Assert.Equal(new[] { "Scroll", "Fourier", "FourierScroll" }, _presenter.View.MainChart.ChartAreas.Select(a => a.Name));
            Assert.True(UI.Field<ToolStripMenuItem>(_presenter.View, "notchFrequency60HzStripMenuItem").Checked);
            Assert.Equal("Disconnected", Label("connectionStatusLabel"));
            // With no headset, every counter starts at zero.
            Assert.Equal("Battery: 0%", Label("batteryLabel"));
            Assert.Equal("Packets received: 0", Label("packetCounterLabel"));
        }

        [Fact]
        public void UserContextSavesAndLoadsBackASetting()
        {
            // No save call is made: setting NotchFrequency alone stores the file, and
            // SavedSettings only waits for that; its returned text is not needed here.
            var userContext = new UserContext();
            userContext.NotchFrequency = 50;
            SavedSettings();

            Assert.Equal(50, UserContext.Load().NotchFrequency);
        }

        [Fact]
        public void DiscoverSavesTheChosenHeadsetAndConnectsWhileCancelChangesNothing()
        {
            using (var headset = new FakeHeadset())
            {
                Start(new UserContext());

                // Closing the discovery dialog cancels it, so the address stays empty.
                UI.OnNextDialog(dialog => dialog.Close());
                Click("discoverToolStripMenuItem");
                Assert.Equal("", _presenter.UserContext.MuseAddress);

                UI.OnNextDialog(dialog =>
                {
                    // The second time, the fake address is picked in the dialog's only list box
                    // and confirmed with OK, which both stores the address and connects.
                    dialog.Controls.OfType<ListBox>().Single().SelectedItem = FakeHeadset.Address;
                    dialog.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                });
                Click("discoverToolStripMenuItem");

                // With the default 60 Hz notch only these two lines are sent on connecting; the 50
                // Hz test below sees one more.
                headset.WaitForLines("% 14", "s");
                UI.WaitFor(() => Label("connectionStatusLabel") == "Connected");
                Assert.Contains("<MuseAddress>" + FakeHeadset.Address + "</MuseAddress>", SavedSettings());
            }
        }

        [Fact]
        public void ConnectNeedsADiscoveredHeadset()
        {
            Start(new UserContext());

            // The context was built empty, so there is no address and no connection is tried.
            Click("connectToolStripMenuItem");

            Assert.Equal("Need to discover a device first", Label("connectionStatusLabel"));
        }

        [Fact]
        public void SavedHeadsetConnectsAtStartOnlyWithAutoConnect()
        {
            using (var headset = new FakeHeadset())
            {
                Start(new UserContext { MuseAddress = FakeHeadset.Address });
                // The presenter creates its connection object even without AutoConnect. Waiting
                // for it and then another 500 ms gives a connect time to happen, and the headset's
                // empty line list shows that none did.
                UI.WaitFor(() => UI.Field<MuseConnection>(_presenter, "_museConnection") != null);
                Thread.Sleep(500);
                Assert.Empty(headset.Lines);
                _presenter.View.Close();

                // The same saved address with AutoConnect set connects without any menu click.
                Start(new UserContext { MuseAddress = FakeHeadset.Address, AutoConnect = true });
                headset.WaitForLines("% 14", "s");
                UI.WaitFor(() => Label("connectionStatusLabel") == "Connected");
            }
        }

        [Fact]
        public void LivePacketsFeedTheChartsTheCounterAndTheBattery()
        {
            using (var headset = new FakeHeadset())
            {
                Connected(headset);
                // Filled by 64 calls of Bytes.Sample and carried by the compressed packet below.
                var bits = new System.Collections.Generic.List<bool>();
                for (var i = 0; i < 64; i++)
                    Bytes.Sample(bits, 8, 2);

                // Compressed samples count from the uncompressed packet, so it goes first.
                headset.Send(new[] { 0xE0 }.Concat(Bytes.Pack10(500, 500, 500, 500)).Concat(new int[101]).ToArray());
                // Waiting here makes sure the uncompressed packet is handled before the compressed
                // one is sent.
                UI.WaitFor(() => Label("packetCounterLabel") == "Packets received: 1");
                headset.Send(Bytes.Compressed(new[] { 8, 8, 8, 8 }, new int[4], bits));
                headset.Send(new[] { 0xA0 }.Concat(Bytes.Pack10(100, 200, 300)).ToArray());
                // These are the battery bytes that PacketTests decodes to 8750, shown below as
                // 87.5 percent. The trailing zero bytes start no packet, since 0x00 maps to no
                // packet type, so the count stops at four.
                headset.Send(new[] { 0xB0, 0x22, 0x2E, 0x0F, 0x3C, 0x0F, 0x28, 0x00, 0x1F }.Concat(new int[101]).ToArray());

                UI.WaitFor(() => Label("packetCounterLabel") == "Packets received: 4");
                UI.WaitFor(() => Label("batteryLabel").StartsWith("Battery: 87.5"));
                var channel = _presenter.View.MainChart.Series;
                // Each series holds 2200 points, so index 2200 - 17 is the uncompressed sample of
                // 500. The last 16 points are the compressed ones, each 2 above the one before:
                // 502, 504, up to 500 + 2 × 16 = 532.
                UI.WaitFor(() => channel.Count == 6 && channel[3].Points.Last().YValues[0] == 532);
                Assert.Equal(500, channel[3].Points[2200 - 17].YValues[0]);
                Assert.Equal(Enumerable.Range(1, 16).Select(i => 500.0 + 2 * i), channel[0].Points.Skip(2200 - 16).Select(p => p.YValues[0]));
                // Sent as 100, 200 and 300, the accelerometer axes are charted in reverse order.
                var axes = Data(MuseChartType.Accelerometer).UpdateSeries();
                Assert.Equal(new[] { 300.0, 200, 100 }, axes.Select(s => s.Points.Last().YValues[0]));
            }
        }

        [Fact]
        public void ChartMenusSwitchTheSavedChartTypeAndTheFourierChannel()
        {
            Start();
            var chart = _presenter.View.MainChart;

            // The left half of the chart offers the chart types. Choosing Accelerometer replaces
            // the EEG areas with one scroll area of three axes and saves the choice.
            var items = RightClick(chart.Width / 4, chart.Height / 2);
            Assert.Equal(new[] { "EEG", "Accelerometer" }, items.Cast<ToolStripItem>().Select(i => i.Text));
            items[1].PerformClick();

            Assert.Equal(new[] { "Scroll" }, chart.ChartAreas.Select(a => a.Name));
            Assert.Equal(new[] { "Accelerometer1", "Accelerometer2", "Accelerometer3" }, chart.Series.Select(s => s.Name));
            Assert.Contains("<SelectedMuseChartType>Accelerometer<", SavedSettings());
            _presenter.View.Close();

            // A new presenter reads the saved type, so it opens with the single area.
            Start();
            chart = _presenter.View.MainChart;
            Assert.Equal(new[] { "Scroll" }, chart.ChartAreas.Select(a => a.Name));
            RightClick(chart.Width / 4, chart.Height / 2)[0].PerformClick();
            // Between the areas there is nothing to choose.
            Assert.Empty(RightClick(chart.Width * 515 / 1000, chart.Height / 2));
            // The upper quarter of the right half hits the Fourier area and lists the channels.
            // Picking the third item, "Channel 3", sets the channel to 2, so the index starts at
            // zero, and the EEG data follows it.
            items = RightClick(chart.Width * 3 / 4, chart.Height / 4);
            Assert.Equal(new[] { "Channel 1", "Channel 2", "Channel 3", "Channel 4" }, items.Cast<ToolStripItem>().Select(i => i.Text));
            items[2].PerformClick();

            Assert.Equal(2, _presenter.SelectedFourierChannel);
            Assert.Equal(2, Eeg().ChannelForFourier);
        }

        /// <summary>
        /// Looks up the presenter's data object for one chart type in its _observableDataCollection
        /// dictionary.
        /// </summary>
        private IObservableData Data(MuseChartType type)
        {
            return (IObservableData)UI.Field<System.Collections.IDictionary>(_presenter, "_observableDataCollection")[type];
        }

        private EegObservableData Eeg()
        {
            return (EegObservableData)Data(MuseChartType.Eeg);
        }

        [Fact]
        public void OptionsGridHidesChannelsAndMarksThemForRecording()
        {
            Start();
            var grid = UI.Field<DataGridView>(_presenter.View, "optionsGridView");
            // Column 0 is the shown flag and column 3 the recording flag; row and column go into
            // the event as its indexes.
            Action<int, int> click = (row, column) => UI.Call(_presenter.View, "OnOptionsGridViewCellMouseDown", grid,
                new DataGridViewCellMouseEventArgs(column, row, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)));

            // Rows 0 and 4 are hidden, and rows 1 and 4 stop recording. Row 5, Fourier scroll, is
            // not recording without any click.
            click(0, 0);
            click(1, 3);
            click(4, 0);
            click(4, 3);

            Assert.Equal(new[] { false, true, true, true, false, true }, _presenter.ChartingOptions.Select(o => o.IsShown));
            Assert.Equal(new[] { true, false, true, true, false, false }, _presenter.ChartingOptions.Select(o => o.IsRecording));
            // Hidden channels give empty series, while shown ones are filled with 2200 points even
            // with no headset.
            var series = Eeg().UpdateSeries();
            Assert.Empty(series[0].Points);
            Assert.Empty(series[4].Points);
            Assert.Equal(2200, series[1].Points.Count);
        }

        [Fact]
        public void RecordWritesTheMarkedChannelsOrAsksForThemFirst()
        {
            Start();
            var button = UI.Field<Button>(_presenter.View, "recordButton");
            // Clears every recording flag, so the first click finds nothing to record.
            foreach (var option in _presenter.ChartingOptions)
                option.IsRecording = false;

            button.PerformClick();
            Assert.Equal("Need to select series to record first", Label("connectionStatusLabel"));
            Assert.Equal("Record", button.Text);

            // Options 0 and 2, EEG CH1 and CH3, are the ones the file header names.
            _presenter.ChartingOptions[0].IsRecording = true;
            _presenter.ChartingOptions[2].IsRecording = true;
            button.PerformClick();
            Assert.Equal("Stop", button.Text);
            foreach (var value in new[] { 100, 200 })
            {
                // The packets skip the headset and go straight to OnMusePacketReceived. CH1
                // carries value and CH3 carries value + 1, giving the rows 100,101 and 200,201.
                var packet = Bytes.Read(new[] { 0xE0 }.Concat(Bytes.Pack10(value, 1, value + 1, 2)).ToArray());
                UI.Call(_presenter, "OnMusePacketReceived", null, new PacketEventArgs(null, packet));
                Thread.Sleep(5);
            }

            // Closing the save dialog stops recording without writing a CSV file.
            UI.OnNextDialog(dialog => dialog.Close());
            button.PerformClick();
            Assert.Equal("Record", button.Text);
            Assert.Empty(Directory.GetFiles(_directory, "*.csv"));
            // Not recorded: recording has stopped.
            UI.Call(_presenter, "OnMusePacketReceived", null, new PacketEventArgs(null, Bytes.Read(0xE0, 0, 0, 0, 0, 0)));

            var path = Path.Combine(_directory, "recording.csv");
            // Recording starts again and stops with the file name set to path. The file still
            // holds the two rows taken before the cancelled save, and not the packet sent while
            // stopped.
            button.PerformClick();
            UI.OnNextDialog(dialog =>
            {
                // The editable combo box is the dialog's file name box.
                dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                dialog.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
            });
            button.PerformClick();

            var lines = File.ReadAllLines(path);
            Assert.Equal(new[] { "Date", "CH1", "CH3" }, lines[0].Split(','));
            Assert.Equal(new[] { "100,101", "200,201" }, lines.Skip(1).Select(l => l.Substring(l.IndexOf(',') + 1)));
            // Each row starts with a timestamp of the form yyyy-MM-dd HH:mm:ss.fff.
            Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3},", lines[1]);
        }

        [Fact]
        public void NotchFrequencyIsSavedAndSentWhenConnected()
        {
            using (var headset = new FakeHeadset())
            {
                // Connecting at 50 Hz adds "g 407C" before "s".
                Connected(headset, true);
                headset.WaitForLines("% 14", "g 407C", "s");

                // Switching to 60 Hz sends "g 408C", switching back to 50 Hz sends "g 407C" again,
                // and the menu checks follow the choice.
                Click("notchFrequency60HzStripMenuItem");
                Click("notchFrequency50HzStripMenuItem");

                headset.WaitForLines("% 14", "g 407C", "s", "g 408C", "g 407C");
                Assert.True(UI.Field<ToolStripMenuItem>(_presenter.View, "notchFrequency50HzStripMenuItem").Checked);
                Assert.False(UI.Field<ToolStripMenuItem>(_presenter.View, "notchFrequency60HzStripMenuItem").Checked);
                Assert.Contains("<NotchFrequency>50<", SavedSettings());

                // 55, which is neither 50 nor 60, throws and leaves the stored value unchanged.
                Assert.Throws<ArgumentOutOfRangeException>(() => _presenter.SetNotchFrequency(55));
                Assert.Equal(50, _presenter.UserContext.NotchFrequency);
            }
        }

        [Fact]
        public void AboutOpensASmallWindowWithTheProgramsName()
        {
            Start();

            Click("aboutToolStripMenuItem");

            var about = Application.OpenForms.OfType<AboutView>().Single();
            // The about box shows the main window's title as one of its labels.
            Assert.Contains(about.Controls.OfType<Label>(), l => l.Text == _presenter.View.Text);
            about.Close();
        }

        [Fact]
        public void ClosingStopsTheHeadsetAndTheTimers()
        {
            using (var headset = new FakeHeadset())
            {
                Connected(headset);
                headset.WaitForLines("% 14", "s");

                // Closing the window sends "h" to the headset and stops the chart update timer.
                _presenter.View.Close();

                headset.WaitForLines("% 14", "s", "h");
                Assert.False(UI.Field<System.Timers.Timer>(_presenter, "_timerChartUpdate").Enabled);
            }
        }
    }
}
