namespace USBSpect.Controls
{
    partial class ResolutionCalibrationControl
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResolutionCalibrationControl));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.addROIPointButton = new System.Windows.Forms.ToolStripButton();
            this.deletePointButton = new System.Windows.Forms.ToolStripButton();
            this.resetButton = new System.Windows.Forms.ToolStripButton();
            this.copyCalibrationFromButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.containerPanel = new System.Windows.Forms.Panel();
            this.xyPlotCalibration = new C1.Win.C1Chart.C1Chart();
            this.calibrationGrid = new USBSpect.CalibrationInputGrid();
            this.toolStrip1.SuspendLayout();
            this.containerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xyPlotCalibration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.calibrationGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addROIPointButton,
            this.deletePointButton,
            this.resetButton,
            this.copyCalibrationFromButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(624, 25);
            this.toolStrip1.TabIndex = 41;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // addROIPointButton
            // 
            this.addROIPointButton.Image = global::USBSpect.Properties.Resources.Add;
            this.addROIPointButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addROIPointButton.Name = "addROIPointButton";
            this.addROIPointButton.Size = new System.Drawing.Size(138, 22);
            this.addROIPointButton.Text = "Add Active ROI Point";
            this.addROIPointButton.Click += new System.EventHandler(this.addROIPointButton_Click);
            // 
            // deletePointButton
            // 
            this.deletePointButton.Image = global::USBSpect.Properties.Resources.Delete;
            this.deletePointButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deletePointButton.Name = "deletePointButton";
            this.deletePointButton.Size = new System.Drawing.Size(91, 22);
            this.deletePointButton.Text = "Delete Point";
            this.deletePointButton.Click += new System.EventHandler(this.deletePointButton_Click);
            // 
            // resetButton
            // 
            this.resetButton.Image = global::USBSpect.Properties.Resources.Delete;
            this.resetButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.resetButton.Name = "resetButton";
            this.resetButton.Size = new System.Drawing.Size(55, 22);
            this.resetButton.Text = "Reset";
            this.resetButton.Click += new System.EventHandler(this.resetButton_Click);
            // 
            // copyCalibrationFromButton
            // 
            this.copyCalibrationFromButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.copyCalibrationFromButton.Image = global::USBSpect.Properties.Resources.Import;
            this.copyCalibrationFromButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.copyCalibrationFromButton.Name = "copyCalibrationFromButton";
            this.copyCalibrationFromButton.Size = new System.Drawing.Size(149, 22);
            this.copyCalibrationFromButton.Text = "Copy Calibration From...";
            this.copyCalibrationFromButton.ToolTipText = "Copy Calibration from another measurement";
            this.copyCalibrationFromButton.DropDownOpening += new System.EventHandler(this.copyCalibrationFromButton_DropDownOpening);
            // 
            // containerPanel
            // 
            this.containerPanel.Controls.Add(this.xyPlotCalibration);
            this.containerPanel.Controls.Add(this.calibrationGrid);
            this.containerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.containerPanel.Location = new System.Drawing.Point(0, 25);
            this.containerPanel.Name = "containerPanel";
            this.containerPanel.Size = new System.Drawing.Size(624, 335);
            this.containerPanel.TabIndex = 42;
            // 
            // xyPlotCalibration
            // 
            this.xyPlotCalibration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.xyPlotCalibration.BackColor = System.Drawing.SystemColors.Control;
            this.xyPlotCalibration.Location = new System.Drawing.Point(224, 1);
            this.xyPlotCalibration.Name = "xyPlotCalibration";
            this.xyPlotCalibration.PropBag = resources.GetString("xyPlotCalibration.PropBag");
            this.xyPlotCalibration.Size = new System.Drawing.Size(398, 332);
            this.xyPlotCalibration.TabIndex = 44;
            // 
            // calibrationGrid
            // 
            this.calibrationGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.calibrationGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left));
            this.calibrationGrid.AutoClipboard = true;
            this.calibrationGrid.ColumnInfo = "10,0,0,0,0,95,Columns:0{Width:19;}\t1{Width:19;}\t2{Width:19;}\t3{Width:19;}\t4{Width:19;" +
    "}\t5{Width:19;}\t6{Width:19;}\t7{Width:19;}\t8{Width:19;}\t9{Width:19;}\t";
            this.calibrationGrid.DataSource = null;
            this.calibrationGrid.IsReadOnly = false;
            this.calibrationGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveDown;
            this.calibrationGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveDown;
            this.calibrationGrid.Location = new System.Drawing.Point(2, 2);
            this.calibrationGrid.Name = "calibrationGrid";
            this.calibrationGrid.Rows.DefaultSize = 19;
            this.calibrationGrid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.calibrationGrid.ShowErrors = true;
            this.calibrationGrid.Size = new System.Drawing.Size(219, 329);
            this.calibrationGrid.StyleInfo = resources.GetString("calibrationGrid.StyleInfo");
            this.calibrationGrid.TabIndex = 43;
            // 
            // ResolutionCalibrationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.containerPanel);
            this.Controls.Add(this.toolStrip1);
            this.Name = "ResolutionCalibrationControl";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Size = new System.Drawing.Size(624, 360);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.containerPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xyPlotCalibration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.calibrationGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton deletePointButton;
        private System.Windows.Forms.ToolStripButton resetButton;
        private System.Windows.Forms.ToolStripDropDownButton copyCalibrationFromButton;
        private System.Windows.Forms.ToolStripButton addROIPointButton;
        private System.Windows.Forms.Panel containerPanel;
        private C1.Win.C1Chart.C1Chart xyPlotCalibration;
        private CalibrationInputGrid calibrationGrid;
    }
}
