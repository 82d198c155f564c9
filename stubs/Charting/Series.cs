// Stand-in for System.Windows.Forms.DataVisualization.Charting: a series and its points, with
// only the members MuseUI uses.
using System.Collections.Generic;
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType
    {
        Line,
        FastLine
    }

    public enum AxisType
    {
        Primary,
        Secondary
    }

    public class Series
    {
        public Series(string name)
        {
            Name = name;
            Points = new DataPointCollection();
            YValuesPerPoint = 1;
        }

        public string Name { get; set; }
        /// <summary>
        /// Line and FastLine are drawn alike as plain polylines, and YValuesPerPoint is stored but
        /// never read.
        /// </summary>
        public SeriesChartType ChartType { get; set; }
        public Color Color { get; set; }
        /// <summary>
        /// The name of the area the series is drawn in.
        /// </summary>
        public string ChartArea { get; set; }
        public DataPointCollection Points { get; private set; }
        public AxisType YAxisType { get; set; }
        public int YValuesPerPoint { get; set; }
    }

    public class DataPoint
    {
        public DataPoint(double xValue, double yValue)
        {
            XValue = xValue;
            YValues = new[] { yValue };
        }

        public double XValue { get; private set; }
        public double[] YValues { get; private set; }
    }

    public class DataPointCollection : List<DataPoint>
    {
        public void AddXY(double xValue, double yValue)
        {
            Add(new DataPoint(xValue, yValue));
        }
    }
}
