using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using USBSpect.Controls;

namespace USBSpect
{
    /// <summary>
    /// The peak analysis results of the active gamma measurement: one row per energy line that
    /// passes the configuration's filters, exported as CSV. Activities are shown only where the
    /// licence offers them.
    /// </summary>
    public partial class PeakAnalysisTableForm : DialogWindowBase
    {
        private GammaGraph _measurement;

        public PeakAnalysisTableForm()
        {
            InitializeComponent();
            this.dataGridResults.AutoGenerateColumns = false;
            // Activities are listed in Bq, as the analysis gives them.
            this.activityColumn.Visible = ShowActivity;
        }

        /// <summary>
        /// The gamma measurement whose results are listed; null clears the table.
        /// </summary>
        public GammaGraph Measurement
        {
            get { return _measurement; }
            set
            {
                if (value != _measurement)
                {
                    _measurement = value;
                    RefreshAnalysisResults();
                }
            }
        }

        private bool ShowActivity
        {
            get { return LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpectPremium); }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            InitialisePosition(AppSettings.Instance.AnalysisFormPosition);
            RefreshAnalysisResults();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            AppSettings.Instance.AnalysisFormPosition = new System.Drawing.Rectangle(Location, Size);
            base.OnFormClosing(e);
        }

        /// <summary>
        /// The lines of the measurement's results that pass its configuration's filters.
        /// </summary>
        public List<EnergyLineAnalysis> Results
        {
            get
            {
                if (_measurement == null || _measurement.PeakAnalysisConfig == null || _measurement.PeakAnalysisResults == null)
                    return new List<EnergyLineAnalysis>();
                return _measurement.PeakAnalysisResults.GetEnergyLines(_measurement.PeakAnalysisConfig)
                    .OrderBy(x => x.NuclideName).ThenBy(x => x.Energy).ToList();
            }
        }

        /// <summary>
        /// Lists the current results again (the analysis may have run since).
        /// </summary>
        public void RefreshAnalysisResults()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(RefreshAnalysisResults));
                return;
            }
            this.exportToolStripButton.Enabled = _measurement != null && _measurement.PeakAnalysisConfig != null;
            dataGridResults.DataSource = _measurement == null ? null : new SortableBindingList<EnergyLineAnalysis>(Results);
        }

        private void exportToolStripButton_Click(object sender, EventArgs e)
        {
            if (exportDialog.ShowDialog(this) == DialogResult.Cancel)
            {
                return;
            }
            try
            {
                _measurement.PeakAnalysisResults.SaveAsCsvFile(exportDialog.FileName, _measurement.PeakAnalysisConfig, _measurement.Spectrum, ShowActivity);
            }
            catch (IOException ex)
            {
                MessageBox.Show(this, string.Format("The results could not be written to '{0}': {1}", exportDialog.FileName, ex.Message), "Export Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
