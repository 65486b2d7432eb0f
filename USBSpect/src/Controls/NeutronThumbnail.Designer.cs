namespace USBSpect.Controls
{
    partial class NeutronThumbnail
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTipControl = new System.Windows.Forms.ToolTip(this.components);
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deviceSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.measurementInformationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mainPanel = new System.Windows.Forms.Panel();
            this.countsTitleLabel = new System.Windows.Forms.Label();
            this.nameText = new System.Windows.Forms.Label();
            this.countsLabel = new System.Windows.Forms.Label();
            this.toolStripTop = new ToolStripCT();
            this.toolStripButtonEnable = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonVisible = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonClose = new System.Windows.Forms.ToolStripButton();
            this.contextMenuStrip1.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.toolStripTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.copyToolStripMenuItem.Text = "Copy";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // deviceSettingsToolStripMenuItem
            // 
            this.deviceSettingsToolStripMenuItem.Name = "deviceSettingsToolStripMenuItem";
            this.deviceSettingsToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.deviceSettingsToolStripMenuItem.Text = "Device Settings...";
            this.deviceSettingsToolStripMenuItem.ToolTipText = "Display Device / Measurement Settings";
            this.deviceSettingsToolStripMenuItem.Click += new System.EventHandler(this.deviceSettingsToolStripMenuItem_Click);
            // 
            // measurementInformationToolStripMenuItem
            // 
            this.measurementInformationToolStripMenuItem.Name = "measurementInformationToolStripMenuItem";
            this.measurementInformationToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.measurementInformationToolStripMenuItem.Text = "Measurement Information...";
            this.measurementInformationToolStripMenuItem.Click += new System.EventHandler(this.measurementInformationToolStripMenuItem_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToolStripMenuItem,
            this.deviceSettingsToolStripMenuItem,
            this.measurementInformationToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(223, 70);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // mainPanel
            // 
            this.mainPanel.BackColor = System.Drawing.Color.Black;
            this.mainPanel.ContextMenuStrip = this.contextMenuStrip1;
            this.mainPanel.Controls.Add(this.countsTitleLabel);
            this.mainPanel.Controls.Add(this.nameText);
            this.mainPanel.Controls.Add(this.countsLabel);
            this.mainPanel.Controls.Add(this.toolStripTop);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Location = new System.Drawing.Point(2, 2);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(93, 96);
            this.mainPanel.TabIndex = 2;
            this.mainPanel.Click += new System.EventHandler(this.countView_Click);
            // 
            // countsTitleLabel
            // 
            this.countsTitleLabel.ContextMenuStrip = this.contextMenuStrip1;
            this.countsTitleLabel.Font = new System.Drawing.Font("Courier New", 10F);
            this.countsTitleLabel.ForeColor = System.Drawing.Color.White;
            this.countsTitleLabel.Location = new System.Drawing.Point(8, 52);
            this.countsTitleLabel.Name = "countsTitleLabel";
            this.countsTitleLabel.Size = new System.Drawing.Size(80, 18);
            this.countsTitleLabel.TabIndex = 1;
            this.countsTitleLabel.Text = "Counts";
            this.countsTitleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.countsTitleLabel.Click += new System.EventHandler(this.countView_Click);
            // 
            // nameText
            // 
            this.nameText.BackColor = System.Drawing.SystemColors.Control;
            this.nameText.ContextMenuStrip = this.contextMenuStrip1;
            this.nameText.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.nameText.Location = new System.Drawing.Point(0, 81);
            this.nameText.Name = "nameText";
            this.nameText.Size = new System.Drawing.Size(93, 15);
            this.nameText.TabIndex = 3;
            this.nameText.Text = "Name";
            this.nameText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.nameText.Click += new System.EventHandler(this.countView_Click);
            // 
            // countsLabel
            // 
            this.countsLabel.ContextMenuStrip = this.contextMenuStrip1;
            this.countsLabel.Font = new System.Drawing.Font("Courier New", 10F);
            this.countsLabel.ForeColor = System.Drawing.Color.White;
            this.countsLabel.Location = new System.Drawing.Point(8, 34);
            this.countsLabel.Name = "countsLabel";
            this.countsLabel.Size = new System.Drawing.Size(80, 18);
            this.countsLabel.TabIndex = 0;
            this.countsLabel.Text = "0";
            this.countsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.countsLabel.Click += new System.EventHandler(this.countView_Click);
            // 
            // toolStripTop
            // 
            this.toolStripTop.CanOverflow = false;
            this.toolStripTop.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripTop.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonEnable,
            this.toolStripButtonSave,
            this.toolStripButtonVisible,
            this.toolStripButtonClose});
            this.toolStripTop.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStripTop.Location = new System.Drawing.Point(0, 0);
            this.toolStripTop.Name = "toolStripTop";
            this.toolStripTop.Size = new System.Drawing.Size(93, 23);
            this.toolStripTop.TabIndex = 1;
            this.toolStripTop.Text = "toolStrip1";
            // 
            // toolStripButtonEnable
            // 
            this.toolStripButtonEnable.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonEnable.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.toolStripButtonEnable.Image = global::USBSpect.Properties.Resources.Stop;
            this.toolStripButtonEnable.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripButtonEnable.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonEnable.Name = "toolStripButtonEnable";
            this.toolStripButtonEnable.Size = new System.Drawing.Size(23, 20);
            this.toolStripButtonEnable.Text = "1";
            this.toolStripButtonEnable.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolStripButtonEnable.ToolTipText = "Enable/Disable Detector";
            this.toolStripButtonEnable.Click += new System.EventHandler(this.toolStripButtonEnable_Click);
            // 
            // toolStripButtonSave
            // 
            this.toolStripButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSave.Image = global::USBSpect.Properties.Resources.Save;
            this.toolStripButtonSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonSave.Text = "Save";
            this.toolStripButtonSave.Click += new System.EventHandler(this.toolStripButtonSave_Click);
            // 
            // toolStripButtonVisible
            // 
            this.toolStripButtonVisible.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonVisible.Image = global::USBSpect.Properties.Resources.Eye;
            this.toolStripButtonVisible.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonVisible.Name = "toolStripButtonVisible";
            this.toolStripButtonVisible.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonVisible.Text = "Show/hide";
            this.toolStripButtonVisible.Click += new System.EventHandler(this.toolStripButtonVisible_Click);
            // 
            // toolStripButtonClose
            // 
            this.toolStripButtonClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonClose.Image = global::USBSpect.Properties.Resources.Delete;
            this.toolStripButtonClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonClose.Name = "toolStripButtonClose";
            this.toolStripButtonClose.Size = new System.Drawing.Size(23, 20);
            this.toolStripButtonClose.Text = "Close/clear spectrum";
            this.toolStripButtonClose.Click += new System.EventHandler(this.toolStripButtonClose_Click);
            // 
            // NeutronThumbnail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.Controls.Add(this.mainPanel);
            this.Margin = new System.Windows.Forms.Padding(1);
            this.Name = "NeutronThumbnail";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.Size = new System.Drawing.Size(97, 100);
            this.contextMenuStrip1.ResumeLayout(false);
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.toolStripTop.ResumeLayout(false);
            this.toolStripTop.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolTip toolTipControl;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deviceSettingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem measurementInformationToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.Panel mainPanel;
        private System.Windows.Forms.Label countsTitleLabel;
        private System.Windows.Forms.Label nameText;
        private System.Windows.Forms.Label countsLabel;
        private ToolStripCT toolStripTop;
        private System.Windows.Forms.ToolStripButton toolStripButtonEnable;
        private System.Windows.Forms.ToolStripButton toolStripButtonSave;
        private System.Windows.Forms.ToolStripButton toolStripButtonVisible;
        private System.Windows.Forms.ToolStripButton toolStripButtonClose;
    }
}
