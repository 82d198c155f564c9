/*
 * Buffers four EEG channels, can record them by timestamp for a CSV file, and builds chart series
 * for the raw signals and a Fourier view. InsertData fills four scrolling lists and the recording
 * dictionary under one lock. UpdateSeries copies the lists into new series under that lock, then
 * calls UpdateFourier, which transforms the latest 256 samples of one chosen channel and keeps a
 * history of its predominant frequency. OutputRecordedData writes rows for the channels marked for
 * recording, then empties the recording. The series and their options share one index order, set
 * by the constructor.
 */
using Common;
using MuseLibrary;
using SignalProcessing;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms.DataVisualization.Charting;

namespace MuseUI.ObservableData
{
    public class EegObservableData : IObservableData
    {
        #region Variables
        /// <summary>
        /// Samples are taken at 220 per second, so POINT_COUNT of 220 × 10 = 2200 points spans the
        /// 10-second scroll range.
        /// </summary>
        private const double TIME_DELTA = (1.0 / 220.0);
        /// <summary>
        /// Four EEG channels plus the Fourier spectrum and the Fourier scroll series. The sample
        /// buffers cover only the first four.
        /// </summary>
        private const int SERIES_COUNT = 6;
        private const int POINT_COUNT = 220 * 10;

        private ScrollingList<int>[] _eegData;
        private ScrollingList<double> _fourierPredominantFrequency;

        private double _currentTimeOffset;
        private int _channelForFourier = 0;
        private bool _isRecording = false;

        private object _lockEegData = new object(), _lockFourierPersist = new object(), _lockFourierChannelChange = new object();
        /// <summary>
        /// Keyed by packet timestamp, and each value holds all four channel samples in channel
        /// order.
        /// </summary>
        private Dictionary<DateTime, List<int>> _recordedData = new Dictionary<DateTime, List<int>>();
        private Fourier _fourierProcessor = new Fourier();
        private List<Series> _allSeries = new List<Series>();
        private List<ChartArea> _chartAreas = new List<ChartArea>();
        private bool _isVisible = false;
        private System.ComponentModel.BindingList<ObservableDataOption> _chartingOptions = new System.ComponentModel.BindingList<ObservableDataOption>();
        #endregion

        #region Constructor
        public EegObservableData()
        {
            _eegData = new ScrollingList<int>[4];
            for (int i = 0; i < 4; i++)
            {
                _eegData[i] = new ScrollingList<int>(POINT_COUNT, 0);
            }

            _fourierPredominantFrequency = new ScrollingList<double>(POINT_COUNT, 0);

            // The call order fixes the indices: 0–3 are the channels, 4 is the spectrum and 5 is
            // the frequency scroll. Both _allSeries and _chartingOptions use these indices, and
            // UpdateSeries and OutputRecordedData rely on them. Only the channels start marked for
            // recording.
            MakeSeries("EEG CH1", Colours.BlueForWhiteBackground, SeriesChartType.FastLine, "Scroll", true, true);
            MakeSeries("EEG CH2", Colours.GreenForWhiteBackground, SeriesChartType.FastLine, "Scroll", true, true);
            MakeSeries("EEG CH3", Colours.RedForWhiteBackground, SeriesChartType.FastLine, "Scroll", true, true);
            MakeSeries("EEG CH4", Colours.PurpleForWhiteBackground, SeriesChartType.FastLine, "Scroll", true, true);
            MakeSeries("Fourier", Colours.BlueForWhiteBackground, SeriesChartType.FastLine, "Fourier", true, false);
            MakeSeries("Fourier scroll", Colours.BlueForWhiteBackground, SeriesChartType.FastLine, "FourierScroll", true, false);

            _chartAreas.Add(ChartingHelper.InitialiseChartArea("Scroll", new double[] { 0, 10, 0, 1024 }, new float[] { 1, 1, 50, 98 }, true));
            // The spectrum area spans 0–110 on X and 0–1 on Y, which fits amplitudes divided by
            // the largest one. The frequency history area spans 0–10 on X and 0–110 on Y.
            _chartAreas.Add(ChartingHelper.InitialiseChartArea("Fourier", new double[] { 0, 110, 0, 1 }, new float[] { 52, 1, 46, 48 }, false));
            _chartAreas.Add(ChartingHelper.InitialiseChartArea("FourierScroll", new double[] { 0, 10, 0, 110 }, new float[] { 52, 50, 48, 48 }, true));
        }
        private void MakeSeries(string seriesName, Color seriesColour, SeriesChartType seriesChartType, string chartAreaName, bool isShown, bool isRecording)
        {
            _allSeries.Add(new Series(seriesName) { Color = seriesColour, ChartType = seriesChartType, ChartArea = chartAreaName });
            _chartingOptions.Add(new ObservableDataOption(seriesName, isShown, seriesColour, isRecording));
        }
        #endregion

        #region Properties
        /// <summary>
        /// The value indexes the four sample buffers, so it must lie between 0 and 3.
        /// </summary>
        public int ChannelForFourier { get { return _channelForFourier; } set { lock (_lockFourierChannelChange) { _channelForFourier = value; } } }
        public bool IsRecording { get { return _isRecording; } set { _isRecording = value; } }
        #endregion

        #region Functions
        public void InsertData(DateTime date, int[] data)
        {
            lock (_lockEegData)
            {
                // Packets arrive on threads of their own while the UI starts and stops recording,
                // so the flag is read once; a sample stamped like an earlier one replaces it.
                bool isRecording = IsRecording;
                if (isRecording) _recordedData[date] = new List<int>();

                for (int i = 0; i < 4; i++)
                {
                    _eegData[i].AddItem(data[i]);

                    // Every channel is kept; the file takes those marked when it is written, so its
                    // rows always match its header.
                    if (isRecording) _recordedData[date].Add(data[i]);
                }
            }
        }
        public void OutputRecordedData(string filePath)
        {
            // First, make the header.
            StringBuilder output = new StringBuilder();

            output.Append("Date");

            // Then add what channels we want to output, depending on which ones have recording turned on.
            List<int> channels = new List<int>();

            for (int i = 0; i < 4; i++)
            {
                // Options 0–3 belong to the channels, so index i here is channel i. For example,
                // with CH1 and CH3 marked, the header is "Date,CH1,CH3" and channels holds 0 and
                // 2, so each row prints the first and third stored values.
                if (_chartingOptions[i].IsRecording)
                {
                    output.AppendFormat(",CH{0}", i + 1);
                    channels.Add(i);
                }
            }
            output.AppendLine();
            // Packets still in flight may add samples while the rows are written.
            lock (_lockEegData)
            {
                foreach (KeyValuePair<DateTime, List<int>> pair in _recordedData)
                {
                    output.Append(pair.Key.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                    foreach (int i in channels)
                    {
                        output.AppendFormat(",{0}", pair.Value[i]);
                    }

                    output.AppendLine();
                }
            }

            // StreamWriter replaces any existing file at this path with the whole built text.
            using (StreamWriter writer = new StreamWriter(filePath))
            {
                writer.Write(output);
            }
            // Clearing makes the next recording start empty, so rows already written are not
            // repeated in a later file.
            _recordedData.Clear();
        }
        public List<Series> UpdateSeries()
        {
            List<Series> newSeries = new List<Series>();

            for (int idx = 0; idx < SERIES_COUNT; idx++)
            {
                // Each call returns six new empty copies of the templates. A hidden series is
                // still returned, just without points, so positions 0–5 stay the same.
                newSeries.Add(_allSeries[idx].Clone());
            }

            // Read under the insert lock, so no sample is added halfway through.
            lock (_lockEegData)
            {
                for (int i = 0; i < POINT_COUNT; i++)
                {
                    // i = 0 gives 10, and i = 2199 gives 10 - 2199/220 ≈ 0.0045, so the window
                    // spans just under 10 s.
                    double time = (10 - i * TIME_DELTA);
                    for (int s = 0; s < 4; s++)
                    {
                        if (ChartingOptions[s].IsShown) newSeries[s].Points.AddXY(time, _eegData[s][i]);
                    }
                }
            }

            UpdateFourier(newSeries[4], newSeries[5]);

            return newSeries;
        }
        
        /// <summary>
        /// Perform the Fourier transform and update the displays of the Fourier series
        /// </summary>
        private void UpdateFourier(Series fourierSeries, Series fourierScrollingSeries)
        {
            int channelToUse;
            double[] EEGData = new double[256];
            double predominantFrequency = 0, maxAmplitude = 0;

            // The channel is copied under its own lock, so one transform uses a single channel
            // even if the setter runs meanwhile.
            lock (_lockFourierChannelChange) channelToUse = _channelForFourier;

            // Takes the last 256 samples in reverse order: EEGData[0] is buffer index 2199 and
            // EEGData[255] is index 1944, about 1.16 s of signal at 220 per second.
            lock (_lockEegData) for (int i = 0; i < 256; i++) EEGData[i] = _eegData[channelToUse][POINT_COUNT - i - 1];

            Dictionary<double, double> results = _fourierProcessor.FourierTransformAveraged(EEGData, TIME_DELTA, 10, ref predominantFrequency, ref maxAmplitude);

            if (results == null) return;
            // Guards the division below, where a zero maximum would turn every amplitude into NaN
            // or infinity.
            if (maxAmplitude == 0) maxAmplitude = 1;

            lock (_lockFourierPersist) _fourierPredominantFrequency.AddItem(predominantFrequency);

            for (int t = 0; t < POINT_COUNT; t++)
            {
                // Hidden like the channels: the series stays, empty.
                if (ChartingOptions[5].IsShown) fourierScrollingSeries.Points.AddXY((10 - t * TIME_DELTA), _fourierPredominantFrequency[t]);
            }

            foreach (KeyValuePair<double, double> kvp in results)
            {
                if (ChartingOptions[4].IsShown) fourierSeries.Points.AddXY(kvp.Key, kvp.Value / maxAmplitude); // A/max
            }
        }
        #endregion
        
        #region Properties
        public List<Series> AllSeries { get { return _allSeries; } }
        public List<ChartArea> ChartAreas { get { return _chartAreas; } }
        public bool IsVisible { get { return _isVisible; } set { _isVisible = value; } }
        public System.ComponentModel.BindingList<ObservableDataOption> ChartingOptions { get { return _chartingOptions; } }
        public MuseChartType ChartType { get { return MuseChartType.Eeg; } }
        #endregion
    }
}
