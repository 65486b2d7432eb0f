/*
 * Shades a region of interest on a spectrum plot: the counts from a start channel to an end
 * channel form one filled area, and a straight background line, clipped to lie between zero and
 * those counts, forms a second area drawn over it. Both outlines are kept as cached GraphicsPath
 * objects in channel and count units. Any change to the spectrum, its data, the channel bounds or
 * the background line clears the cache. The next Draw rebuilds both paths together and maps them
 * onto the plot.
 */
using ZenreRel.LayeredGraph;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace USBSpect.Controls.Graph_layers
{
    /// <summary>
    /// Indicates the portion of the measurement spectrum that should be treated as an ROI. It does not support re-sizing and re-positioning
    /// </summary>
    public class PeakROILayer : IGraphLayer
    {
        /// <summary>
        /// The spectrum that holds the counts for this ROI
        /// </summary>
        private Spectrum _spectrum;

        /// <summary>
        /// The ROI boundaries (channels)
        /// </summary>
        private int _startChannel;
        private int _endChannel;

        /// <summary>
        /// The background curve
        /// </summary>
        private double _backgroundOffset;
        /// <summary>
        /// The background level at channel x is x * BackgroundSlope + BackgroundOffset, in counts.
        /// </summary>
        private double _backgroundSlope;

        /// <summary>
        /// The ROI area is filled first and the background area is filled over it, so only the
        /// counts above the background stay red.
        /// </summary>
        private Brush _rOIBrush =Brushes.Red;
        private Brush _backgroundBrush = Brushes.DarkRed;

        /// <summary>
        /// Cached outlines in channel/count units. A null _roiPath means both paths are stale and
        /// will be rebuilt by the next Draw.
        /// </summary>
        private GraphicsPath _roiPath;
        private GraphicsPath _backgroundPath;

        public Spectrum Spectrum
        {
            get
            {
                return _spectrum;
            }
            set
            {
                // The handler is moved from the old spectrum to the new one, so a spectrum that
                // has been replaced no longer clears this layer's cache.
                if (_spectrum != value)
                {
                    if (_spectrum!=null)
                    {
                        _spectrum.DataChanged-=Spectrum_DataChanged;
                    }
                    _spectrum = value;
                    if (_spectrum!=null)
                    {
                        _spectrum.DataChanged+=Spectrum_DataChanged;
                    }
                    _roiPath = null;
                }
            }
        }

        /// <summary>
        /// The counts have changed, so the cached outlines no longer match them.
        /// </summary>
        void Spectrum_DataChanged(object sender, EventArgs e)
        {
            _roiPath = null;
        }

        public int StartChannel
        {
            get
            {
                return _startChannel;
            }
            set
            {
                if (_startChannel != value)
                {
                    _startChannel = value;
                    _roiPath=null;
                }
            }
        }

        public int EndChannel
        {
            get
            {
                return _endChannel;
            }
            set
            {
                if (_endChannel != value)
                {
                    _endChannel = value;
                    _roiPath = null;
                }
            }
        }

        public double BackgroundOffset
        {
            get
            {
                return _backgroundOffset;
            }
            set
            {
                if (_backgroundOffset != value)
                {
                    _backgroundOffset = value;
                    // The background path is built in the same pass as the ROI path, so clearing
                    // _roiPath is enough to rebuild both.
                    _roiPath = null;
                }
            }
        }

        public double BackgroundSlope
        {
            get
            {
                return _backgroundSlope;
            }
            set
            {
                if (_backgroundSlope != value)
                {
                    _backgroundSlope = value;
                    _roiPath = null;
                }
            }
        }

        #region IGraphLayer Members

        /// <summary>
        /// This layer reports no data and zero extents, so it adds nothing to the graph's data
        /// range.
        /// </summary>
        public bool ContainsData
        {
            get
            {
                return false;
            }
        }

        public void Draw(LayeredGraph ctrl, Graphics g)
        {
            if (_roiPath == null)
            {
                ConstructGraphicsPath();
            }

            if (_roiPath != null)
            {
                // The paths use raw channel numbers, so after the plot transform the view is
                // shifted left by the first visible channel.
                g.Transform =ctrl.PlotTransform(true);
                g.TranslateTransform(-ctrl.VisibleMinX, 0);
                g.FillPath(_rOIBrush, _roiPath);
                g.FillPath(_backgroundBrush, _backgroundPath);
            }
        }

        public int MaxX
        {
            get
            {
                return 0;
            }
        }

        public int MaxY(int minX, int maxX)
        {
            return 0;
        }

        public int MinX
        {
            get
            {
                return 0;
            }
        }

        public int MinY(int minX, int maxX)
        {
            return 0;
        }

        public int SortOrder
        {
            get
            {
                return 1;
            }
        }

        public bool Visible
        {
            get
            {
                return true;
            }
        }

        #endregion

        /// <summary>
        /// Math.Round rounds halves to even by default: with a slope of 0.25 and an offset of 0,
        /// channel 10 gives 2.5, which rounds to 2.
        /// </summary>
        private long GetBackgroundY(int channelX)
        {
            return (long)Math.Round(channelX * BackgroundSlope + BackgroundOffset);
        }

        private void ConstructGraphicsPath()
        {
            // Negative bounds are clamped to channel 0. A range of one channel or a reversed range
            // gives empty paths, so Draw fills nothing.
            int startChannel = Math.Max(StartChannel, 0);
            int endChannel = Math.Max(EndChannel, 0);
            if (endChannel - startChannel <= 0)
            {
                _roiPath = new GraphicsPath();
                _backgroundPath = new GraphicsPath();
                return;
            }
            // The range is inclusive: start 10 and end 14 give 5 channels and arrays of 7 points.
            int channels = endChannel - startChannel + 1;
            PointF[] roiTracePoints = new PointF[channels + 2];  // Extra points for the bottom left and right of the shaded area
            PointF[] backgroundTracePoints = new PointF[channels + 2]; 
            for (int f = 0; f < channels; f++)
            {
                int xPos = startChannel + f;
                // Channels past the end of the counts are plotted at zero.
                long y  = xPos>=0 && xPos < Spectrum.Counts.Count ? (long)Spectrum.Counts[xPos] : 0L;
                roiTracePoints[f] = new PointF((float)xPos, y);
                // The background is clamped between 0 and the channel's count. With slope 2 and
                // offset 5, channel 10 gives 25, so a count of 20 caps it at 20.
                backgroundTracePoints[f] = new PointF((float)xPos, Math.Max(0, Math.Min(y, GetBackgroundY(xPos))));
            }
            // The two extra points drop from the last channel to zero and run back to the first
            // channel, so the closed figure is the area under the trace.
            roiTracePoints[channels] = new PointF((float)endChannel, 0f);
            roiTracePoints[channels + 1] = new PointF((float)startChannel, 0f);

            backgroundTracePoints[channels] = new PointF((float)endChannel, 0f);
            backgroundTracePoints[channels + 1] = new PointF((float)startChannel, 0f);

            _roiPath = new GraphicsPath();
            _roiPath.StartFigure();
            _roiPath.AddLines(roiTracePoints);
            _roiPath.CloseAllFigures();

            _backgroundPath = new GraphicsPath();
            _backgroundPath.StartFigure();
            _backgroundPath.AddLines(backgroundTracePoints);
            _backgroundPath.CloseAllFigures();

        }

        #region IGraphLayer Members


        /// <summary>
        /// The paths are kept in data units and placed by the transform at draw time, so a resize
        /// needs no rebuild.
        /// </summary>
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
