using USBSpect.Controls;
using USBSpect.Properties;
using USBSpect;

namespace USBSpect.Controls
{
  partial class GammaThumbnail
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Panel panelBorder;
    private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
    private System.Windows.Forms.ToolStripMenuItem colorToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem calibrationToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem deviceSettingsToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem measurementInformationToolStripMenuItem;
    private System.Windows.Forms.Panel containerPanel;
    private SpectrumPlot spectrumPlot2;
    private System.Windows.Forms.Label nameText;
    private ToolStripCT toolStripTop;
    private System.Windows.Forms.ToolStripButton toolStripButtonSpectrumType;
    private System.Windows.Forms.ToolStripButton toolStripButtonSave;
    private System.Windows.Forms.ToolStripButton toolStripButtonVisible;
    private System.Windows.Forms.ToolStripButton toolStripButtonClose;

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
      this.components = new System.ComponentModel.Container();
      this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.colorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.deviceSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.calibrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.measurementInformationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.panelBorder = new System.Windows.Forms.Panel();
      this.containerPanel = new System.Windows.Forms.Panel();
      this.spectrumPlot2 = new SpectrumPlot();
      this.nameText = new System.Windows.Forms.Label();
      this.toolStripTop = new ToolStripCT();
      this.toolStripButtonSpectrumType = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonVisible = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonClose = new System.Windows.Forms.ToolStripButton();
      this.contextMenuStrip1.SuspendLayout();
      this.panelBorder.SuspendLayout();
      this.containerPanel.SuspendLayout();
      this.toolStripTop.SuspendLayout();
      this.SuspendLayout();
      // 
      // contextMenuStrip1
      // 
      this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.colorToolStripMenuItem,
        this.copyToolStripMenuItem,
        this.deviceSettingsToolStripMenuItem,
        this.calibrationToolStripMenuItem,
        this.measurementInformationToolStripMenuItem});
      this.contextMenuStrip1.Name = "contextMenuStrip1";
      this.contextMenuStrip1.Size = new System.Drawing.Size(223, 114);
      this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
      // 
      // colorToolStripMenuItem
      // 
      this.colorToolStripMenuItem.Name = "colorToolStripMenuItem";
      this.colorToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
      this.colorToolStripMenuItem.Text = "Colour...";
      this.colorToolStripMenuItem.Click += new System.EventHandler(this.colorToolStripMenuItem_Click);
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
      // calibrationToolStripMenuItem
      // 
      this.calibrationToolStripMenuItem.Name = "calibrationToolStripMenuItem";
      this.calibrationToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
      this.calibrationToolStripMenuItem.Text = "Energy Calibration...";
      this.calibrationToolStripMenuItem.ToolTipText = "Configure the calibration for this device/measurement";
      this.calibrationToolStripMenuItem.Click += new System.EventHandler(this.calibrationToolStripMenuItem_Click);
      // 
      // measurementInformationToolStripMenuItem
      // 
      this.measurementInformationToolStripMenuItem.Name = "measurementInformationToolStripMenuItem";
      this.measurementInformationToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
      this.measurementInformationToolStripMenuItem.Text = "Measurement Information...";
      this.measurementInformationToolStripMenuItem.Click += new System.EventHandler(this.measurementInformationToolStripMenuItem_Click);
      // 
      // panelBorder
      // 
      this.panelBorder.Controls.Add(this.containerPanel);
      this.panelBorder.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelBorder.Location = new System.Drawing.Point(2, 2);
      this.panelBorder.Name = "panelBorder";
      this.panelBorder.Size = new System.Drawing.Size(93, 96);
      this.panelBorder.TabIndex = 0;
      // 
      // containerPanel
      // 
      this.containerPanel.Controls.Add(this.spectrumPlot2);
      this.containerPanel.Controls.Add(this.nameText);
      this.containerPanel.Controls.Add(this.toolStripTop);
      this.containerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.containerPanel.Location = new System.Drawing.Point(0, 0);
      this.containerPanel.Name = "containerPanel";
      this.containerPanel.Size = new System.Drawing.Size(93, 96);
      this.containerPanel.TabIndex = 0;
      // 
      // spectrumPlot2
      // 
      this.spectrumPlot2.AnalysisVisible = false;
      this.spectrumPlot2.AutoScaleHeadRoom = 0.1;
      this.spectrumPlot2.AutoScaleTrace = null;
      this.spectrumPlot2.BackColor = System.Drawing.Color.Black;
      this.spectrumPlot2.BorderPixels = 2;
      this.spectrumPlot2.ContextMenuStrip = this.contextMenuStrip1;
      this.spectrumPlot2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.spectrumPlot2.FullScaleWindowEnable = false;
      this.spectrumPlot2.HideAllPeakRois = false;
      this.spectrumPlot2.HideAllPeakText = false;
      this.spectrumPlot2.HorizontalScrollBarVisible = false;
      this.spectrumPlot2.Location = new System.Drawing.Point(0, 23);
      this.spectrumPlot2.MinXRange = 32;
      this.spectrumPlot2.Name = "spectrumPlot2";
      this.spectrumPlot2.PeakRoiBackgroundColor = System.Drawing.Color.DarkOrchid;
      this.spectrumPlot2.PeakRoiColor = System.Drawing.Color.Orchid;
      this.spectrumPlot2.PlotInvalid = false;
      this.spectrumPlot2.ShowSeriesAlways = true;
      this.spectrumPlot2.Size = new System.Drawing.Size(93, 58);
      this.spectrumPlot2.TabIndex = 4;
      this.spectrumPlot2.ToolTip = "";
      this.spectrumPlot2.ToolTipActive = true;
      this.spectrumPlot2.ToolTipTitle = "";
      this.spectrumPlot2.VerticalScaleIndex = 0;
      this.spectrumPlot2.XAxis.PenColor = System.Drawing.Color.White;
      this.spectrumPlot2.XAxis.Visible = true;
      this.spectrumPlot2.XOffset = 0D;
      this.spectrumPlot2.XScale = 1D;
      this.spectrumPlot2.YAxis.Log = false;
      this.spectrumPlot2.YAxis.Max = ((long)(8));
      this.spectrumPlot2.YAxis.MaxLimit = ((long)(20));
      this.spectrumPlot2.YAxis.Min = ((long)(0));
      this.spectrumPlot2.YAxis.MinLimit = ((long)(0));
      this.spectrumPlot2.YAxis.PenColor = System.Drawing.Color.White;
      this.spectrumPlot2.YAxis.Visible = true;
      this.spectrumPlot2.Click += new System.EventHandler(this.spectrumPlot1_Click);
      // 
      // nameText
      // 
      this.nameText.BackColor = System.Drawing.SystemColors.Control;
      this.nameText.ContextMenuStrip = this.contextMenuStrip1;
      this.nameText.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.nameText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.nameText.Location = new System.Drawing.Point(0, 81);
      this.nameText.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
      this.nameText.Name = "nameText";
      this.nameText.Size = new System.Drawing.Size(93, 15);
      this.nameText.TabIndex = 5;
      this.nameText.Text = "Name";
      this.nameText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.nameText.Click += new System.EventHandler(this.spectrumPlot1_Click);
      // 
      // toolStripTop
      // 
      this.toolStripTop.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStripTop.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.toolStripButtonSpectrumType,
        this.toolStripButtonSave,
        this.toolStripButtonVisible,
        this.toolStripButtonClose});
      this.toolStripTop.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
      this.toolStripTop.Location = new System.Drawing.Point(0, 0);
      this.toolStripTop.Name = "toolStripTop";
      this.toolStripTop.Size = new System.Drawing.Size(93, 23);
      this.toolStripTop.TabIndex = 3;
      this.toolStripTop.Text = "toolStrip1";
      // 
      // toolStripButtonSpectrumType
      // 
      this.toolStripButtonSpectrumType.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonSpectrumType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.toolStripButtonSpectrumType.Image = global::USBSpect.Properties.Resources.Stop;
      this.toolStripButtonSpectrumType.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.toolStripButtonSpectrumType.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonSpectrumType.Name = "toolStripButtonSpectrumType";
      this.toolStripButtonSpectrumType.Size = new System.Drawing.Size(23, 20);
      this.toolStripButtonSpectrumType.Text = "1";
      this.toolStripButtonSpectrumType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.toolStripButtonSpectrumType.ToolTipText = "Enable/Disable Detector";
      this.toolStripButtonSpectrumType.Click += new System.EventHandler(this.toolStripButtonSpectrumType_Click);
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
      this.toolStripButtonVisible.Size = new System.Drawing.Size(23, 20);
      this.toolStripButtonVisible.Text = "Show/hide spectrum - the active spectrum can't be hidden";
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
      // GammaThumbnail
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.ControlDark;
      this.Controls.Add(this.panelBorder);
      this.Margin = new System.Windows.Forms.Padding(1);
      this.Name = "GammaThumbnail";
      this.Padding = new System.Windows.Forms.Padding(2);
      this.Size = new System.Drawing.Size(97, 100);
      this.contextMenuStrip1.ResumeLayout(false);
      this.panelBorder.ResumeLayout(false);
      this.containerPanel.ResumeLayout(false);
      this.containerPanel.PerformLayout();
      this.toolStripTop.ResumeLayout(false);
      this.toolStripTop.PerformLayout();
      this.ResumeLayout(false);
    }
  }
}
