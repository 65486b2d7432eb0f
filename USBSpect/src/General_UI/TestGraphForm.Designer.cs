namespace USBSpect.General_UI
{
    partial class TestGraphForm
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
            this.graph = new USBSpect.PlotControl.PlotControl();
            this.SuspendLayout();
            // 
            // graph
            // 
            this.graph.ActiveSpectrum = null;
            this.graph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.graph.Location = new System.Drawing.Point(0, 0);
            this.graph.Name = "graph";
            this.graph.Size = new System.Drawing.Size(881, 517);
            this.graph.TabIndex = 0;
            // 
            // TestGraphForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(881, 517);
            this.Controls.Add(this.graph);
            this.Name = "TestGraphForm";
            this.Text = "TestGraphForm";
            this.Load += new System.EventHandler(this.TestGraphForm_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private USBSpect.PlotControl.PlotControl graph;
    }
}
