/*
 * Draws a simple line chart as a Windows Forms control: a frame inset from the control's edges,
 * the axis end values and titles, then every visible trace clipped to that frame. The axis ranges
 * are never taken from the data. Callers set the Min and Max of XAxis and YAxis and add XYTrace
 * objects to XYTraceList. Each paint maps data values linearly into the frame. The axes, the list
 * and the traces' arrays are read only at paint time, so changes to them appear at the next
 * repaint.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace USBSpect
{
    /// <summary>
    /// The graph attributes the optimisation windows set by number.
    /// </summary>
    public enum XY_ATTRIBUTE
    {
        XAXIS_MIN = 0,
        XAXIS_MAX = 1,
        YAXIS_MIN = 2,
        YAXIS_MAX = 3,
        XAXIS_TITLE = 4,
        YAXIS_TITLE = 5
    }

    /// <summary>
    /// One axis of an XYPlot: fixed range and title.
    /// </summary>
    public class XYAxis
    {
        public double Min { get; set; } = 0.0;
        public double Max { get; set; } = 1.0;
        public string Title { get; set; } = "";
    }

    /// <summary>
    /// A named set of points, drawn as a line through them and a symbol at each.
    /// </summary>
    public class XYTrace
    {
        /// <summary>
        /// The arrays are stored by reference, not copied, so later writes to them change what the
        /// next paint draws.
        /// </summary>
        public XYTrace(string name, double[] x, double[] y, bool visible)
        {
            Name = name;
            X = x;
            Y = y;
            Visible = visible;
        }

        public string Name { get; private set; }
        public double[] X { get; private set; }
        public double[] Y { get; private set; }
        public bool Visible { get; set; }
        /// <summary>
        /// Both pens default to the shared system black pen, so replace them rather than disposing
        /// them.
        /// </summary>
        public Pen LinePen { get; set; } = Pens.Black;
        public Pen SymbolPen { get; set; } = Pens.Black;
        /// <summary>The symbol drawn at each point, centred on (0, 0).</summary>
        public GraphicsPath Symbol { get; set; }
    }

    /// <summary>
    /// A plain x/y graph with fixed axis ranges, axis titles and a list of traces.
    /// </summary>
    public class XYPlot : Control
    {
        private const int PlotMargin = 40;

        public XYPlot()
        {
            // Double buffering avoids flicker, and ResizeRedraw repaints the whole control on
            // every size change because the frame depends on Width and Height.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.White;
        }

        public XYAxis XAxis { get; } = new XYAxis();
        public XYAxis YAxis { get; } = new XYAxis();
        public List<XYTrace> XYTraceList { get; } = new List<XYTrace>();

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            // The frame has a 50-pixel left gutter for the y labels and a 40-pixel bottom gutter
            // for the x labels and title. The Math.Max calls keep it at least one pixel wide and
            // high on tiny controls. For example, a 400 by 300 control gives left 50, top 10,
            // right 390 and bottom 260.
            Rectangle plot = Rectangle.FromLTRB(PlotMargin + 10, 10, Math.Max(PlotMargin + 11, Width - 10), Math.Max(11, Height - PlotMargin));
            g.DrawRectangle(Pens.Black, plot);

            double xSpan = XAxis.Max - XAxis.Min, ySpan = YAxis.Max - YAxis.Min;
            // An empty or reversed range would divide by zero or flip the mapping, so only the
            // frame is drawn then, with no labels or traces.
            if (xSpan <= 0 || ySpan <= 0)
                return;
            // Maps a data value linearly onto the frame. With XAxis 0 to 10 and a 340-pixel-wide
            // frame at left 50, x = 5 maps to 50 + 0.5 × 340 = 220. The y mapping subtracts from
            // Bottom so that larger values sit higher.
            Func<double, float> px = x => (float)(plot.Left + (x - XAxis.Min) / xSpan * plot.Width);
            Func<double, float> py = y => (float)(plot.Bottom - (y - YAxis.Min) / ySpan * plot.Height);

            // Axis ends and titles
            g.DrawString(XAxis.Min.ToString("G4"), Font, Brushes.Black, plot.Left, plot.Bottom + 2);
            string xMax = XAxis.Max.ToString("G4");
            // The measured width right-aligns the maximum label with the frame's right edge.
            g.DrawString(xMax, Font, Brushes.Black, plot.Right - g.MeasureString(xMax, Font).Width, plot.Bottom + 2);
            // The title is centred under the frame, one font height below the end labels.
            g.DrawString(XAxis.Title, Font, Brushes.Black, plot.Left + (plot.Width - g.MeasureString(XAxis.Title, Font).Width) / 2, plot.Bottom + 4 + Font.Height);
            g.DrawString(YAxis.Max.ToString("G4"), Font, Brushes.Black, 2, plot.Top);
            g.DrawString(YAxis.Min.ToString("G4"), Font, Brushes.Black, 2, plot.Bottom - Font.Height);
            // The y title is drawn top-to-bottom in the left gutter, starting two lines below the
            // top label so that it does not overlap it.
            using (StringFormat vertical = new StringFormat(StringFormatFlags.DirectionVertical))
                g.DrawString(YAxis.Title, Font, Brushes.Black, 2, plot.Top + Font.Height * 2, vertical);

            // The clip keeps points outside the axis ranges from being drawn over the labels and
            // gutters.
            g.SetClip(plot);
            foreach (XYTrace trace in XYTraceList)
            {
                if (!trace.Visible)
                    continue;
                // Only paired values are plotted, so the surplus entries of the longer array are
                // ignored.
                int n = Math.Min(trace.X.Length, trace.Y.Length);
                PointF[] points = new PointF[n];
                for (int i = 0; i < n; i++)
                    points[i] = new PointF(px(trace.X[i]), py(trace.Y[i]));
                // DrawLines needs at least two points, so a single point shows only its symbol.
                if (n > 1)
                    g.DrawLines(trace.LinePen, points);
                if (trace.Symbol != null)
                {
                    foreach (PointF p in points)
                    {
                        // Each symbol is translated to its point and the state is restored
                        // afterwards. Without the restore, the translations would accumulate from
                        // point to point.
                        GraphicsState state = g.Save();
                        g.TranslateTransform(p.X, p.Y);
                        g.DrawPath(trace.SymbolPen, trace.Symbol);
                        g.Restore(state);
                    }
                }
            }
            g.ResetClip();
        }
    }
}
