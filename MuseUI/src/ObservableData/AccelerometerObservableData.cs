/*
 * Buffers three accelerometer channels and turns them into fresh chart series for a single
 * scrolling chart area. InsertData pushes one value per channel into fixed-length scrolling lists.
 * UpdateSeries copies the whole window into new series. Both methods go through the same lock
 * object. Each sample is taken to cover 0.02 seconds, so 500 points span the chart area's
 * 10-second X range. Writing recorded data to a file is not supported.
 */
using Common;
using System;
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing;
using MuseLibrary;

namespace MuseUI.ObservableData
{
    public class AccelerometerObservableData : IObservableData
    {
        #region Variables
        /// <summary>
        /// 0.02 s × POINT_COUNT 500 = 10 s, which matches the 0–10 X range given to the "Scroll"
        /// chart area below.
        /// </summary>
        private const double TIME_DELTA = 0.02;
        private const int SERIES_COUNT = 3;
        private const int POINT_COUNT = 500;

        private bool _isVisible;
        private bool _isRecording;
        private double _currentTimeOffset;

        private ScrollingList<int>[] _accelerometerData;
        private object _lockInsertData = new object();
        private List<Series> _allSeries = new List<Series>();
        private List<ChartArea> _chartAreas = new List<ChartArea>();
        private System.ComponentModel.BindingList<ObservableDataOption> _chartingOptions = new System.ComponentModel.BindingList<ObservableDataOption>();
        #endregion

        #region Constructor
        public AccelerometerObservableData()
        {
            _accelerometerData = new ScrollingList<int>[SERIES_COUNT];
            for (int i = 0; i < SERIES_COUNT; i++)
            {
                _accelerometerData[i] = new ScrollingList<int>(POINT_COUNT, 0);
            }

            _allSeries.Add(new Series("Accelerometer1") { Color = Colours.BlueForWhiteBackground, ChartType = SeriesChartType.Line, ChartArea = "Scroll" });
            _allSeries.Add(new Series("Accelerometer2") { Color = Colours.GreenForWhiteBackground, ChartType = SeriesChartType.Line, ChartArea = "Scroll" });
            _allSeries.Add(new Series("Accelerometer3") { Color = Colours.RedForWhiteBackground, ChartType = SeriesChartType.Line, ChartArea = "Scroll" });

            // The ranges are X 0–10 and Y 0–1024. The area sits at 1%, 1% with 50% width and 98%
            // height, and its X axis is reversed.
            _chartAreas.Add(ChartingHelper.InitialiseChartArea("Scroll", new double[] { 0, 10, 0, 1024 }, new float[] { 1, 1, 50, 98 }, true));
        }
        #endregion

        #region Functions
        /// <summary>
        /// data needs at least SERIES_COUNT (3) entries, one per series, in the same order as the
        /// series added in the constructor.
        /// </summary>
        public void InsertData(DateTime date, int[] data)
        {
            for (int i = 0; i < SERIES_COUNT; i++)
            {
                lock (_lockInsertData) _accelerometerData[i].AddItem(data[i]);
            }

            _currentTimeOffset += TIME_DELTA;
        }
        public void OutputRecordedData(string filePath)
        {
            throw new NotSupportedException();
        }
        public List<Series> UpdateSeries()
        {
            List<Series> newSeries = new List<Series>();

            for (int idx = 0; idx < SERIES_COUNT; idx++)
            {
                // Cloning without points gives empty series in the template's style, so the
                // templates in _allSeries themselves are never filled.
                newSeries.Add(_allSeries[idx].Clone());
            }

            // Read under the insert lock, so no sample is added halfway through.
            lock (_lockInsertData)
            {
                for (int i = 0; i < POINT_COUNT; i++)
                {
                    for (int s = 0; s < SERIES_COUNT; s++)
                    {
                        // X counts down from 10: i = 0 gives 10, and i = 499 gives 10 - 499 × 0.02
                        // = 0.02.
                        newSeries[s].Points.AddXY(10 - (i * TIME_DELTA), _accelerometerData[s][i]);
                    }
                }
            }

            return newSeries;
        }
        #endregion

        #region Properties
        public List<Series> AllSeries { get { return _allSeries; } }
        public List<ChartArea> ChartAreas { get { return _chartAreas; } }
        public bool IsVisible { get { return _isVisible; } set { _isVisible = value; } }
        public System.ComponentModel.BindingList<ObservableDataOption> ChartingOptions { get { return _chartingOptions; } }
        public bool IsRecording { get { return _isRecording; } set { _isRecording = value; } }
        public MuseChartType ChartType { get { return MuseChartType.Accelerometer; } }
        #endregion
    }
}
