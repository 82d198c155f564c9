/*
 * Copies a chart Series's name, chart type, colour and chart area into a new Series, and copies
 * its points only when asked.
 */
using System.Windows.Forms.DataVisualization.Charting;

namespace MuseUI
{
    public static class Extensions
    {
        public static Series Clone(this Series series, bool withPoints = false)
        {
            Series newSeries = new Series(series.Name)
            {
                ChartType = series.ChartType,
                Color = series.Color,
                ChartArea = series.ChartArea
            };

            if (withPoints)
            {
                for (int i = 0; i < series.Points.Count; i++)
                {
                    // Only the X value and the first Y value of each point are carried over, so
                    // any further Y values are dropped.
                    newSeries.Points.AddXY(series.Points[i].XValue, series.Points[i].YValues[0]);
                }
            }

            return newSeries;
        }
    }
}
