namespace USBSpect.Controls
{
    partial class CursorDataPanel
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
            this.groupBoxCursorData = new System.Windows.Forms.GroupBox();
            this.textBoxCursorKeV = new System.Windows.Forms.TextBox();
            this.labelCursorKeV = new System.Windows.Forms.Label();
            this.labelCursorCh = new System.Windows.Forms.Label();
            this.labelCursorCnts = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBoxCursorData.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxCursorData
            // 
            this.groupBoxCursorData.Controls.Add(this.textBoxCursorKeV);
            this.groupBoxCursorData.Controls.Add(this.labelCursorKeV);
            this.groupBoxCursorData.Controls.Add(this.labelCursorCh);
            this.groupBoxCursorData.Controls.Add(this.labelCursorCnts);
            this.groupBoxCursorData.Controls.Add(this.label3);
            this.groupBoxCursorData.Controls.Add(this.label4);
            this.groupBoxCursorData.Location = new System.Drawing.Point(3, 3);
            this.groupBoxCursorData.Name = "groupBoxCursorData";
            this.groupBoxCursorData.Size = new System.Drawing.Size(146, 60);
            this.groupBoxCursorData.TabIndex = 4;
            this.groupBoxCursorData.TabStop = false;
            this.groupBoxCursorData.Text = "Cursor data";
            // 
            // textBoxCursorKeV
            // 
            this.textBoxCursorKeV.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxCursorKeV.Location = new System.Drawing.Point(52, 41);
            this.textBoxCursorKeV.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.textBoxCursorKeV.MaximumSize = new System.Drawing.Size(90, 13);
            this.textBoxCursorKeV.MinimumSize = new System.Drawing.Size(90, 13);
            this.textBoxCursorKeV.Name = "textBoxCursorKeV";
            this.textBoxCursorKeV.Size = new System.Drawing.Size(90, 13);
            this.textBoxCursorKeV.TabIndex = 9;
            this.textBoxCursorKeV.TabStop = false;
            this.textBoxCursorKeV.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxCursorKeV.KeyPress += textBoxCursorKeV_KeyPress;
            this.textBoxCursorKeV.Leave += textBoxCursorKeV_Leave;
            // 
            // labelCursorKeV
            // 
            this.labelCursorKeV.AutoSize = true;
            this.labelCursorKeV.BackColor = System.Drawing.SystemColors.Window;
            this.labelCursorKeV.ForeColor = System.Drawing.Color.DarkGreen;
            this.labelCursorKeV.Location = new System.Drawing.Point(52, 41);
            this.labelCursorKeV.MaximumSize = new System.Drawing.Size(90, 13);
            this.labelCursorKeV.MinimumSize = new System.Drawing.Size(90, 13);
            this.labelCursorKeV.Name = "labelCursorKeV";
            this.labelCursorKeV.Size = new System.Drawing.Size(90, 13);
            this.labelCursorKeV.TabIndex = 8;
            this.labelCursorKeV.Text = "000000.00 keV";
            this.labelCursorKeV.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.labelCursorKeV.Click += labelCursorKeV_Click;
            // 
            // labelCursorCh
            // 
            this.labelCursorCh.AutoSize = true;
            this.labelCursorCh.ForeColor = System.Drawing.Color.DarkGreen;
            this.labelCursorCh.Location = new System.Drawing.Point(70, 28);
            this.labelCursorCh.MaximumSize = new System.Drawing.Size(72, 13);
            this.labelCursorCh.MinimumSize = new System.Drawing.Size(72, 13);
            this.labelCursorCh.Name = "labelCursorCh";
            this.labelCursorCh.Size = new System.Drawing.Size(72, 13);
            this.labelCursorCh.TabIndex = 7;
            this.labelCursorCh.Text = "000000 ch";
            this.labelCursorCh.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelCursorCnts
            // 
            this.labelCursorCnts.AutoSize = true;
            this.labelCursorCnts.ForeColor = System.Drawing.Color.DarkGreen;
            this.labelCursorCnts.Location = new System.Drawing.Point(52, 15);
            this.labelCursorCnts.MaximumSize = new System.Drawing.Size(90, 13);
            this.labelCursorCnts.MinimumSize = new System.Drawing.Size(90, 13);
            this.labelCursorCnts.Name = "labelCursorCnts";
            this.labelCursorCnts.Size = new System.Drawing.Size(90, 13);
            this.labelCursorCnts.TabIndex = 6;
            this.labelCursorCnts.Text = "0000000000 counts";
            this.labelCursorCnts.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(2, 28);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(57, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Horizontal:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(2, 15);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(45, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "Vertical:";
            // 
            // CursorDataPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxCursorData);
            this.Name = "CursorDataPanel";
            this.Size = new System.Drawing.Size(153, 67);
            this.groupBoxCursorData.ResumeLayout(false);
            this.groupBoxCursorData.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxCursorData;
        private System.Windows.Forms.TextBox textBoxCursorKeV;
        private System.Windows.Forms.Label labelCursorKeV;
        private System.Windows.Forms.Label labelCursorCh;
        private System.Windows.Forms.Label labelCursorCnts;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
