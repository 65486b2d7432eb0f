/*
 * Lists the energy lines of every radiation source in RadiationSourceDB in a read-only grid,
 * filtered by an inclusive energy range in keV, an inclusive relative-intensity range entered in
 * percent, and a choice to include uncategorised sources. The lines are gathered from the database
 * once and kept. Changing any filter control runs the same query again over that cached list. The
 * first binding happens in OnLoad, because InitializeComponent attaches the ValueChanged handlers
 * only after it sets each control's starting value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using USBSpect.Model;

namespace USBSpect
{
    public class NuclideFinderForm : Form
    {
        /// <summary>
        /// Filled on the first read of EnergyLines and then reused for every query.
        /// </summary>
        private List<MSEnergyLine> _energyLines;

        public NuclideFinderForm()
        {
            InitializeComponent();
            // With automatic columns turned off, only the three designer columns appear, and each
            // one takes its data through its DataPropertyName.
            dataGridViewEnergyLines.AutoGenerateColumns = false;
            dataGridViewEnergyLines.ConfigureColumn("columnEnergy", "f3", true);
            dataGridViewEnergyLines.ConfigureColumn("columnRelativeIntensity", "p2", true);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            BindEnergyLines();
        }

        private double EnergyMin
        {
            get { return (double)numericUpDownEnergyMin.Value; }
            set { numericUpDownEnergyMin.Value = (decimal)value; }
        }

        private double EnergyMax
        {
            get { return (double)numericUpDownEnergyMax.Value; }
            set { numericUpDownEnergyMax.Value = (decimal)value; }
        }

        private double IntensityMin
        {
            // The control shows a percentage, but the query compares against a fraction, so 25.00
            // in the control becomes 0.25; the setter multiplies by 100 to go back the other way.
            get { return (double)numericUpDownIntensityMin.Value / 100; }
            set { numericUpDownIntensityMin.Value = (decimal)(value * 100); }
        }

        private bool IncludeUncategorised
        {
            get { return checkBoxUncategorised.Checked; }
            set { checkBoxUncategorised.Checked = value; }
        }

        private double IntensityMax
        {
            get { return (double)numericUpDownIntensityMax.Value / 100; }
            set { numericUpDownIntensityMax.Value = (decimal)(value * 100); }
        }

        private void BindEnergyLines()
        {
            // Both ranges include their bounds, so if a minimum is set above its maximum, no rows
            // pass. An uncategorised source passes only while the checkbox is ticked. Rows are
            // sorted by nuclide name and then by energy.
            var results =
                from x in EnergyLines
                where x.Energy >= EnergyMin &&
                      x.Energy <= EnergyMax &&
                      x.RelativeIntensity >= IntensityMin &&
                      x.RelativeIntensity <= IntensityMax &&
                      (IncludeUncategorised || !x.RadiationSource.Uncategorised)
                orderby x.NuclideName, x.Energy
                select x;

            // The results are copied into a new list, which gives the grid a new DataSource each
            // time instead of a query that is evaluated later.
            dataGridViewEnergyLines.DataSource = new List<MSEnergyLine>(results);
        }

        private List<MSEnergyLine> EnergyLines
        {
            get
            {
                // Flattens the energy lines of every source into one list. Lines added to the
                // database after this first read never appear in the grid.
                if (_energyLines == null)
                {
                    _energyLines = new List<MSEnergyLine>();
                    foreach (MSRadiationSource radiationSource in RadiationSourceDB.Instance.RadiationSources)
                    {
                        foreach (MSEnergyLine line in radiationSource.EnergyLines)
                        {
                            _energyLines.Add(line);
                        }
                    }
                }
                return _energyLines;
            }
        }

        /// <summary>
        /// Each of the four filter controls and the checkbox runs the same full query again.
        /// </summary>
        private void numericUpDownEnergyMin_ValueChanged(object sender, EventArgs e)
        {
            BindEnergyLines();
        }

        private void numericUpDownEnergyMax_ValueChanged(object sender, EventArgs e)
        {
            BindEnergyLines();
        }

        private void numericUpDownIntensityMin_ValueChanged(object sender, EventArgs e)
        {
            BindEnergyLines();
        }

        private void numericUpDownIntensityMax_ValueChanged(object sender, EventArgs e)
        {
            BindEnergyLines();
        }

        private void checkBoxUncategorised_CheckedChanged(object sender, EventArgs e)
        {
            BindEnergyLines();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.dataGridViewEnergyLines = new System.Windows.Forms.DataGridView();
            this.numericUpDownEnergyMax = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownEnergyMin = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.numericUpDownIntensityMin = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.numericUpDownIntensityMax = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.checkBoxUncategorised = new System.Windows.Forms.CheckBox();
            this.columnNuclideName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnEnergy = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnRelativeIntensity = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewEnergyLines)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownEnergyMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownEnergyMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownIntensityMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownIntensityMax)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.checkBoxUncategorised);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.numericUpDownIntensityMax);
            this.panel1.Controls.Add(this.numericUpDownIntensityMin);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.numericUpDownEnergyMax);
            this.panel1.Controls.Add(this.numericUpDownEnergyMin);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(264, 90);
            this.panel1.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.dataGridViewEnergyLines);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 90);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(264, 272);
            this.panel2.TabIndex = 1;
            // 
            // dataGridViewEnergyLines
            // 
            this.dataGridViewEnergyLines.AllowUserToAddRows = false;
            this.dataGridViewEnergyLines.AllowUserToDeleteRows = false;
            this.dataGridViewEnergyLines.AllowUserToResizeColumns = false;
            this.dataGridViewEnergyLines.AllowUserToResizeRows = false;
            this.dataGridViewEnergyLines.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewEnergyLines.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnNuclideName,
            this.columnEnergy,
            this.columnRelativeIntensity});
            this.dataGridViewEnergyLines.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewEnergyLines.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewEnergyLines.Name = "dataGridViewEnergyLines";
            this.dataGridViewEnergyLines.ReadOnly = true;
            this.dataGridViewEnergyLines.RowHeadersVisible = false;
            this.dataGridViewEnergyLines.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dataGridViewEnergyLines.Size = new System.Drawing.Size(264, 272);
            this.dataGridViewEnergyLines.TabIndex = 0;
            // 
            // numericUpDownEnergyMax
            // 
            this.numericUpDownEnergyMax.Location = new System.Drawing.Point(176, 9);
            this.numericUpDownEnergyMax.Maximum = new decimal(new int[] {
            4000,
            0,
            0,
            0});
            this.numericUpDownEnergyMax.Name = "numericUpDownEnergyMax";
            this.numericUpDownEnergyMax.Size = new System.Drawing.Size(56, 20);
            this.numericUpDownEnergyMax.TabIndex = 1;
            this.numericUpDownEnergyMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDownEnergyMax.Value = new decimal(new int[] {
            3000,
            0,
            0,
            0});
            this.numericUpDownEnergyMax.ValueChanged += new System.EventHandler(this.numericUpDownEnergyMax_ValueChanged);
            // 
            // numericUpDownEnergyMin
            // 
            this.numericUpDownEnergyMin.Location = new System.Drawing.Point(98, 9);
            this.numericUpDownEnergyMin.Maximum = new decimal(new int[] {
            4000,
            0,
            0,
            0});
            this.numericUpDownEnergyMin.Name = "numericUpDownEnergyMin";
            this.numericUpDownEnergyMin.Size = new System.Drawing.Size(56, 20);
            this.numericUpDownEnergyMin.TabIndex = 0;
            this.numericUpDownEnergyMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDownEnergyMin.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.numericUpDownEnergyMin.ValueChanged += new System.EventHandler(this.numericUpDownEnergyMin_ValueChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(9, 11);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(43, 13);
            this.label6.TabIndex = 27;
            this.label6.Text = "Energy:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(232, 11);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(26, 13);
            this.label8.TabIndex = 28;
            this.label8.Text = "keV";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(159, 11);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(16, 13);
            this.label7.TabIndex = 29;
            this.label7.Text = "to";
            // 
            // numericUpDownIntensityMin
            // 
            this.numericUpDownIntensityMin.DecimalPlaces = 2;
            this.numericUpDownIntensityMin.Location = new System.Drawing.Point(98, 35);
            this.numericUpDownIntensityMin.Name = "numericUpDownIntensityMin";
            this.numericUpDownIntensityMin.Size = new System.Drawing.Size(56, 20);
            this.numericUpDownIntensityMin.TabIndex = 2;
            this.numericUpDownIntensityMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDownIntensityMin.ValueChanged += new System.EventHandler(this.numericUpDownIntensityMin_ValueChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(9, 37);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(90, 13);
            this.label5.TabIndex = 31;
            this.label5.Text = "Relative intensity:";
            // 
            // numericUpDownIntensityMax
            // 
            this.numericUpDownIntensityMax.DecimalPlaces = 2;
            this.numericUpDownIntensityMax.Location = new System.Drawing.Point(177, 35);
            this.numericUpDownIntensityMax.Name = "numericUpDownIntensityMax";
            this.numericUpDownIntensityMax.Size = new System.Drawing.Size(56, 20);
            this.numericUpDownIntensityMax.TabIndex = 3;
            this.numericUpDownIntensityMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDownIntensityMax.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.numericUpDownIntensityMax.ValueChanged += new System.EventHandler(this.numericUpDownIntensityMax_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(159, 37);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(16, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "to";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(232, 37);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(15, 13);
            this.label4.TabIndex = 34;
            this.label4.Text = "%";
            // 
            // checkBoxUncategorised
            // 
            this.checkBoxUncategorised.AutoSize = true;
            this.checkBoxUncategorised.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxUncategorised.Location = new System.Drawing.Point(8, 61);
            this.checkBoxUncategorised.Name = "checkBoxUncategorised";
            this.checkBoxUncategorised.Size = new System.Drawing.Size(171, 17);
            this.checkBoxUncategorised.TabIndex = 4;
            this.checkBoxUncategorised.Text = "Include uncategorised sources";
            this.checkBoxUncategorised.UseVisualStyleBackColor = true;
            this.checkBoxUncategorised.CheckedChanged += new System.EventHandler(this.checkBoxUncategorised_CheckedChanged);
            // 
            // columnNuclideName
            // 
            this.columnNuclideName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.columnNuclideName.DataPropertyName = "NuclideName";
            this.columnNuclideName.HeaderText = "Nuclide";
            this.columnNuclideName.Name = "columnNuclideName";
            this.columnNuclideName.ReadOnly = true;
            this.columnNuclideName.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // columnEnergy
            // 
            this.columnEnergy.DataPropertyName = "Energy";
            this.columnEnergy.HeaderText = "Energy keV";
            this.columnEnergy.Name = "columnEnergy";
            this.columnEnergy.ReadOnly = true;
            this.columnEnergy.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.columnEnergy.Width = 80;
            // 
            // columnRelativeIntensity
            // 
            this.columnRelativeIntensity.DataPropertyName = "RelativeIntensity";
            this.columnRelativeIntensity.HeaderText = "Relative intensity";
            this.columnRelativeIntensity.Name = "columnRelativeIntensity";
            this.columnRelativeIntensity.ReadOnly = true;
            this.columnRelativeIntensity.Width = 80;
            // 
            // NuclideFinderForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(264, 362);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(280, 2000);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(280, 0);
            this.Name = "NuclideFinderForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Nuclide finder";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewEnergyLines)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownEnergyMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownEnergyMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownIntensityMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownIntensityMax)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Panel panel1;
        private Panel panel2;
        private DataGridView dataGridViewEnergyLines;
        private NumericUpDown numericUpDownEnergyMax;
        private NumericUpDown numericUpDownEnergyMin;
        private Label label6;
        private Label label8;
        private Label label7;
        private Label label1;
        private NumericUpDown numericUpDownIntensityMax;
        private NumericUpDown numericUpDownIntensityMin;
        private Label label5;
        private Label label4;
        private CheckBox checkBoxUncategorised;
        private DataGridViewTextBoxColumn columnNuclideName;
        private DataGridViewTextBoxColumn columnEnergy;
        private DataGridViewTextBoxColumn columnRelativeIntensity;
    }
}
