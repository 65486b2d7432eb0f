/*
 * A control that draws a small symbol, a centre dot and three arc segments, and briefly flashes it
 * when Pulse is called. Pulse sets full opacity and starts a 25 ms timer. Each tick colours the
 * shared brush Aqua at the current alpha and lowers alpha by 10; once alpha reaches 100 or below,
 * the timer stops and the off colour returns. OnPaint draws with whatever colour the brush holds
 * at that moment.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ZenreRel
{
    public class EventLEDIndicator : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private Color _offColor = Color.FromArgb(128, Color.AntiqueWhite);
        private int _alpha = 0;


        private System.Windows.Forms.Timer _updateTimer = new Timer();

        SolidBrush _fillBrush = new SolidBrush(Color.FromArgb(255,68, 68, 68));
        SolidBrush symbolBrush = new SolidBrush(Color.FromArgb(128,Color.AntiqueWhite));

        public EventLEDIndicator()
        {
            InitializeComponent();
            _updateTimer.Interval = 25;
            _updateTimer.Tick += new EventHandler(_updateTimer_Tick);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The symbol scale is a quarter of the shorter side. The designer size of 132 by 138
            // gives 33: a 33-pixel dot and arcs of radius 33 drawn with a 16-pixel pen.
            int dimension = (Math.Min(this.ClientSize.Width, this.ClientSize.Height) / 4);

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.FillEllipse(symbolBrush, ((this.ClientSize.Width - dimension) / 2), ((this.ClientSize.Height - dimension) / 2), dimension, dimension);
            Pen backgroundPen = new Pen(symbolBrush, (float)(dimension / 2));
            // Three 60-degree segments start at 60, 180 and 300 degrees, spaced evenly around the
            // dot.
            e.Graphics.DrawArc(backgroundPen, new Rectangle((this.ClientSize.Width / 2) - dimension, (this.ClientSize.Height / 2) - dimension, (dimension * 2), (dimension * 2)), 60, 60);
            e.Graphics.DrawArc(backgroundPen, new Rectangle((this.ClientSize.Width / 2) - dimension, (this.ClientSize.Height / 2) - dimension, (dimension * 2), (dimension * 2)), 180, 60);
            e.Graphics.DrawArc(backgroundPen, new Rectangle((this.ClientSize.Width / 2) - dimension, (this.ClientSize.Height / 2) - dimension, (dimension * 2), (dimension * 2)), 300, 60);
        }

        
        public void Pulse()
        {
            // A pulse during a fade restarts it from full opacity. The brush colour itself changes
            // only on the first tick, 25 ms later.
            _alpha = 255;
            this.Refresh();
            _updateTimer.Enabled = true;
        }

        private void _updateTimer_Tick(object sender, EventArgs e)
        {
            symbolBrush.Color = Color.FromArgb(_alpha, Color.Aqua);

            // Starting from 255, the ticks use alphas 255, 245 and so on down to 95, so the flash
            // lasts 17 ticks, about 425 ms.
            if (_alpha <= 100)
            {
                _updateTimer.Enabled = false;
                symbolBrush.Color = _offColor;
            };
            _alpha -= 10;
            this.Refresh();
        }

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
            this.SuspendLayout();
            // 
            // EventLEDIndicator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.DoubleBuffered = true;
            this.Name = "EventLEDIndicator";
            this.Size = new System.Drawing.Size(132, 138);
            this.ResumeLayout(false);
        }
    }
}
