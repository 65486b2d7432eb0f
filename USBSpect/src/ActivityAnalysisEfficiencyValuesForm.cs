/*
 * Lets the user pick a sample geometry and an efficiency source, either the built-in defaults or a
 * saved efficiency calibration, then shows an activity efficiency (ke) for each matching energy
 * line in the radiation source database and, on Apply, writes those values back in a single
 * database transaction. Changing either dropdown first runs EnsureValidEfficiencySelected and then
 * UpdateEfficiencyTable, which uses the calibration path or the standard path depending on the
 * selected geometry. The grid's DataSource list is the state shared between building the table and
 * applyButton_Click, so Apply saves exactly the rows last shown. Apply is enabled only after a
 * table build that had both selections and produced no NaN or infinite ke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using USBSpect.Model;

namespace USBSpect
{
    public partial class ActivityAnalysisEfficiencyValuesForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Rows in the standard path always get this factor, and non-calibration geometries reject
        /// any calibration curve whose factor differs from it; the check uses exact double
        /// equality.
        /// </summary>
        private const double StandardPeakROIWidthFactor = 0.9545;

        /// <summary>
        /// False when no geometry is selected, so an empty selection goes down the standard path.
        /// </summary>
        public bool IsCalibrationSource
        {
            get
            {
                var containerType = this.containerDropdown.SelectedItem as ContainerListItem;
                return containerType != null && containerType.Type == ContainerType.Calibration;
            }
        }

        public ActivityAnalysisEfficiencyValuesForm()
        {
            InitializeComponent();
            // The designer columns bind through DataPropertyName; without this line the grid would
            // also add a column for every other public property of NuclideListItem, such as Ke and
            // RadiationSource.
            this.resultsGrid.AutoGenerateColumns = false;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Adding items does not change the selection, so the form opens with nothing selected, an
        /// empty grid and Apply disabled.
        /// </summary>
        private void ActivityAnalysisEfficiencyValues_Load(object sender, EventArgs e)
        {
            this.containerDropdown.Items.Add(new ContainerListItem("Maypack (Charcoal)", ContainerType.Charcoal));
            this.containerDropdown.Items.Add(new ContainerListItem("Filter", ContainerType.Filter));
            this.containerDropdown.Items.Add(new ContainerListItem("Maypack and Filter", ContainerType.Combined));
            this.containerDropdown.Items.Add(new ContainerListItem("Beaker", ContainerType.Beaker));
            this.containerDropdown.Items.Add(new ContainerListItem("Calibration Source", ContainerType.Calibration));
            this.containerDropdown.DisplayMember = "Name";
            this.containerDropdown.ValueMember = "Type";

            // The null calibration in this first entry marks "use the embedded default values" for
            // the table builders, and makes Apply save the values as not custom.
            this.efficiencyDropdown.Items.Add(new EfficiencyListItem("Bellevex default values", null));
            var effCals = new EfficiencyFavouritesCollection();
            effCals.Refresh();
            foreach (var effCal in effCals)
            {
                this.efficiencyDropdown.Items.Add(new EfficiencyListItem(effCal.DisplayName, effCal));
            }
            this.efficiencyDropdown.DisplayMember = "Name";
            this.efficiencyDropdown.ValueMember = "EfficiencyCalibration";

            // keString converts each value to these same display units, so the header and the
            // cells agree.
            this.keColumn.HeaderText = string.Format("ke ({0}/cps)", MeasurementUnitsConverter.ActivityUnits);
        }

        private void containerDropdown_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnsureValidEfficiencySelected();
            this.UpdateEfficiencyTable();
        }

        /// <summary>
        /// Only non-calibration geometries are checked; a calibration source accepts a curve with
        /// any ROI factor and carries that factor into its rows. Setting SelectedIndex to -1 raises
        /// efficiencyDropdown_SelectedIndexChanged again from inside this call. The nested call
        /// finds no selection and builds an empty, non-appliable table, and the outer caller then
        /// rebuilds the same empty table. For example, switching from Calibration Source to Filter
        /// while a curve with a factor of 0.68 is selected shows the error and clears the curve.
        /// </summary>
        private void EnsureValidEfficiencySelected()
        {
            // correctly select the efficiency based on container settings 
            if (false == IsCalibrationSource)
            {
                var efficiencyListItem = this.efficiencyDropdown.SelectedItem as EfficiencyListItem;
                if ((efficiencyListItem != null) && (efficiencyListItem.EfficiencyCalibration != null) && (efficiencyListItem.EfficiencyCalibration.PeakROIWidthFactor != StandardPeakROIWidthFactor))
                {
                    MessageBox.Show(this, "ROI width factor of efficiency curve must be 95.45% to use with selected geometry", "Invalid calibration", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.efficiencyDropdown.SelectedIndex = -1;
                }
            }
        }

        private void efficiencyDropdown_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnsureValidEfficiencySelected();
            this.UpdateEfficiencyTable();
        }

        /// <summary>
        /// Every calibration efficiency of every energy line becomes a row, whatever the container.
        /// Defaults take both ke and the ROI factor from the embedded resource, keyed by energy
        /// line id. A chosen curve supplies ke through CalculateKe and gives every row its own ROI
        /// factor.
        /// </summary>
        private void UpdateEfficiencyTableCalibration()
        {
            var container = this.containerDropdown.SelectedItem as ContainerListItem;
            var efficiency = this.efficiencyDropdown.SelectedItem as EfficiencyListItem;
            var data = new List<NuclideListItem>();

            var applyEnabled = false;
            if (container != null && efficiency != null)
            {
                applyEnabled = true;
                Dictionary<Guid, DefaultEfficiency> defaultKes = null;
                if (efficiency.EfficiencyCalibration == null)
                {
                    defaultKes = GetDefaultEfficiencys(container.Type);
                }
                foreach (var rs in RadiationSourceDB.Instance.RadiationSources)
                {
                    foreach (var line in rs.EnergyLines)
                    {
                        foreach (var effcal in line.CalibrationEfficiencys)
                        {
                            double ke;
                            double peakROIWidthFactor;
                            if (efficiency.EfficiencyCalibration == null) // default 
                            {
                                // A missing key shows one message box per missing line and drops
                                // that row, while Apply can stay enabled for the remaining rows.
                                if (!defaultKes.ContainsKey(effcal.EnergyLine.DBId))
                                {
                                    MessageBox.Show(this, "Nuclide key missing - " + effcal.EnergyLine.NuclideName, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    continue;
                                }
                                ke = defaultKes[effcal.EnergyLine.DBId].DefaultKe;
                                peakROIWidthFactor = defaultKes[effcal.EnergyLine.DBId].DefaultPeakROIWidth;
                            }
                            else
                            {
                                ke = CalculateKe(effcal.EnergyLine, efficiency.EfficiencyCalibration);
                                peakROIWidthFactor = efficiency.EfficiencyCalibration.PeakROIWidthFactor;
                            }
                            // A row with an unusable ke is still listed so the user can see it,
                            // but it blocks saving the whole table.
                            if (double.IsNaN(ke) || double.IsInfinity(ke))
                            {
                                applyEnabled = false;
                            }

                            data.Add(new NuclideListItem(rs, effcal, ke, peakROIWidthFactor));
                        }
                    }
                }
            }
            this.resultsGrid.DataSource = data;

            this.applyButton.Enabled = applyEnabled;
        }

        /// <summary>
        /// Unlike the calibration path, only energy lines that have an efficiency entry for the
        /// selected container type produce rows, and the ROI factor is fixed at the standard value
        /// by the three-argument constructor.
        /// </summary>
        private void UpdateEfficiencyTableStandard()
        {
            var container = this.containerDropdown.SelectedItem as ContainerListItem;
            var efficiency = this.efficiencyDropdown.SelectedItem as EfficiencyListItem;
            var data = new List<NuclideListItem>();

            var applyEnabled = false;
            if (container != null && efficiency != null)
            {
                applyEnabled = true;
                Dictionary<Guid, DefaultEfficiency> defaultKes = null;
                if (efficiency.EfficiencyCalibration == null)
                {
                    defaultKes = GetDefaultEfficiencys(container.Type);
                }
                foreach (var rs in RadiationSourceDB.Instance.RadiationSources)
                {
                    foreach (var line in rs.EnergyLines)
                    {
                        // Lines without an entry for this container are left out of the table, so
                        // Apply never touches them.
                        var eff = line.Efficiencys.Find(container.Type);
                        if (eff != null)
                        {
                            double ke;
                            if (efficiency.EfficiencyCalibration == null) // default 
                            {
                                if (!defaultKes.ContainsKey(eff.EnergyLine.DBId))
                                {
                                    MessageBox.Show(this, "Nuclide key missing - " + eff.EnergyLine.NuclideName, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    continue;
                                }
                                ke = defaultKes[eff.EnergyLine.DBId].DefaultKe;
                            }
                            else
                            {
                                ke = CalculateKe(eff.EnergyLine, efficiency.EfficiencyCalibration);
                            }
                            if (double.IsNaN(ke) || double.IsInfinity(ke))
                            {
                                applyEnabled = false;
                            }

                            data.Add(new NuclideListItem(rs, eff, ke));
                        }
                    }
                }
            }
            this.resultsGrid.DataSource = data;

            this.applyButton.Enabled = applyEnabled;
        }

        private void UpdateEfficiencyTable()
        {
            if (IsCalibrationSource)
            {
                UpdateEfficiencyTableCalibration();
            }
            else
            {
                UpdateEfficiencyTableStandard();
            }
        }

        /// <summary>
        /// Name and Type are the properties that the dropdown's DisplayMember and ValueMember bind
        /// to.
        /// </summary>
        public class ContainerListItem : System.Tuple<string, ContainerType>
        {
            public string Name { get { return this.Item1; } }
            public ContainerType Type { get { return this.Item2; } }

            public ContainerListItem(string name, ContainerType type)
                : base(name, type)
            {
            }
        }

        public class EfficiencyListItem : System.Tuple<string, EfficiencyCalibration>
        {
            public string Name { get { return this.Item1; } }
            public EfficiencyCalibration EfficiencyCalibration { get { return this.Item2; } }

            public EfficiencyListItem(string name, EfficiencyCalibration effCal)
                : base(name, effCal)
            {
            }
        }

        /// <summary>
        /// Each row has exactly one of StandardEfficiency or CalibrationEfficiency set, depending
        /// on the constructor used; IsStandardEfficiency decides which one Energy reads and which
        /// one Apply writes.
        /// </summary>
        public class NuclideListItem
        {
            public double Ke { get; set; }
            public MSRadiationSource RadiationSource { get; set; }

            public MSEnergyLine EnergyLine { get; set; }
            public double PeakROIWidthFactor { get; set; }
            public MSRadiationSourceEfficiency StandardEfficiency { get; set; }

            public MSRadiationSourceCalibrationEfficiency CalibrationEfficiency { get; set; }

            public bool IsStandardEfficiency
            {
                get
                {
                    return this.StandardEfficiency != null;
                }
            }

            public string NuclideName { get { return this.RadiationSource.Name; } }
            public double Energy
            {
                get
                {
                    return IsStandardEfficiency ? StandardEfficiency.EnergyLine.Energy : CalibrationEfficiency.EnergyLine.Energy;
                }
            }
            /// <summary>
            /// Ke itself stays in SI units and is the value Apply saves; only this display string
            /// is converted to the user's selected units.
            /// </summary>
            public string keString { get { return MeasurementUnitsConverter.GetActivity(this.Ke, MeasurementUnit.SI, AppSettings.Instance.SelectedDisplayUnits).ToString("0.###0E-0"); } }
            /// <summary>
            /// The factor is multiplied by 100 and printed with default double formatting, with no
            /// rounding.
            /// </summary>
            public string PeakROIWidthFactorString { get { return $"{(PeakROIWidthFactor * 100.0)}%"; } }

            public NuclideListItem(MSRadiationSource rs, MSRadiationSourceEfficiency eff, double ke)
            {
                this.Ke = ke;
                this.RadiationSource = rs;
                this.StandardEfficiency = eff;
                this.PeakROIWidthFactor = StandardPeakROIWidthFactor;
            }

            public NuclideListItem(MSRadiationSource rs, MSRadiationSourceCalibrationEfficiency eff, double ke, double peakROIWidthFactor)
            {
                this.Ke = ke;
                this.RadiationSource = rs;
                this.CalibrationEfficiency = eff;
                this.PeakROIWidthFactor = peakROIWidthFactor;
            }
        }

        public class DefaultEfficiency
        {
            public double DefaultKe { get; private set; }
            public double DefaultPeakROIWidth { get; private set; }


            /// <summary>
            /// When a default entry gives no ROI factor, the standard factor is used; the
            /// non-calibration branch of GetDefaultEfficiencys always relies on this.
            /// </summary>
            public DefaultEfficiency(double defaultKe, double defaultPeakROI = StandardPeakROIWidthFactor)
            {
                this.DefaultKe = defaultKe;
                this.DefaultPeakROIWidth = defaultPeakROI;
            }
        }

        /// <summary>
        /// The embedded XML is read and deserialized again on every call, which means every table
        /// rebuild while the defaults are selected. For a calibration source it collects all
        /// calibration efficiencies; otherwise it keeps only entries whose integer ContainerType
        /// equals the enum value. A duplicate EnergyLineID makes Add throw, and the catch then
        /// returns the entries gathered so far, so lines after that point are reported as missing
        /// keys.
        /// </summary>
        private Dictionary<Guid, DefaultEfficiency> GetDefaultEfficiencys(ContainerType container)
        {
            var defaultKes = new Dictionary<Guid, DefaultEfficiency>();
            using (var reader = ResourceHelper.GetEmbeddedResourceStream("USBSpect.Resources.RadiationSources.xml"))
            {
                try
                {
                    var serial = new System.Xml.Serialization.XmlSerializer(typeof(SpectDB.RadiationSourceXmlDocument));
                    var document = serial.Deserialize(reader) as SpectDB.RadiationSourceXmlDocument;
                    if (container == ContainerType.Calibration)
                    {
                        foreach (var rs in document.RadiationSources)
                        {
                            foreach (var eff in rs.CalibrationEfficiencys)
                            {
                                defaultKes.Add(eff.EnergyLineID, new DefaultEfficiency(eff.ActivityEfficiency, eff.PeakROIWidthFactor));
                            }
                        }
                    }
                    else
                    {
                        foreach (var rs in document.RadiationSources)
                        {
                            foreach (var eff in rs.Efficiencys)
                            {
                                if (eff.ContainerType == (int)container)
                                {
                                    defaultKes.Add(eff.EnergyLineID, new DefaultEfficiency(eff.ActivityEfficiency));
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Unable to load default ke values.\n" + ex.Message);
                    return defaultKes;
                }
            }
            return defaultKes;
        }

        /// <summary>
        /// ke converts counts per second into activity, as 1 / (efficiency × emission probability).
        /// For example, an efficiency of 0.02 and a probability of 0.85 give 1 / 0.017 ≈ 58.8 Bq
        /// per cps. If either is zero the result is infinite, which disables Apply.
        /// </summary>
        private double CalculateKe(MSEnergyLine energyLine, EfficiencyCalibration effCal)
        {
            var eff = effCal.GetEfficiency(energyLine.Energy);

            return 1.0 / (eff * energyLine.EmissionProbability);
        }

        /// <summary>
        /// Writes each row's ke into the entity object the row already holds, then saves through
        /// one context and commits once, so all rows are stored together or none are. A source with
        /// several rows has SaveToDB called once per row. On an exception a message is shown, the
        /// cursor is restored and the form stays open, because the return skips setting the
        /// DialogResult.
        /// </summary>
        private void applyButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                // This relies on Apply being enabled only while an efficiency item is selected. A
                // null calibration means the defaults were used, so the rows are saved with
                // IsCustomValue false.
                var isCustom = (this.efficiencyDropdown.SelectedItem as EfficiencyListItem).EfficiencyCalibration != null;

                using (var context = SpectDB.DB.CreateContext())
                using (var transaction = new SpectDB.ScopedTransaction(context))
                {
                    var results = this.resultsGrid.DataSource as List<NuclideListItem>;
                    foreach (var item in results)
                    {
                        if (item.IsStandardEfficiency)
                        {
                            item.StandardEfficiency.ActivityEfficiency = item.Ke;
                            item.StandardEfficiency.IsCustomValue = isCustom;
                        }
                        else
                        {
                            item.CalibrationEfficiency.ActivityEfficiency = item.Ke;
                            item.CalibrationEfficiency.IsCustomValue = isCustom;
                            // Only calibration rows store an ROI factor; the standard efficiency
                            // entries keep whatever factor they already had.
                            item.CalibrationEfficiency.PeakROIWidthFactor = item.PeakROIWidthFactor;
                        }
                        item.RadiationSource.SaveToDB(context);
                    }
                    context.SubmitChanges();
                    transaction.Commit();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("An unexpected error occurred: " + ex.Message, "Unexpected Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
            // The caller of ShowDialog can tell a save apart from Cancel, which the designer sets
            // to DialogResult.Cancel.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
