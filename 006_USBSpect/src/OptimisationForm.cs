using System;
using System.Drawing;
using System.Windows.Forms;

namespace USBSpect
{
    /// <summary>
    /// One detector's CPG gain optimisation as a window of its own, at a given place, so that
    /// several detectors can be optimised side by side (each on its own thread). Hiding the
    /// optimisation (Finish or Exit) closes the window.
    /// </summary>
    public class OptimisationForm : Form
    {
        private readonly CPGOptimizationForm _optimisation;

        public OptimisationForm(Detector detector, Point location)
        {
            _optimisation = new CPGOptimizationForm();
            _optimisation.TopLevel = false;
            _optimisation.FormBorderStyle = FormBorderStyle.None;
            _optimisation.Dock = DockStyle.Fill;
            _optimisation.ActiveDevice = detector;

            Text = string.Format("{0} Optimisation", detector.DisplayName);
            StartPosition = FormStartPosition.Manual;
            Location = location;
            ClientSize = _optimisation.ClientSize;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            Controls.Add(_optimisation);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            _optimisation.Show();
            _optimisation.VisibleChanged += Optimisation_VisibleChanged;
        }

        private void Optimisation_VisibleChanged(object sender, EventArgs e)
        {
            if (!_optimisation.Visible)
                Close();
        }
    }
}
