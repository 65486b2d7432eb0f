namespace USBSpect
{
    partial class EditNuclideForm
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditNuclideForm));
            this.nuclideGroup = new System.Windows.Forms.GroupBox();
            this.halfLifeText = new System.Windows.Forms.TextBox();
            this.halfLifeUnitsCombo = new System.Windows.Forms.ComboBox();
            this.nameText = new System.Windows.Forms.TextBox();
            this.nameTitle = new System.Windows.Forms.Label();
            this.categoriesGroup = new System.Windows.Forms.GroupBox();
            this.categoriesList = new System.Windows.Forms.CheckedListBox();
            this.nobleGasCheck = new System.Windows.Forms.CheckBox();
            this.equilibriumCheck = new System.Windows.Forms.CheckBox();
            this.isomerCheck = new System.Windows.Forms.CheckBox();
            this.halflifeTitle = new System.Windows.Forms.Label();
            this.massNumeric = new System.Windows.Forms.NumericUpDown();
            this.massTitle = new System.Windows.Forms.Label();
            this.elementText = new System.Windows.Forms.TextBox();
            this.elementTitle = new System.Windows.Forms.Label();
            this.energyGroup = new System.Windows.Forms.GroupBox();
            this.energyLinesList = new System.Windows.Forms.DataGridView();
            this.energyLineTool = new System.Windows.Forms.ToolStrip();
            this.addEnergyLineButton = new System.Windows.Forms.ToolStripButton();
            this.editEnergyLineButton = new System.Windows.Forms.ToolStripButton();
            this.deleteEnergyLineButton = new System.Windows.Forms.ToolStripButton();
            this.cancelButton = new System.Windows.Forms.Button();
            this.saveButton = new System.Windows.Forms.Button();
            this.energyColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.intensityColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.relativeIntensityColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.customColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.nuclideGroup.SuspendLayout();
            this.categoriesGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.massNumeric)).BeginInit();
            this.energyGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.energyLinesList)).BeginInit();
            this.energyLineTool.SuspendLayout();
            this.SuspendLayout();
            // 
            // nuclideGroup
            // 
            this.nuclideGroup.Controls.Add(this.halfLifeText);
            this.nuclideGroup.Controls.Add(this.halfLifeUnitsCombo);
            this.nuclideGroup.Controls.Add(this.nameText);
            this.nuclideGroup.Controls.Add(this.nameTitle);
            this.nuclideGroup.Controls.Add(this.categoriesGroup);
            this.nuclideGroup.Controls.Add(this.nobleGasCheck);
            this.nuclideGroup.Controls.Add(this.equilibriumCheck);
            this.nuclideGroup.Controls.Add(this.isomerCheck);
            this.nuclideGroup.Controls.Add(this.halflifeTitle);
            this.nuclideGroup.Controls.Add(this.massNumeric);
            this.nuclideGroup.Controls.Add(this.massTitle);
            this.nuclideGroup.Controls.Add(this.elementText);
            this.nuclideGroup.Controls.Add(this.elementTitle);
            this.nuclideGroup.Location = new System.Drawing.Point(13, 13);
            this.nuclideGroup.Name = "nuclideGroup";
            this.nuclideGroup.Size = new System.Drawing.Size(547, 223);
            this.nuclideGroup.TabIndex = 0;
            this.nuclideGroup.TabStop = false;
            this.nuclideGroup.Text = "Nuclide Details";
            // 
            // halfLifeText
            // 
            this.halfLifeText.Location = new System.Drawing.Point(89, 99);
            this.halfLifeText.Name = "halfLifeText";
            this.halfLifeText.Size = new System.Drawing.Size(76, 20);
            this.halfLifeText.TabIndex = 2;
            this.halfLifeText.TextChanged += new System.EventHandler(this.halfLifeText_TextChanged);
            this.halfLifeText.Validating += new System.ComponentModel.CancelEventHandler(this.halfLifeText_Validating);
            // 
            // halfLifeUnitsCombo
            // 
            this.halfLifeUnitsCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.halfLifeUnitsCombo.FormattingEnabled = true;
            this.halfLifeUnitsCombo.Location = new System.Drawing.Point(172, 99);
            this.halfLifeUnitsCombo.Name = "halfLifeUnitsCombo";
            this.halfLifeUnitsCombo.Size = new System.Drawing.Size(82, 21);
            this.halfLifeUnitsCombo.TabIndex = 3;
            this.halfLifeUnitsCombo.SelectedValueChanged += new System.EventHandler(this.halfLifeUnitsCombo_SelectedValueChanged);
            // 
            // nameText
            // 
            this.nameText.Enabled = false;
            this.nameText.Location = new System.Drawing.Point(89, 19);
            this.nameText.Name = "nameText";
            this.nameText.ReadOnly = true;
            this.nameText.Size = new System.Drawing.Size(100, 20);
            this.nameText.TabIndex = 0;
            this.nameText.TabStop = false;
            // 
            // nameTitle
            // 
            this.nameTitle.AutoSize = true;
            this.nameTitle.Location = new System.Drawing.Point(6, 22);
            this.nameTitle.Name = "nameTitle";
            this.nameTitle.Size = new System.Drawing.Size(77, 13);
            this.nameTitle.TabIndex = 9;
            this.nameTitle.Text = "Nuclide Name:";
            // 
            // categoriesGroup
            // 
            this.categoriesGroup.Controls.Add(this.categoriesList);
            this.categoriesGroup.Location = new System.Drawing.Point(260, 19);
            this.categoriesGroup.Name = "categoriesGroup";
            this.categoriesGroup.Size = new System.Drawing.Size(281, 198);
            this.categoriesGroup.TabIndex = 7;
            this.categoriesGroup.TabStop = false;
            this.categoriesGroup.Text = "Categories";
            // 
            // categoriesList
            // 
            this.categoriesList.CheckOnClick = true;
            this.categoriesList.FormattingEnabled = true;
            this.categoriesList.Location = new System.Drawing.Point(7, 20);
            this.categoriesList.Name = "categoriesList";
            this.categoriesList.Size = new System.Drawing.Size(268, 169);
            this.categoriesList.TabIndex = 0;
            // 
            // nobleGasCheck
            // 
            this.nobleGasCheck.AutoSize = true;
            this.nobleGasCheck.Location = new System.Drawing.Point(89, 169);
            this.nobleGasCheck.Name = "nobleGasCheck";
            this.nobleGasCheck.Size = new System.Drawing.Size(76, 17);
            this.nobleGasCheck.TabIndex = 6;
            this.nobleGasCheck.Text = "Noble Gas";
            this.nobleGasCheck.UseVisualStyleBackColor = true;
            // 
            // equilibriumCheck
            // 
            this.equilibriumCheck.AutoSize = true;
            this.equilibriumCheck.Location = new System.Drawing.Point(89, 146);
            this.equilibriumCheck.Name = "equilibriumCheck";
            this.equilibriumCheck.Size = new System.Drawing.Size(76, 17);
            this.equilibriumCheck.TabIndex = 5;
            this.equilibriumCheck.Text = "Equilibrium";
            this.equilibriumCheck.UseVisualStyleBackColor = true;
            this.equilibriumCheck.CheckedChanged += new System.EventHandler(this.equilibriumCheck_CheckedChanged);
            // 
            // isomerCheck
            // 
            this.isomerCheck.AutoSize = true;
            this.isomerCheck.Location = new System.Drawing.Point(89, 123);
            this.isomerCheck.Name = "isomerCheck";
            this.isomerCheck.Size = new System.Drawing.Size(57, 17);
            this.isomerCheck.TabIndex = 4;
            this.isomerCheck.Text = "Isomer";
            this.isomerCheck.UseVisualStyleBackColor = true;
            this.isomerCheck.CheckedChanged += new System.EventHandler(this.isomerCheck_CheckedChanged);
            // 
            // halflifeTitle
            // 
            this.halflifeTitle.AutoSize = true;
            this.halflifeTitle.Location = new System.Drawing.Point(6, 99);
            this.halflifeTitle.Name = "halflifeTitle";
            this.halflifeTitle.Size = new System.Drawing.Size(49, 13);
            this.halflifeTitle.TabIndex = 4;
            this.halflifeTitle.Text = "Half Life:";
            // 
            // massNumeric
            // 
            this.massNumeric.Location = new System.Drawing.Point(89, 73);
            this.massNumeric.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.massNumeric.Name = "massNumeric";
            this.massNumeric.Size = new System.Drawing.Size(56, 20);
            this.massNumeric.TabIndex = 1;
            this.massNumeric.ValueChanged += new System.EventHandler(this.massNumeric_ValueChanged);
            // 
            // massTitle
            // 
            this.massTitle.AutoSize = true;
            this.massTitle.Location = new System.Drawing.Point(6, 73);
            this.massTitle.Name = "massTitle";
            this.massTitle.Size = new System.Drawing.Size(70, 13);
            this.massTitle.TabIndex = 2;
            this.massTitle.Text = "Atomic Mass:";
            // 
            // elementText
            // 
            this.elementText.Location = new System.Drawing.Point(89, 45);
            this.elementText.MaxLength = 9;
            this.elementText.Name = "elementText";
            this.elementText.Size = new System.Drawing.Size(100, 20);
            this.elementText.TabIndex = 0;
            this.elementText.TextChanged += new System.EventHandler(this.elementText_TextChanged);
            // 
            // elementTitle
            // 
            this.elementTitle.AutoSize = true;
            this.elementTitle.Location = new System.Drawing.Point(6, 48);
            this.elementTitle.Name = "elementTitle";
            this.elementTitle.Size = new System.Drawing.Size(48, 13);
            this.elementTitle.TabIndex = 0;
            this.elementTitle.Text = "Element:";
            // 
            // energyGroup
            // 
            this.energyGroup.Controls.Add(this.energyLinesList);
            this.energyGroup.Controls.Add(this.energyLineTool);
            this.energyGroup.Location = new System.Drawing.Point(13, 242);
            this.energyGroup.Name = "energyGroup";
            this.energyGroup.Size = new System.Drawing.Size(547, 187);
            this.energyGroup.TabIndex = 1;
            this.energyGroup.TabStop = false;
            this.energyGroup.Text = "Energy Lines";
            // 
            // energyLinesList
            // 
            this.energyLinesList.AllowUserToAddRows = false;
            this.energyLinesList.AllowUserToDeleteRows = false;
            this.energyLinesList.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.AliceBlue;
            this.energyLinesList.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.energyLinesList.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.energyLinesList.BackgroundColor = System.Drawing.SystemColors.Window;
            this.energyLinesList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.energyLinesList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.energyColumn,
            this.intensityColumn,
            this.relativeIntensityColumn,
            this.customColumn});
            this.energyLinesList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.energyLinesList.Location = new System.Drawing.Point(3, 39);
            this.energyLinesList.MultiSelect = false;
            this.energyLinesList.Name = "energyLinesList";
            this.energyLinesList.RowHeadersVisible = false;
            this.energyLinesList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.energyLinesList.Size = new System.Drawing.Size(541, 145);
            this.energyLinesList.TabIndex = 1;
            this.energyLinesList.SelectionChanged += new System.EventHandler(this.energyLinesList_SelectionChanged);
            // 
            // energyLineTool
            // 
            this.energyLineTool.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.energyLineTool.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addEnergyLineButton,
            this.editEnergyLineButton,
            this.deleteEnergyLineButton});
            this.energyLineTool.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.energyLineTool.Location = new System.Drawing.Point(3, 16);
            this.energyLineTool.Name = "energyLineTool";
            this.energyLineTool.Size = new System.Drawing.Size(541, 23);
            this.energyLineTool.TabIndex = 0;
            // 
            // addEnergyLineButton
            // 
            this.addEnergyLineButton.Image = global::USBSpect.Properties.Resources.Add;
            this.addEnergyLineButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addEnergyLineButton.Name = "addEnergyLineButton";
            this.addEnergyLineButton.Size = new System.Drawing.Size(49, 20);
            this.addEnergyLineButton.Text = "Add";
            this.addEnergyLineButton.ToolTipText = "Create new detector";
            this.addEnergyLineButton.Click += new System.EventHandler(this.addEnergyLineButton_Click);
            // 
            // editEnergyLineButton
            // 
            this.editEnergyLineButton.Image = global::USBSpect.Properties.Resources.EditDocument;
            this.editEnergyLineButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.editEnergyLineButton.Name = "editEnergyLineButton";
            this.editEnergyLineButton.Size = new System.Drawing.Size(47, 20);
            this.editEnergyLineButton.Text = "Edit";
            this.editEnergyLineButton.ToolTipText = "Edit selected detector";
            this.editEnergyLineButton.Click += new System.EventHandler(this.editEnergyLineButton_Click);
            // 
            // deleteEnergyLineButton
            // 
            this.deleteEnergyLineButton.Image = global::USBSpect.Properties.Resources.Delete;
            this.deleteEnergyLineButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteEnergyLineButton.Name = "deleteEnergyLineButton";
            this.deleteEnergyLineButton.Size = new System.Drawing.Size(60, 20);
            this.deleteEnergyLineButton.Text = "Delete";
            this.deleteEnergyLineButton.ToolTipText = "Delete selected detector";
            this.deleteEnergyLineButton.Click += new System.EventHandler(this.deleteEnergyLineButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(278, 435);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // saveButton
            // 
            this.saveButton.Location = new System.Drawing.Point(197, 435);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(75, 23);
            this.saveButton.TabIndex = 2;
            this.saveButton.Text = "Save";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // energyColumn
            // 
            this.energyColumn.DataPropertyName = "Energy";
            this.energyColumn.HeaderText = "Energy (keV)";
            this.energyColumn.Name = "energyColumn";
            this.energyColumn.ReadOnly = true;
            // 
            // intensityColumn
            // 
            this.intensityColumn.DataPropertyName = "Intensity";
            this.intensityColumn.HeaderText = "Intensity";
            this.intensityColumn.Name = "intensityColumn";
            this.intensityColumn.ReadOnly = true;
            // 
            // relativeIntensityColumn
            // 
            this.relativeIntensityColumn.DataPropertyName = "EmissionProbability";
            this.relativeIntensityColumn.HeaderText = "Emission Probability (%)";
            this.relativeIntensityColumn.Name = "relativeIntensityColumn";
            this.relativeIntensityColumn.ReadOnly = true;
            // 
            // customColumn
            // 
            this.customColumn.DataPropertyName = "IsCustomImage";
            this.customColumn.HeaderText = "Custom";
            this.customColumn.Name = "customColumn";
            this.customColumn.ReadOnly = true;
            this.customColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.customColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // EditNuclideForm
            // 
            this.AcceptButton = this.saveButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(572, 470);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.energyGroup);
            this.Controls.Add(this.nuclideGroup);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "EditNuclideForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Nuclide";
            this.nuclideGroup.ResumeLayout(false);
            this.nuclideGroup.PerformLayout();
            this.categoriesGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.massNumeric)).EndInit();
            this.energyGroup.ResumeLayout(false);
            this.energyGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.energyLinesList)).EndInit();
            this.energyLineTool.ResumeLayout(false);
            this.energyLineTool.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

		private System.Windows.Forms.GroupBox nuclideGroup;
        private System.Windows.Forms.NumericUpDown massNumeric;
        private System.Windows.Forms.Label massTitle;
        private System.Windows.Forms.TextBox elementText;
        private System.Windows.Forms.Label elementTitle;
        private System.Windows.Forms.GroupBox energyGroup;
        private System.Windows.Forms.GroupBox categoriesGroup;
        private System.Windows.Forms.TextBox nameText;
        private System.Windows.Forms.Label nameTitle;
        private System.Windows.Forms.CheckedListBox categoriesList;
        private System.Windows.Forms.CheckBox nobleGasCheck;
        private System.Windows.Forms.CheckBox equilibriumCheck;
        private System.Windows.Forms.CheckBox isomerCheck;
        private System.Windows.Forms.Label halflifeTitle;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.DataGridView energyLinesList;
        private System.Windows.Forms.ToolStrip energyLineTool;
        private System.Windows.Forms.ToolStripButton addEnergyLineButton;
        private System.Windows.Forms.ToolStripButton editEnergyLineButton;
        private System.Windows.Forms.ToolStripButton deleteEnergyLineButton;
        private System.Windows.Forms.ComboBox halfLifeUnitsCombo;
        private System.Windows.Forms.TextBox halfLifeText;
        private System.Windows.Forms.DataGridViewTextBoxColumn energyColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn intensityColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn relativeIntensityColumn;
        private System.Windows.Forms.DataGridViewImageColumn customColumn;
    }
}
