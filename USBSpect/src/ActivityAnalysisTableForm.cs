/*
 * Shows an ActivityAnalysisResults object in a grid and exports it to CSV. Assigning
 * AnalysisResults moves the change subscription to the new object and redraws. Change events,
 * display-unit changes and form load all lead into UpdateDisplay, which rebuilds the bound list
 * and refreshes the unit headers. Window bounds are read from AppSettings on load and written back
 * on closing. The export button is enabled only while results are set, and the export handler
 * relies on that when it reads AnalysisResults without a null check.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

using System.IO;
using System.Text;

using USBSpect.Controls;

namespace USBSpect
{
    public partial class ActivityAnalysisTableForm : DialogWindowBase
    {
        ActivityAnalysisResults _analysisResults;
        public ActivityAnalysisResults AnalysisResults
        {
            get { return _analysisResults; }
            set
            {
                // Reassigning the same object does nothing, so its handler is never attached
                // twice.
                if (value != _analysisResults)
                {
                    if (_analysisResults != null)
                    {
                        // Detaching from the old results stops their events from refreshing this
                        // form.
                        _analysisResults.OnResultsChanged -= _analysisResults_OnResultsChanged;
                    }
                    _analysisResults = value;
                    if (_analysisResults != null)
                    {
                        _analysisResults.OnResultsChanged += _analysisResults_OnResultsChanged;
                    }
                    UpdateDisplay();
                }
            }
        }

        /// <summary>
        /// The InvokeRequired check handles events raised off the UI thread. Invoke runs
        /// UpdateDisplay on the UI thread and blocks the raising thread until it finishes.
        /// </summary>
        private void _analysisResults_OnResultsChanged(ActivityAnalysisResults results)
        {
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateDisplay));
            }
            else
            {
                UpdateDisplay();
            }
        }

        public ActivityAnalysisTableForm()
        {
            InitializeComponent();
            // Only the designer's columns are shown, each bound through its DataPropertyName to a
            // property of ActivityResult.
            this.dataGridResults.AutoGenerateColumns = false;

            // Headers are set here for the no-results state and set again by UpdateDisplay once
            // results exist.
            AppSettings.Instance.SelectedDisplayUnitsChanged += Instance_SelectedDisplayUnitsChanged;
            UpdateTableHeaders();
        }

        void Instance_SelectedDisplayUnitsChanged()
        {
            // A unit change alters both the header text and every formatted cell value, so both
            // are refreshed.
            UpdateTableHeaders();
            UpdateDisplay();
        }

        private void UpdateTableHeaders()
        {
            string postfix;
            // Marinelli and Beaker containers report activity per kilogram, so their headers get a
            // "/kg" suffix, giving "Result (Bq/kg)" when ActivityUnits is "Bq".
            if (this.AnalysisResults != null && (this.AnalysisResults.Container == ContainerType.Marinelli ||
                this.AnalysisResults.Container == ContainerType.Beaker))
            {
                postfix = String.Format("{0}/kg", MeasurementUnitsConverter.ActivityUnits);
            }
            else
            {
                postfix = MeasurementUnitsConverter.ActivityUnits;
            }
            this.resultColumn.HeaderText = String.Format("Result ({0})", postfix);
            this.uncertaintyColumn.HeaderText = String.Format("Uncertainty ({0})", postfix);
            this.mdaColumn.HeaderText = String.Format("MDA ({0})", postfix);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The saved bounds are restored before the first display, and OnFormClosing stores
            // them back.
            InitialisePosition(AppSettings.Instance.ActivityAnalysisTableFormPosition);
            UpdateDisplay();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            AppSettings.Instance.ActivityAnalysisTableFormPosition = new System.Drawing.Rectangle(Location, Size);
            base.OnFormClosing(e);
        }

        private void UpdateDisplay()
        {
            this.exportToolStripButton.Enabled = this.AnalysisResults != null;

            if (this.AnalysisResults == null)
            {
                // Clearing the data source empties the grid while no results are assigned.
                dataGridResults.DataSource = null;
                return;
            }
            UpdateTableHeaders();
            // A new list is built on every refresh from the current Results, so rows added since
            // the last call appear.
            SortableBindingList<ActivityAnalysisResults.ActivityResult> sortableBindingList = new SortableBindingList<ActivityAnalysisResults.ActivityResult>(this.AnalysisResults.Results);
            // Each override pairs a string property bound to a column with the numeric
            // ActivityResult property it is formatted from, for example EnergyString with Energy.
            sortableBindingList.AddSortOverride("EnergyString", "Energy");
            sortableBindingList.AddSortOverride("UncertaintyString", "Uncertainty");
            sortableBindingList.AddSortOverride("MDAString", "MDA");
            sortableBindingList.AddSortOverride("ResultString", "Result");
            dataGridResults.DataSource = sortableBindingList;
        }

        private void exportToolStripButton_Click(object sender, EventArgs e)
        {
            // Cancel returns without touching any file. Otherwise the chosen file is overwritten,
            // not appended to, since the writer is opened with append set to false.
            if (exportDialog.ShowDialog(this) == DialogResult.Cancel)
            {
                return;
            }
            try
            {
                using (StreamWriter streamWriter = new StreamWriter(exportDialog.FileName, false, System.Text.Encoding.UTF8))
                {
                    string setupType;
                    // Maps the container to a label for the first line of the file; any value
                    // without a case here is written as "Unknown".
                    switch (this.AnalysisResults.Container)
                    {
                        case ContainerType.Maypack:
                            setupType = "Maypack";break;
                        case ContainerType.Filter:
                            setupType = "Filter"; break;
                        case ContainerType.MaypackAndFilter:
                            setupType = "Maypack + Filter"; break;
                        case ContainerType.Beaker:
                            setupType = "Beaker"; break;
                        case ContainerType.CalibrationSource:
                            setupType = "Calibration Source"; break;
                        default:
                            setupType = "Unknown"; break;
                    }
                    string postfix;
                    // Uses the same per-kilogram rule as UpdateTableHeaders, repeated here for the
                    // CSV column titles.
                    if (this.AnalysisResults.Container == ContainerType.Marinelli ||
                        this.AnalysisResults.Container == ContainerType.Beaker)
                    {
                        postfix = String.Format("{0}/kg", MeasurementUnitsConverter.ActivityUnits);
                    }
                    else
                    {
                        postfix = MeasurementUnitsConverter.ActivityUnits;
                    }
                    streamWriter.WriteLine(string.Format("Setup Type, {0}", setupType));
                    // InvariantCulture keeps "." as the decimal separator, so a number cannot be
                    // split by the commas that delimit the CSV.
                    streamWriter.WriteLine(string.Format(CultureInfo.InvariantCulture, "Weight Factor, {0}", this.AnalysisResults.WeightFactor));
                    streamWriter.WriteLine(string.Format(CultureInfo.InvariantCulture, "Lower Background Window (keV), {0}", this.AnalysisResults.LowerBackgroundWindow));
                    streamWriter.WriteLine(string.Format(CultureInfo.InvariantCulture, "Upper Background Window (keV), {0}", this.AnalysisResults.UpperBackgroundWindow));
                    streamWriter.WriteLine(string.Format(CultureInfo.InvariantCulture, "Peak ROI Width Factor, {0}", this.AnalysisResults.PeakROIWidthFactor));
                    streamWriter.WriteLine(string.Format(CultureInfo.InvariantCulture, "Confidence Level for Critical Limit, {0}", this.AnalysisResults.ConfidenceLevelForCriticalLimit));
                    streamWriter.WriteLine(string.Format(CultureInfo.InvariantCulture, "Confidence Level for Confidence Limits, {0}", this.AnalysisResults.ConfidenceLevelForConfidenceLimits));
                    streamWriter.WriteLine(String.Format("Source,Energy (keV),Result ({0}),Uncertainty ({0}),MDA ({0}),Activity ({0}),Critical Limit ({0})", postfix));
                    // Writes one line per result in list order. Uncertainty, MDA and critical
                    // limit are converted from SI to the display units, and Error is written for
                    // every row, unlike the grid's Uncertainty column.
                    foreach (ActivityAnalysisResults.ActivityResult results in this.AnalysisResults.Results)
                    {
                        // The Result field is blank when the reported value is negative. The sixth
                        // field repeats ResultString, so a passing row shows its "Activity < …"
                        // text there.
                        string line = String.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4},{5},{6}",
                            results.RadiationSourceName,
                            results.EnergyLine.Energy,
                            results.Result < 0 ? "" : Math.Round(results.Result, MeasurementUnitsConverter.ActivityDecimals).ToString(CultureInfo.InvariantCulture),
                            Math.Round(MeasurementUnitsConverter.GetActivity(results.Error, MeasurementUnit.SI, AppSettings.Instance.SelectedDisplayUnits), MeasurementUnitsConverter.ActivityDecimals),
                            Math.Round(MeasurementUnitsConverter.GetActivity(results.MDA, MeasurementUnit.SI, AppSettings.Instance.SelectedDisplayUnits), MeasurementUnitsConverter.ActivityDecimals),
                            results.ResultString,
                            Math.Round(MeasurementUnitsConverter.GetActivity(results.CriticalLimit, MeasurementUnit.SI, AppSettings.Instance.SelectedDisplayUnits), MeasurementUnitsConverter.ActivityDecimals)
                        );
                        streamWriter.WriteLine(line);
                    }
                }
                // This is shown only after the using block has disposed the writer and flushed the
                // file.
                MessageBox.Show("Export Complete", "Success", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                // Any failure opening or writing the file is reported here instead of propagating
                // out of the click handler.
                MessageBox.Show("Export failed - " + ex.Message, "Export Failed!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
}
