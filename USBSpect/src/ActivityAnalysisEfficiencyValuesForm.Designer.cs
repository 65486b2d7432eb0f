namespace USBSpect
{
    partial class ActivityAnalysisEfficiencyValuesForm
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
            this.containerDropdown = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.efficiencyDropdown = new System.Windows.Forms.ComboBox();
            this.resultsGrid = new System.Windows.Forms.DataGridView();
            this.applyButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.nuclideColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.energyLineColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PeakROIWidthFactorColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.keColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.resultsGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // containerDropdown
            // 
            this.containerDropdown.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.containerDropdown.FormattingEnabled = true;
            this.containerDropdown.Location = new System.Drawing.Point(107, 7);
            this.containerDropdown.Name = "containerDropdown";
            this.containerDropdown.Size = new System.Drawing.Size(170, 21);
            this.containerDropdown.TabIndex = 0;
            this.containerDropdown.SelectedIndexChanged += new System.EventHandler(this.containerDropdown_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Select Geometry:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 34);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(86, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Select Efficiency";
            // 
            // efficiencyDropdown
            // 
            this.efficiencyDropdown.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.efficiencyDropdown.FormattingEnabled = true;
            this.efficiencyDropdown.Location = new System.Drawing.Point(107, 34);
            this.efficiencyDropdown.Name = "efficiencyDropdown";
            this.efficiencyDropdown.Size = new System.Drawing.Size(170, 21);
            this.efficiencyDropdown.TabIndex = 1;
            this.efficiencyDropdown.SelectedIndexChanged += new System.EventHandler(this.efficiencyDropdown_SelectedIndexChanged);
            // 
            // resultsGrid
            // 
            this.resultsGrid.AllowUserToAddRows = false;
            this.resultsGrid.AllowUserToDeleteRows = false;
            this.resultsGrid.AllowUserToOrderColumns = true;
            this.resultsGrid.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.AliceBlue;
            this.resultsGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.resultsGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.resultsGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.resultsGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.resultsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.resultsGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.nuclideColumn,
            this.energyLineColumn,
            this.PeakROIWidthFactorColumn,
            this.keColumn});
            this.resultsGrid.Location = new System.Drawing.Point(16, 83);
            this.resultsGrid.MultiSelect = false;
            this.resultsGrid.Name = "resultsGrid";
            this.resultsGrid.ReadOnly = true;
            this.resultsGrid.RowHeadersVisible = false;
            this.resultsGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.resultsGrid.Size = new System.Drawing.Size(490, 336);
            this.resultsGrid.TabIndex = 2;
            // 
            // applyButton
            // 
            this.applyButton.Enabled = false;
            this.applyButton.Location = new System.Drawing.Point(181, 425);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new System.Drawing.Size(75, 23);
            this.applyButton.TabIndex = 3;
            this.applyButton.Text = "&Apply";
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(263, 425);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "&Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 67);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(113, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "New Efficiency Values";
            // 
            // nuclideColumn
            // 
            this.nuclideColumn.DataPropertyName = "NuclideName";
            this.nuclideColumn.HeaderText = "Radionuclide";
            this.nuclideColumn.Name = "nuclideColumn";
            this.nuclideColumn.ReadOnly = true;
            // 
            // energyLineColumn
            // 
            this.energyLineColumn.DataPropertyName = "Energy";
            this.energyLineColumn.HeaderText = "Emission Line (keV)";
            this.energyLineColumn.Name = "energyLineColumn";
            this.energyLineColumn.ReadOnly = true;
            // 
            // PeakROIWidthFactorColumn
            // 
            this.PeakROIWidthFactorColumn.DataPropertyName = "PeakROIWidthFactorString";
            this.PeakROIWidthFactorColumn.HeaderText = "Peak ROI Width Factor";
            this.PeakROIWidthFactorColumn.Name = "PeakROIWidthFactorColumn";
            this.PeakROIWidthFactorColumn.ReadOnly = true;
            // 
            // keColumn
            // 
            this.keColumn.DataPropertyName = "keString";
            this.keColumn.HeaderText = "ke (Bq/cps)";
            this.keColumn.Name = "keColumn";
            this.keColumn.ReadOnly = true;
            // 
            // ActivityAnalysisEfficiencyValuesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(518, 460);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.applyButton);
            this.Controls.Add(this.resultsGrid);
            this.Controls.Add(this.efficiencyDropdown);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.containerDropdown);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ActivityAnalysisEfficiencyValuesForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Manage Radionuclide Efficiency Values";
            this.Load += new System.EventHandler(this.ActivityAnalysisEfficiencyValues_Load);
            ((System.ComponentModel.ISupportInitialize)(this.resultsGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ComboBox containerDropdown;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox efficiencyDropdown;
        private System.Windows.Forms.DataGridView resultsGrid;
        private System.Windows.Forms.Button applyButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DataGridViewTextBoxColumn nuclideColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn energyLineColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn PeakROIWidthFactorColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn keColumn;
    }
}
