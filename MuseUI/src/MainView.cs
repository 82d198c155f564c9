/*
 * The main window for the Muse device presenter. User actions from the menus, the record button,
 * the options grid and the chart are forwarded to the presenter, and the form displays the state
 * that the presenter pushes back. The constructor builds the designer controls, stores the
 * presenter, ticks the notch menu from the saved user context, and then binds the options grid to
 * the presenter's ChartingOptions list. The connection, packet and battery status methods move
 * their work onto the UI thread themselves. The chart, grid and menu code expects to already be on
 * that thread. The grid is read-only, so clicks are turned into property toggles by hand, and
 * custom painting draws the colour swatches and the record header.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using MuseLibrary;
using MuseUI.ObservableData;

namespace MuseUI
{
    /// <summary>
    /// Main window. It forwards user actions to MainPresenter and shows the state the presenter
    /// pushes back. Status updates may come from other threads.
    /// </summary>
    public class MainView : System.Windows.Forms.Form
    {
        /// <summary>
        /// Every handler and update calls into this presenter. SetupControlsForUserContext reads
        /// its UserContext during construction, so a null presenter throws there.
        /// </summary>
        private MainPresenter _presenter;
        private System.Windows.Forms.MenuStrip mainMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem discoverToolStripMenuItem;
        private System.Windows.Forms.StatusStrip statusStrip;
        public System.Windows.Forms.ToolStripStatusLabel connectionStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel packetCounterLabel;
        private System.Windows.Forms.ContextMenuStrip mainChartContextMenu;
        private System.Windows.Forms.ToolStripMenuItem connectToolStripMenuItem;
        /// <summary>
        /// OnMainChartMouseDown fills MainChart.ContextMenuStrip, which InitializeComponent sets to
        /// mainChartContextMenu. Without that assignment, the right-click handler would fail on a
        /// null menu.
        /// </summary>
        public System.Windows.Forms.DataVisualization.Charting.Chart MainChart;
        private System.Windows.Forms.DataGridView optionsGridView;
        private System.Windows.Forms.Button recordButton;
        private System.Windows.Forms.ToolStripMenuItem notchFrequencyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem notchFrequency50HzStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem notchFrequency60HzStripMenuItem;
        private System.Windows.Forms.ToolStripStatusLabel batteryLabel;
        private System.Windows.Forms.DataGridViewCheckBoxColumn isShownCol;
        private System.Windows.Forms.DataGridViewTextBoxColumn optionNameCol;
        private System.Windows.Forms.DataGridViewTextBoxColumn colourCol;
        private System.Windows.Forms.DataGridViewCheckBoxColumn recordCol;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        /// <summary>
        /// The chart's context menu is created with this container, so Dispose releases it along
        /// with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public MainView(MainPresenter presenter)
        {
            // The designer controls must exist before SetupControlsForUserContext touches the
            // notch menu items.
            InitializeComponent();
            // This must be set before SetupControlsForUserContext runs, because that method reads
            // _presenter.UserContext.
            this._presenter = presenter;
            SetupControlsForUserContext();

            // Columns are declared in the designer and bound through DataPropertyName.
            // Auto-generation would add a duplicate column for each option property.
            optionsGridView.AutoGenerateColumns = false;
            optionsGridView.DataSource = _presenter.ChartingOptions;
        }

        private void SetupControlsForUserContext()
        {
            // Any stored value other than 50 checks the 60 Hz item, so exactly one item is always
            // checked at startup.
            if (_presenter.UserContext.NotchFrequency == 50) notchFrequency50HzStripMenuItem.Checked = true;
            else notchFrequency60HzStripMenuItem.Checked = true;
        }

        private void OnDiscoverToolStripMenuItemClick(object sender, EventArgs e)
        {
            _presenter.DiscoverDevices();
        }

        internal void UpdateConnectionStatus(string statusText, Color statusColour)
        {
            // This can be called from a non-UI thread. BeginInvoke posts the call to the UI thread
            // without blocking the caller, then the method runs again there.
            if (this.InvokeRequired)
            {
                MethodInvoker inv = delegate { UpdateConnectionStatus(statusText, statusColour); };
                this.BeginInvoke(inv);
            }
            else
            {
                this.connectionStatusLabel.Text = statusText;
                this.connectionStatusLabel.BackColor = statusColour;
            }
        }

        /// <summary>
        /// This marshals to the UI thread in the same way as UpdateConnectionStatus, and the caller
        /// returns before the label changes. A count of 1234 shows as "Packets received: 1234".
        /// </summary>
        internal void UpdatePacketsCount(int count)
        {
            if (this.InvokeRequired)
            {
                MethodInvoker inv = delegate { UpdatePacketsCount(count); };
                this.BeginInvoke(inv);
            }
            else
                this.packetCounterLabel.Text = String.Format("Packets received: {0}", count);
        }

        /// <summary>
        /// batteryPercent is a fraction. With "P1", 0.873 shows as "Battery: 87.3%".
        /// </summary>
        internal void UpdateBatteryPercent(double batteryPercent)
        {
            if (this.InvokeRequired)
            {
                MethodInvoker inv = delegate { UpdateBatteryPercent(batteryPercent); };
                this.BeginInvoke(inv);
            }
            else
                this.batteryLabel.Text = String.Format("Battery: {0:P1}", batteryPercent);
        }

        /// <summary>
        /// Replaces every series on the chart with the batch given. Any series not in allSeries
        /// disappears.
        /// </summary>
        internal void UpdateChart(List<Series> allSeries)
        {
            // Unlike the status methods, there is no InvokeRequired check, so callers must already
            // be on the UI thread. Because the chart is cleared first, an empty list leaves it
            // with no series at all.
            MainChart.Series.Clear();
            foreach (var series in allSeries)
                MainChart.Series.Add(series);
        }

        /// <summary>
        /// The connection is closed while the form is closing. e.Cancel is never set, so closing
        /// always continues.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            _presenter.CloseMuseConnection();
        }

        private void OnConnectToolStripMenuItemClick(object sender, EventArgs e)
        {
            _presenter.Connect();
        }

        /// <summary>
        /// Rebinds the grid after the presenter replaces its ChartingOptions list. Otherwise the
        /// grid would keep showing the old list.
        /// </summary>
        internal void BindChartingOptions()
        {
            optionsGridView.DataSource = _presenter.ChartingOptions;
        }

        /// <summary>
        /// Colour cells are drawn by hand as a filled square in the option's colour. The record
        /// column header is drawn as a red dot. Record cells from row 4 onward are blanked.
        /// </summary>
        private void OnOptionsGridViewCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // The Colour column
            if (e.RowIndex != -1 && e.ColumnIndex == colourCol.Index)
            {
                // The grid paints only the background and border here. colourCol has no
                // DataPropertyName, so it holds no data, and the swatch drawn below takes the
                // place of any cell content.
                e.Paint(e.CellBounds, DataGridViewPaintParts.Background);
                e.Paint(e.CellBounds, DataGridViewPaintParts.Border);

                // The smaller cell side is used so the square stays square. For a 22x30 cell it is
                // 10x10, offset 5 px from the corner.
                var minDimension = e.CellBounds.Width < e.CellBounds.Height ? e.CellBounds.Width : e.CellBounds.Height;
                var squareBounds = new Rectangle(e.CellBounds.X + 5, e.CellBounds.Y + 5, minDimension-12, minDimension-12);
                // The grid row index is used directly as an index into ChartingOptions. Grid rows
                // and list items must stay in the same order.
                var currentOption = _presenter.ChartingOptions[e.RowIndex];

                using (var brush = new SolidBrush(currentOption.SeriesColour))
                    e.Graphics.FillRectangle(brush, squareBounds);
                // The outline is drawn after the fill so that the swatch edge stays visible
                // against the white cell, whatever the option's colour.
                e.Graphics.DrawRectangle(Pens.Black, squareBounds);

                // Setting Handled stops the grid from running its default painting for this cell,
                // which would otherwise draw over the swatch.
                e.Handled = true;
            }

            // The Record column
            if (e.ColumnIndex == recordCol.Index)
            {
                // Column header
                if (e.RowIndex == -1)
                {
                    e.Paint(e.CellBounds, DataGridViewPaintParts.Background);
                    e.Paint(e.CellBounds, DataGridViewPaintParts.Border);
                    // Anti-aliasing smooths the red dot's edge. The mode is left set on this
                    // Graphics afterwards.
                    e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    var minDimension = e.CellBounds.Width < e.CellBounds.Height ? e.CellBounds.Width : e.CellBounds.Height;
                    // For a header 22 px wide and at least 22 px high, minDimension is 22. The dot
                    // is then 13x13 and starts 4 px in from the top-left corner.
                    var circleBounds = new Rectangle(e.CellBounds.X + 4, e.CellBounds.Y + 4, minDimension-9, minDimension-9);
                    e.Graphics.FillEllipse(Brushes.Red, circleBounds);
                    e.Handled = true;
                }
                else if (e.RowIndex >= 4)
                {
                    // Only the background and border are painted, so no checkbox appears in rows 4
                    // and beyond. Record cells in rows 0 to 3 fall through to the grid's normal
                    // checkbox painting.
                    e.Paint(e.CellBounds, DataGridViewPaintParts.Background);
                    e.Paint(e.CellBounds, DataGridViewPaintParts.Border);
                    e.Handled = true;
                }
            }
        }

        private void OnRecordButtonClick(object sender, EventArgs e)
        {
            // Toggle first, then read IsRecording, so the caption reflects the new state.
            _presenter.ToggleRecording();
            recordButton.Text = _presenter.IsRecording ? "Stop":"Record";
        }

        /// <summary>
        /// Every column is read-only, so checkboxes are toggled here instead. Writing through the
        /// property setter raises the change that the chart listens to.
        /// </summary>
        private void OnOptionsGridViewCellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Header clicks are ignored, and so are record cells from row 4, which are painted
            // blank.
            if (e.RowIndex == -1 || (e.RowIndex >= 4 && e.ColumnIndex == recordCol.Index)) return;
            // Only the two checkbox columns react to clicks. Clicks on the name or colour columns
            // do nothing.
            if (e.ColumnIndex == isShownCol.Index || e.ColumnIndex == recordCol.Index)
            {
                // Forcing to execute the setter, so the chart knows that something has changed
                var rowOption = _presenter.ChartingOptions[e.RowIndex];

                // Checking which button has been pressed
                if (e.ColumnIndex == isShownCol.Index)
                    rowOption.IsShown = !rowOption.IsShown;
                else if (e.ColumnIndex == recordCol.Index)
                    rowOption.IsRecording = !rowOption.IsRecording;
            }
        }

        private void OnNotchFrequencyMenuItemClick(object sender, EventArgs e)
        {
            // Both notch items share this handler, and the sender tells them apart. The checks are
            // set by hand so only one stays ticked.
            if (sender == notchFrequency50HzStripMenuItem)
            {
                // Clicking the item that is already ticked still calls SetNotchFrequency again
                // with the same value.
                _presenter.SetNotchFrequency(50);
                notchFrequency50HzStripMenuItem.Checked = true;
                notchFrequency60HzStripMenuItem.Checked = false;
            }
            else if (sender == notchFrequency60HzStripMenuItem)
            {
                _presenter.SetNotchFrequency(60);
                notchFrequency50HzStripMenuItem.Checked = false;
                notchFrequency60HzStripMenuItem.Checked = true;
            }
        }

        private void OnMainChartMouseDown(object sender, MouseEventArgs e)
        {
            // Other buttons are ignored. MouseDown fires before the context menu opens, so the
            // items built below are the ones the user sees.
            if (e.Button != MouseButtons.Right) return;

            // The context menu is rebuilt on every right-click, so items match the chart area
            // clicked and the current selection.
            MainChart.ContextMenuStrip.Items.Clear();

            // The coordinates are relative to the chart control. The hit-test result names the
            // chart area under the cursor, or is null when the cursor is outside all of them.
            var hitTestResult = MainChart.HitTest(e.X, e.Y);
            // Outside every chart area there is nothing to choose, so the menu stays empty.
            if (hitTestResult.ChartArea == null) return;

            // Chart type chooser
            if (hitTestResult.ChartArea.Name != "Fourier")
            {
                // Any area not named "Fourier" gets the EEG/Accelerometer chooser. The type
                // currently selected in the presenter is ticked.
                var eegMenu = new ToolStripMenuItem("EEG");
                eegMenu.Click += (s, eArgs) => _presenter.SetMuseChartType(MuseChartType.Eeg);
                if (_presenter.SelectedMuseChartType == MuseChartType.Eeg) eegMenu.Checked = true;

                var accMenu = new ToolStripMenuItem("Accelerometer");
                accMenu.Click += (s, eArgs) => _presenter.SetMuseChartType(MuseChartType.Accelerometer);
                if (_presenter.SelectedMuseChartType == MuseChartType.Accelerometer) accMenu.Checked = true;

                MainChart.ContextMenuStrip.Items.Add(eegMenu);
                MainChart.ContextMenuStrip.Items.Add(accMenu);
            }
            // Fourier channel chooser
            else
            {
                // The loop covers four channels, indexes 0 to 3. For example, the item labelled
                // "Channel 2" calls SetFourierChannel(1) and is ticked when SelectedFourierChannel
                // is 1.
                for (int i = 0; i < 4; i++)
                {
                    // The loop variable is copied so each Click lambda captures its own channel,
                    // not the final value of i.
                    var currentChannel = i;
                    // Menu labels are 1-based, while channel indexes passed to the presenter are
                    // 0-based.
                    var fourierMenu = new ToolStripMenuItem(String.Format("Channel {0}", currentChannel + 1));
                    fourierMenu.Click += (s, eArgs) => _presenter.SetFourierChannel(currentChannel);
                    if (_presenter.SelectedFourierChannel == currentChannel) fourierMenu.Checked = true;
                    MainChart.ContextMenuStrip.Items.Add(fourierMenu);
                }
            }
        }

        private void OnAboutToolStripMenuItemClick(object sender, EventArgs e)
        {
            // A new About window is created on each click and shown non-modally, so several can be
            // open at once.
            var aboutView = new AboutView();
            aboutView.Show();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is only disposed on an explicit Dispose call (disposing true), since
            // managed objects must not be touched during finalisation.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.mainMenuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.discoverToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.connectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.notchFrequencyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.notchFrequency50HzStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.notchFrequency60HzStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MainChart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.mainChartContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.connectionStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.batteryLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.packetCounterLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.optionsGridView = new System.Windows.Forms.DataGridView();
            this.isShownCol = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.optionNameCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colourCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.recordCol = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.recordButton = new System.Windows.Forms.Button();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mainMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MainChart)).BeginInit();
            this.statusStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.optionsGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // mainMenuStrip
            // 
            this.mainMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.mainMenuStrip.Location = new System.Drawing.Point(0, 0);
            this.mainMenuStrip.Name = "mainMenuStrip";
            this.mainMenuStrip.Size = new System.Drawing.Size(1290, 31);
            this.mainMenuStrip.TabIndex = 0;
            this.mainMenuStrip.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.discoverToolStripMenuItem,
            this.connectToolStripMenuItem,
            this.notchFrequencyToolStripMenuItem,
            this.toolStripSeparator1,
            this.aboutToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(47, 27);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // discoverToolStripMenuItem
            // 
            this.discoverToolStripMenuItem.Name = "discoverToolStripMenuItem";
            this.discoverToolStripMenuItem.Size = new System.Drawing.Size(207, 28);
            this.discoverToolStripMenuItem.Text = "Discover";
            this.discoverToolStripMenuItem.Click += new System.EventHandler(this.OnDiscoverToolStripMenuItemClick);
            // 
            // connectToolStripMenuItem
            // 
            this.connectToolStripMenuItem.Name = "connectToolStripMenuItem";
            this.connectToolStripMenuItem.Size = new System.Drawing.Size(207, 28);
            this.connectToolStripMenuItem.Text = "Connect";
            this.connectToolStripMenuItem.Click += new System.EventHandler(this.OnConnectToolStripMenuItemClick);
            // 
            // notchFrequencyToolStripMenuItem
            // 
            this.notchFrequencyToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.notchFrequency50HzStripMenuItem,
            this.notchFrequency60HzStripMenuItem});
            this.notchFrequencyToolStripMenuItem.Name = "notchFrequencyToolStripMenuItem";
            this.notchFrequencyToolStripMenuItem.Size = new System.Drawing.Size(207, 28);
            this.notchFrequencyToolStripMenuItem.Text = "Notch frequency";
            // 
            // notchFrequency50HzStripMenuItem
            // 
            this.notchFrequency50HzStripMenuItem.Name = "notchFrequency50HzStripMenuItem";
            this.notchFrequency50HzStripMenuItem.Size = new System.Drawing.Size(123, 28);
            this.notchFrequency50HzStripMenuItem.Text = "50 Hz";
            this.notchFrequency50HzStripMenuItem.Click += new System.EventHandler(this.OnNotchFrequencyMenuItemClick);
            // 
            // notchFrequency60HzStripMenuItem
            // 
            this.notchFrequency60HzStripMenuItem.Name = "notchFrequency60HzStripMenuItem";
            this.notchFrequency60HzStripMenuItem.Size = new System.Drawing.Size(123, 28);
            this.notchFrequency60HzStripMenuItem.Text = "60 Hz";
            this.notchFrequency60HzStripMenuItem.Click += new System.EventHandler(this.OnNotchFrequencyMenuItemClick);
            // 
            // MainChart
            // 
            this.MainChart.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.MainChart.ContextMenuStrip = this.mainChartContextMenu;
            this.MainChart.Location = new System.Drawing.Point(212, 34);
            this.MainChart.Name = "MainChart";
            this.MainChart.Size = new System.Drawing.Size(1066, 568);
            this.MainChart.TabIndex = 1;
            this.MainChart.Text = "chart1";
            this.MainChart.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMainChartMouseDown);
            // 
            // mainChartContextMenu
            // 
            this.mainChartContextMenu.Name = "chartTypeContextMenu";
            this.mainChartContextMenu.Size = new System.Drawing.Size(61, 4);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.connectionStatusLabel,
            this.batteryLabel,
            this.packetCounterLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 605);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(1290, 28);
            this.statusStrip.TabIndex = 2;
            this.statusStrip.Text = "statusStrip1";
            // 
            // connectionStatusLabel
            // 
            this.connectionStatusLabel.Name = "connectionStatusLabel";
            this.connectionStatusLabel.Size = new System.Drawing.Size(113, 23);
            this.connectionStatusLabel.Text = "Disconnected";
            // 
            // batteryLabel
            // 
            this.batteryLabel.Name = "batteryLabel";
            this.batteryLabel.Size = new System.Drawing.Size(96, 23);
            this.batteryLabel.Text = "Battery: 0%";
            // 
            // packetCounterLabel
            // 
            this.packetCounterLabel.Name = "packetCounterLabel";
            this.packetCounterLabel.Size = new System.Drawing.Size(153, 23);
            this.packetCounterLabel.Text = "Packets received: 0";
            // 
            // optionsGridView
            // 
            this.optionsGridView.AllowUserToAddRows = false;
            this.optionsGridView.AllowUserToDeleteRows = false;
            this.optionsGridView.AllowUserToResizeColumns = false;
            this.optionsGridView.AllowUserToResizeRows = false;
            this.optionsGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.optionsGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.optionsGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.isShownCol,
            this.optionNameCol,
            this.colourCol,
            this.recordCol});
            this.optionsGridView.Location = new System.Drawing.Point(13, 35);
            this.optionsGridView.Name = "optionsGridView";
            this.optionsGridView.ReadOnly = true;
            this.optionsGridView.RowHeadersVisible = false;
            this.optionsGridView.Size = new System.Drawing.Size(193, 199);
            this.optionsGridView.TabIndex = 3;
            this.optionsGridView.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.OnOptionsGridViewCellMouseDown);
            this.optionsGridView.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.OnOptionsGridViewCellPainting);
            // 
            // isShownCol
            // 
            this.isShownCol.DataPropertyName = "IsShown";
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.NullValue = false;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            this.isShownCol.DefaultCellStyle = dataGridViewCellStyle1;
            this.isShownCol.HeaderText = "";
            this.isShownCol.Name = "isShownCol";
            this.isShownCol.ReadOnly = true;
            this.isShownCol.Width = 23;
            // 
            // optionNameCol
            // 
            this.optionNameCol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.optionNameCol.DataPropertyName = "OptionName";
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            this.optionNameCol.DefaultCellStyle = dataGridViewCellStyle2;
            this.optionNameCol.HeaderText = "Name";
            this.optionNameCol.Name = "optionNameCol";
            this.optionNameCol.ReadOnly = true;
            // 
            // colourCol
            // 
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.Black;
            this.colourCol.DefaultCellStyle = dataGridViewCellStyle3;
            this.colourCol.HeaderText = "";
            this.colourCol.Name = "colourCol";
            this.colourCol.ReadOnly = true;
            this.colourCol.Width = 22;
            // 
            // recordCol
            // 
            this.recordCol.DataPropertyName = "IsRecording";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.NullValue = false;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.Black;
            this.recordCol.DefaultCellStyle = dataGridViewCellStyle4;
            this.recordCol.HeaderText = "";
            this.recordCol.Name = "recordCol";
            this.recordCol.ReadOnly = true;
            this.recordCol.Width = 22;
            // 
            // recordButton
            // 
            this.recordButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.recordButton.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.recordButton.Location = new System.Drawing.Point(131, 240);
            this.recordButton.Name = "recordButton";
            this.recordButton.Size = new System.Drawing.Size(75, 31);
            this.recordButton.TabIndex = 4;
            this.recordButton.Text = "Record";
            this.recordButton.UseVisualStyleBackColor = true;
            this.recordButton.Click += new System.EventHandler(this.OnRecordButtonClick);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(207, 28);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.OnAboutToolStripMenuItemClick);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(204, 6);
            // 
            // MainView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1290, 633);
            this.Controls.Add(this.recordButton);
            this.Controls.Add(this.optionsGridView);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.MainChart);
            this.Controls.Add(this.mainMenuStrip);
            this.MainMenuStrip = this.mainMenuStrip;
            this.Name = "MainView";
            this.ShowIcon = false;
            this.Text = "MuseSharp";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.mainMenuStrip.ResumeLayout(false);
            this.mainMenuStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MainChart)).EndInit();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.optionsGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
