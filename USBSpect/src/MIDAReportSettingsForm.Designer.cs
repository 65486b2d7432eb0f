namespace USBSpect
{
    partial class MIDAReportSettingsForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.editNuclideButton = new System.Windows.Forms.Button();
            this.nuclideList = new System.Windows.Forms.DataGridView();
            this.nuclideNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.effectiveAdultColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.thyroidAdultColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.effectiveChildColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.thyroidChildColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.effectiveInfantColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.thyroidInfantColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.correctionFactorColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.closeButton = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.generalTab = new System.Windows.Forms.TabPage();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.label12 = new System.Windows.Forms.Label();
            this.evacuationERLUpperNumeric = new System.Windows.Forms.NumericUpDown();
            this.iodineERLUpperNumeric = new System.Windows.Forms.NumericUpDown();
            this.shelteringERLUpperNumeric = new System.Windows.Forms.NumericUpDown();
            this.label11 = new System.Windows.Forms.Label();
            this.evacuationERLLowerNumeric = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.iodineERLLowerNumeric = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.shelteringERLLowerNumeric = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.infantSBRNumeric = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.childSBRNumeric = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.adultSBRNumeric = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.deleteColourButton = new System.Windows.Forms.Button();
            this.editColourButton = new System.Windows.Forms.Button();
            this.addColourButton = new System.Windows.Forms.Button();
            this.colourCodesList = new System.Windows.Forms.DataGridView();
            this.colourColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.airborneActivityColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.evacuationTimeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.powerStationText = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.notesText = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.ddlDisplayUnits = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.numDefaultCorrectionFactor = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.nuclidesTab = new System.Windows.Forms.TabPage();
            this.exportButton = new System.Windows.Forms.Button();
            this.exportFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nuclideList)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.generalTab.SuspendLayout();
            this.groupBox7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.evacuationERLUpperNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.iodineERLUpperNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.shelteringERLUpperNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.evacuationERLLowerNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.iodineERLLowerNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.shelteringERLLowerNumeric)).BeginInit();
            this.groupBox6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.infantSBRNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.childSBRNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.adultSBRNumeric)).BeginInit();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.colourCodesList)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDefaultCorrectionFactor)).BeginInit();
            this.nuclidesTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.editNuclideButton);
            this.groupBox2.Controls.Add(this.nuclideList);
            this.groupBox2.Location = new System.Drawing.Point(6, 6);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(644, 507);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Nuclides";
            // 
            // editNuclideButton
            // 
            this.editNuclideButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.editNuclideButton.Enabled = false;
            this.editNuclideButton.Location = new System.Drawing.Point(9, 478);
            this.editNuclideButton.Name = "editNuclideButton";
            this.editNuclideButton.Size = new System.Drawing.Size(121, 23);
            this.editNuclideButton.TabIndex = 1;
            this.editNuclideButton.Text = "Edit Selected Nuclide";
            this.editNuclideButton.UseVisualStyleBackColor = true;
            this.editNuclideButton.Click += new System.EventHandler(this.editNuclideButton_Click);
            // 
            // nuclideList
            // 
            this.nuclideList.AllowUserToAddRows = false;
            this.nuclideList.AllowUserToDeleteRows = false;
            this.nuclideList.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.AliceBlue;
            this.nuclideList.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.nuclideList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nuclideList.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.nuclideList.BackgroundColor = System.Drawing.SystemColors.Window;
            this.nuclideList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.nuclideList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.nuclideNameColumn,
            this.effectiveAdultColumn,
            this.thyroidAdultColumn,
            this.effectiveChildColumn,
            this.thyroidChildColumn,
            this.effectiveInfantColumn,
            this.thyroidInfantColumn,
            this.correctionFactorColumn});
            this.nuclideList.Location = new System.Drawing.Point(9, 20);
            this.nuclideList.MultiSelect = false;
            this.nuclideList.Name = "nuclideList";
            this.nuclideList.RowHeadersVisible = false;
            this.nuclideList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.nuclideList.Size = new System.Drawing.Size(628, 452);
            this.nuclideList.TabIndex = 0;
            this.nuclideList.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.nuclideList_CellMouseDoubleClick);
            this.nuclideList.SelectionChanged += new System.EventHandler(this.nuclideList_SelectionChanged);
            // 
            // nuclideNameColumn
            // 
            this.nuclideNameColumn.DataPropertyName = "RadiationSourceName";
            this.nuclideNameColumn.HeaderText = "Nuclide";
            this.nuclideNameColumn.Name = "nuclideNameColumn";
            // 
            // effectiveAdultColumn
            // 
            this.effectiveAdultColumn.DataPropertyName = "EffectiveAdult";
            this.effectiveAdultColumn.HeaderText = "Effective (Adult)";
            this.effectiveAdultColumn.Name = "effectiveAdultColumn";
            this.effectiveAdultColumn.ReadOnly = true;
            // 
            // thyroidAdultColumn
            // 
            this.thyroidAdultColumn.DataPropertyName = "ThyroidAdult";
            this.thyroidAdultColumn.HeaderText = "Thyroid (Adult)";
            this.thyroidAdultColumn.Name = "thyroidAdultColumn";
            this.thyroidAdultColumn.ReadOnly = true;
            // 
            // effectiveChildColumn
            // 
            this.effectiveChildColumn.DataPropertyName = "EffectiveChild";
            this.effectiveChildColumn.HeaderText = "Effective (Child)";
            this.effectiveChildColumn.Name = "effectiveChildColumn";
            this.effectiveChildColumn.ReadOnly = true;
            // 
            // thyroidChildColumn
            // 
            this.thyroidChildColumn.DataPropertyName = "ThyroidChild";
            this.thyroidChildColumn.HeaderText = "Thyroid (Child)";
            this.thyroidChildColumn.Name = "thyroidChildColumn";
            this.thyroidChildColumn.ReadOnly = true;
            // 
            // effectiveInfantColumn
            // 
            this.effectiveInfantColumn.DataPropertyName = "EffectiveInfant";
            this.effectiveInfantColumn.HeaderText = "Effective (Infant)";
            this.effectiveInfantColumn.Name = "effectiveInfantColumn";
            this.effectiveInfantColumn.ReadOnly = true;
            // 
            // thyroidInfantColumn
            // 
            this.thyroidInfantColumn.DataPropertyName = "ThyroidInfant";
            this.thyroidInfantColumn.HeaderText = "Thyroid (Infant)";
            this.thyroidInfantColumn.Name = "thyroidInfantColumn";
            this.thyroidInfantColumn.ReadOnly = true;
            // 
            // correctionFactorColumn
            // 
            this.correctionFactorColumn.DataPropertyName = "CorrectionFactorString";
            this.correctionFactorColumn.HeaderText = "Correction Factor";
            this.correctionFactorColumn.Name = "correctionFactorColumn";
            this.correctionFactorColumn.ReadOnly = true;
            // 
            // closeButton
            // 
            this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.closeButton.Location = new System.Drawing.Point(307, 566);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 0;
            this.closeButton.Text = "&Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.generalTab);
            this.tabControl1.Controls.Add(this.nuclidesTab);
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(664, 548);
            this.tabControl1.TabIndex = 5;
            // 
            // generalTab
            // 
            this.generalTab.Controls.Add(this.groupBox7);
            this.generalTab.Controls.Add(this.groupBox6);
            this.generalTab.Controls.Add(this.groupBox4);
            this.generalTab.Controls.Add(this.groupBox1);
            this.generalTab.Location = new System.Drawing.Point(4, 22);
            this.generalTab.Name = "generalTab";
            this.generalTab.Padding = new System.Windows.Forms.Padding(3);
            this.generalTab.Size = new System.Drawing.Size(656, 522);
            this.generalTab.TabIndex = 0;
            this.generalTab.Text = "General";
            this.generalTab.UseVisualStyleBackColor = true;
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.label12);
            this.groupBox7.Controls.Add(this.evacuationERLUpperNumeric);
            this.groupBox7.Controls.Add(this.iodineERLUpperNumeric);
            this.groupBox7.Controls.Add(this.shelteringERLUpperNumeric);
            this.groupBox7.Controls.Add(this.label11);
            this.groupBox7.Controls.Add(this.evacuationERLLowerNumeric);
            this.groupBox7.Controls.Add(this.label6);
            this.groupBox7.Controls.Add(this.iodineERLLowerNumeric);
            this.groupBox7.Controls.Add(this.label5);
            this.groupBox7.Controls.Add(this.shelteringERLLowerNumeric);
            this.groupBox7.Controls.Add(this.label4);
            this.groupBox7.Location = new System.Drawing.Point(264, 208);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(386, 118);
            this.groupBox7.TabIndex = 2;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "ERL Committed Dose Limits (Sv)";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(285, 16);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(36, 13);
            this.label12.TabIndex = 15;
            this.label12.Text = "Upper";
            // 
            // evacuationERLUpperNumeric
            // 
            this.evacuationERLUpperNumeric.DecimalPlaces = 3;
            this.evacuationERLUpperNumeric.Location = new System.Drawing.Point(259, 84);
            this.evacuationERLUpperNumeric.Maximum = new decimal(new int[] {
            99999999,
            0,
            0,
            0});
            this.evacuationERLUpperNumeric.Name = "evacuationERLUpperNumeric";
            this.evacuationERLUpperNumeric.Size = new System.Drawing.Size(97, 20);
            this.evacuationERLUpperNumeric.TabIndex = 5;
            // 
            // iodineERLUpperNumeric
            // 
            this.iodineERLUpperNumeric.DecimalPlaces = 3;
            this.iodineERLUpperNumeric.Location = new System.Drawing.Point(259, 58);
            this.iodineERLUpperNumeric.Maximum = new decimal(new int[] {
            99999999,
            0,
            0,
            0});
            this.iodineERLUpperNumeric.Name = "iodineERLUpperNumeric";
            this.iodineERLUpperNumeric.Size = new System.Drawing.Size(97, 20);
            this.iodineERLUpperNumeric.TabIndex = 3;
            // 
            // shelteringERLUpperNumeric
            // 
            this.shelteringERLUpperNumeric.DecimalPlaces = 3;
            this.shelteringERLUpperNumeric.Location = new System.Drawing.Point(259, 32);
            this.shelteringERLUpperNumeric.Maximum = new decimal(new int[] {
            99999999,
            0,
            0,
            0});
            this.shelteringERLUpperNumeric.Name = "shelteringERLUpperNumeric";
            this.shelteringERLUpperNumeric.Size = new System.Drawing.Size(97, 20);
            this.shelteringERLUpperNumeric.TabIndex = 1;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(172, 16);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(36, 13);
            this.label11.TabIndex = 11;
            this.label11.Text = "Lower";
            // 
            // evacuationERLLowerNumeric
            // 
            this.evacuationERLLowerNumeric.DecimalPlaces = 3;
            this.evacuationERLLowerNumeric.Location = new System.Drawing.Point(143, 84);
            this.evacuationERLLowerNumeric.Maximum = new decimal(new int[] {
            99999999,
            0,
            0,
            0});
            this.evacuationERLLowerNumeric.Name = "evacuationERLLowerNumeric";
            this.evacuationERLLowerNumeric.Size = new System.Drawing.Size(97, 20);
            this.evacuationERLLowerNumeric.TabIndex = 4;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(27, 86);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(61, 13);
            this.label6.TabIndex = 10;
            this.label6.Text = "Evacuation";
            // 
            // iodineERLLowerNumeric
            // 
            this.iodineERLLowerNumeric.DecimalPlaces = 3;
            this.iodineERLLowerNumeric.Location = new System.Drawing.Point(143, 58);
            this.iodineERLLowerNumeric.Maximum = new decimal(new int[] {
            99999999,
            0,
            0,
            0});
            this.iodineERLLowerNumeric.Name = "iodineERLLowerNumeric";
            this.iodineERLLowerNumeric.Size = new System.Drawing.Size(97, 20);
            this.iodineERLLowerNumeric.TabIndex = 2;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(27, 60);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(110, 13);
            this.label5.TabIndex = 9;
            this.label5.Text = "Issue of Iodine tablets";
            // 
            // shelteringERLLowerNumeric
            // 
            this.shelteringERLLowerNumeric.DecimalPlaces = 3;
            this.shelteringERLLowerNumeric.Location = new System.Drawing.Point(143, 32);
            this.shelteringERLLowerNumeric.Maximum = new decimal(new int[] {
            99999999,
            0,
            0,
            0});
            this.shelteringERLLowerNumeric.Name = "shelteringERLLowerNumeric";
            this.shelteringERLLowerNumeric.Size = new System.Drawing.Size(97, 20);
            this.shelteringERLLowerNumeric.TabIndex = 0;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(27, 34);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(54, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Sheltering";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.infantSBRNumeric);
            this.groupBox6.Controls.Add(this.label9);
            this.groupBox6.Controls.Add(this.childSBRNumeric);
            this.groupBox6.Controls.Add(this.label8);
            this.groupBox6.Controls.Add(this.adultSBRNumeric);
            this.groupBox6.Controls.Add(this.label7);
            this.groupBox6.Location = new System.Drawing.Point(6, 207);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(252, 119);
            this.groupBox6.TabIndex = 1;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Standard Breathing Rates (m3/hr)";
            // 
            // infantSBRNumeric
            // 
            this.infantSBRNumeric.DecimalPlaces = 3;
            this.infantSBRNumeric.Location = new System.Drawing.Point(97, 85);
            this.infantSBRNumeric.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.infantSBRNumeric.Name = "infantSBRNumeric";
            this.infantSBRNumeric.Size = new System.Drawing.Size(97, 20);
            this.infantSBRNumeric.TabIndex = 2;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(58, 87);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(34, 13);
            this.label9.TabIndex = 4;
            this.label9.Text = "Infant";
            // 
            // childSBRNumeric
            // 
            this.childSBRNumeric.DecimalPlaces = 3;
            this.childSBRNumeric.Location = new System.Drawing.Point(97, 59);
            this.childSBRNumeric.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.childSBRNumeric.Name = "childSBRNumeric";
            this.childSBRNumeric.Size = new System.Drawing.Size(97, 20);
            this.childSBRNumeric.TabIndex = 1;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(58, 61);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(30, 13);
            this.label8.TabIndex = 2;
            this.label8.Text = "Child";
            // 
            // adultSBRNumeric
            // 
            this.adultSBRNumeric.DecimalPlaces = 3;
            this.adultSBRNumeric.Location = new System.Drawing.Point(97, 33);
            this.adultSBRNumeric.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.adultSBRNumeric.Name = "adultSBRNumeric";
            this.adultSBRNumeric.Size = new System.Drawing.Size(97, 20);
            this.adultSBRNumeric.TabIndex = 0;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(58, 35);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(31, 13);
            this.label7.TabIndex = 0;
            this.label7.Text = "Adult";
            // 
            // groupBox4
            // 
            this.groupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox4.Controls.Add(this.deleteColourButton);
            this.groupBox4.Controls.Add(this.editColourButton);
            this.groupBox4.Controls.Add(this.addColourButton);
            this.groupBox4.Controls.Add(this.colourCodesList);
            this.groupBox4.Location = new System.Drawing.Point(3, 332);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(647, 184);
            this.groupBox4.TabIndex = 3;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Colour Codes";
            // 
            // deleteColourButton
            // 
            this.deleteColourButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.deleteColourButton.Enabled = false;
            this.deleteColourButton.Location = new System.Drawing.Point(174, 155);
            this.deleteColourButton.Name = "deleteColourButton";
            this.deleteColourButton.Size = new System.Drawing.Size(75, 23);
            this.deleteColourButton.TabIndex = 3;
            this.deleteColourButton.Text = "Delete Code";
            this.deleteColourButton.UseVisualStyleBackColor = true;
            this.deleteColourButton.Click += new System.EventHandler(this.deleteColourButton_Click);
            // 
            // editColourButton
            // 
            this.editColourButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.editColourButton.Enabled = false;
            this.editColourButton.Location = new System.Drawing.Point(93, 155);
            this.editColourButton.Name = "editColourButton";
            this.editColourButton.Size = new System.Drawing.Size(75, 23);
            this.editColourButton.TabIndex = 2;
            this.editColourButton.Text = "Edit Code";
            this.editColourButton.UseVisualStyleBackColor = true;
            this.editColourButton.Click += new System.EventHandler(this.editColourButton_Click);
            // 
            // addColourButton
            // 
            this.addColourButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.addColourButton.Location = new System.Drawing.Point(12, 155);
            this.addColourButton.Name = "addColourButton";
            this.addColourButton.Size = new System.Drawing.Size(75, 23);
            this.addColourButton.TabIndex = 1;
            this.addColourButton.Text = "Add Code";
            this.addColourButton.UseVisualStyleBackColor = true;
            this.addColourButton.Click += new System.EventHandler(this.addColourButton_Click);
            // 
            // colourCodesList
            // 
            this.colourCodesList.AllowUserToAddRows = false;
            this.colourCodesList.AllowUserToDeleteRows = false;
            this.colourCodesList.AllowUserToResizeRows = false;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.AliceBlue;
            this.colourCodesList.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle2;
            this.colourCodesList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.colourCodesList.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.colourCodesList.BackgroundColor = System.Drawing.SystemColors.Window;
            this.colourCodesList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.colourCodesList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colourColumn,
            this.airborneActivityColumn,
            this.evacuationTimeColumn});
            this.colourCodesList.Location = new System.Drawing.Point(9, 19);
            this.colourCodesList.MultiSelect = false;
            this.colourCodesList.Name = "colourCodesList";
            this.colourCodesList.RowHeadersVisible = false;
            this.colourCodesList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.colourCodesList.Size = new System.Drawing.Size(632, 130);
            this.colourCodesList.TabIndex = 0;
            this.colourCodesList.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.colourCodesList_CellMouseDoubleClick);
            this.colourCodesList.SelectionChanged += new System.EventHandler(this.colourCodesList_SelectionChanged);
            // 
            // colourColumn
            // 
            this.colourColumn.DataPropertyName = "Name";
            this.colourColumn.HeaderText = "Colour";
            this.colourColumn.Name = "colourColumn";
            this.colourColumn.ReadOnly = true;
            // 
            // airborneActivityColumn
            // 
            this.airborneActivityColumn.DataPropertyName = "AirborneActivityThreshold";
            this.airborneActivityColumn.HeaderText = "> Airborne Activity Threshold (Bq/m3)";
            this.airborneActivityColumn.Name = "airborneActivityColumn";
            this.airborneActivityColumn.ReadOnly = true;
            // 
            // evacuationTimeColumn
            // 
            this.evacuationTimeColumn.DataPropertyName = "EvacuationERLThreshold";
            this.evacuationTimeColumn.HeaderText = ">= Time to lower evacuation ERL threshold (hours)";
            this.evacuationTimeColumn.Name = "evacuationTimeColumn";
            this.evacuationTimeColumn.ReadOnly = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.powerStationText);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.notesText);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.ddlDisplayUnits);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.numDefaultCorrectionFactor);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(6, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(644, 195);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "General Settings";
            // 
            // powerStationText
            // 
            this.powerStationText.Location = new System.Drawing.Point(137, 16);
            this.powerStationText.Name = "powerStationText";
            this.powerStationText.Size = new System.Drawing.Size(340, 20);
            this.powerStationText.TabIndex = 0;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(6, 19);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(107, 13);
            this.label10.TabIndex = 6;
            this.label10.Text = "Default power station";
            // 
            // notesText
            // 
            this.notesText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.notesText.Location = new System.Drawing.Point(6, 93);
            this.notesText.Multiline = true;
            this.notesText.Name = "notesText";
            this.notesText.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.notesText.Size = new System.Drawing.Size(632, 96);
            this.notesText.TabIndex = 3;
            this.notesText.WordWrap = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 77);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Report Notes";
            // 
            // ddlDisplayUnits
            // 
            this.ddlDisplayUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlDisplayUnits.FormattingEnabled = true;
            this.ddlDisplayUnits.Items.AddRange(new object[] {
            "mSv/hr",
            "Sv/hr"});
            this.ddlDisplayUnits.Location = new System.Drawing.Point(356, 46);
            this.ddlDisplayUnits.Name = "ddlDisplayUnits";
            this.ddlDisplayUnits.Size = new System.Drawing.Size(121, 21);
            this.ddlDisplayUnits.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(282, 49);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(68, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Display Units";
            // 
            // numDefaultCorrectionFactor
            // 
            this.numDefaultCorrectionFactor.DecimalPlaces = 2;
            this.numDefaultCorrectionFactor.Location = new System.Drawing.Point(137, 46);
            this.numDefaultCorrectionFactor.Name = "numDefaultCorrectionFactor";
            this.numDefaultCorrectionFactor.Size = new System.Drawing.Size(97, 20);
            this.numDefaultCorrectionFactor.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 48);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(125, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Default Correction Factor";
            // 
            // nuclidesTab
            // 
            this.nuclidesTab.Controls.Add(this.groupBox2);
            this.nuclidesTab.Location = new System.Drawing.Point(4, 22);
            this.nuclidesTab.Name = "nuclidesTab";
            this.nuclidesTab.Padding = new System.Windows.Forms.Padding(3);
            this.nuclidesTab.Size = new System.Drawing.Size(656, 519);
            this.nuclidesTab.TabIndex = 1;
            this.nuclidesTab.Text = "Nuclides";
            this.nuclidesTab.UseVisualStyleBackColor = true;
            // 
            // exportButton
            // 
            this.exportButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.exportButton.Location = new System.Drawing.Point(601, 566);
            this.exportButton.Name = "exportButton";
            this.exportButton.Size = new System.Drawing.Size(75, 23);
            this.exportButton.TabIndex = 6;
            this.exportButton.Text = "&Export";
            this.exportButton.UseVisualStyleBackColor = true;
            this.exportButton.Click += new System.EventHandler(this.exportButton_Click);
            // 
            // exportFileDialog
            // 
            this.exportFileDialog.DefaultExt = "csv";
            this.exportFileDialog.Filter = "Comma separated values (.csv)|*.csv";
            this.exportFileDialog.Title = "Export MIDA Settings";
            // 
            // MIDAReportSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(688, 601);
            this.ControlBox = false;
            this.Controls.Add(this.exportButton);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.closeButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MIDAReportSettingsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "MIDA Report Settings";
            this.Load += new System.EventHandler(this.MIDAReportSettings_Load);
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nuclideList)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.generalTab.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.evacuationERLUpperNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.iodineERLUpperNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.shelteringERLUpperNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.evacuationERLLowerNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.iodineERLLowerNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.shelteringERLLowerNumeric)).EndInit();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.infantSBRNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.childSBRNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.adultSBRNumeric)).EndInit();
            this.groupBox4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.colourCodesList)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDefaultCorrectionFactor)).EndInit();
            this.nuclidesTab.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.DataGridView nuclideList;
        private System.Windows.Forms.Button editNuclideButton;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage generalTab;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox notesText;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox ddlDisplayUnits;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numDefaultCorrectionFactor;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabPage nuclidesTab;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Button deleteColourButton;
        private System.Windows.Forms.Button editColourButton;
        private System.Windows.Forms.Button addColourButton;
        private System.Windows.Forms.DataGridView colourCodesList;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.NumericUpDown infantSBRNumeric;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.NumericUpDown childSBRNumeric;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.NumericUpDown adultSBRNumeric;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox powerStationText;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.DataGridViewTextBoxColumn nuclideNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn effectiveAdultColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn thyroidAdultColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn effectiveChildColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn thyroidChildColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn effectiveInfantColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn thyroidInfantColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn correctionFactorColumn;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.NumericUpDown evacuationERLUpperNumeric;
        private System.Windows.Forms.NumericUpDown iodineERLUpperNumeric;
        private System.Windows.Forms.NumericUpDown shelteringERLUpperNumeric;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.NumericUpDown evacuationERLLowerNumeric;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown iodineERLLowerNumeric;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown shelteringERLLowerNumeric;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button exportButton;
        private System.Windows.Forms.SaveFileDialog exportFileDialog;
        private System.Windows.Forms.DataGridViewTextBoxColumn colourColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn airborneActivityColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn evacuationTimeColumn;
    }
}
