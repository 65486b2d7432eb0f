namespace USBSpect
{
    partial class SelectAggregationInputsForm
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
            this.flowInputs = new System.Windows.Forms.FlowLayoutPanel();
            this.labelNoInputsMessage = new System.Windows.Forms.Label();
            this.labelNotAnAggregate = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.buttonSelectAll = new System.Windows.Forms.ToolStripButton();
            this.buttonSelectNone = new System.Windows.Forms.ToolStripButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowInputs
            // 
            this.flowInputs.AutoScroll = true;
            this.flowInputs.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowInputs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowInputs.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowInputs.Location = new System.Drawing.Point(0, 79);
            this.flowInputs.Name = "flowInputs";
            this.flowInputs.Size = new System.Drawing.Size(359, 242);
            this.flowInputs.TabIndex = 0;
            // 
            // labelNoInputsMessage
            // 
            this.labelNoInputsMessage.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelNoInputsMessage.Location = new System.Drawing.Point(0, 38);
            this.labelNoInputsMessage.Margin = new System.Windows.Forms.Padding(10);
            this.labelNoInputsMessage.Name = "labelNoInputsMessage";
            this.labelNoInputsMessage.Size = new System.Drawing.Size(359, 41);
            this.labelNoInputsMessage.TabIndex = 1;
            this.labelNoInputsMessage.Text = "There are no calibrated spectra. Only calibrated spectra can be aggregated.";
            // 
            // labelNotAnAggregate
            // 
            this.labelNotAnAggregate.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelNotAnAggregate.Location = new System.Drawing.Point(0, 10);
            this.labelNotAnAggregate.Margin = new System.Windows.Forms.Padding(10);
            this.labelNotAnAggregate.Name = "labelNotAnAggregate";
            this.labelNotAnAggregate.Size = new System.Drawing.Size(359, 28);
            this.labelNotAnAggregate.TabIndex = 2;
            this.labelNotAnAggregate.Text = "Selected Measurement is not an aggregate";
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonSelectAll,
            this.buttonSelectNone});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Padding = new System.Windows.Forms.Padding(6, 0, 1, 0);
            this.toolStrip1.Size = new System.Drawing.Size(363, 25);
            this.toolStrip1.TabIndex = 3;
            // 
            // buttonSelectAll
            // 
            this.buttonSelectAll.Image = global::USBSpect.Properties.Resources.Tick;
            this.buttonSelectAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonSelectAll.Name = "buttonSelectAll";
            this.buttonSelectAll.Size = new System.Drawing.Size(75, 22);
            this.buttonSelectAll.Text = "Select All";
            this.buttonSelectAll.Click += new System.EventHandler(this.buttonSelectAll_Click);
            // 
            // buttonSelectNone
            // 
            this.buttonSelectNone.Image = global::USBSpect.Properties.Resources.Untick;
            this.buttonSelectNone.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonSelectNone.Name = "buttonSelectNone";
            this.buttonSelectNone.Size = new System.Drawing.Size(90, 22);
            this.buttonSelectNone.Text = "Select None";
            this.buttonSelectNone.Click += new System.EventHandler(this.buttonSelectNone_Click);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.flowInputs);
            this.panel1.Controls.Add(this.labelNoInputsMessage);
            this.panel1.Controls.Add(this.labelNotAnAggregate);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 25);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.panel1.Size = new System.Drawing.Size(363, 325);
            this.panel1.TabIndex = 4;
            // 
            // SelectAggregationInputsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(363, 350);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "SelectAggregationInputsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select aggregation inputs";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowInputs;
        private System.Windows.Forms.Label labelNoInputsMessage;
        private System.Windows.Forms.Label labelNotAnAggregate;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton buttonSelectAll;
        private System.Windows.Forms.ToolStripButton buttonSelectNone;
        private System.Windows.Forms.Panel panel1;
    }
}
