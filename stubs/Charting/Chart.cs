// Stand-in for System.Windows.Forms.DataVisualization.Charting: Mono's chart throws from BeginInit
// and HitTest and paints nothing, and no served package has one. Only the members MuseUI calls:
// areas with a border, and each series as a line scaled to its area's axes.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public class Chart : Control, ISupportInitialize
    {
        private readonly ChartElementCollection<ChartArea> _chartAreas;
        private readonly ChartElementCollection<Series> _series;

        public Chart()
        {
            _chartAreas = new ChartElementCollection<ChartArea>(this);
            _series = new ChartElementCollection<Series>(this);
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public ChartElementCollection<ChartArea> ChartAreas { get { return _chartAreas; } }
        public ChartElementCollection<Series> Series { get { return _series; } }

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>
        /// The area under the point, or a result without one.
        /// </summary>
        public HitTestResult HitTest(int x, int y)
        {
            // Only the area is found, the last added winning where areas overlap; the library's
            // result also gives the element type, series and point index.
            var area = _chartAreas.LastOrDefault(a => AreaBounds(a).Contains(x, y));
            return new HitTestResult(area);
        }

        private RectangleF AreaBounds(ChartArea area)
        {
            var position = area.Position;
            return new RectangleF(position.X * Width / 100, position.Y * Height / 100,
                                  position.Width * Width / 100, position.Height * Height / 100);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (var area in _chartAreas)
            {
                var bounds = AreaBounds(area);
                using (var brush = new SolidBrush(area.BackColor))
                    e.Graphics.FillRectangle(brush, bounds);
                e.Graphics.DrawRectangle(Pens.Gray, bounds.X, bounds.Y, bounds.Width, bounds.Height);

                e.Graphics.SetClip(bounds);
                foreach (var series in _series.Where(s => s.ChartArea == area.Name && s.Points.Count > 1))
                {
                    var points = series.Points.Select(p => Scale(area, bounds, p)).ToArray();
                    using (var pen = new Pen(series.Color))
                        e.Graphics.DrawLines(pen, points);
                }
                e.Graphics.ResetClip();
            }
        }

        private static PointF Scale(ChartArea area, RectangleF bounds, DataPoint point)
        {
            // Each axis maps linearly from Minimum to Maximum, and AxisY2 is never read, so
            // Secondary series are scaled on AxisY, unlike the library.
            var x = (point.XValue - area.AxisX.Minimum) / (area.AxisX.Maximum - area.AxisX.Minimum);
            var y = (point.YValues[0] - area.AxisY.Minimum) / (area.AxisY.Maximum - area.AxisY.Minimum);
            if (area.AxisX.IsReversed)
                x = 1 - x;

            return new PointF(bounds.X + (float)x * bounds.Width, bounds.Bottom - (float)y * bounds.Height);
        }
    }

    /// <summary>
    /// Repaints its chart whenever an element is added or the collection cleared.
    /// </summary>
    public class ChartElementCollection<T> : Collection<T>
    {
        private readonly Control _chart;

        internal ChartElementCollection(Control chart)
        {
            _chart = chart;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            _chart.Invalidate();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            _chart.Invalidate();
        }
    }

    public class HitTestResult
    {
        private readonly ChartArea _chartArea;

        internal HitTestResult(ChartArea chartArea)
        {
            _chartArea = chartArea;
        }

        public ChartArea ChartArea { get { return _chartArea; } }
    }
}
