namespace USBSpect {
    partial class ManageDetectorsForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.nuclidesGrid = new System.Windows.Forms.DataGridView();
            this.serialColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.typeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lastConnectedColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.createDetectorToolButton = new System.Windows.Forms.ToolStripButton();
            this.editDetectorToolButton = new System.Windows.Forms.ToolStripButton();
            this.deleteDetectorToolButton = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.nuclidesGrid)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // nuclidesGrid
            // 
            this.nuclidesGrid.AllowUserToAddRows = false;
            this.nuclidesGrid.AllowUserToDeleteRows = false;
            this.nuclidesGrid.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.AliceBlue;
            this.nuclidesGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.nuclidesGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.nuclidesGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.nuclidesGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.nuclidesGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.serialColumn,
            this.typeColumn,
            this.lastConnectedColumn});
            this.nuclidesGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nuclidesGrid.Location = new System.Drawing.Point(0, 25);
            this.nuclidesGrid.MultiSelect = false;
            this.nuclidesGrid.Name = "nuclidesGrid";
            this.nuclidesGrid.RowHeadersVisible = false;
            this.nuclidesGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.nuclidesGrid.Size = new System.Drawing.Size(726, 230);
            this.nuclidesGrid.TabIndex = 0;
            this.nuclidesGrid.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.detectorsGrid_CellMouseDoubleClick);
            this.nuclidesGrid.SelectionChanged += new System.EventHandler(this.detectorsGrid_SelectionChanged);
            this.nuclidesGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.detectorsGrid_KeyDown);
            // 
            // serialColumn
            // 
            this.serialColumn.DataPropertyName = "SerialNumber";
            this.serialColumn.HeaderText = "Serial";
            this.serialColumn.Name = "serialColumn";
            this.serialColumn.ReadOnly = true;
            // 
            // typeColumn
            // 
            this.typeColumn.DataPropertyName = "DetectorTypeString";
            this.typeColumn.HeaderText = "Detector Type";
            this.typeColumn.Name = "typeColumn";
            this.typeColumn.ReadOnly = true;
            // 
            // lastConnectedColumn
            // 
            this.lastConnectedColumn.DataPropertyName = "LastConnected";
            this.lastConnectedColumn.HeaderText = "Last Connected";
            this.lastConnectedColumn.Name = "lastConnectedColumn";
            this.lastConnectedColumn.ReadOnly = true;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createDetectorToolButton,
            this.editDetectorToolButton,
            this.deleteDetectorToolButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(726, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // createDetectorToolButton
            // 
            this.createDetectorToolButton.Image = global::USBSpect.Properties.Resources.Add;
            this.createDetectorToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.createDetectorToolButton.Name = "createDetectorToolButton";
            this.createDetectorToolButton.Size = new System.Drawing.Size(61, 22);
            this.createDetectorToolButton.Text = "Create";
            this.createDetectorToolButton.ToolTipText = "Create new detector";
            this.createDetectorToolButton.Click += new System.EventHandler(this.createDetectorToolButton_Click);
            // 
            // editDetectorToolButton
            // 
            this.editDetectorToolButton.Image = global::USBSpect.Properties.Resources.EditDocument;
            this.editDetectorToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.editDetectorToolButton.Name = "editDetectorToolButton";
            this.editDetectorToolButton.Size = new System.Drawing.Size(47, 22);
            this.editDetectorToolButton.Text = "Edit";
            this.editDetectorToolButton.ToolTipText = "Edit selected detector";
            this.editDetectorToolButton.Click += new System.EventHandler(this.editDetectorToolButton_Click);
            // 
            // deleteDetectorToolButton
            // 
            this.deleteDetectorToolButton.Image = global::USBSpect.Properties.Resources.Delete;
            this.deleteDetectorToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteDetectorToolButton.Name = "deleteDetectorToolButton";
            this.deleteDetectorToolButton.Size = new System.Drawing.Size(60, 22);
            this.deleteDetectorToolButton.Text = "Delete";
            this.deleteDetectorToolButton.ToolTipText = "Delete selected detector";
            this.deleteDetectorToolButton.Click += new System.EventHandler(this.deleteDetectorToolButton_Click);
            // 
            // ManageDetectorsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(726, 255);
            this.Controls.Add(this.nuclidesGrid);
            this.Controls.Add(this.toolStrip1);
            this.MinimizeBox = false;
            this.Name = "ManageDetectorsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Manage Detectors";
            this.Load += new System.EventHandler(this.ManageDetectorsForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nuclidesGrid)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView nuclidesGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn serialColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn typeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn lastConnectedColumn;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton editDetectorToolButton;
        private System.Windows.Forms.ToolStripButton deleteDetectorToolButton;
        private System.Windows.Forms.ToolStripButton createDetectorToolButton;
    }
}
