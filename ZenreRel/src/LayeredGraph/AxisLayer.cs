/*
 * Draws the axes of a LayeredGraph as one of its layers: two axis lines, their titles and labelled
 * tick markers. It holds no data and reports zero for every extent. Its sort order is the largest
 * int, so by the layer ordering rule it is drawn above lower-ordered layers. Draw resets the
 * transform, then draws the X axis and then the Y axis with a pen and brush built from the
 * control's ForeColor. Positions come from the control's Margin, each axis's Size band, and the
 * XScale and YScale pixel factors.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace ZenreRel.LayeredGraph
{
    public class AxisLayer : IGraphLayer
    {
        float AxisMarkerLength = 10;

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

        public bool Visible
        {
            get;
            set;
        }

        public int SortOrder
        {
            get { return Int32.MaxValue; }
        }

        public AxisLayer()
        {
            Visible = true;
        }

        public void Draw(LayeredGraph ctrl, Graphics g)
        {
            // Clears any transform left by earlier layers so the axes are drawn in plain control
            // pixels.
            g.ResetTransform();
            using (Pen linePen = new Pen(ctrl.ForeColor))
            using (Brush textBrush = new SolidBrush(ctrl.ForeColor))
            {
                g.CompositingQuality = CompositingQuality.HighSpeed;
                g.SmoothingMode = SmoothingMode.HighSpeed;

                DrawXAxis(ctrl, g, linePen, textBrush);
                DrawYAxis(ctrl, g, linePen, textBrush);
            }
        }

        public void OnResize(LayeredGraph ctrl)
        {
        }

        public void OnMouseMove(LayeredGraph ctrl, MouseEventArgs e)
        {
        }

        void DrawXAxisMarker(Font font, Graphics g, Pen linePen, Brush textBrush, string text, float x, float y)
        {
            g.DrawLine(linePen, x, y, x, y + AxisMarkerLength);
            SizeF size = g.MeasureString(text, font);
            g.DrawString(text, font, textBrush, x - size.Width / 2, y + AxisMarkerLength);
        }

        void DrawXAxis(LayeredGraph ctrl, Graphics g, Pen linePen, Brush textBrush)
        {
            // The X axis runs from the plot's left edge, past the left margin and the Y axis band,
            // to the right margin, and sits above the bottom margin and the X axis band.
            float x1 = ctrl.Margin.Left + ctrl.YAxis.Size;
            float x2 = ctrl.Width - ctrl.Margin.Right;
            float y = ctrl.Height - ctrl.XAxis.Size - ctrl.Margin.Bottom;
            g.DrawLine(linePen, x1, y, x2, y);

            float textX = (ctrl.Width - ctrl.Margin.Left - ctrl.Margin.Right - ctrl.YAxis.Size) / 2f + ctrl.Margin.Left + ctrl.YAxis.Size;
            SizeF size = g.MeasureString(ctrl.XAxis.Text, ctrl.Font);
            // The title is centred across the plot width and vertically centred in the bottom
            // margin.
            g.DrawString(ctrl.XAxis.Text, ctrl.Font, textBrush, textX - size.Width / 2, ctrl.Height - ctrl.Margin.Bottom / 2f - size.Height / 2);

            DrawXAxisMarker(ctrl.Font, g, linePen, textBrush, ctrl.XAxis.ConvertValue(ctrl.VisibleMinX).ToString(), x1, y);
            DrawXAxisMarker(ctrl.Font, g, linePen, textBrush, ctrl.XAxis.ConvertValue(ctrl.VisibleMaxX).ToString(), x2, y);

            // Both guards keep the divisor at least 1. The increment grows until it divides range
            // evenly or reaches range, and in the second case no inner markers appear. Example:
            // range 10 with 5 markers gives 10/3 = 3, then 4, then 5, so one marker is drawn at 5.
            // Range 7 climbs to 7 and draws none.
            if (ctrl.VisibleMaxX - ctrl.VisibleMinX > 1 && ctrl.XAxis.NumMarkers > 2)
            {
                int range = (ctrl.VisibleMaxX - ctrl.VisibleMinX);
                int increment = range / Math.Min(ctrl.XAxis.NumMarkers - 2, range);
                while (range % increment != 0)
                {
                    ++increment;
                    if (increment >= range)
                        break;
                }
                for (int x = increment; x < range; x += increment)
                {
                    // Offsets are in data units, so XScale turns them into pixels measured from
                    // the axis start.
                    DrawXAxisMarker(ctrl.Font, g, linePen, textBrush, ctrl.XAxis.ConvertValue(x + ctrl.VisibleMinX).ToString(), x1 + (float)(x * ctrl.XScale), y);
                }
            }
        }

        void DrawYAxisMarker(Font font, Graphics g, Pen linePen, Brush textBrush, string text, float x, float y)
        {
            g.DrawLine(linePen, x, y, x - AxisMarkerLength, y);
            SizeF size = g.MeasureString(text, font);
            g.DrawString(text, font, textBrush, x - size.Width - AxisMarkerLength, y - size.Height / 2);
        }

        void DrawYAxis(LayeredGraph ctrl, Graphics g, Pen linePen, Brush textBrush)
        {
            float x = ctrl.Margin.Left + ctrl.YAxis.Size;
            float y1 = ctrl.Margin.Top;
            float y2 = ctrl.Height - ctrl.XAxis.Size - ctrl.Margin.Bottom;
            g.DrawLine(linePen, x, y1, x, y2);

            SizeF size = g.MeasureString(ctrl.YAxis.Text, ctrl.Font);
            float textY = (ctrl.Height - ctrl.Margin.Top - ctrl.Margin.Bottom - ctrl.XAxis.Size) / 2f + ctrl.Margin.Top;
            Matrix m = g.Transform;
            g.ResetTransform();
            g.RotateTransform(-90);
            // After rotating by -90 degrees, rotated x is negative screen y and rotated y is
            // screen x, so this centres the upward-reading title on textY and within the left
            // margin.
            g.DrawString(ctrl.YAxis.Text, ctrl.Font, textBrush, -(textY + size.Width / 2), ctrl.Margin.Left / 2f - size.Height / 2);
            // Restoring the saved transform keeps the markers drawn below unrotated.
            g.Transform = m;
            m.Dispose();

            // The minimum label sits at the bottom end and the maximum at the top, shown to three
            // significant digits.
            DrawYAxisMarker(ctrl.Font, g, linePen, textBrush, ctrl.YAxis.ConvertValue(ctrl.MinY).ToString("G3"), x, y2);
            DrawYAxisMarker(ctrl.Font, g, linePen, textBrush, ctrl.YAxis.ConvertValue(ctrl.MaxY).ToString("G3"), x, y1);

            // Uses the same increment search as the X axis, with markers stepped upward from y2 by
            // YScale pixels per unit.
            if (ctrl.MaxY - ctrl.MinY > 1 && ctrl.YAxis.NumMarkers > 2)
            {
                int range = (ctrl.MaxY - ctrl.MinY);
                int increment = range / Math.Min(ctrl.YAxis.NumMarkers - 2, range);
                while (range % increment != 0)
                {
                    ++increment;
                    if (increment >= range)
                        break;
                }
                for (int y = increment; y < range; y += increment)
                {
                    DrawYAxisMarker(ctrl.Font, g, linePen, textBrush, ctrl.YAxis.ConvertValue(y + ctrl.MinY).ToString("G3"), x, y2 - (float)(y * ctrl.YScale));
                }
            }
        }
    }
}
