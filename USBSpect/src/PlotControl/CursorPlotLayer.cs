/*
 * Draws a dash-dot-dot vertical cursor line at the channel CursorPosition and a small circle on
 * that channel's count in Spectrum. The layer adds no data to the graph: ContainsData is false and
 * every extent member returns 0. Draw does nothing until Spectrum is set and the cursor is inside
 * the visible X range.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ZenreRel.LayeredGraph;

namespace USBSpect.PlotControl
{
    class CursorPlotLayer : IGraphLayer
    {
        /// <summary>
        /// Serves as the X position in plot units and also as the index into Spectrum.Counts.
        /// </summary>
        public int CursorPosition { get; set; }
        public Spectrum Spectrum { get; set; }

        Pen _cursorPen = new Pen(Color.Black, 1.5f);
        Pen _markerPen = new Pen(Color.Black, 1f);
        /// <summary>
        /// The marker circle's bounding box is twice this, so it is 8 units across and centred on
        /// the point.
        /// </summary>
        float _markerHalfSize = 4f;

        public CursorPlotLayer()
        {
            _cursorPen.DashStyle = DashStyle.DashDotDot;
        }

        /// <summary>
        /// False with zero extents, so this layer never takes part in fitting the axis ranges.
        /// </summary>
        public bool ContainsData
        {
            get { return false; }
        }

        public int MaxX
        {
            get { return 0; }
        }

        public int MinX
        {
            get { return 0; }
        }

        public int MinY(int minX, int maxX)
        {
            return 0;
        }

        public int MaxY(int minX, int maxX)
        {
            return 0;
        }

        public bool Visible { get; set; }

        public int SortOrder { get; set; }

        public void Draw(LayeredGraph ctrl, Graphics g)
        {
            if (Spectrum != null)
            {
                // Both ends are inclusive, and a cursor outside the visible window draws nothing.
                if (CursorPosition >= ctrl.VisibleMinX && CursorPosition <= ctrl.VisibleMaxX)
                {
                    g.CompositingQuality = CompositingQuality.HighSpeed;
                    g.SmoothingMode = SmoothingMode.HighSpeed;

                    // Points below are drawn with negated Y, so heights above the baseline are
                    // negative under this transform.
                    g.Transform = ctrl.PlotTransform(false);

                    // For example, cursor 150, VisibleMinX 100 and XScale 2 give X = 100.
                    float X = (float)((CursorPosition - ctrl.VisibleMinX) * ctrl.XScale);
                    // The line's length is the control height less the X-axis size and the top and
                    // bottom margins, which is the height of the plot area.
                    g.DrawLine(_cursorPen,
                                X, 0,
                                X, -(ctrl.Height - ctrl.XAxis.Size - ctrl.Margin.Bottom - ctrl.Margin.Top));

                    long y = Spectrum.Counts[CursorPosition];
                    // The line is drawn with high-speed smoothing, and only the circle gets
                    // high-quality smoothing.
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    // The box's top-left is (X-4, -(y*YScale+4)) and its size is 8, so it is
                    // centred on (X, -y*YScale); y=50 with YScale 0.5 puts the centre at -25 and
                    // the box top at -29.
                    g.DrawEllipse(_markerPen, X - _markerHalfSize, -((float)(y * ctrl.YScale) + _markerHalfSize), _markerHalfSize * 2, _markerHalfSize * 2);
                }
            }
        }

        public void OnResize(LayeredGraph ctrl)
        {
        }

        public void OnMouseMove(LayeredGraph ctrl, MouseEventArgs e)
        {
        }
    }
}
