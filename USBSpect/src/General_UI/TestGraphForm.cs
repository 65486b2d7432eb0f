/*
 * Test window that plots every spectrum held by the spectrometer instance on one PlotControl, each
 * in its thumbnail's colour, and shows the peaks of the last spectrum.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace USBSpect.General_UI
{
    public partial class TestGraphForm : Form
    {
        public TestGraphForm()
        {
            InitializeComponent();
        }

        public PlotControl.PlotControl Graph
        {
            get { return graph; }
        }

        private void TestGraphForm_Load(object sender, EventArgs e)
        {
            foreach (GammaGraph gg in USBSpectrometer.USBSpectrometerInstance.GammaArray)
            {
                var gammaThumbnail = USBSpectrometer.USBSpectrometerInstance.GetThumbnail(gg) as Controls.GammaThumbnail;
                graph.AddSpectrum(gg.Spectrum, gammaThumbnail.PlotColor, true);
            }

            // Peaks are sorted by ascending CentreX before SetPeakInfo; Last() needs GammaArray to
            // be non-empty.
            USBSpectrometer.USBSpectrometerInstance.GammaArray.Last().Trace.Peaks.Peaks.Sort((x, y) => x.CentreX.CompareTo(y.CentreX));

            graph.SetPeakInfo(USBSpectrometer.USBSpectrometerInstance.GammaArray.Last().Trace.Peaks);
        }
    }
}
