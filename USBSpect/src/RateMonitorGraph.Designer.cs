namespace USBSpect
{
    partial class RateMonitorGraph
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RateMonitorGraph));
            this.graphImage = new System.Windows.Forms.PictureBox();
            this.rightClickMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.rightClickSettingsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rightClickRemoveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rightClickClearMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.titleLabel = new System.Windows.Forms.Label();
            this.containerPanel = new System.Windows.Forms.Panel();
            this.graphPanel = new System.Windows.Forms.Panel();
            this.titlePanel = new System.Windows.Forms.Panel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.settingsButton = new System.Windows.Forms.ToolStripButton();
            this.removeButton = new System.Windows.Forms.ToolStripButton();
            this.exportButton = new System.Windows.Forms.ToolStripButton();
            this.clearButton = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.graphImage)).BeginInit();
            this.rightClickMenu.SuspendLayout();
            this.containerPanel.SuspendLayout();
            this.graphPanel.SuspendLayout();
            this.titlePanel.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // graphImage
            // 
            this.graphImage.ContextMenuStrip = this.rightClickMenu;
            this.graphImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.graphImage.Location = new System.Drawing.Point(0, 0);
            this.graphImage.Name = "graphImage";
            this.graphImage.Size = new System.Drawing.Size(341, 204);
            this.graphImage.TabIndex = 0;
            this.graphImage.TabStop = false;
            this.graphImage.MouseEnter += new System.EventHandler(this.graphImage_MouseEnter);
            this.graphImage.MouseLeave += new System.EventHandler(this.graphImage_MouseLeave);
            this.graphImage.MouseMove += new System.Windows.Forms.MouseEventHandler(this.graphImage_MouseMove);
            // 
            // rightClickMenu
            // 
            this.rightClickMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.rightClickSettingsMenuItem,
            this.rightClickRemoveMenuItem,
            this.rightClickClearMenuItem});
            this.rightClickMenu.Name = "rightClickMenu";
            this.rightClickMenu.Size = new System.Drawing.Size(164, 70);
            // 
            // rightClickSettingsMenuItem
            // 
            this.rightClickSettingsMenuItem.Name = "rightClickSettingsMenuItem";
            this.rightClickSettingsMenuItem.Size = new System.Drawing.Size(163, 22);
            this.rightClickSettingsMenuItem.Text = "Settings";
            this.rightClickSettingsMenuItem.Click += new System.EventHandler(this.rightClickSettingsMenuItem_Click);
            // 
            // rightClickRemoveMenuItem
            // 
            this.rightClickRemoveMenuItem.Name = "rightClickRemoveMenuItem";
            this.rightClickRemoveMenuItem.Size = new System.Drawing.Size(163, 22);
            this.rightClickRemoveMenuItem.Text = "Remove Monitor";
            this.rightClickRemoveMenuItem.Click += new System.EventHandler(this.rightClickRemoveMenuItem_Click);
            // 
            // rightClickClearMenuItem
            // 
            this.rightClickClearMenuItem.Name = "rightClickClearMenuItem";
            this.rightClickClearMenuItem.Size = new System.Drawing.Size(163, 22);
            this.rightClickClearMenuItem.Text = "Clear Data";
            this.rightClickClearMenuItem.Click += new System.EventHandler(this.rightClickClearMenuItem_Click);
            // 
            // titleLabel
            // 
            this.titleLabel.AutoSize = true;
            this.titleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.titleLabel.Location = new System.Drawing.Point(12, 8);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(40, 17);
            this.titleLabel.TabIndex = 1;
            this.titleLabel.Text = "Title";
            // 
            // containerPanel
            // 
            this.containerPanel.BackColor = System.Drawing.Color.Transparent;
            this.containerPanel.Controls.Add(this.graphPanel);
            this.containerPanel.Controls.Add(this.titlePanel);
            this.containerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.containerPanel.Location = new System.Drawing.Point(0, 0);
            this.containerPanel.Name = "containerPanel";
            this.containerPanel.Size = new System.Drawing.Size(341, 239);
            this.containerPanel.TabIndex = 6;
            // 
            // graphPanel
            // 
            this.graphPanel.Controls.Add(this.graphImage);
            this.graphPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.graphPanel.Location = new System.Drawing.Point(0, 35);
            this.graphPanel.Name = "graphPanel";
            this.graphPanel.Size = new System.Drawing.Size(341, 204);
            this.graphPanel.TabIndex = 7;
            // 
            // titlePanel
            // 
            this.titlePanel.Controls.Add(this.toolStrip1);
            this.titlePanel.Controls.Add(this.titleLabel);
            this.titlePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.titlePanel.Location = new System.Drawing.Point(0, 0);
            this.titlePanel.Name = "titlePanel";
            this.titlePanel.Size = new System.Drawing.Size(341, 35);
            this.titlePanel.TabIndex = 6;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolStrip1.GripMargin = new System.Windows.Forms.Padding(0);
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.settingsButton,
            this.removeButton,
            this.exportButton,
            this.clearButton});
            this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStrip1.Location = new System.Drawing.Point(215, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolStrip1.Size = new System.Drawing.Size(126, 35);
            this.toolStrip1.TabIndex = 7;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // settingsButton
            // 
            this.settingsButton.BackColor = System.Drawing.Color.Transparent;
            this.settingsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.settingsButton.Image = ((System.Drawing.Image)(resources.GetObject("settingsButton.Image")));
            this.settingsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.settingsButton.Name = "settingsButton";
            this.settingsButton.Size = new System.Drawing.Size(23, 32);
            this.settingsButton.Text = "Settings";
            this.settingsButton.Click += new System.EventHandler(this.settingsButton_Click);
            // 
            // removeButton
            // 
            this.removeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.removeButton.Image = ((System.Drawing.Image)(resources.GetObject("removeButton.Image")));
            this.removeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeButton.Name = "removeButton";
            this.removeButton.Size = new System.Drawing.Size(23, 32);
            this.removeButton.Text = "Remove";
            this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
            // 
            // exportButton
            // 
            this.exportButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.exportButton.Image = ((System.Drawing.Image)(resources.GetObject("exportButton.Image")));
            this.exportButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exportButton.Name = "exportButton";
            this.exportButton.Size = new System.Drawing.Size(23, 32);
            this.exportButton.Text = "Export";
            this.exportButton.Click += new System.EventHandler(this.exportButton_Click);
            // 
            // clearButton
            // 
            this.clearButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.clearButton.Image = ((System.Drawing.Image)(resources.GetObject("clearButton.Image")));
            this.clearButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(23, 32);
            this.clearButton.Text = "Clear";
            this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
            // 
            // RateMonitorGraph
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.containerPanel);
            this.Name = "RateMonitorGraph";
            this.Size = new System.Drawing.Size(341, 239);
            this.Load += new System.EventHandler(this.RateMonitorGraph_Load);
            this.ClientSizeChanged += new System.EventHandler(this.RateMonitorGraph_ClientSizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.graphImage)).EndInit();
            this.rightClickMenu.ResumeLayout(false);
            this.containerPanel.ResumeLayout(false);
            this.graphPanel.ResumeLayout(false);
            this.titlePanel.ResumeLayout(false);
            this.titlePanel.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox graphImage;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ContextMenuStrip rightClickMenu;
        private System.Windows.Forms.ToolStripMenuItem rightClickSettingsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rightClickRemoveMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rightClickClearMenuItem;
        private System.Windows.Forms.Label titleLabel;
        private System.Windows.Forms.Panel containerPanel;
        private System.Windows.Forms.Panel titlePanel;
        private System.Windows.Forms.Panel graphPanel;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton settingsButton;
        private System.Windows.Forms.ToolStripButton removeButton;
        private System.Windows.Forms.ToolStripButton exportButton;
        private System.Windows.Forms.ToolStripButton clearButton;
    }
}
