// Stand-in for System.Windows.Forms.DataVisualization.Charting: an area and its axes, with only
// the members MuseUI sets.
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum ChartDashStyle
    {
        Dash
    }

    public class ChartArea
    {
        public ChartArea(string name)
        {
            Name = name;
            AxisX = new Axis();
            AxisY = new Axis();
            AxisY2 = new Axis();
            Position = new ElementPosition(0, 0, 100, 100);
        }

        public string Name { get; set; }
        public Color BackColor { get; set; }
        public Axis AxisX { get; private set; }
        public Axis AxisY { get; private set; }
        public Axis AxisY2 { get; private set; }
        public ElementPosition Position { get; set; }
    }

    public class Axis
    {
        public Axis()
        {
            MajorGrid = new Grid();
            LabelStyle = new LabelStyle();
            ScaleView = new AxisScaleView();
        }

        public Grid MajorGrid { get; private set; }
        public LabelStyle LabelStyle { get; private set; }
        /// <summary>
        /// Minimum and Maximum start at 0 and are never worked out from the points, unlike the
        /// library, where unset (NaN) limits scale to the data.
        /// </summary>
        public double Minimum { get; set; }
        public double Maximum { get; set; }
        public bool IsReversed { get; set; }
        public AxisScaleView ScaleView { get; private set; }
    }

    public class Grid
    {
        public ChartDashStyle LineDashStyle { get; set; }
        public Color LineColor { get; set; }
    }

    public class LabelStyle
    {
        public Color ForeColor { get; set; }
        public Font Font { get; set; }
    }

    /// <summary>
    /// The stand-in doesn't zoom, so no view is ever set.
    /// </summary>
    public class AxisScaleView
    {
        /// <summary>
        /// The library's getter gives the visible range's minimum instead of a fixed NaN.
        /// </summary>
        public double ViewMinimum { get { return double.NaN; } }
        public double ViewMaximum { get { return double.NaN; } }
    }

    /// <summary>
    /// Position and size in percent of the chart.
    /// </summary>
    public class ElementPosition
    {
        public ElementPosition(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public float X { get; private set; }
        public float Y { get; private set; }
        public float Width { get; private set; }
        public float Height { get; private set; }
    }
}
