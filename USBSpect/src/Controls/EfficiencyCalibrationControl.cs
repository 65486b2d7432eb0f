/*
 * Lets the user edit the efficiency calibration of one spectrum: a grid lists its points and the
 * fitted values, and a toolbar adds or deletes points, sets the order of fit, and saves or
 * organises favourites. Setting EditSpectrum fills the grid and toolbar state from the
 * calibration. Every change sorts the points, notifies the calibration's listeners and reads
 * everything back in. The _reading flag marks that read-back, so the change handler of the order
 * combo ignores changes the code makes itself.
 */
using System;
using System.Windows.Forms;

namespace USBSpect.Controls
{
    /// <summary>
    /// The efficiency calibration of a spectrum: its points, each from a certified source through
    /// EfficiencyCalibrationPointForm, the order of the fit and the efficiency the fit gives at
    /// each point once it has enough points; saved as a favourite for the efficiency values window.
    /// </summary>
    public partial class EfficiencyCalibrationControl : UserControl
    {
        private Spectrum _spectrum;
        /// <summary>
        /// True while ReadCalibrationData fills the controls, so setting orderCombo.SelectedIndex
        /// there does not write the order back and start another read.
        /// </summary>
        private bool _reading;

        public EfficiencyCalibrationControl()
        {
            InitializeComponent();
            // Item i stands for order i + 1.
            orderCombo.Items.AddRange(new object[] { "1", "2", "3" });
        }

        /// <summary>
        /// The spectrum whose efficiency calibration is edited.
        /// </summary>
        public Spectrum EditSpectrum
        {
            get { return _spectrum; }
            set
            {
                _spectrum = value;
                ReadCalibrationData();
            }
        }

        private EfficiencyCalibration Calibration
        {
            // Null when no spectrum is set; the toolbar controls are then disabled, so the
            // handlers that use Calibration run only when it exists.
            get { return _spectrum != null ? _spectrum.EfficiencyCalibration : null; }
        }

        private void ReadCalibrationData()
        {
            _reading = true;
            pointsGrid.Rows.Clear();
            EfficiencyCalibration calibration = Calibration;
            if (calibration != null)
            {
                foreach (EfficiencyCalibrationPoint point in calibration.Points)
                {
                    // The fitted column shows "---" until the calibration is valid; "E-0" shows an
                    // exponent sign only when the exponent is negative.
                    string fitted = calibration.IsValid ? calibration.GetEfficiency(point.Energy).ToString("0.###0E-0") : "---";
                    // One row per point, in the order of Points, so a row index is also the index
                    // of its point.
                    pointsGrid.Rows.Add(point.Energy.ToString("F2"), point.Efficiency.ToString("0.###0E-0"), point.EfficiencyError.ToString("0.###0E-0"), fitted);
                }
                // Clamps the order into the items 1 to 3: order 5 gives Min(3, 5) - 1 = 2, the
                // item "3"; order 0 gives Max(0, -1) = 0, the item "1".
                orderCombo.SelectedIndex = Math.Max(0, Math.Min(orderCombo.Items.Count, calibration.OrderOfFit) - 1);
            }
            addPointButton.Enabled = calibration != null;
            deletePointButton.Enabled = calibration != null && calibration.Points.Count > 0;
            orderCombo.Enabled = calibration != null;
            // Only a valid fit can be saved as a favourite.
            saveFavouriteButton.Enabled = calibration != null && calibration.IsValid;
            _reading = false;
        }

        /// <summary>
        /// Refits the calibration (RecalculateSVD) and tells its listeners.
        /// </summary>
        private void CalibrationChanged()
        {
            // Sorting before the read-back keeps the grid rows in the same order as Points, which
            // the delete handler relies on.
            Calibration.Points.Sort();
            Calibration.OnCalibrationChanged();
            ReadCalibrationData();
        }

        private void addPointButton_Click(object sender, EventArgs e)
        {
            USBSpectrometer main = USBSpectrometer.USBSpectrometerInstance;
            // Falls back to the default peak analysis settings when the main window has no active
            // peak analysis.
            AnalysisConfig config = main.ActivePeakAnalysis ?? AppResources.Resources.GetDefaultPeakAnalysisConfig();
            using (EfficiencyCalibrationPointForm form = new EfficiencyCalibrationPointForm(main.MainCursorEnergy, _spectrum, config))
            {
                if (form.ShowDialog(this) != DialogResult.OK)
                    return;
                // A point is added only when the form is accepted, from the energy, efficiency and
                // uncertainty it worked out; the early return also skips the refit.
                Calibration.Points.Add(new EfficiencyCalibrationPoint(form.SelectedEnergy, form.CalculatedEfficiency, form.CalculatedEfficiencyError));
            }
            CalibrationChanged();
        }

        private void deletePointButton_Click(object sender, EventArgs e)
        {
            if (pointsGrid.CurrentRow == null)
                return;
            // Valid because each row stands at the index of its point.
            Calibration.Points.RemoveAt(pointsGrid.CurrentRow.Index);
            CalibrationChanged();
        }

        private void orderCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_reading)
                return;
            // The setter refits and tells the listeners.
            Calibration.OrderOfFit = orderCombo.SelectedIndex + 1;
            // The points are unchanged, so no sort is needed; the read-back only refreshes the
            // fitted column and the button states.
            ReadCalibrationData();
        }

        private void saveFavouriteButton_Click(object sender, EventArgs e)
        {
            using (FavouriteEfficiencyCalibrationNameForm form = new FavouriteEfficiencyCalibrationNameForm())
            {
                // The calibration is stored as a favourite under the typed name only when the form
                // is accepted.
                if (form.ShowDialog(this) == DialogResult.OK)
                    Calibration.MakeFavourite(form.ConfigName);
            }
        }

        private void favouritesButton_Click(object sender, EventArgs e)
        {
            using (EfficiencyCalibrationFavouritesForm form = new EfficiencyCalibrationFavouritesForm())
                form.ShowDialog(this);
        }
    }
}
