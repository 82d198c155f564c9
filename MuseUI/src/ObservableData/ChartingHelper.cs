using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using System.Windows.Forms.DataVisualization.Charting;

namespace MuseUI.ObservableData
{
    /// <summary>
    /// Builds chart areas and fits Y axes to the data inside the visible X range.
    /// </summary>
    public class ChartingHelper
    {
        static private System.Drawing.Font _font = new System.Drawing.Font("Segoe UI", 9.0f, System.Drawing.FontStyle.Regular);

        /// <summary>
        /// Do all the basic chart area things to initialise
        /// </summary>
        /// <param name="name">The chart area's name</param>
        /// <param name="ranges">
        /// An array with xMin, xMax, yMin, yMax
        /// </param>
        /// <param name="position">
        /// An array with x, y, width, height (as a percentage)
        /// </param>
        /// <param name="isReversed">Whether the X axis is reversed</param>
        public static ChartArea InitialiseChartArea(string name, double[] ranges, float[] position, bool isReversed)
        {
            ChartArea result = new ChartArea(name);
            result.BackColor = System.Drawing.Color.White;

            result.AxisX.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash;
            result.AxisX.MajorGrid.LineColor = System.Drawing.Color.FromArgb(160, 160, 160);

            result.AxisY.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash;
            result.AxisY.MajorGrid.LineColor = System.Drawing.Color.FromArgb(160, 160, 160);

            result.AxisX.LabelStyle.ForeColor = System.Drawing.Color.Black;
            result.AxisY.LabelStyle.ForeColor = System.Drawing.Color.Black;

            result.AxisX.LabelStyle.Font = _font;
            result.AxisY.LabelStyle.Font = _font;

            result.AxisX.Minimum = ranges[0];
            result.AxisX.Maximum = ranges[1];

            result.AxisY.Minimum = ranges[2];
            result.AxisY.Maximum = ranges[3];

            result.AxisX.IsReversed = isReversed;
            result.Position = new ElementPosition(position[0], position[1], position[2], position[3]);
            return result;

        }

        /// <summary>
        /// Set the chart area's Y axes bounds for the X range currently in view.
        /// This function ignores series that are on a different chartArea.
        /// </summary>
        /// <param name="chart"></param>
        /// <param name="chartArea">The chart area whose axes are set</param>
        /// <param name="excludes">
        /// A list of the names of serieses to ignore.
        /// </param>
        public static void SetChartMinMax(Chart chart, ChartArea chartArea, List<string> excludes = null, double? minimum = null, double? maximum = null, double precision = 0.01)
        {
            double[] displayPeriod;

            double xMin = double.MaxValue;
            double xMax = double.MinValue;



            // A view edge of exactly 0 or 1 is treated as no view having been set, and the full
            // range is used instead.
            if (!double.IsNaN(chartArea.AxisX.ScaleView.ViewMinimum) && !double.IsNaN(chartArea.AxisX.ScaleView.ViewMaximum))
            {
                if (chartArea.AxisX.ScaleView.ViewMinimum < xMin && chartArea.AxisX.ScaleView.ViewMinimum != 0) xMin = chartArea.AxisX.ScaleView.ViewMinimum;
                if (chartArea.AxisX.ScaleView.ViewMaximum > xMax && chartArea.AxisX.ScaleView.ViewMaximum != 1) xMax = chartArea.AxisX.ScaleView.ViewMaximum;
            }


            // With no usable view minimum, double.MinValue marks "include everything", which the
            // overload below detects.
            if (xMin == double.MaxValue) xMin = double.MinValue;
            if (xMax == double.MinValue) xMax = double.MaxValue;
            displayPeriod = new double[] { xMin, xMax };
            SetChartMinMax(chart, chartArea, displayPeriod, excludes, minimum, maximum, precision);
        }
        public static void SetChartMinMax(Chart chart, ChartArea chartArea, double[] displayPeriod, List<string> excludes = null, double? minimum = null, double? maximum = null, double precision = 0.01)
        {
            int low = 0;
            int high = 1;

            // In include-all mode the X extent of the points found is also written back into
            // displayPeriod.
            bool includeAll = displayPeriod[0] == double.MinValue;

            // Slots 0 and 1 hold the primary Y axis min and max, slots 2 and 3 the secondary axis.
            double[] minMax = new double[] { double.MaxValue, double.MinValue, double.MaxValue, double.MinValue };
            double[] axes = new double[] { double.MaxValue, double.MinValue, double.MaxValue, double.MinValue };

            double xMin = double.MaxValue;
            double xMax = double.MinValue;

            foreach (Series series in chart.Series)
            {
                // Exclude the series if it's been asked to
                // Or exclude if it's not part of the chart area
                if (series.ChartArea != chartArea.Name || (excludes != null && excludes.Contains(series.Name))) continue;

                // Axis check
                if (series.YAxisType == AxisType.Primary)
                {
                    low = 0; high = 1;
                }
                else
                {
                    low = 2; high = 3;
                }

                foreach (DataPoint point in series.Points)
                {
                    // The bounds are exclusive, so a point lying exactly on a view edge is
                    // ignored.
                    if (point.XValue <= displayPeriod[0] || point.XValue >= displayPeriod[1]) continue;

                    if (includeAll)
                    {
                        if (point.XValue < xMin) xMin = point.XValue;
                        if (point.XValue > xMax) xMax = point.XValue;
                    }

                    if (point.YValues[0] < minMax[low]) minMax[low] = point.YValues[0];
                    // Range series carry a second Y value, which is counted toward the bounds as
                    // well.
                    if (series.YValuesPerPoint == 2 && point.YValues[1] < minMax[low]) minMax[low] = point.YValues[1];

                    if (point.YValues[0] > minMax[high]) minMax[high] = point.YValues[0];
                    if (series.YValuesPerPoint == 2 && point.YValues[1] > minMax[high]) minMax[high] = point.YValues[1];
                }
            }

            // Each axis that a series uses gets the margin and rounding; an unused one keeps its
            // sentinels.
            for (low = 0, high = 1; low < 4; low += 2, high += 2)
            {
                if (minMax[low] == double.MaxValue) continue;

                double absMin = Math.Abs(minMax[low]);
                double absMax = Math.Abs(minMax[high]);

                // The margin is 6.12% of the larger magnitude; for values from -50 to 200 it is
                // 12.24, giving an axis of about -62.24 to 212.24.
                double margin = absMin > absMax ? absMin * 0.0612 : absMax * 0.0612;

                axes[low] = (minMax[low] - margin).Floor(precision);
                axes[high] = (minMax[high] + margin).Ceiling(precision);

                if (minimum != null) axes[low] = axes[low].Cap(minimum, null);
                if (maximum != null) axes[high] = axes[high].Cap(null, maximum);

                // Equal bounds would leave the axis with zero height.
                if (axes[low] == axes[high]) {
                    // When all the values are the same, make the max > min
                    axes[high] = axes[high] + 0.01;
                }
            }

            // Slots that no point filled still hold their sentinels; NaN hands that axis back to
            // automatic scaling.
            if (axes[0] == double.MaxValue || axes[0] == double.PositiveInfinity || axes[0] == double.NegativeInfinity) axes[0] = double.NaN;
            if (axes[2] == double.MaxValue || axes[2] == double.PositiveInfinity || axes[2] == double.NegativeInfinity) axes[2] = double.NaN;
            if (axes[1] == double.MinValue || axes[1] == double.PositiveInfinity || axes[1] == double.NegativeInfinity) axes[1] = double.NaN;
            if (axes[3] == double.MinValue || axes[3] == double.PositiveInfinity || axes[3] == double.NegativeInfinity) axes[3] = double.NaN;

            chartArea.AxisY.Minimum = axes[0];
            chartArea.AxisY.Maximum = axes[1];
            chartArea.AxisY2.Minimum = axes[2];
            chartArea.AxisY2.Maximum = axes[3];

            if (includeAll)
            {
                displayPeriod[0] = xMin;
                displayPeriod[1] = xMax;
            }
        }
    }
}
