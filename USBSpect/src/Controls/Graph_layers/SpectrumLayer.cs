/*
 * Draws one spectrum as a line trace over the graph's visible channel range. It reports the
 * spectrum's channel count and the peak of a channel range, so the graph can size its axes from
 * them. Each Draw rebuilds the points directly from the counts, so this layer keeps no cache and
 * does not subscribe to data changes.
 */
using ZenreRel.LayeredGraph;
using System.Drawing;
using System.Windows.Forms;

namespace USBSpect.Controls.Graph_layers
{
    public class SpectrumLayer:IGraphLayer
    {
        private Spectrum _spectrum;

        private bool _visible = true;

        private int _sortOrder;

        public Color Colour { get; set; } = Color.Blue;

        public Spectrum Spectrum
        {
            get
            {
                return _spectrum;
            }
            set
            {
                if (_spectrum!=value)
                {
                    _spectrum = value;
                }
            }
        }

        #region IGraphLayer Members

        public bool ContainsData
        {
            get { return true; }
        }

        /// <summary>
        /// This is the number of channels, which is one past the last channel index.
        /// </summary>
        public int MaxX
        {
            get
            {
                if (_spectrum!=null)
                {
                    return _spectrum.Counts.Count;
                }
                return 0;
            }
        }

        public int MaxY(int minX, int maxX)
        {
            if (_spectrum != null)
            {
                // The spectrum's maximum over the range is truncated to an int.
                return (int)_spectrum.spectrumMax(minX, maxX);
            }
            return 0;
        }

        public int MinX
        {
            get { return 0; }
        }

        public int MinY(int minX, int maxX)
        {
            return 0;
        }

        public int SortOrder
        {
            get
            {
                return _sortOrder;
            }
            set
            {
                _sortOrder = value;
            }
        }

        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                _visible = value;
            }
        }

        public void Draw(LayeredGraph ctrl, System.Drawing.Graphics g)
        {
            if (_spectrum==null)
            {
                return;
            }
            // The visible range is inclusive: VisibleMinX 100 and VisibleMaxX 199 give 100 points.
            // DrawLines needs at least two points, so a range of one channel draws nothing.
            int xScaleCount = ctrl.VisibleMaxX-ctrl.VisibleMinX + 1;
            if (xScaleCount > 1)
            {
                PointF[] points = new PointF[xScaleCount];
                g.Transform = ctrl.PlotTransform(false);
                for (int f = 0; f < xScaleCount; f++)
                {
                    // Points are scaled here rather than by the transform, so point 0 sits at X 0
                    // for the first visible channel.
                    points[f].X = (float)(f * ctrl.XScale);
                    int xPos = f+ctrl.VisibleMinX;
                    // Channels outside the counts are plotted at zero.
                    long y  = xPos>=0 && xPos < _spectrum.Counts.Count ? (long)_spectrum.Counts[xPos] : 0L;
                    // Y is negated so that higher counts plot upward.
                    points[f].Y = (float)(y * -ctrl.YScale);
                }
                Pen p = new Pen(Colour, 1.5f);
                g.DrawLines(p,points);
                p.Dispose();
            }
        }

        #endregion

        #region IGraphLayer Members


        public void OnResize(LayeredGraph ctrl)
        {
        }

        #endregion

        #region IGraphLayer Members


        public void OnMouseMove(LayeredGraph ctrl, MouseEventArgs e)
        {
        }

        #endregion
    }
}
