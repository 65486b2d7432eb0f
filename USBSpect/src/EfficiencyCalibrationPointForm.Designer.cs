namespace USBSpect
{
    partial class EfficiencyCalibrationPointForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ZenreRel.LayeredGraph.LayeredGraph.Axis axis1 = new ZenreRel.LayeredGraph.LayeredGraph.Axis();
            ZenreRel.LayeredGraph.LayeredGraph.Axis axis2 = new ZenreRel.LayeredGraph.LayeredGraph.Axis();
            this.cursorLabel = new System.Windows.Forms.Label();
            this.netCountsOutLabel = new System.Windows.Forms.Label();
            this.netCountsLabel = new System.Windows.Forms.Label();
            this.grossCountsOutLabel = new System.Windows.Forms.Label();
            this.grossCountsLabel = new System.Windows.Forms.Label();
            this.probabilityOutLabel = new System.Windows.Forms.Label();
            this.probabilityLabel = new System.Windows.Forms.Label();
            this.energyLineLabel = new System.Windows.Forms.Label();
            this.energyLineCombo = new System.Windows.Forms.ComboBox();
            this.nuclideLabel = new System.Windows.Forms.Label();
            this.nuclideCombo = new System.Windows.Forms.ComboBox();
            this.cursorText = new System.Windows.Forms.TextBox();
            this.cursorkeVLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.activityOnSpectrumDateOutLabel = new System.Windows.Forms.Label();
            this.activityOnSpectrumDateLabel = new System.Windows.Forms.Label();
            this.spectrumDatePicker = new System.Windows.Forms.DateTimePicker();
            this.spectrumDateLabel = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.uncertaintyText = new System.Windows.Forms.TextBox();
            this.uncertaintyLabel = new System.Windows.Forms.Label();
            this.activityDatePicker = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.sourceActivityUnitLabel = new System.Windows.Forms.Label();
            this.sourceActivityText = new System.Windows.Forms.TextBox();
            this.sourceActivityLabel = new System.Windows.Forms.Label();
            this.addButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.efficiencyUncertaintyOutLabel = new System.Windows.Forms.Label();
            this.efficiencyUncertaintyLabel = new System.Windows.Forms.Label();
            this.efficiencyOutLabel = new System.Windows.Forms.Label();
            this.efficiencyLabel = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.labelUpperBackground = new System.Windows.Forms.Label();
            this.labelLowerBackground = new System.Windows.Forms.Label();
            this.numericUpDownUpperBackgroundWindow = new System.Windows.Forms.NumericUpDown();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.numericUpDownLowerBackgroundWindow = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.graphPreview = new ZenreRel.LayeredGraph.LayeredGraph();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownUpperBackgroundWindow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLowerBackgroundWindow)).BeginInit();
            this.SuspendLayout();
            // 
            // cursorLabel
            // 
            this.cursorLabel.AutoSize = true;
            this.cursorLabel.Location = new System.Drawing.Point(11, 52);
            this.cursorLabel.Name = "cursorLabel";
            this.cursorLabel.Size = new System.Drawing.Size(80, 13);
            this.cursorLabel.TabIndex = 23;
            this.cursorLabel.Text = "Cursor Position:";
            // 
            // netCountsOutLabel
            // 
            this.netCountsOutLabel.AutoSize = true;
            this.netCountsOutLabel.Location = new System.Drawing.Point(130, 130);
            this.netCountsOutLabel.Name = "netCountsOutLabel";
            this.netCountsOutLabel.Size = new System.Drawing.Size(33, 13);
            this.netCountsOutLabel.TabIndex = 22;
            this.netCountsOutLabel.Text = "0 cps";
            // 
            // netCountsLabel
            // 
            this.netCountsLabel.AutoSize = true;
            this.netCountsLabel.Location = new System.Drawing.Point(10, 130);
            this.netCountsLabel.Name = "netCountsLabel";
            this.netCountsLabel.Size = new System.Drawing.Size(84, 13);
            this.netCountsLabel.TabIndex = 21;
            this.netCountsLabel.Text = "Net Count Rate:";
            // 
            // grossCountsOutLabel
            // 
            this.grossCountsOutLabel.AutoSize = true;
            this.grossCountsOutLabel.Location = new System.Drawing.Point(130, 152);
            this.grossCountsOutLabel.Name = "grossCountsOutLabel";
            this.grossCountsOutLabel.Size = new System.Drawing.Size(33, 13);
            this.grossCountsOutLabel.TabIndex = 20;
            this.grossCountsOutLabel.Text = "0 cps";
            // 
            // grossCountsLabel
            // 
            this.grossCountsLabel.AutoSize = true;
            this.grossCountsLabel.Location = new System.Drawing.Point(11, 152);
            this.grossCountsLabel.Name = "grossCountsLabel";
            this.grossCountsLabel.Size = new System.Drawing.Size(94, 13);
            this.grossCountsLabel.TabIndex = 19;
            this.grossCountsLabel.Text = "Gross Count Rate:";
            // 
            // probabilityOutLabel
            // 
            this.probabilityOutLabel.AutoSize = true;
            this.probabilityOutLabel.Location = new System.Drawing.Point(130, 108);
            this.probabilityOutLabel.Name = "probabilityOutLabel";
            this.probabilityOutLabel.Size = new System.Drawing.Size(13, 13);
            this.probabilityOutLabel.TabIndex = 18;
            this.probabilityOutLabel.Text = "0";
            // 
            // probabilityLabel
            // 
            this.probabilityLabel.AutoSize = true;
            this.probabilityLabel.Location = new System.Drawing.Point(10, 108);
            this.probabilityLabel.Name = "probabilityLabel";
            this.probabilityLabel.Size = new System.Drawing.Size(114, 13);
            this.probabilityLabel.TabIndex = 17;
            this.probabilityLabel.Text = "Probability of Emission:";
            // 
            // energyLineLabel
            // 
            this.energyLineLabel.AutoSize = true;
            this.energyLineLabel.Location = new System.Drawing.Point(11, 81);
            this.energyLineLabel.Name = "energyLineLabel";
            this.energyLineLabel.Size = new System.Drawing.Size(74, 13);
            this.energyLineLabel.TabIndex = 15;
            this.energyLineLabel.Text = "Emission Line:";
            // 
            // energyLineCombo
            // 
            this.energyLineCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.energyLineCombo.FormattingEnabled = true;
            this.energyLineCombo.Location = new System.Drawing.Point(133, 78);
            this.energyLineCombo.Name = "energyLineCombo";
            this.energyLineCombo.Size = new System.Drawing.Size(117, 21);
            this.energyLineCombo.TabIndex = 2;
            this.energyLineCombo.SelectedIndexChanged += new System.EventHandler(this.energyLineCombo_SelectedIndexChanged);
            // 
            // nuclideLabel
            // 
            this.nuclideLabel.AutoSize = true;
            this.nuclideLabel.Location = new System.Drawing.Point(11, 22);
            this.nuclideLabel.Name = "nuclideLabel";
            this.nuclideLabel.Size = new System.Drawing.Size(72, 13);
            this.nuclideLabel.TabIndex = 13;
            this.nuclideLabel.Text = "Radionuclide:";
            // 
            // nuclideCombo
            // 
            this.nuclideCombo.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.nuclideCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.nuclideCombo.FormattingEnabled = true;
            this.nuclideCombo.Location = new System.Drawing.Point(133, 19);
            this.nuclideCombo.Name = "nuclideCombo";
            this.nuclideCombo.Size = new System.Drawing.Size(117, 21);
            this.nuclideCombo.Sorted = true;
            this.nuclideCombo.TabIndex = 0;
            this.nuclideCombo.SelectedIndexChanged += new System.EventHandler(this.nuclideCombo_SelectedIndexChanged);
            // 
            // cursorText
            // 
            this.cursorText.Enabled = false;
            this.cursorText.Location = new System.Drawing.Point(133, 49);
            this.cursorText.Name = "cursorText";
            this.cursorText.Size = new System.Drawing.Size(117, 20);
            this.cursorText.TabIndex = 1;
            this.toolTip1.SetToolTip(this.cursorText, "The energy found at the current location of the cursor");
            // 
            // cursorkeVLabel
            // 
            this.cursorkeVLabel.AutoSize = true;
            this.cursorkeVLabel.Location = new System.Drawing.Point(256, 52);
            this.cursorkeVLabel.Name = "cursorkeVLabel";
            this.cursorkeVLabel.Size = new System.Drawing.Size(26, 13);
            this.cursorkeVLabel.TabIndex = 25;
            this.cursorkeVLabel.Text = "keV";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(256, 81);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(26, 13);
            this.label1.TabIndex = 26;
            this.label1.Text = "keV";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.activityOnSpectrumDateOutLabel);
            this.groupBox1.Controls.Add(this.activityOnSpectrumDateLabel);
            this.groupBox1.Controls.Add(this.spectrumDatePicker);
            this.groupBox1.Controls.Add(this.spectrumDateLabel);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.uncertaintyText);
            this.groupBox1.Controls.Add(this.uncertaintyLabel);
            this.groupBox1.Controls.Add(this.activityDatePicker);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.sourceActivityUnitLabel);
            this.groupBox1.Controls.Add(this.sourceActivityText);
            this.groupBox1.Controls.Add(this.sourceActivityLabel);
            this.groupBox1.Location = new System.Drawing.Point(12, 267);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(587, 103);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Reference Activity Calculation";
            // 
            // activityOnSpectrumDateOutLabel
            // 
            this.activityOnSpectrumDateOutLabel.AutoSize = true;
            this.activityOnSpectrumDateOutLabel.Location = new System.Drawing.Point(150, 76);
            this.activityOnSpectrumDateOutLabel.Name = "activityOnSpectrumDateOutLabel";
            this.activityOnSpectrumDateOutLabel.Size = new System.Drawing.Size(29, 13);
            this.activityOnSpectrumDateOutLabel.TabIndex = 4;
            this.activityOnSpectrumDateOutLabel.Text = "0 Bq";
            // 
            // activityOnSpectrumDateLabel
            // 
            this.activityOnSpectrumDateLabel.AutoSize = true;
            this.activityOnSpectrumDateLabel.Location = new System.Drawing.Point(11, 76);
            this.activityOnSpectrumDateLabel.Name = "activityOnSpectrumDateLabel";
            this.activityOnSpectrumDateLabel.Size = new System.Drawing.Size(133, 13);
            this.activityOnSpectrumDateLabel.TabIndex = 10;
            this.activityOnSpectrumDateLabel.Text = "Activity on Spectrum Date:";
            // 
            // spectrumDatePicker
            // 
            this.spectrumDatePicker.CustomFormat = "dd MMMM yyyy HH:mm";
            this.spectrumDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.spectrumDatePicker.Location = new System.Drawing.Point(383, 47);
            this.spectrumDatePicker.Name = "spectrumDatePicker";
            this.spectrumDatePicker.Size = new System.Drawing.Size(198, 20);
            this.spectrumDatePicker.TabIndex = 3;
            // 
            // spectrumDateLabel
            // 
            this.spectrumDateLabel.AutoSize = true;
            this.spectrumDateLabel.Location = new System.Drawing.Point(254, 49);
            this.spectrumDateLabel.Name = "spectrumDateLabel";
            this.spectrumDateLabel.Size = new System.Drawing.Size(81, 13);
            this.spectrumDateLabel.TabIndex = 8;
            this.spectrumDateLabel.Text = "Spectrum Date:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(228, 50);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(15, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "%";
            // 
            // uncertaintyText
            // 
            this.uncertaintyText.Location = new System.Drawing.Point(145, 47);
            this.uncertaintyText.Name = "uncertaintyText";
            this.uncertaintyText.Size = new System.Drawing.Size(77, 20);
            this.uncertaintyText.TabIndex = 2;
            // 
            // uncertaintyLabel
            // 
            this.uncertaintyLabel.AutoSize = true;
            this.uncertaintyLabel.Location = new System.Drawing.Point(11, 49);
            this.uncertaintyLabel.Name = "uncertaintyLabel";
            this.uncertaintyLabel.Size = new System.Drawing.Size(101, 13);
            this.uncertaintyLabel.TabIndex = 5;
            this.uncertaintyLabel.Text = "Activity Uncertainty:";
            // 
            // activityDatePicker
            // 
            this.activityDatePicker.CustomFormat = "dd MMMM yyyy HH:mm";
            this.activityDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.activityDatePicker.Location = new System.Drawing.Point(383, 18);
            this.activityDatePicker.Name = "activityDatePicker";
            this.activityDatePicker.Size = new System.Drawing.Size(198, 20);
            this.activityDatePicker.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(254, 22);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(123, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Activity Reference Date:";
            // 
            // sourceActivityUnitLabel
            // 
            this.sourceActivityUnitLabel.AutoSize = true;
            this.sourceActivityUnitLabel.Location = new System.Drawing.Point(228, 21);
            this.sourceActivityUnitLabel.Name = "sourceActivityUnitLabel";
            this.sourceActivityUnitLabel.Size = new System.Drawing.Size(20, 13);
            this.sourceActivityUnitLabel.TabIndex = 2;
            this.sourceActivityUnitLabel.Text = "Bq";
            // 
            // sourceActivityText
            // 
            this.sourceActivityText.Location = new System.Drawing.Point(145, 18);
            this.sourceActivityText.Name = "sourceActivityText";
            this.sourceActivityText.Size = new System.Drawing.Size(77, 20);
            this.sourceActivityText.TabIndex = 0;
            this.sourceActivityText.Text = "0";
            // 
            // sourceActivityLabel
            // 
            this.sourceActivityLabel.AutoSize = true;
            this.sourceActivityLabel.Location = new System.Drawing.Point(10, 22);
            this.sourceActivityLabel.Name = "sourceActivityLabel";
            this.sourceActivityLabel.Size = new System.Drawing.Size(81, 13);
            this.sourceActivityLabel.TabIndex = 0;
            this.sourceActivityLabel.Text = "Source Activity:";
            // 
            // addButton
            // 
            this.addButton.Location = new System.Drawing.Point(228, 422);
            this.addButton.Name = "addButton";
            this.addButton.Size = new System.Drawing.Size(75, 23);
            this.addButton.TabIndex = 4;
            this.addButton.Text = "&Add";
            this.addButton.UseVisualStyleBackColor = true;
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(309, 422);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "&Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.efficiencyUncertaintyOutLabel);
            this.groupBox2.Controls.Add(this.efficiencyUncertaintyLabel);
            this.groupBox2.Controls.Add(this.efficiencyOutLabel);
            this.groupBox2.Controls.Add(this.efficiencyLabel);
            this.groupBox2.Location = new System.Drawing.Point(12, 376);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(587, 40);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Calculated Output";
            // 
            // efficiencyUncertaintyOutLabel
            // 
            this.efficiencyUncertaintyOutLabel.AutoSize = true;
            this.efficiencyUncertaintyOutLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.efficiencyUncertaintyOutLabel.Location = new System.Drawing.Point(455, 16);
            this.efficiencyUncertaintyOutLabel.Name = "efficiencyUncertaintyOutLabel";
            this.efficiencyUncertaintyOutLabel.Size = new System.Drawing.Size(14, 13);
            this.efficiencyUncertaintyOutLabel.TabIndex = 35;
            this.efficiencyUncertaintyOutLabel.Text = "0";
            // 
            // efficiencyUncertaintyLabel
            // 
            this.efficiencyUncertaintyLabel.AutoSize = true;
            this.efficiencyUncertaintyLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.efficiencyUncertaintyLabel.Location = new System.Drawing.Point(313, 16);
            this.efficiencyUncertaintyLabel.Name = "efficiencyUncertaintyLabel";
            this.efficiencyUncertaintyLabel.Size = new System.Drawing.Size(136, 13);
            this.efficiencyUncertaintyLabel.TabIndex = 34;
            this.efficiencyUncertaintyLabel.Text = "Efficiency Uncertainty:";
            // 
            // efficiencyOutLabel
            // 
            this.efficiencyOutLabel.AutoSize = true;
            this.efficiencyOutLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.efficiencyOutLabel.Location = new System.Drawing.Point(191, 16);
            this.efficiencyOutLabel.Name = "efficiencyOutLabel";
            this.efficiencyOutLabel.Size = new System.Drawing.Size(14, 13);
            this.efficiencyOutLabel.TabIndex = 33;
            this.efficiencyOutLabel.Text = "0";
            // 
            // efficiencyLabel
            // 
            this.efficiencyLabel.AutoSize = true;
            this.efficiencyLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.efficiencyLabel.Location = new System.Drawing.Point(118, 16);
            this.efficiencyLabel.Name = "efficiencyLabel";
            this.efficiencyLabel.Size = new System.Drawing.Size(67, 13);
            this.efficiencyLabel.TabIndex = 32;
            this.efficiencyLabel.Text = "Efficiency:";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.nuclideLabel);
            this.groupBox3.Controls.Add(this.nuclideCombo);
            this.groupBox3.Controls.Add(this.energyLineCombo);
            this.groupBox3.Controls.Add(this.energyLineLabel);
            this.groupBox3.Controls.Add(this.probabilityLabel);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.probabilityOutLabel);
            this.groupBox3.Controls.Add(this.cursorkeVLabel);
            this.groupBox3.Controls.Add(this.grossCountsLabel);
            this.groupBox3.Controls.Add(this.cursorText);
            this.groupBox3.Controls.Add(this.grossCountsOutLabel);
            this.groupBox3.Controls.Add(this.cursorLabel);
            this.groupBox3.Controls.Add(this.netCountsLabel);
            this.groupBox3.Controls.Add(this.netCountsOutLabel);
            this.groupBox3.Location = new System.Drawing.Point(12, 12);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(289, 249);
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Selected Nuclide";
            // 
            // labelUpperBackground
            // 
            this.labelUpperBackground.AutoSize = true;
            this.labelUpperBackground.Location = new System.Drawing.Point(546, 243);
            this.labelUpperBackground.Name = "labelUpperBackground";
            this.labelUpperBackground.Size = new System.Drawing.Size(47, 13);
            this.labelUpperBackground.TabIndex = 85;
            this.labelUpperBackground.Text = "(10 keV)";
            // 
            // labelLowerBackground
            // 
            this.labelLowerBackground.AutoSize = true;
            this.labelLowerBackground.Location = new System.Drawing.Point(546, 217);
            this.labelLowerBackground.Name = "labelLowerBackground";
            this.labelLowerBackground.Size = new System.Drawing.Size(47, 13);
            this.labelLowerBackground.TabIndex = 84;
            this.labelLowerBackground.Text = "(10 keV)";
            // 
            // numericUpDownUpperBackgroundWindow
            // 
            this.numericUpDownUpperBackgroundWindow.DecimalPlaces = 1;
            this.numericUpDownUpperBackgroundWindow.Location = new System.Drawing.Point(449, 241);
            this.numericUpDownUpperBackgroundWindow.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            65536});
            this.numericUpDownUpperBackgroundWindow.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numericUpDownUpperBackgroundWindow.Name = "numericUpDownUpperBackgroundWindow";
            this.numericUpDownUpperBackgroundWindow.Size = new System.Drawing.Size(63, 20);
            this.numericUpDownUpperBackgroundWindow.TabIndex = 2;
            this.numericUpDownUpperBackgroundWindow.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDownUpperBackgroundWindow.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericUpDownUpperBackgroundWindow.ValueChanged += new System.EventHandler(this.numericUpDownUpperBackgroundWindow_ValueChanged);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(304, 243);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(139, 13);
            this.label15.TabIndex = 82;
            this.label15.Text = "Upper Background window:";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(518, 243);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(26, 13);
            this.label16.TabIndex = 83;
            this.label16.Text = "keV";
            // 
            // numericUpDownLowerBackgroundWindow
            // 
            this.numericUpDownLowerBackgroundWindow.DecimalPlaces = 1;
            this.numericUpDownLowerBackgroundWindow.Location = new System.Drawing.Point(449, 215);
            this.numericUpDownLowerBackgroundWindow.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            65536});
            this.numericUpDownLowerBackgroundWindow.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numericUpDownLowerBackgroundWindow.Name = "numericUpDownLowerBackgroundWindow";
            this.numericUpDownLowerBackgroundWindow.Size = new System.Drawing.Size(65, 20);
            this.numericUpDownLowerBackgroundWindow.TabIndex = 1;
            this.numericUpDownLowerBackgroundWindow.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDownLowerBackgroundWindow.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericUpDownLowerBackgroundWindow.ValueChanged += new System.EventHandler(this.numericUpDownLowerBackgroundWindow_ValueChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(304, 217);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(139, 13);
            this.label5.TabIndex = 80;
            this.label5.Text = "Lower Background window:";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(520, 217);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(26, 13);
            this.label9.TabIndex = 81;
            this.label9.Text = "keV";
            // 
            // graphPreview
            // 
            this.graphPreview.BackColor = System.Drawing.Color.White;
            this.graphPreview.Location = new System.Drawing.Point(307, 18);
            this.graphPreview.Margin = new System.Windows.Forms.Padding(25, 20, 25, 20);
            this.graphPreview.Name = "graphPreview";
            this.graphPreview.Size = new System.Drawing.Size(293, 191);
            this.graphPreview.TabIndex = 86;
            axis1.Size = 20F;
            axis1.Text = "Energy (keV)";
            axis1.ValueConverter = null;
            axis1.Visible = true;
            this.graphPreview.XAxis = axis1;
            axis2.Size = 20F;
            axis2.Text = "Counts";
            axis2.ValueConverter = null;
            axis2.Visible = true;
            this.graphPreview.YAxis = axis2;
            // 
            // EfficiencyCalibrationPointForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(612, 457);
            this.Controls.Add(this.graphPreview);
            this.Controls.Add(this.labelUpperBackground);
            this.Controls.Add(this.labelLowerBackground);
            this.Controls.Add(this.numericUpDownUpperBackgroundWindow);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.numericUpDownLowerBackgroundWindow);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EfficiencyCalibrationPointForm";
            this.ShowInTaskbar = false;
            this.Text = "Efficiency Calculation";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EfficiencyCalibrationPointForm_FormClosing);
            this.Load += new System.EventHandler(this.EfficiencyCalibrationPointForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownUpperBackgroundWindow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLowerBackgroundWindow)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label cursorLabel;
        private System.Windows.Forms.Label netCountsOutLabel;
        private System.Windows.Forms.Label netCountsLabel;
        private System.Windows.Forms.Label grossCountsOutLabel;
        private System.Windows.Forms.Label grossCountsLabel;
        private System.Windows.Forms.Label probabilityOutLabel;
        private System.Windows.Forms.Label probabilityLabel;
        private System.Windows.Forms.Label energyLineLabel;
        private System.Windows.Forms.ComboBox energyLineCombo;
        private System.Windows.Forms.Label nuclideLabel;
        private System.Windows.Forms.ComboBox nuclideCombo;
        private System.Windows.Forms.TextBox cursorText;
        private System.Windows.Forms.Label cursorkeVLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label activityOnSpectrumDateOutLabel;
        private System.Windows.Forms.Label activityOnSpectrumDateLabel;
        private System.Windows.Forms.DateTimePicker spectrumDatePicker;
        private System.Windows.Forms.Label spectrumDateLabel;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox uncertaintyText;
        private System.Windows.Forms.Label uncertaintyLabel;
        private System.Windows.Forms.DateTimePicker activityDatePicker;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label sourceActivityUnitLabel;
        private System.Windows.Forms.TextBox sourceActivityText;
        private System.Windows.Forms.Label sourceActivityLabel;
        private System.Windows.Forms.Button addButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label efficiencyUncertaintyOutLabel;
        private System.Windows.Forms.Label efficiencyUncertaintyLabel;
        private System.Windows.Forms.Label efficiencyOutLabel;
        private System.Windows.Forms.Label efficiencyLabel;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label labelUpperBackground;
        private System.Windows.Forms.Label labelLowerBackground;
        private System.Windows.Forms.NumericUpDown numericUpDownUpperBackgroundWindow;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.NumericUpDown numericUpDownLowerBackgroundWindow;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ToolTip toolTip1;
        private ZenreRel.LayeredGraph.LayeredGraph graphPreview;
    }
}
