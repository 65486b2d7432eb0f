using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using USBSpect.Controls.Graph_layers;
using ZenreRel.LayeredGraph;

namespace USBSpect.PlotControl
{
    /// <summary>
    /// One shaded region: its channel bounds and the background line under it.
    /// </summary>
    class ROIPlotInfo : PeakROILayer
    {
        public ROIPlotInfo(int lowX, int highX, double backgroundOffset, double backgroundSlope)
        {
            StartChannel = lowX;
            EndChannel = highX;
            BackgroundOffset = backgroundOffset;
            BackgroundSlope = backgroundSlope;
        }
    }

    /// <summary>
    /// Shades the regions in PlotData over the counts of Spectrum. It reports no data, so it adds
    /// nothing to the graph's axis range.
    /// </summary>
    class ROIPlotLayer : IGraphLayer
    {
        public Spectrum Spectrum { get; set; }
        public List<ROIPlotInfo> PlotData { get; } = new List<ROIPlotInfo>();
        public bool Visible { get; set; } = true;
        public int SortOrder { get; set; } = 1;

        public bool ContainsData { get { return false; } }
        public int MaxX { get { return 0; } }
        public int MinX { get { return 0; } }
        public int MinY(int minX, int maxX) { return 0; }
        public int MaxY(int minX, int maxX) { return 0; }

        /// <summary>
        /// Lets go of the spectrum in the current regions before they are replaced.
        /// </summary>
        public virtual void InvalidateData()
        {
            foreach (ROIPlotInfo roi in PlotData)
            {
                roi.Spectrum = null;
            }
        }

        public virtual void Draw(LayeredGraph ctrl, Graphics g)
        {
            if (Spectrum == null)
            {
                return;
            }
            foreach (ROIPlotInfo roi in PlotData)
            {
                roi.Spectrum = Spectrum;
                roi.Draw(ctrl, g);
            }
        }

        public virtual void OnResize(LayeredGraph ctrl)
        {
        }

        public virtual void OnMouseMove(LayeredGraph ctrl, MouseEventArgs e)
        {
        }
    }
}
