using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms.DataVisualization.Charting;
using MuseLibrary;

namespace MuseUI.ObservableData
{
    /// <summary>
    /// One chart source, such as EEG, accelerometer or Fourier. It accepts raw samples, builds the
    /// series and areas to draw, and records selected options to a file.
    /// </summary>
    public interface IObservableData
    {
        List<Series> AllSeries { get; }
        List<ChartArea> ChartAreas { get; }

        // Adding data
        void InsertData(DateTime date, int[] data);

        // Chart information
        MuseChartType ChartType { get; }
        /// <summary>
        /// This flag is used instead of a Series or ChartArea Visible property.
        /// </summary>
        bool IsVisible { get; set; } // 'Visible' doesn't seem to work well

        // Series calculation
        List<Series> UpdateSeries(); // Call for updating and getting the last batch of datapoint series

        #region Options collection

        // Options data
        BindingList<ObservableDataOption> ChartingOptions { get; }

        // Options bools and methods
        bool IsRecording { get; set; }

        // Output
        void OutputRecordedData(string filePath);
        #endregion
    }
}
