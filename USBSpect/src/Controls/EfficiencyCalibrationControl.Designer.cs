namespace USBSpect.Controls
{
    partial class EfficiencyCalibrationControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.addPointButton = new System.Windows.Forms.ToolStripButton();
            this.deletePointButton = new System.Windows.Forms.ToolStripButton();
            this.orderLabel = new System.Windows.Forms.ToolStripLabel();
            this.orderCombo = new System.Windows.Forms.ToolStripComboBox();
            this.saveFavouriteButton = new System.Windows.Forms.ToolStripButton();
            this.favouritesButton = new System.Windows.Forms.ToolStripButton();
            this.pointsGrid = new System.Windows.Forms.DataGridView();
            this.energyColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.efficiencyColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.errorColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fittedColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pointsGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addPointButton,
            this.deletePointButton,
            this.orderLabel,
            this.orderCombo,
            this.saveFavouriteButton,
            this.favouritesButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(616, 25);
            this.toolStrip1.TabIndex = 0;
            // 
            // addPointButton
            // 
            this.addPointButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.addPointButton.Name = "addPointButton";
            this.addPointButton.Text = "Add Point...";
            this.addPointButton.ToolTipText = "Add a point from a certified source in the spectrum";
            this.addPointButton.Click += new System.EventHandler(this.addPointButton_Click);
            // 
            // deletePointButton
            // 
            this.deletePointButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.deletePointButton.Name = "deletePointButton";
            this.deletePointButton.Text = "Delete Point";
            this.deletePointButton.Click += new System.EventHandler(this.deletePointButton_Click);
            // 
            // orderLabel
            // 
            this.orderLabel.Name = "orderLabel";
            this.orderLabel.Text = "Order of fit:";
            // 
            // orderCombo
            // 
            this.orderCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.orderCombo.Name = "orderCombo";
            this.orderCombo.Size = new System.Drawing.Size(40, 25);
            this.orderCombo.SelectedIndexChanged += new System.EventHandler(this.orderCombo_SelectedIndexChanged);
            // 
            // saveFavouriteButton
            // 
            this.saveFavouriteButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.saveFavouriteButton.Name = "saveFavouriteButton";
            this.saveFavouriteButton.Text = "Save As Favourite...";
            this.saveFavouriteButton.Click += new System.EventHandler(this.saveFavouriteButton_Click);
            // 
            // favouritesButton
            // 
            this.favouritesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.favouritesButton.Name = "favouritesButton";
            this.favouritesButton.Text = "Organise Favourites...";
            this.favouritesButton.Click += new System.EventHandler(this.favouritesButton_Click);
            // 
            // pointsGrid
            // 
            this.pointsGrid.AllowUserToAddRows = false;
            this.pointsGrid.AllowUserToDeleteRows = false;
            this.pointsGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.pointsGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.energyColumn,
            this.efficiencyColumn,
            this.errorColumn,
            this.fittedColumn});
            this.pointsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pointsGrid.Location = new System.Drawing.Point(0, 25);
            this.pointsGrid.MultiSelect = false;
            this.pointsGrid.Name = "pointsGrid";
            this.pointsGrid.ReadOnly = true;
            this.pointsGrid.RowHeadersVisible = false;
            this.pointsGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.pointsGrid.Size = new System.Drawing.Size(616, 309);
            this.pointsGrid.TabIndex = 1;
            // 
            // energyColumn
            // 
            this.energyColumn.HeaderText = "Energy (keV)";
            this.energyColumn.Name = "energyColumn";
            // 
            // efficiencyColumn
            // 
            this.efficiencyColumn.HeaderText = "Efficiency";
            this.efficiencyColumn.Name = "efficiencyColumn";
            // 
            // errorColumn
            // 
            this.errorColumn.HeaderText = "Uncertainty";
            this.errorColumn.Name = "errorColumn";
            // 
            // fittedColumn
            // 
            this.fittedColumn.HeaderText = "Fitted Efficiency";
            this.fittedColumn.Name = "fittedColumn";
            // 
            // EfficiencyCalibrationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pointsGrid);
            this.Controls.Add(this.toolStrip1);
            this.Name = "EfficiencyCalibrationControl";
            this.Size = new System.Drawing.Size(616, 334);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pointsGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton addPointButton;
        private System.Windows.Forms.ToolStripButton deletePointButton;
        private System.Windows.Forms.ToolStripLabel orderLabel;
        private System.Windows.Forms.ToolStripComboBox orderCombo;
        private System.Windows.Forms.ToolStripButton saveFavouriteButton;
        private System.Windows.Forms.ToolStripButton favouritesButton;
        private System.Windows.Forms.DataGridView pointsGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn energyColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn efficiencyColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn errorColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn fittedColumn;
    }
}
