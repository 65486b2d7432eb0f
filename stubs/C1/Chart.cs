// Stands in for ComponentOne C1Chart (C1.Win.C1Chart): an XY chart drawn with GDI+ that holds
// only the members the program calls: series from X/Y data, functions, axes, value labels (the
// draggable ROI handles), alarm zones and chart labels.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Chart.Extended;

namespace C1.Win.C1Chart
{
    /// <summary>
    /// Models the chart as plain objects whose collections and setters redraw the control, while
    /// ChartPainter rebuilds the data-to-pixel scale on every paint and mouse event from Group0's
    /// series and the axes' Min and Max. Its enums hold only one or two members each, so choices
    /// that C1Chart offers, such as dashed or dotted line patterns, symbol shapes other than a
    /// circle, and label positions other than West, cannot be made in this stub.
    /// </summary>
    public enum FitTypeEnum { None }
    public enum LinePatternEnum { Solid }
    public enum SymbolShapeEnum { None, Circle }
    public enum ValueLabelAppearanceEnum { Custom, OneScalePixel }
    public enum AnnotationMethodEnum { Values, ValueLabels }
    public enum TickLabelsEnum { SameAsAutomatic }
    public enum FormatEnum { DefaultNumeric }
    public enum TickMarksEnum { None }
    public enum AttachMethodEnum { DataCoordinate }
    public enum BorderStyleEnum { None, Solid }
    public enum LabelCompassEnum { West }
    public enum AlarmZoneShapeEnum { Polygon }
    public enum PolygonSourceEnum { DataSeries }

    public interface ISimpleFunction
    {
        double Calculate(double x);
    }

    public class CalculateFunctionEventArgs : EventArgs
    {
        public double Parameter { get; internal set; }
        public double Result { get; set; }
    }

    public delegate void CalculateFunctionEventHandler(object sender, CalculateFunctionEventArgs e);

    public class C1Chart : Control, ISupportInitialize
    {
        private ValueLabel _dragged;

        public C1Chart()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
            BackColor = SystemColors.Window;
            ChartGroups = new ChartGroups(this);
            ChartArea = new ChartArea(this);
            ChartLabels = new ChartLabels(this);
        }

        /// <summary>Designer state; the stand-in draws from the members set in code, so an absent bag is fine.</summary>
        public string PropBag { get; set; }
        public ChartToolTip ToolTip { get; } = new ChartToolTip();
        public Title Header { get; } = new Title();
        public ChartGroups ChartGroups { get; }
        public ChartArea ChartArea { get; }
        public ChartLabels ChartLabels { get; }

        public void BeginInit() { }
        public void EndInit() { Invalidate(); }

        internal Rectangle PlotRect
        {
            get { return Rectangle.FromLTRB(60, 12, Math.Max(61, Width - 16), Math.Max(13, Height - 32)); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ChartPainter.Paint(this, e.Graphics);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            _dragged = e.Button == MouseButtons.Left ? HandleAt(e.X) : null;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_dragged != null)
            {
                var s = ChartPainter.Scale(this);
                var p = PlotRect;
                _dragged.NumericValue = s.XValue(Math.Max(p.Left, Math.Min(p.Right, e.X)));
            }
            else
            {
                Cursor = HandleAt(e.X) != null ? Cursors.SizeWE : Cursors.Default;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _dragged = null;
        }

        private ValueLabel HandleAt(int x)
        {
            var s = ChartPainter.Scale(this);
            return ChartArea.AxisX.ValueLabels.Where(l => l.Moveable)
                .FirstOrDefault(l => Math.Abs(s.XPixel(l.NumericValue) - x) <= Math.Max(4, l.MarkerSize / 2));
        }
    }

    public class ChartToolTip
    {
        /// <summary>
        /// Enabled is only stored, so no tooltip ever appears in this stub, unlike C1Chart, which
        /// shows tooltips over chart elements while it is enabled.
        /// </summary>
        public bool Enabled { get; set; }
    }

    public class Title
    {
        /// <summary>
        /// No header title is drawn whatever Visible says, unlike C1Chart, which shows its header
        /// when Visible is true.
        /// </summary>
        public bool Visible { get; set; } = true;
    }

    /// <summary>A list that redraws its chart whenever it changes.</summary>
    public class ChartList<T> : Collection<T>
    {
        private readonly Control _chart;

        internal ChartList(Control chart) { _chart = chart; }

        internal Control Chart { get { return _chart; } }

        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); _chart.Invalidate(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); _chart.Invalidate(); }
        protected override void SetItem(int index, T item) { base.SetItem(index, item); _chart.Invalidate(); }
        protected override void ClearItems() { base.ClearItems(); _chart.Invalidate(); }

        protected T AddNew(T item)
        {
            Add(item);
            return item;
        }
    }

    /// <summary>A zone or label of the chart, drawn while Visible.</summary>
    public abstract class ChartElement
    {
        private readonly Control _chart;
        private bool _visible;

        internal ChartElement(Control chart) { _chart = chart; }

        public bool Visible { get { return _visible; } set { _visible = value; _chart.Invalidate(); } }
    }

    public class ChartGroups
    {
        internal ChartGroups(C1Chart chart)
        {
            Group0 = new ChartGroup(chart);
            ChartGroupsCollection = new[] { Group0 };
        }

        public ChartGroup Group0 { get; }
        public ChartGroup[] ChartGroupsCollection { get; }
    }

    public class ChartGroup
    {
        internal ChartGroup(C1Chart chart) { ChartData = new ChartData(chart); }

        public ChartData ChartData { get; }
    }

    public class ChartData
    {
        internal ChartData(C1Chart chart)
        {
            SeriesList = new SeriesCollection(chart);
            FunctionsList = new ChartList<YFunction>(chart);
            // A new chart owns one data series, as the designer state would give it.
            SeriesList.AddNewSeries();
        }

        public SeriesCollection SeriesList { get; }
        public ChartList<YFunction> FunctionsList { get; }
    }

    public class SeriesCollection : ChartList<ChartDataSeries>
    {
        private static readonly Color[] Palette = { Color.DarkBlue, Color.Green, Color.Red, Color.DarkOrange, Color.Purple };

        internal SeriesCollection(Control chart) : base(chart) { }

        public ChartDataSeries AddNewSeries()
        {
            return AddNew(new ChartDataSeries(Chart, Palette[Count % Palette.Length]));
        }
    }

    public class LineStyle
    {
        public Color Color { get; set; } = Color.DarkBlue;
        public int Thickness { get; set; } = 1;
        public LinePatternEnum Pattern { get; set; }
    }

    public class SymbolStyle
    {
        public Color Color { get; set; }
        public Color OutlineColor { get; set; }
        public SymbolShapeEnum Shape { get; set; } = SymbolShapeEnum.Circle;
        public int Size { get; set; } = 5;
    }

    public class ChartDataArray
    {
        private readonly Control _chart;

        internal ChartDataArray(Control chart) { _chart = chart; }

        internal double[] Values { get; private set; } = new double[0];

        public object this[int index] { get { return Values[index]; } }

        public void CopyDataIn(double[] values)
        {
            Values = (double[])values.Clone();
            _chart.Invalidate();
        }
    }

    public class PointDataArray
    {
        private readonly ChartDataSeries _series;

        internal PointDataArray(ChartDataSeries series) { _series = series; }

        /// <summary>The point i as a boxed PointF(X[i], Y[i]).</summary>
        public object this[int index]
        {
            get { return new PointF((float)_series.X.Values[index], (float)_series.Y.Values[index]); }
        }
    }

    public class ChartDataSeries
    {
        internal ChartDataSeries(Control chart, Color colour)
        {
            X = new ChartDataArray(chart);
            Y = new ChartDataArray(chart);
            PointData = new PointDataArray(this);
            LineStyle.Color = colour;
            SymbolStyle.Color = SymbolStyle.OutlineColor = colour;
        }

        /// <summary>
        /// FitType is never read: DrawSeries always joins the points with straight segments,
        /// whereas in C1Chart this setting chooses how a series' points are joined.
        /// </summary>
        public FitTypeEnum FitType { get; set; }
        public LineStyle LineStyle { get; } = new LineStyle();
        public SymbolStyle SymbolStyle { get; } = new SymbolStyle();
        public ChartDataArray X { get; }
        public ChartDataArray Y { get; }
        public PointDataArray PointData { get; }

        internal int Length { get { return Math.Min(X.Values.Length, Y.Values.Length); } }

        public double MinX { get { return X.Values.Take(Length).DefaultIfEmpty().Min(); } }
        public double MaxX { get { return X.Values.Take(Length).DefaultIfEmpty().Max(); } }
        public double MaxY { get { return Y.Values.Take(Length).DefaultIfEmpty().Max(); } }
    }

    public class YFunction
    {
        public LineStyle LineStyle { get; } = new LineStyle();
        public ISimpleFunction CustomFunction { get; set; }
        public event CalculateFunctionEventHandler CalculateY;

        internal double Evaluate(double x)
        {
            if (CustomFunction != null)
                return CustomFunction.Calculate(x);
            var args = new CalculateFunctionEventArgs { Parameter = x, Result = double.NaN };
            CalculateY?.Invoke(this, args);
            return args.Result;
        }
    }

    public class ChartArea
    {
        internal ChartArea(C1Chart chart)
        {
            AxisX = new Axis(chart);
            AxisY = new Axis(chart);
            PlotArea = new PlotArea(chart);
        }

        public Axis AxisX { get; }
        public Axis AxisY { get; }
        public PlotArea PlotArea { get; }
    }

    public class Axis
    {
        private readonly Control _chart;
        private double _min = double.NaN, _max = double.NaN;

        internal Axis(C1Chart chart)
        {
            _chart = chart;
            ValueLabels = new ValueLabelsCollection(chart);
        }

        /// <summary>The fixed lower end; NaN (never set) takes it from the data.</summary>
        public double Min { get { return _min; } set { _min = value; _chart.Invalidate(); } }
        public double Max { get { return _max; } set { _max = value; _chart.Invalidate(); } }
        /// <summary>
        /// AnnoMethod, TickLabels, AnnoFormat, TickMinor and NoAnnoOverlap are only stored.
        /// DrawAxes always labels evenly spaced computed ticks with numbers formatted by
        /// AnnoFormatString or G5. In C1Chart, setting AnnoMethod to ValueLabels makes the axis
        /// labels appear at the axis' value labels instead.
        /// </summary>
        public AnnotationMethodEnum AnnoMethod { get; set; }
        public TickLabelsEnum TickLabels { get; set; }
        public FormatEnum AnnoFormat { get; set; }
        public string AnnoFormatString { get; set; }
        public TickMarksEnum TickMinor { get; set; }
        public bool NoAnnoOverlap { get; set; }
        public ValueLabelsCollection ValueLabels { get; }
    }

    public class ValueLabelsCollection : ChartList<ValueLabel>
    {
        internal ValueLabelsCollection(Control chart) : base(chart) { }

        public ValueLabel AddNewLabel()
        {
            return AddNew(new ValueLabel(Chart));
        }
    }

    public class ValueLabel
    {
        private readonly Control _chart;
        private double _value;

        internal ValueLabel(Control chart) { _chart = chart; }

        public Color Color { get; set; } = SystemColors.ControlText;
        public bool GridLine { get; set; }
        public ValueLabelAppearanceEnum Appearance { get; set; }
        public int MarkerSize { get; set; } = 5;
        /// <summary>The user may drag the label along the axis.</summary>
        public bool Moveable { get; set; }
        public event EventHandler ValueChanged;

        public double NumericValue
        {
            get { return _value; }
            set
            {
                if (_value == value)
                    return;
                _value = value;
                _chart.Invalidate();
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public class PlotArea
    {
        internal PlotArea(C1Chart chart) { AlarmZones = new AlarmZonesCollection(chart); }

        public AlarmZonesCollection AlarmZones { get; }
    }

    public class AlarmZonesCollection : ChartList<AlarmZone>
    {
        internal AlarmZonesCollection(Control chart) : base(chart) { }

        public AlarmZone AddNewZone()
        {
            return AddNew(new AlarmZone(Chart));
        }
    }

    public class AlarmZone : ChartElement
    {
        internal AlarmZone(Control chart) : base(chart) { }

        public AlarmZoneShapeEnum Shape { get; set; }
        public int GroupIndex { get; set; }
        public bool PatternVisible { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public double UpperExtent { get; set; }
        public double LowerExtent { get; set; }
        public double NearExtent { get; set; }
        public double FarExtent { get; set; }
        public PolygonData PolygonData { get; } = new PolygonData();
    }

    public class PolygonData
    {
        public PolygonSourceEnum PolygonSource { get; set; }
        public int SeriesIndex { get; set; }
        /// <summary>Vertices in data coordinates, each a boxed PointF.</summary>
        public List<object> PointData { get; } = new List<object>();
    }

    public class ChartLabels
    {
        internal ChartLabels(C1Chart chart) { LabelsCollection = new LabelsCollection(chart); }

        public LabelsCollection LabelsCollection { get; }
    }

    public class LabelsCollection : ChartList<ChartLabel>
    {
        internal LabelsCollection(Control chart) : base(chart) { }

        public ChartLabel AddNewLabel()
        {
            return AddNew(new ChartLabel(Chart));
        }
    }

    /// <summary>A text box tied to a data point (named so as not to hide the WinForms Label).</summary>
    public class ChartLabel : ChartElement
    {
        internal ChartLabel(Control chart) : base(chart) { }

        public AttachMethodEnum AttachMethod { get; set; }
        public AttachMethodData AttachMethodData { get; } = new AttachMethodData();
        /// <summary>
        /// Compass is never read: DrawChartLabel always places the box to the left of its anchor
        /// point, whereas C1Chart places a label on the side of the point that Compass names.
        /// </summary>
        public LabelCompassEnum Compass { get; set; }
        public int Offset { get; set; }
        public string Text { get; set; }
        public bool Connected { get; set; }
        public LabelStyle Style { get; } = new LabelStyle();
    }

    public class AttachMethodData
    {
        public double X { get; set; }
        public double Y { get; set; }
        public int GroupIndex { get; set; }
        public int SeriesIndex { get; set; }
    }

    public class LabelStyle
    {
        public LabelBorder Border { get; } = new LabelBorder();
        public Color BackColor { get; set; } = SystemColors.Window;
    }

    public class LabelBorder
    {
        public BorderStyleEnum BorderStyle { get; set; }
    }
}

namespace C1.Win.C1Chart.Extended
{
    /// <summary>Maps data to pixels for one paint.</summary>
    internal class ChartScale
    {
        public double X0, X1, Y0, Y1;
        public Rectangle Plot;

        public float XPixel(double x) { return Clip(Plot.Left + (x - X0) / (X1 - X0) * Plot.Width); }
        public float YPixel(double y) { return Clip(Plot.Bottom - (y - Y0) / (Y1 - Y0) * Plot.Height); }
        public double XValue(int px) { return X0 + (px - Plot.Left) * (X1 - X0) / Plot.Width; }

        private static float Clip(double v) { return (float)Math.Max(-1e6, Math.Min(1e6, double.IsNaN(v) ? -1e6 : v)); }
    }

    /// <summary>Draws a C1Chart: axes, alarm zones, series, functions, value labels and chart labels.</summary>
    internal static class ChartPainter
    {
        public static ChartScale Scale(C1Chart chart)
        {
            var series = chart.ChartGroups.Group0.ChartData.SeriesList.Where(s => s.Length > 0).ToList();
            var s = new ChartScale { Plot = chart.PlotRect };
            Range(chart.ChartArea.AxisX, series.SelectMany(d => d.X.Values.Take(d.Length)), out s.X0, out s.X1);
            Range(chart.ChartArea.AxisY, series.SelectMany(d => d.Y.Values.Take(d.Length)), out s.Y0, out s.Y1);
            return s;
        }

        /// <summary>The axis' own Min/Max where set, else the data's range widened to whole ticks.</summary>
        private static void Range(Axis axis, IEnumerable<double> data, out double min, out double max)
        {
            var values = data.Where(v => !double.IsNaN(v) && !double.IsInfinity(v)).ToList();
            min = values.Count > 0 ? values.Min() : 0;
            max = values.Count > 0 ? values.Max() : 1;
            if (max <= min)
                max = min + 1;
            double step = Step(max - min);
            if (double.IsNaN(axis.Min))
                min = Math.Floor(min / step) * step;
            else
                min = axis.Min;
            if (double.IsNaN(axis.Max))
                max = Math.Ceiling(max / step) * step;
            else
                max = axis.Max;
            if (max <= min)
                max = min + 1;
        }

        private static double Step(double range)
        {
            double raw = range / 5, mag = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double f = raw / mag;
            return (f < 1.5 ? 1 : f < 3.5 ? 2 : f < 7.5 ? 5 : 10) * mag;
        }

        public static void Paint(C1Chart chart, Graphics g)
        {
            var s = Scale(chart);
            var p = s.Plot;
            var data = chart.ChartGroups.Group0.ChartData;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            DrawAxes(chart, g, s);

            var clip = g.Clip;
            g.SetClip(p);
            foreach (var zone in chart.ChartArea.PlotArea.AlarmZones.Where(z => z.Visible && z.PolygonData.PointData.Count > 2))
            {
                var pts = zone.PolygonData.PointData.Cast<PointF>().Select(v => new PointF(s.XPixel(v.X), s.YPixel(v.Y))).ToArray();
                using (var brush = new SolidBrush(zone.BackColor))
                    g.FillPolygon(brush, pts);
                if (zone.ForeColor.A > 0)
                    using (var pen = new Pen(zone.ForeColor))
                        g.DrawPolygon(pen, pts);
            }
            foreach (var series in data.SeriesList.Where(d => d.Length > 0))
                DrawSeries(g, s, series);
            foreach (var function in data.FunctionsList)
                DrawFunction(g, s, function);
            g.Clip = clip;

            foreach (var label in chart.ChartArea.AxisX.ValueLabels)
                DrawValueLabel(chart, g, s, label);
            foreach (var label in chart.ChartLabels.LabelsCollection.Where(l => l.Visible && !string.IsNullOrEmpty(l.Text)))
                DrawChartLabel(chart, g, s, label);
        }

        private static void DrawAxes(C1Chart chart, Graphics g, ChartScale s)
        {
            var p = s.Plot;
            using (var pen = new Pen(chart.ForeColor))
            using (var brush = new SolidBrush(chart.ForeColor))
            {
                g.DrawRectangle(pen, p);
                string xFormat = chart.ChartArea.AxisX.AnnoFormatString ?? "G5", yFormat = chart.ChartArea.AxisY.AnnoFormatString ?? "G5";
                foreach (double x in Ticks(s.X0, s.X1))
                {
                    float px = s.XPixel(x);
                    g.DrawLine(pen, px, p.Bottom, px, p.Bottom + 4);
                    var text = x.ToString(xFormat);
                    var size = g.MeasureString(text, chart.Font);
                    g.DrawString(text, chart.Font, brush, px - size.Width / 2, p.Bottom + 5);
                }
                foreach (double y in Ticks(s.Y0, s.Y1))
                {
                    float py = s.YPixel(y);
                    g.DrawLine(pen, p.Left - 4, py, p.Left, py);
                    var text = y.ToString(yFormat);
                    var size = g.MeasureString(text, chart.Font);
                    g.DrawString(text, chart.Font, brush, p.Left - 5 - size.Width, py - size.Height / 2);
                }
            }
        }

        private static IEnumerable<double> Ticks(double min, double max)
        {
            double step = Step(max - min);
            for (double v = Math.Ceiling(min / step) * step; v <= max + step * 1e-9; v += step)
                yield return Math.Abs(v) < step * 1e-9 ? 0 : v;
        }

        private static void DrawSeries(Graphics g, ChartScale s, ChartDataSeries series)
        {
            var pts = Enumerable.Range(0, series.Length)
                .Select(i => new PointF(s.XPixel(series.X.Values[i]), s.YPixel(series.Y.Values[i]))).ToArray();
            if (series.LineStyle.Thickness > 0 && pts.Length > 1)
                using (var pen = new Pen(series.LineStyle.Color, series.LineStyle.Thickness))
                    g.DrawLines(pen, pts);
            if (series.SymbolStyle.Shape == SymbolShapeEnum.Circle && series.SymbolStyle.Size > 0)
            {
                float r = series.SymbolStyle.Size / 2f;
                using (var brush = new SolidBrush(series.SymbolStyle.Color))
                using (var pen = new Pen(series.SymbolStyle.OutlineColor))
                    foreach (var pt in pts)
                    {
                        g.FillEllipse(brush, pt.X - r, pt.Y - r, 2 * r, 2 * r);
                        g.DrawEllipse(pen, pt.X - r, pt.Y - r, 2 * r, 2 * r);
                    }
            }
        }

        private static void DrawFunction(Graphics g, ChartScale s, YFunction function)
        {
            var pts = new List<PointF>();
            using (var pen = new Pen(function.LineStyle.Color, function.LineStyle.Thickness))
            {
                for (int px = s.Plot.Left; px <= s.Plot.Right; px++)
                {
                    double y = function.Evaluate(s.XValue(px));
                    if (double.IsNaN(y) || double.IsInfinity(y))
                    {
                        Flush(g, pen, pts);
                        continue;
                    }
                    pts.Add(new PointF(px, s.YPixel(y)));
                }
                Flush(g, pen, pts);
            }
        }

        private static void Flush(Graphics g, Pen pen, List<PointF> pts)
        {
            if (pts.Count > 1)
                g.DrawLines(pen, pts.ToArray());
            pts.Clear();
        }

        private static void DrawValueLabel(C1Chart chart, Graphics g, ChartScale s, ValueLabel label)
        {
            var p = s.Plot;
            float x = s.XPixel(label.NumericValue);
            if (x < p.Left || x > p.Right)
                return;
            using (var pen = new Pen(label.Color))
            {
                if (label.GridLine)
                    g.DrawLine(pen, x, p.Top, x, p.Bottom);
                if (label.Appearance == ValueLabelAppearanceEnum.Custom)
                {
                    // A triangle under the axis, the handle the user drags.
                    float h = label.MarkerSize / 2f;
                    using (var brush = new SolidBrush(label.Color))
                        g.FillPolygon(brush, new[] { new PointF(x, p.Bottom), new PointF(x - h, p.Bottom + h * 1.5f), new PointF(x + h, p.Bottom + h * 1.5f) });
                }
            }
        }

        private static void DrawChartLabel(C1Chart chart, Graphics g, ChartScale s, ChartLabel label)
        {
            var anchor = new PointF(s.XPixel(label.AttachMethodData.X), s.YPixel(label.AttachMethodData.Y));
            var size = g.MeasureString(label.Text, chart.Font);
            // West: the box sits left of the point, Offset pixels away.
            var box = new RectangleF(anchor.X - label.Offset - size.Width - 4, anchor.Y - size.Height / 2 - 2, size.Width + 4, size.Height + 4);
            using (var pen = new Pen(chart.ForeColor))
            using (var back = new SolidBrush(label.Style.BackColor))
            using (var fore = new SolidBrush(chart.ForeColor))
            {
                if (label.Connected)
                    g.DrawLine(pen, anchor, new PointF(box.Right, anchor.Y));
                g.FillRectangle(back, box);
                if (label.Style.Border.BorderStyle == BorderStyleEnum.Solid)
                    g.DrawRectangle(pen, box.X, box.Y, box.Width, box.Height);
                g.DrawString(label.Text, chart.Font, fore, box.X + 2, box.Y + 2);
            }
        }
    }
}
