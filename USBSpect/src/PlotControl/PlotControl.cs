using System.Collections.Generic;
using System.Drawing;
using USBSpect.Controls.Graph_layers;
using ZenreRel.LayeredGraph;

namespace USBSpect.PlotControl
{
    /// <summary>
    /// Plots several spectra, each in its own colour, with the peaks and the cursor of the active one.
    /// </summary>
    public class PlotControl : LayeredGraph
    {
        private readonly List<SpectrumLayer> _spectrumLayers = new List<SpectrumLayer>();
        private readonly PeakInfoPlotLayer _peakLayer = new PeakInfoPlotLayer();
        private readonly CursorPlotLayer _cursorLayer = new CursorPlotLayer();
        private Spectrum _activeSpectrum;

        public PlotControl()
        {
            _peakLayer.SortOrder = 10;
            _cursorLayer.SortOrder = 20;
            AddLayer(_peakLayer);
            AddLayer(_cursorLayer);
        }

        /// <summary>
        /// The spectrum whose peaks and cursor are drawn; null draws none.
        /// </summary>
        public Spectrum ActiveSpectrum
        {
            get { return _activeSpectrum; }
            set
            {
                _activeSpectrum = value;
                _peakLayer.Spectrum = value;
                _cursorLayer.Spectrum = value;
                _peakLayer.Visible = _cursorLayer.Visible = value != null;
                Refresh();
            }
        }

        public void AddSpectrum(Spectrum spectrum, Color colour, bool makeActive)
        {
            SpectrumLayer layer = new SpectrumLayer();
            layer.Spectrum = spectrum;
            layer.Colour = colour;
            layer.SortOrder = _spectrumLayers.Count;
            _spectrumLayers.Add(layer);
            AddLayer(layer);
            SortLayers();
            RecalculateAxisLimits();
            // The graph starts on 0..1: it shows the whole of every spectrum it holds.
            SetVisibleArea(MinX, MaxX);
            if (makeActive)
                ActiveSpectrum = spectrum;
            else
                Refresh();
        }

        public void SetPeakInfo(PeakInfoSet peakInfo)
        {
            _peakLayer.PeakInfo = peakInfo;
            Refresh();
        }
    }
}
