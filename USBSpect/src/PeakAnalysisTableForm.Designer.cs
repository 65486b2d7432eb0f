namespace USBSpect
{
    partial class PeakAnalysisTableForm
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
            System.Windows.Forms.DataGridViewCellStyle energyColumnStyle = new System.Windows.Forms.DataGridViewCellStyle();
            energyColumnStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            energyColumnStyle.Format = "0.00";
            System.Windows.Forms.DataGridViewCellStyle peakEnergyColumnStyle = new System.Windows.Forms.DataGridViewCellStyle();
            peakEnergyColumnStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            peakEnergyColumnStyle.Format = "0.00";
            System.Windows.Forms.DataGridViewCellStyle fwhmColumnStyle = new System.Windows.Forms.DataGridViewCellStyle();
            fwhmColumnStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            fwhmColumnStyle.Format = "0.00";
            System.Windows.Forms.DataGridViewCellStyle netCountsColumnStyle = new System.Windows.Forms.DataGridViewCellStyle();
            netCountsColumnStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            netCountsColumnStyle.Format = "0";
            System.Windows.Forms.DataGridViewCellStyle netCpsColumnStyle = new System.Windows.Forms.DataGridViewCellStyle();
            netCpsColumnStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            netCpsColumnStyle.Format = "0.000";
            System.Windows.Forms.DataGridViewCellStyle criticalLimitColumnStyle = new System.Windows.Forms.DataGridViewCellStyle();
            criticalLimitColumnStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            criticalLimitColumnStyle.Format = "0";
            System.Windows.Forms.DataGridViewCellStyle lowerConfidenceColumnStyle = new System.Windows.Forms.DataGridViewCellStyle();
            lowerConfidenceColumnStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            lowerConfidenceColumnStyle.Format = "0";
            System.Windows.Forms.DataGridViewCellStyle upperConfidenceColumnStyle = new System.Windows.Forms.DataGridViewCellStyle();
            upperConfidenceColumnStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            upperConfidenceColumnStyle.Format = "0";
            System.Windows.Forms.DataGridViewCellStyle activityColumnStyle = new System.Windows.Forms.DataGridViewCellStyle();
            activityColumnStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            activityColumnStyle.Format = "0.00";
            this.dataGridResults = new System.Windows.Forms.DataGridView();
            this.toolStripAnalysis = new ToolStripCT();
            this.exportToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.exportDialog = new System.Windows.Forms.SaveFileDialog();
            this.sourceColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.energyColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.peakEnergyColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fwhmColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.netCountsColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.netCpsColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.criticalLimitColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lowerConfidenceColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.upperConfidenceColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.activityColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridResults)).BeginInit();
            this.toolStripAnalysis.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridResults
            // 
            this.dataGridResults.AllowUserToAddRows = false;
            this.dataGridResults.AllowUserToDeleteRows = false;
            this.dataGridResults.AllowUserToResizeColumns = false;
            this.dataGridResults.AllowUserToResizeRows = false;
            this.dataGridResults.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridResults.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridResults.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.sourceColumn,
            this.energyColumn,
            this.peakEnergyColumn,
            this.fwhmColumn,
            this.netCountsColumn,
            this.netCpsColumn,
            this.criticalLimitColumn,
            this.lowerConfidenceColumn,
            this.upperConfidenceColumn,
            this.activityColumn});
            this.dataGridResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridResults.Location = new System.Drawing.Point(0, 39);
            this.dataGridResults.Name = "dataGridResults";
            this.dataGridResults.RowHeadersVisible = false;
            this.dataGridResults.Size = new System.Drawing.Size(929, 203);
            this.dataGridResults.TabIndex = 2;
            // 
            // toolStripAnalysis
            // 
            this.toolStripAnalysis.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStripAnalysis.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportToolStripButton});
            this.toolStripAnalysis.Location = new System.Drawing.Point(0, 0);
            this.toolStripAnalysis.Name = "toolStripAnalysis";
            this.toolStripAnalysis.Size = new System.Drawing.Size(929, 39);
            this.toolStripAnalysis.TabIndex = 3;
            this.toolStripAnalysis.Text = "Analysis Toolbar";
            // 
            // exportToolStripButton
            // 
            this.exportToolStripButton.AutoSize = false;
            this.exportToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.exportToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exportToolStripButton.Name = "exportToolStripButton";
            this.exportToolStripButton.Size = new System.Drawing.Size(53, 36);
            this.exportToolStripButton.Text = "Export...";
            this.exportToolStripButton.Click += new System.EventHandler(this.exportToolStripButton_Click);
            // 
            // exportDialog
            // 
            this.exportDialog.DefaultExt = "csv";
            this.exportDialog.Filter = "csv (*.csv)|*.csv";
            this.exportDialog.Title = "Export Peak Analysis...";
            // 
            // sourceColumn
            // 
            this.sourceColumn.DataPropertyName = "NuclideName";
            this.sourceColumn.HeaderText = "Nuclide";
            this.sourceColumn.Name = "sourceColumn";
            this.sourceColumn.ReadOnly = true;
            // 
            // energyColumn
            // 
            this.energyColumn.DataPropertyName = "Energy";
            this.energyColumn.DefaultCellStyle = energyColumnStyle;
            this.energyColumn.HeaderText = "Energy (keV)";
            this.energyColumn.Name = "energyColumn";
            this.energyColumn.ReadOnly = true;
            // 
            // peakEnergyColumn
            // 
            this.peakEnergyColumn.DataPropertyName = "PeakEnergy";
            this.peakEnergyColumn.DefaultCellStyle = peakEnergyColumnStyle;
            this.peakEnergyColumn.HeaderText = "Peak (keV)";
            this.peakEnergyColumn.Name = "peakEnergyColumn";
            this.peakEnergyColumn.ReadOnly = true;
            // 
            // fwhmColumn
            // 
            this.fwhmColumn.DataPropertyName = "Fwhm";
            this.fwhmColumn.DefaultCellStyle = fwhmColumnStyle;
            this.fwhmColumn.HeaderText = "FWHM";
            this.fwhmColumn.Name = "fwhmColumn";
            this.fwhmColumn.ReadOnly = true;
            // 
            // netCountsColumn
            // 
            this.netCountsColumn.DataPropertyName = "NetCount";
            this.netCountsColumn.DefaultCellStyle = netCountsColumnStyle;
            this.netCountsColumn.HeaderText = "Net Counts";
            this.netCountsColumn.Name = "netCountsColumn";
            this.netCountsColumn.ReadOnly = true;
            // 
            // netCpsColumn
            // 
            this.netCpsColumn.DataPropertyName = "NetCps";
            this.netCpsColumn.DefaultCellStyle = netCpsColumnStyle;
            this.netCpsColumn.HeaderText = "Net cps";
            this.netCpsColumn.Name = "netCpsColumn";
            this.netCpsColumn.ReadOnly = true;
            // 
            // criticalLimitColumn
            // 
            this.criticalLimitColumn.DataPropertyName = "CriticalLimit";
            this.criticalLimitColumn.DefaultCellStyle = criticalLimitColumnStyle;
            this.criticalLimitColumn.HeaderText = "Critical Limit";
            this.criticalLimitColumn.Name = "criticalLimitColumn";
            this.criticalLimitColumn.ReadOnly = true;
            // 
            // lowerConfidenceColumn
            // 
            this.lowerConfidenceColumn.DataPropertyName = "LowerConfidenceLimit";
            this.lowerConfidenceColumn.DefaultCellStyle = lowerConfidenceColumnStyle;
            this.lowerConfidenceColumn.HeaderText = "Lower Limit";
            this.lowerConfidenceColumn.Name = "lowerConfidenceColumn";
            this.lowerConfidenceColumn.ReadOnly = true;
            // 
            // upperConfidenceColumn
            // 
            this.upperConfidenceColumn.DataPropertyName = "UpperConfidenceLimit";
            this.upperConfidenceColumn.DefaultCellStyle = upperConfidenceColumnStyle;
            this.upperConfidenceColumn.HeaderText = "Upper Limit";
            this.upperConfidenceColumn.Name = "upperConfidenceColumn";
            this.upperConfidenceColumn.ReadOnly = true;
            // 
            // activityColumn
            // 
            this.activityColumn.DataPropertyName = "Activity";
            this.activityColumn.DefaultCellStyle = activityColumnStyle;
            this.activityColumn.HeaderText = "Activity (Bq)";
            this.activityColumn.Name = "activityColumn";
            this.activityColumn.ReadOnly = true;
            // 
            // PeakAnalysisTableForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(929, 242);
            this.Controls.Add(this.dataGridResults);
            this.Controls.Add(this.toolStripAnalysis);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "PeakAnalysisTableForm";
            this.ShowInTaskbar = false;
            this.Text = "Peak Analysis Table";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridResults)).EndInit();
            this.toolStripAnalysis.ResumeLayout(false);
            this.toolStripAnalysis.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DataGridView dataGridResults;
        private ToolStripCT toolStripAnalysis;
        private System.Windows.Forms.ToolStripButton exportToolStripButton;
        private System.Windows.Forms.SaveFileDialog exportDialog;
        private System.Windows.Forms.DataGridViewTextBoxColumn sourceColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn energyColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn peakEnergyColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn fwhmColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn netCountsColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn netCpsColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn criticalLimitColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn lowerConfidenceColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn upperConfidenceColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn activityColumn;
    }
}
