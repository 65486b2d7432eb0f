/*
 * Lets the user view and edit a radiation source, covering its element, mass, half-life, flags,
 * category memberships and energy lines. The constructor loads the controls from the given source
 * and enables the nuclide fields only for a custom source. It also binds a sortable copy of the
 * energy lines to the grid and picks a half-life display unit. Energy line additions and deletions
 * touch only that copy until Save, which writes the nuclide, reconciles categories and energy
 * lines against their earlier state, and closes with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using USBSpect.Model;
using static USBSpect.DisplayFormat;
using System.Globalization;
using SpectDB;

namespace USBSpect
{
    public partial class EditNuclideForm : Form
    {

        /// <summary>
        /// The object passed to the constructor, changed in place when saved.
        /// </summary>
        public MSRadiationSource Nuclide { get; private set; }
        /// <summary>
        /// Copied from IsCustom; it decides both which controls are enabled and whether Save writes
        /// the nuclide fields and checks the name.
        /// </summary>
        bool _allowNuclideEdit;
        /// <summary>
        /// Working list for the grid; Nuclide.EnergyLines is only brought in line with it on Save.
        /// </summary>
        SortableBindingList<MSEnergyLine> _energyLines;

        /// <summary>
        /// Canonical half-life; the text box shows this divided by the selected unit's factor in
        /// seconds.
        /// </summary>
        double HalfLifeInSeconds { get; set; }

        /// <summary>
        /// Starts true so the combo events raised while the constructor binds and selects units
        /// return early instead of overwriting HalfLifeInSeconds.
        /// </summary>
        bool _updatingDisplay = true;

		
        public EditNuclideForm(MSRadiationSource editSource)
        {
            InitializeComponent();
            _updatingDisplay = true;

            Nuclide = editSource;
            this.nameText.Text = Nuclide.Name;
            // Setting the element, mass and check boxes raises their change handlers, and each of
            // those rebuilds nameText from element, mass and flags.
            this.elementText.Text = Nuclide.Element;
            // NumericUpDown throws if the value is outside its 0 to 1000 range.
            this.massNumeric.Value = (decimal)Nuclide.AtomicMass;
            HalfLifeInSeconds = Nuclide.HalfLife;
            isomerCheck.Checked = Nuclide.IsIsomer;
            equilibriumCheck.Checked = Nuclide.IsEquilibrium;
            nobleGasCheck.Checked = Nuclide.IsNobleGas;

            _allowNuclideEdit = Nuclide.IsCustom;

            nameText.Enabled = _allowNuclideEdit;
            elementText.Enabled = _allowNuclideEdit;
            massNumeric.Enabled = _allowNuclideEdit;
            halfLifeText.Enabled = _allowNuclideEdit;
            isomerCheck.Enabled = _allowNuclideEdit;
            equilibriumCheck.Enabled = _allowNuclideEdit;
            nobleGasCheck.Enabled = _allowNuclideEdit;

            UpdateCategories(RadiationSourceDB.Instance.GetCategoriesInRadiatonSource(Nuclide));

            // ToList gives a separate list, so adding or removing rows here leaves
            // Nuclide.EnergyLines untouched until Save.
            _energyLines = new SortableBindingList<MSEnergyLine>(Nuclide.EnergyLines.ToList());
            energyLinesList.AutoGenerateColumns = false;
            energyLinesList.DataSource = _energyLines;
            energyLinesList.Sort(energyColumn, ListSortDirection.Ascending);

            // Each column gets its own style copy before its Format is set, giving energy two
            // decimals and emission probability four.
            this.energyColumn.DefaultCellStyle = new DataGridViewCellStyle(this.energyColumn.DefaultCellStyle);
            this.energyColumn.DefaultCellStyle.Format = "0.00";
            this.intensityColumn.DefaultCellStyle = new DataGridViewCellStyle(this.relativeIntensityColumn.DefaultCellStyle);
            this.intensityColumn.DefaultCellStyle.Format = "0.00";
            this.relativeIntensityColumn.DefaultCellStyle = new DataGridViewCellStyle(this.relativeIntensityColumn.DefaultCellStyle);
            this.relativeIntensityColumn.DefaultCellStyle.Format = "0.0000";
            // Unit factors in seconds, listed in ascending order; a year is taken as 365.242 days.
            KeyValuePair<string, double>[] dataSource = new KeyValuePair<string, double>[]
            {
                new KeyValuePair<string, double>("Seconds", 1.0),
                new KeyValuePair<string, double>("Hours", 3600.0),
                new KeyValuePair<string, double>("Days", 24.0 * 3600.0),
                new KeyValuePair<string, double>("Years", 365.242 * 24.0 * 3600.0)
            };

            halfLifeUnitsCombo.DataSource = dataSource;
            halfLifeUnitsCombo.DisplayMember = "Key";
            halfLifeUnitsCombo.ValueMember = "Value";
            halfLifeUnitsCombo.SelectedIndex = 0;
            // Keeps the last unit whose factor does not exceed the half-life, which relies on the
            // ascending order above. For 259200 s: Seconds, Hours (72) and Days (3) all give at
            // least 1 and Years gives about 0.008, so Days is chosen and 3 is shown. A half-life
            // under one second, including zero, stays in Seconds.
            var largestUnit = 1.0;
            foreach (var entry in dataSource)
            {
                if ((HalfLifeInSeconds / entry.Value) >= 1)
                {
                    largestUnit = entry.Value;
                }
            }
            // _updatingDisplay is still true here, so the SelectedValueChanged handler does not
            // recompute the half-life.
            halfLifeUnitsCombo.SelectedValue = largestUnit;
            halfLifeText.Text = GetHalfLifeThresholdDisplayString(HalfLifeInSeconds / largestUnit);
            _updatingDisplay = false;
        }

        /// <summary>
        /// Builds "element-mass", then appends M for isomer and D for equilibrium. For example,
        /// element "Co", mass 60 and only equilibrium checked give "Co-60D". The noble gas flag
        /// does not take part.
        /// </summary>
        private void UpdateNuclideName()
        {
            StringBuilder nucName = new StringBuilder();
            nucName.AppendFormat("{0}-{1}", this.elementText.Text.Trim(), this.massNumeric.Value.ToString());
            if (isomerCheck.Checked) { nucName.Append("M"); }
            if (equilibriumCheck.Checked) { nucName.Append("D"); }
            
            nameText.Text = nucName.ToString();
        }

        /// <summary>
        /// Lists every category sorted by name and checks those in selectedCats.
        /// </summary>
        private void UpdateCategories(MSRadiationSourceCategory[] selectedCats)
        {
            categoriesList.Items.Clear();

            foreach (MSRadiationSourceCategory cat in RadiationSourceDB.Instance
                .RadiationSourceCategories.OrderBy(x => x.Name))
            {
				// The user defined category is not offered for selection
				if (!RadiationSourceDB.Instance.IsUserDefinedCategory(cat))
				{
					categoriesList.Items.Add(cat, selectedCats.Contains(cat));
				}
            }
        }

        /// <summary>
        /// Rejects an empty name and any other source whose name matches ignoring case. The edited
        /// nuclide is skipped by reference, so keeping its own name passes. On failure the user
        /// sees a message and focus moves to nameText.
        /// </summary>
        private bool ValidateName(string nuclideName)
        {
            if (string.IsNullOrEmpty(nuclideName))
            {
                MessageBox.Show(this, "A nuclide name is required", "Missing Information", MessageBoxButtons.OK, MessageBoxIcon.Error);
                nameText.Focus();
                return false;
            }

            foreach (MSRadiationSource nuc in RadiationSourceDB.Instance.RadiationSources)
            {
                if (nuc != this.Nuclide && string.Compare(nuclideName, nuc.Name, true) == 0)
                {
                    MessageBox.Show(this, "A nuclide with this name already exists", "Duplicate nuclide", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    nameText.Focus();
                    return false;
                }
            }
            return true;
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            // A non-custom source skips both the name check and the field writes; only its
            // categories and energy lines are saved.
            if (_allowNuclideEdit)
            {
                if (!ValidateName(this.nameText.Text.Trim())) { return; }
                this.Nuclide.Name = this.nameText.Text.Trim();
                this.Nuclide.Element = this.elementText.Text.Trim();
                this.Nuclide.AtomicMass = (double)this.massNumeric.Value;
                this.Nuclide.HalfLife = HalfLifeInSeconds;
                this.Nuclide.IsIsomer = this.isomerCheck.Checked;
                this.Nuclide.IsEquilibrium = this.equilibriumCheck.Checked;
                this.Nuclide.IsNobleGas = this.nobleGasCheck.Checked;
            }

            // A source already in the collection is saved; otherwise it is added and passed to
            // AddToCustomRadiationSourceCategory.
            if (RadiationSourceDB.Instance.RadiationSources.Contains(Nuclide))
            {
                Nuclide.SaveToDB();
            }
            else
            {
                RadiationSourceDB.Instance.RadiationSources.Add(Nuclide);
                RadiationSourceDB.Instance.AddToCustomRadiationSourceCategory(Nuclide);
            }

            // previousCats starts as the current memberships. Each checked category found there is
            // struck off, and the others are added. What remains was unchecked and gets removed,
            // except the user-defined category: it never appears in the list, so it is always left
            // over and must be kept.
            IEnumerable<MSRadiationSourceCategory> catsChecked = categoriesList.CheckedItems.Cast<MSRadiationSourceCategory>();
            var previousCats = new List<RadiationSourceCategory>(RadiationSourceDB.Instance.GetCategoriesInRadiatonSource(this.Nuclide));
            foreach (var cat in catsChecked)
            {
                if (previousCats.Contains(cat))
                {
                    previousCats.Remove(cat);
                }
                else
                {
                    RadiationSourceDB.Instance.AddToCategory(cat, Nuclide);
                }
            }

            foreach (MSRadiationSourceCategory cat in previousCats)
            {
				if (!RadiationSourceDB.Instance.IsUserDefinedCategory(cat))
				{
					RadiationSourceDB.Instance.RemoveFromCategory(cat, Nuclide);
				}
            }

            // Same reconciliation for energy lines. Every line in the working list, new or edited,
            // is saved through its own short-lived context. Lines missing from the working list
            // are then taken out of Nuclide.EnergyLines.
            var previousEnergyLines = new List<MSEnergyLine>(Nuclide.EnergyLines);
            foreach (MSEnergyLine line in _energyLines)
            {
                if (previousEnergyLines.Contains(line))
                {
                    previousEnergyLines.Remove(line);
                }
                else
                {
                    Nuclide.EnergyLines.Add(line);
                }
                using (DBContext context = DB.CreateContext())
                {
                    line.SaveToDB(context);
                }
            }
            foreach (MSEnergyLine line in previousEnergyLines)
            {
                Nuclide.EnergyLines.Remove(line);
            }

            // Reached only after every save step above, so the caller sees OK only after the
            // writes.
            DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// The element, mass, isomer and equilibrium handlers all rebuild the name shown in
        /// nameText.
        /// </summary>
        private void elementText_TextChanged(object sender, EventArgs e)
        {
            UpdateNuclideName();
        }

        private void massNumeric_ValueChanged(object sender, EventArgs e)
        {
            UpdateNuclideName();
        }

        private void isomerCheck_CheckedChanged(object sender, EventArgs e)
        {
            UpdateNuclideName();
        }

        private void equilibriumCheck_CheckedChanged(object sender, EventArgs e)
        {
            UpdateNuclideName();
        }

        /// <summary>
        /// Requires a selected row and asks for confirmation. The line leaves only the working list
        /// here; Nuclide.EnergyLines is changed on Save.
        /// </summary>
        private void deleteEnergyLineButton_Click(object sender, EventArgs e)
        {
            if (energyLinesList.SelectedRows.Count == 0) { return; }

            var eLine = energyLinesList.SelectedRows[0].DataBoundItem as MSEnergyLine;

            var result = MessageBox.Show(
                this,
                string.Format("Deleting the energy line at {0}keV will remove it and all its associated data from all measurements saved in the database. It can not be undone. Are you sure?", eLine.Energy),
                "Confirm Delete?",
                 MessageBoxButtons.YesNo,
                 MessageBoxIcon.Question);

            if (result == System.Windows.Forms.DialogResult.Yes)
            {
                _energyLines.Remove(eLine);
            }
        }

        /// <summary>
        /// Edit and Delete are enabled only for a selected custom line; with no selection both are
        /// disabled.
        /// </summary>
        private void energyLinesList_SelectionChanged(object sender, EventArgs e)
        {
            if (energyLinesList.SelectedRows.Count > 0)
            {
                var eLine = energyLinesList.SelectedRows[0].DataBoundItem as MSEnergyLine;

                deleteEnergyLineButton.Enabled = eLine.IsCustom;
                editEnergyLineButton.Enabled = eLine.IsCustom;
            }
            else
            {
                deleteEnergyLineButton.Enabled = false;
                editEnergyLineButton.Enabled = false;
            }
        }

        /// <summary>
        /// The new line gets a fresh Guid, is marked custom and is given its parent before editing.
        /// It joins the list only if the dialog returns OK; otherwise it is dropped.
        /// </summary>
        private void addEnergyLineButton_Click(object sender, EventArgs e)
        {
            var eLine = new MSEnergyLine();
            eLine.DBId = Guid.NewGuid();
            eLine.IsCustom = true;
            eLine.SetParent(Nuclide);
            var efrm = new EditEnergyLineForm(eLine);
            if (efrm.ShowDialog(this) == DialogResult.OK)
            {
                _energyLines.Add(eLine);
                _energyLines.UpdateItems();
            }
        }

        /// <summary>
        /// EditEnergyLineForm receives the bound object itself, so the grid is refreshed after OK
        /// to show its new values.
        /// </summary>
        private void editEnergyLineButton_Click(object sender, EventArgs e)
        {
            if (energyLinesList.SelectedRows.Count == 0) { return; }
            var eLine = energyLinesList.SelectedRows[0].DataBoundItem as MSEnergyLine;
            var efrm = new EditEnergyLineForm(eLine);
            if (efrm.ShowDialog(this) == DialogResult.OK)
            {
                _energyLines.UpdateItems();
            }
        }

        /// <summary>
        /// Empty text becomes "0" and zero seconds. Unparsable text cancels validation, which keeps
        /// focus in the box. Otherwise the value is scaled by the unit; for example, 2.5 with Hours
        /// gives 9000 s. Parsing uses the current culture.
        /// </summary>
        private void halfLifeText_Validating(object sender, CancelEventArgs e)
        {
            double t = 0;
            if (string.IsNullOrEmpty(halfLifeText.Text))
            {
                halfLifeText.Text = "0";
                HalfLifeInSeconds = 0;
            }
            else if (!double.TryParse(halfLifeText.Text, NumberStyles.Float, null, out t))
            {
                e.Cancel = true;
            }
            else
            {
                HalfLifeInSeconds = t * (double)halfLifeUnitsCombo.SelectedValue;
            }
        }

        /// <summary>
        /// Only colours the box and never changes HalfLifeInSeconds. Empty or non-negative numbers
        /// are shown white, and anything else gets a red tint.
        /// </summary>
        private void halfLifeText_TextChanged(object sender, EventArgs e)
        {
            bool valid = true;
            double t = 0;
            if (double.TryParse(halfLifeText.Text, NumberStyles.Float, null, out t))
            {
                if (t < 0) { valid = false; }
            }
            else
            {
                valid = halfLifeText.Text.Length == 0;
            }

            halfLifeText.BackColor = valid ? Color.White : Color.FromArgb(0xFF, 0xFC, 0x97, 0x97);
        }

        /// <summary>
        /// Reinterprets the number already shown in the new unit rather than converting it. For
        /// example, text 3 switched from Days to Hours becomes 10800 s while the text stays the
        /// same.
        /// </summary>
        private void halfLifeUnitsCombo_SelectedValueChanged(object sender, EventArgs e)
        {
            if (_updatingDisplay) { return; }
            double t = 0;
            if (double.TryParse(halfLifeText.Text, out t))
            {
                HalfLifeInSeconds = t * (double)halfLifeUnitsCombo.SelectedValue;
            }
        }
    }
}
