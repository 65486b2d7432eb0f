/*
 * Loads the MIDA report settings into this dialog's controls and grids, lets the user edit colour
 * codes and nuclides in child dialogs, and writes the control values back through the settings
 * object on Close or Export. The one _reportSettings instance is shared by every handler: Load
 * fills it, the colour-code and nuclide dialogs change its items, and SaveSettingChanges copies
 * the edited control values into it before calling Save.
 */
namespace USBSpect
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    public partial class MIDAReportSettingsForm : Form
    {
        private MIDAReportSettings _reportSettings = new MIDAReportSettings();
        /// <summary>
        /// Grid data source for colour codes, built from the settings' colour list in the Load
        /// handler; add and delete update it alongside the settings object.
        /// </summary>
        private SortableBindingList<MIDAColourCode> _colourBindingList;
        private SortableBindingList<RadiationSourceMIDA> _nuclidesBindingSource;

        public MIDAReportSettingsForm()
        {
            InitializeComponent();
        }

        private void MIDAReportSettings_Load(object sender, EventArgs e)
        {
            // Must run before the controls are filled, since every value below is read from the
            // loaded settings.
            _reportSettings.Load();

            this.powerStationText.Text = _reportSettings.DefaultPowerStationName;
            // A NumericUpDown throws if Value falls outside Minimum..Maximum; the designer leaves
            // Minimum at 0 on every numeric here, so a negative stored value would fail.
            this.numDefaultCorrectionFactor.Value = (decimal)_reportSettings.DefaultCorrectionFactor;
            // The enum value is used as a combo index, so the enum order must match the items
            // "mSv/hr" then "Sv/hr".
            ddlDisplayUnits.SelectedIndex = (int)_reportSettings.DisplayUnits;
            notesText.Text = _reportSettings.Notes;

            adultSBRNumeric.Value = (decimal)_reportSettings.SBRAdult;
            childSBRNumeric.Value = (decimal)_reportSettings.SBRChild;
            infantSBRNumeric.Value = (decimal)_reportSettings.SBRInfant;

            evacuationERLLowerNumeric.Value = (decimal)_reportSettings.ERLEvacuationLower;
            shelteringERLLowerNumeric.Value = (decimal)_reportSettings.ERLShelteringLower;
            iodineERLLowerNumeric.Value = (decimal)_reportSettings.ERLIodineTabletsLower;

            evacuationERLUpperNumeric.Value = (decimal)_reportSettings.ERLEvacuationUpper;
            shelteringERLUpperNumeric.Value = (decimal)_reportSettings.ERLShelteringUpper;
            iodineERLUpperNumeric.Value = (decimal)_reportSettings.ERLIodineTabletsUpper;

            // With auto-generation off, only the designer columns appear, bound through their
            // DataPropertyName values.
            colourCodesList.AutoGenerateColumns = false;
            _colourBindingList = new SortableBindingList<MIDAColourCode>(_reportSettings.ColourCodes);
            colourCodesList.DataSource = _colourBindingList;

            nuclideList.AutoGenerateColumns = false;
            _nuclidesBindingSource = new SortableBindingList<RadiationSourceMIDA>(_reportSettings.Nuclides);
            nuclideList.DataSource = _nuclidesBindingSource;
        }

        private void SaveSettingChanges()
        {
            // Text values are trimmed before storing; numerics are cast from decimal back to
            // double.
            _reportSettings.DefaultPowerStationName = powerStationText.Text.Trim();
            _reportSettings.DefaultCorrectionFactor = (double)numDefaultCorrectionFactor.Value;
            _reportSettings.DisplayUnits = (MIDAReportSettings.ReportDisplayUnits)ddlDisplayUnits.SelectedIndex;
            _reportSettings.Notes = notesText.Text.Trim();

            _reportSettings.SBRAdult = (double)adultSBRNumeric.Value;
            _reportSettings.SBRChild = (double)childSBRNumeric.Value;
            _reportSettings.SBRInfant = (double)infantSBRNumeric.Value;

            _reportSettings.ERLEvacuationLower = (double)evacuationERLLowerNumeric.Value;
            _reportSettings.ERLShelteringLower = (double)shelteringERLLowerNumeric.Value;
            _reportSettings.ERLIodineTabletsLower = (double)iodineERLLowerNumeric.Value;

            _reportSettings.ERLEvacuationUpper = (double)evacuationERLUpperNumeric.Value;
            _reportSettings.ERLShelteringUpper = (double)shelteringERLUpperNumeric.Value;
            _reportSettings.ERLIodineTabletsUpper = (double)iodineERLUpperNumeric.Value;

            // Colour codes and nuclides are not copied here; the Save call persists whatever the
            // settings object already holds for them.
            _reportSettings.Save();
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            // The form has no control box, so this button is the visible way out, and leaving
            // through it always saves.
            SaveSettingChanges();
            this.Close();
        }

        private void colourCodesList_SelectionChanged(object sender, EventArgs e)
        {
            // Both buttons are enabled only while a row is selected, which lets their handlers
            // read SelectedRows[0].
            this.editColourButton.Enabled = this.colourCodesList.SelectedRows.Count > 0;
            this.deleteColourButton.Enabled = this.colourCodesList.SelectedRows.Count > 0;
        }

        private void addColourButton_Click(object sender, EventArgs e)
        {
            MIDAColourCode newCode = new MIDAColourCode();
            MIDAEditColourCodeForm form = new MIDAEditColourCodeForm(newCode);

            // The dialog fills newCode; only on OK does the code reach the settings object and the
            // grid.
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                _reportSettings.AddColourCode(newCode);
                _colourBindingList.Add(newCode);
            }
        }

        private void EditColourCode(MIDAColourCode code)
        {
            MIDAEditColourCodeForm form = new MIDAEditColourCodeForm(code);
            // The dialog edits the object in place, so its result is not checked.
            form.ShowDialog(this);
         }
        private void editColourButton_Click(object sender, EventArgs e)
        {
            MIDAColourCode code = this.colourCodesList.SelectedRows[0].DataBoundItem as MIDAColourCode;
            EditColourCode(code);
        }

        private void deleteColourButton_Click(object sender, EventArgs e)
        {
            MIDAColourCode code = this.colourCodesList.SelectedRows[0].DataBoundItem as MIDAColourCode;

            // Cancel leaves both the settings and the grid unchanged.
            if (MessageBox.Show(string.Format("Delete '{0}', Are you sure?", code.Name), "Delete Colour Code?", 
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                _reportSettings.DeleteColourCode(code);
                _colourBindingList.Remove(code);
            }
        }

        private void colourCodesList_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {

            // A row or column index of -1 means a header cell, so header double-clicks and
            // non-left buttons open nothing.
            if (e.Button == MouseButtons.Left && e.ColumnIndex >= 0 && e.RowIndex >= 0)
            {
                MIDAColourCode code = this.colourCodesList.Rows[e.RowIndex].DataBoundItem as MIDAColourCode;
                EditColourCode(code);
            }
        }

        private void nuclideList_SelectionChanged(object sender, EventArgs e)
        {
            // Keeps the nuclide edit button in step with selection, so editNuclideButton_Click
            // always has a SelectedRows[0] to read.
            this.editNuclideButton.Enabled = this.nuclideList.SelectedRows.Count > 0;
        }
        private void EditNuclide(RadiationSourceMIDA nuclide)
        {
            // Edits the nuclide object in place; the dialog result is ignored, as for colour
            // codes.
            MIDANucludeSettingsForm form = new MIDANucludeSettingsForm(nuclide);
            form.ShowDialog(this);
        }
        private void editNuclideButton_Click(object sender, EventArgs e)
        {
            RadiationSourceMIDA nuclide = this.nuclideList.SelectedRows[0].DataBoundItem as RadiationSourceMIDA;
            EditNuclide(nuclide);
        }

        private void nuclideList_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {

            if (e.Button == MouseButtons.Left && e.ColumnIndex >= 0 && e.RowIndex >= 0)
            {
                RadiationSourceMIDA nuclide = this.nuclideList.Rows[e.RowIndex].DataBoundItem as RadiationSourceMIDA;
                EditNuclide(nuclide);
            }
        }

        private void exportButton_Click(object sender, EventArgs e)
        {
            // Cancelling the file dialog returns before anything is saved.
            if (this.exportFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // Saving first pushes the current control values into the settings and persists them,
            // so the exported file matches what the form shows.
            this.SaveSettingChanges(); // because we may have edited data in the background

            try
            {
                this._reportSettings.ExportToCSV(this.exportFileDialog.FileName);
            }
            catch (Exception exc)
            {
                // Export failures are reported and the form stays open; the settings saved above
                // remain saved.
                MessageBox.Show(this, "Unable to save settings to file - " + exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
