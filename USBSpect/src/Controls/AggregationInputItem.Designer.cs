namespace USBSpect.Controls
{
    partial class AggregationInputItem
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
            this.checkBoxSelected = new System.Windows.Forms.CheckBox();
            this.pictureBoxThumbnail = new System.Windows.Forms.PictureBox();
            this.labelCaption = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxThumbnail)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBoxSelected
            // 
            this.checkBoxSelected.AutoSize = true;
            this.checkBoxSelected.Dock = System.Windows.Forms.DockStyle.Left;
            this.checkBoxSelected.Location = new System.Drawing.Point(0, 0);
            this.checkBoxSelected.Name = "checkBoxSelected";
            this.checkBoxSelected.Size = new System.Drawing.Size(15, 26);
            this.checkBoxSelected.TabIndex = 0;
            this.checkBoxSelected.UseVisualStyleBackColor = true;
            this.checkBoxSelected.CheckedChanged += new System.EventHandler(this.checkBoxSelected_CheckedChanged);
            // 
            // pictureBoxThumbnail
            // 
            this.pictureBoxThumbnail.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxThumbnail.Location = new System.Drawing.Point(15, 0);
            this.pictureBoxThumbnail.Name = "pictureBoxThumbnail";
            this.pictureBoxThumbnail.Size = new System.Drawing.Size(100, 26);
            this.pictureBoxThumbnail.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxThumbnail.TabIndex = 1;
            this.pictureBoxThumbnail.TabStop = false;
            // 
            // labelCaption
            // 
            this.labelCaption.AutoSize = true;
            this.labelCaption.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelCaption.Location = new System.Drawing.Point(115, 0);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Size = new System.Drawing.Size(35, 13);
            this.labelCaption.TabIndex = 2;
            this.labelCaption.Text = "label1";
            // 
            // AggregationInputItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelCaption);
            this.Controls.Add(this.pictureBoxThumbnail);
            this.Controls.Add(this.checkBoxSelected);
            this.Name = "AggregationInputItem";
            this.Size = new System.Drawing.Size(181, 26);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxThumbnail)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.CheckBox checkBoxSelected;
        public System.Windows.Forms.PictureBox pictureBoxThumbnail;
        public System.Windows.Forms.Label labelCaption;
    }
}
