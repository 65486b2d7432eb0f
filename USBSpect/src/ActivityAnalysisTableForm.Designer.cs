namespace USBSpect
{
    partial class ActivityAnalysisTableForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivityAnalysisTableForm));
            this.dataGridResults = new System.Windows.Forms.DataGridView();
            this.toolStripAnalysis = new ToolStripCT();
            this.exportToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.exportDialog = new System.Windows.Forms.SaveFileDialog();
            this.EnergyLineAnalysisId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sourceColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Energy = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.resultColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.uncertaintyColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mdaColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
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
            this.EnergyLineAnalysisId,
            this.sourceColumn,
            this.Energy,
            this.resultColumn,
            this.uncertaintyColumn,
            this.mdaColumn});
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
            this.exportToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("exportToolStripButton.Image")));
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
            this.exportDialog.Title = "Export Activity Analysis...";
            // 
            // EnergyLineAnalysisId
            // 
            this.EnergyLineAnalysisId.DataPropertyName = "EnergyLineAnalysisId";
            this.EnergyLineAnalysisId.HeaderText = "EnergyLineAnalysisId";
            this.EnergyLineAnalysisId.Name = "EnergyLineAnalysisId";
            this.EnergyLineAnalysisId.ReadOnly = true;
            this.EnergyLineAnalysisId.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.EnergyLineAnalysisId.Visible = false;
            // 
            // sourceColumn
            // 
            this.sourceColumn.DataPropertyName = "RadiationSourceName";
            this.sourceColumn.HeaderText = "Source";
            this.sourceColumn.Name = "sourceColumn";
            this.sourceColumn.ReadOnly = true;
            // 
            // Energy
            // 
            this.Energy.DataPropertyName = "EnergyString";
            this.Energy.HeaderText = "Energy (keV)";
            this.Energy.Name = "Energy";
            this.Energy.ReadOnly = true;
            // 
            // resultColumn
            // 
            this.resultColumn.DataPropertyName = "ResultString";
            this.resultColumn.HeaderText = "Result (Bq)";
            this.resultColumn.Name = "resultColumn";
            this.resultColumn.ReadOnly = true;
            // 
            // uncertaintyColumn
            // 
            this.uncertaintyColumn.DataPropertyName = "UncertaintyString";
            this.uncertaintyColumn.HeaderText = "Uncertainty (Bq)";
            this.uncertaintyColumn.Name = "uncertaintyColumn";
            this.uncertaintyColumn.ReadOnly = true;
            // 
            // mdaColumn
            // 
            this.mdaColumn.DataPropertyName = "MDAString";
            this.mdaColumn.HeaderText = "MDA (Bq)";
            this.mdaColumn.Name = "mdaColumn";
            this.mdaColumn.ReadOnly = true;
            // 
            // ActivityAnalysisTableForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(929, 242);
            this.Controls.Add(this.dataGridResults);
            this.Controls.Add(this.toolStripAnalysis);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "ActivityAnalysisTableForm";
            this.ShowInTaskbar = false;
            this.Text = "Activity Analysis Table";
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
        private System.Windows.Forms.DataGridViewTextBoxColumn EnergyLineAnalysisId;
        private System.Windows.Forms.DataGridViewTextBoxColumn sourceColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn Energy;
        private System.Windows.Forms.DataGridViewTextBoxColumn resultColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn uncertaintyColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn mdaColumn;
    }
}
