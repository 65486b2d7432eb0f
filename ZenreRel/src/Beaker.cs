/*
 * A user control that paints a fill level over its background image, driven by a vertical track
 * bar. Moving the track bar sets the content percentage to ten times its value, raises
 * ChildTrackBarScroll and repaints. The Paint handler then draws one coloured band per ten
 * percent, stacked upward from a fixed bottom-left point, in either the OK or the warning colours
 * depending on the threshold.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZenreRel
{
	/// <summary>
	/// Summary description for Beaker.
	/// </summary>
	public class Beaker : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;

        public event EventHandler ChildTrackBarScroll;
     
        /// <summary>
        /// Setting this only stores the value; it neither moves the track bar nor repaints.
        /// </summary>
        public int BeakerContentPercentage
        {
            get { return _beakerContentPercentage; }
            set { _beakerContentPercentage = value; }
        }

        /// <summary>
        /// Percentages at or above this value draw in the OK colours, and those below it draw in
        /// the warning colours.
        /// </summary>
        public int BeakerContentPercentageWarning
        {
            get { return _beakerContentWarningPercentage; }
            set { _beakerContentWarningPercentage = value; } 
        }

        private int _beakerContentWarningPercentage = 50;


           
        protected int _beakerContentPercentage = 50;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TrackBar trackBar1;
        
        /// <summary>
        /// Fixed pixel geometry of the fill: the bottom-left corner of the lowest band, the band
        /// count for 100 percent, the total fill height, and the widths at the top and bottom.
        /// </summary>
        private Point _bottomLeft = new Point(56,195);
        private int _intervals = 10;
        private int _height = 125;

        private float _topWidth = 142;
        private float _bottomWidth = 130;
        private Color _warningLightColor = Color.Red;  
        private Color _warningDarkColor = Color.Red;
        private Color _okLightColor = Color.LimeGreen;
        private Color _okDarkColor = Color.LimeGreen;

        private int _lightAlpha = 255;
        private int _darkAlpha = 255;
     

		public Beaker()
		{
			InitializeComponent();
		}

    


        /// <summary>
        /// With the defaults, each band is 125 / 10 = 12.5 pixels high and 1.2 pixels wider than
        /// the one below, 0.6 on each side. The band count is the percentage divided by ten with
        /// truncation, so 55 draws 5 bands and anything under 10 draws none.
        /// </summary>
        private void fillBeaker(PaintEventArgs e)
        {
           

            float interval = (_topWidth - _bottomWidth)/_intervals;
            float halfInterval = interval / 2;

          float lineIntervals =(float)_height / _intervals;
       
            for (int loop = 0; loop < (_beakerContentPercentage / _intervals); loop++)
            {
                PointF[] pts = new PointF[4];

                // The corners are pts[0] bottom-left, pts[1] top-left stepped out by halfInterval,
                // pts[2] top-right and pts[3] bottom-right. For band 0 they are (56,195),
                // (55.4,182.5), (185.4,182.5) and (184.8,195).
                pts[0] = new PointF(_bottomLeft.X - (halfInterval * loop), _bottomLeft.Y - (lineIntervals * loop));
                pts[1] = new PointF(pts[0].X - halfInterval, pts[0].Y - lineIntervals);
                pts[2] = new PointF( pts[1].X + _bottomWidth + (interval*loop), pts[1].Y);
                pts[3] = new PointF(pts[2].X - halfInterval, pts[0].Y);

                Color lc;
                Color dc;

                // The colour depends on the whole percentage, so every band shares it.
                if (_beakerContentPercentage >= _beakerContentWarningPercentage)
                {
                    dc = _okDarkColor;
                    lc = _okLightColor;
                }
                else
                {
                    dc = _warningDarkColor;
                    lc = _warningLightColor;
                }

                e.Graphics.FillPolygon(new SolidBrush(Color.FromArgb(_darkAlpha, dc)), pts, System.Drawing.Drawing2D.FillMode.Winding);

                // Moving the last corner up to the top edge turns the second fill into a triangle
                // over the upper-left part of the band, drawn on top of the dark fill.
                pts[3] = new PointF(pts[3].X, pts[3].Y - lineIntervals);

                e.Graphics.FillPolygon(new SolidBrush(Color.FromArgb(_lightAlpha, lc)), pts, System.Drawing.Drawing2D.FillMode.Winding);
            }   
        }


        private void Beaker_Paint(object sender, PaintEventArgs e)
        {
            fillBeaker(e);
        }

        private void trackBar1_ValueChanged(object sender, EventArgs e)
        {
            // The track bar minimum is 1 and its default maximum is 10, so this gives 10 to 100
            // percent.
            _beakerContentPercentage = trackBar1.Value * 10;
            if (ChildTrackBarScroll != null)
                ChildTrackBarScroll(sender, e);

            // Refresh repaints immediately rather than waiting for the next paint message.
            this.Refresh();
        }

        /// <summary>
        /// Forwards scrolling to the same event that a value change raises.
        /// </summary>
        private void trackBar1_Scroll(object sender, EventArgs e)
        {
            if (ChildTrackBarScroll != null)
                ChildTrackBarScroll(sender, e);
        }


		#region Component Designer generated code


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Beaker));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.trackBar1 = new System.Windows.Forms.TrackBar();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Right;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.InitialImage")));
            this.pictureBox1.Location = new System.Drawing.Point(42, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(158, 200);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // trackBar1
            // 
            this.trackBar1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(80)))), ((int)(((byte)(80)))));
            this.trackBar1.Location = new System.Drawing.Point(0, 65);
            this.trackBar1.Minimum = 1;
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.trackBar1.Size = new System.Drawing.Size(45, 135);
            this.trackBar1.TabIndex = 1;
            this.trackBar1.Value = 5;
            this.trackBar1.ValueChanged += new System.EventHandler(this.trackBar1_ValueChanged);
            // 
            // Beaker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.trackBar1);
            this.Name = "Beaker";
            this.Size = new System.Drawing.Size(200, 200);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Beaker_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
