/*
 * A WinForms control that draws a stack of graph layers into an off-screen bitmap and copies that
 * bitmap to the screen when painting. Adding or removing a layer, resizing, Refresh and
 * SetVisibleArea mark the bitmap stale. The next OnPaint rebuilds it in a fixed order: axis limits
 * from the visible layers, then pixels-per-unit scales, then each visible layer draws. Clicks, and
 * moves with the left button held, inside the plot area are turned into data values and raised as
 * GraphClicked, and every mouse move is passed to every layer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ZenreRel.LayeredGraph
{
    public class LayeredGraph : Control
    {
        #region Public Properties

        [Browsable(false)]
        public int MinX { get; private set; }

        [Browsable(false)]
        public int MaxX { get; private set; }

        [Browsable(false)]
        public int MinY { get; private set; }

        [Browsable(false)]
        public int MaxY { get; private set; }

        /// <summary>
        /// Plot region inside the margins, with the Y axis strip taken off the left and the X axis
        /// strip off the bottom; e.g. Width 300, all margins 20 and both axis sizes 20 give x 40,
        /// width 240.
        /// </summary>
        public RectangleF PlotArea()
        {
            return new RectangleF(
                x: Margin.Left + YAxis.Size,
                y: Margin.Top,
                width: Width - Margin.Left - Margin.Right - YAxis.Size,
                height: Height - Margin.Top - Margin.Bottom - XAxis.Size);
        }

        [Browsable(false)]
        public Matrix PlotTransform(bool includeScaling)
        {
            // The origin goes to the plot's bottom-left corner, and no offset is applied for
            // VisibleMinX or MinY, so data (0,0) lands at that corner; the scales are the
            // XScale/YScale from the last Redraw.
            Matrix matrix = new Matrix();
            matrix.Reset();
            // bottom left graph area
            // move origin to there
            matrix.Translate(Margin.Left + YAxis.Size, Height - Margin.Bottom - XAxis.Size);
            if (includeScaling)
            {
                // Scale up so that the x and y ranges are same as scales
                // remember to invert y direction
                matrix.Scale((float)XScale, -(float)YScale);
            }
            return matrix;
        }
        // Visible x region. Note that there is no corresponding YMin/YMax,
        // since the y values are scaled to fit the visible region
        [Browsable(false)]
        public int VisibleMinX { get; private set; }

        [Browsable(false)]
        public int VisibleMaxX { get; private set; }

        public Axis XAxis { get; set; }

        public Axis YAxis { get; set; }

        // Pixels per unit
        [Browsable(false)]
        public double XScale { get; private set; }

        [Browsable(false)]
        public double YScale { get; private set; }

        public delegate void GraphClickHandler(object sender, PointF clickedVals, MouseEventArgs mouseArgs);
        public event GraphClickHandler GraphClicked;

        public delegate void AxisLimitsChangedHandler(LayeredGraph sender);
        public event AxisLimitsChangedHandler AxisLimitsChanged;

        #endregion Public Properties

        #region Private Properties

        /// <summary>
        /// Drawn in list order, so layers with a lower SortOrder are painted first and end up
        /// underneath; starts with a single AxisLayer.
        /// </summary>
        private List<IGraphLayer> _layers = new List<IGraphLayer>();
        /// <summary>
        /// Starts true so that the first paint builds the buffer before drawing it.
        /// </summary>
        private bool _requiresRedraw = true;
        /// <summary>
        /// Off-screen image of the whole control, replaced and the old one disposed on each Redraw.
        /// </summary>
        private Bitmap _buffer;

        #endregion Private Properties
        public LayeredGraph()
        {
            InitializeComponent();

            // default axes
            XAxis = new Axis();
            XAxis.Size = 20;
            XAxis.Text = "X Axis";
            XAxis.Visible = true;
            YAxis = new Axis();
            YAxis.Size = 20;
            YAxis.Text = "Y Axis";
            YAxis.Visible = true;


            DoubleBuffered = true;
            Margin = new Padding() { All = 20 };
            _layers.Add(new AxisLayer());
            // A one-unit default window keeps the x range non-zero before any layer sets limits.
            VisibleMinX = 0;
            VisibleMaxX = 1;

            MouseClick += new MouseEventHandler(LayeredGraph_MouseClick);
            MouseMove += new MouseEventHandler(LayeredGraph_MouseMove);
        }

        #region Event Handling

        /// <summary>
        /// Reporting arrow keys as input keys keeps them from moving focus, so they reach this
        /// control's key events.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                    return true;
                default:
                    return base.IsInputKey(keyData);
            }
        }

        private void LayeredGraph_MouseMove(object sender, MouseEventArgs e)
        {
            // Holding the left button while dragging fires GraphClicked on every move, so a drag
            // behaves like a run of clicks.
            if (e.Button == MouseButtons.Left && GraphClicked != null && CursorInGraph(e.Location))
            {
                PointF clickedPoint = GetCursorValues(e.Location);
                GraphClicked(this, clickedPoint, e);
            }
            // Layers get moves whether or not they are visible and whether or not the cursor is in
            // the plot.
            foreach (IGraphLayer layer in _layers)
            {
                layer.OnMouseMove(this, e);
            }
        }

        public bool CursorInGraph(Point mousePos)
        {
            // Strict comparisons leave the edge pixels of the plot area outside.
            return mousePos.X > YAxis.Size + Margin.Left
            && mousePos.X < Width - Margin.Right
            && mousePos.Y > Margin.Top
            && mousePos.Y < Height - Margin.Bottom - XAxis.Size;
        }

        public PointF GetCursorValues(Point mousePos)
        {
            // Scales are worked out from the current size here rather than read from
            // XScale/YScale, so they hold even before a Redraw. Example: 300x200 control, margins
            // and axes 20, visible x 0..120, y 0..70 give scales 2 and 2; mouse (100,50) gives gX
            // 60, gY 110 and values (30, 55).
            int gWidth = Width - Margin.Left - Margin.Right - (int)YAxis.Size;
            int gHeight = Height - Margin.Top - Margin.Bottom - (int)XAxis.Size;

            float xScale = (float)gWidth / (VisibleMaxX - VisibleMinX);
            float yScale = (float)gHeight / (MaxY - MinY);

            float gX = mousePos.X - Margin.Left - (int)YAxis.Size;
            // Flips y so that values grow upwards from the bottom of the plot.
            float gY = gHeight - (mousePos.Y - Margin.Top);

            return new PointF(gX / xScale + VisibleMinX, gY / yScale + MinY);
        }

        private void LayeredGraph_MouseClick(object sender, MouseEventArgs e)
        {
            if (GraphClicked != null && CursorInGraph(e.Location))
            {
                PointF clickedPoint = GetCursorValues(e.Location);
                GraphClicked(this, clickedPoint, e);
            }
        }

        #endregion Event Handling

        public void AddLayer(IGraphLayer newLayer)
        {
            _layers.Add(newLayer);
            SortLayers();
            _requiresRedraw = true;
        }

        public void RemoveLayer(IGraphLayer oldLayer)
        {
            _layers.Remove(oldLayer);
            _requiresRedraw = true;
        }

        public void SortLayers()
        {
            // List.Sort is not stable, so layers with equal SortOrder may swap places.
            _layers.Sort((x, y) => x.SortOrder.CompareTo(y.SortOrder));
        }

        /// <summary>
        /// X limits come from each visible layer's full extent, while y limits come only from the
        /// data inside the current visible x window, so the y axis fits what is on screen.
        /// </summary>
        public void RecalculateAxisLimits()
        {
            // Get the min and max required for the x axis (dependent on x range)
            // for each visible layer
            int minX = Int32.MaxValue;
            int maxX = Int32.MinValue;
            int minY = Int32.MaxValue;
            int maxY = Int32.MinValue;

            bool anyVisible = false;

            foreach (var layer in _layers)
            {
                if (layer.Visible)
                {
                    anyVisible = true;
                    // find the minimum and maximum x values for the layer
                    minX = Math.Min(minX, layer.MinX);
                    maxX = Math.Max(maxX, layer.MaxX);
                }
            }

            if (!anyVisible)
            {
                // None of the layers are visible, return dummy values
                minX = 0; maxX = 1; minY = 0; maxY = 1;
                return;
            }

            // Widens a zero-width range by one unit so the scale divisions never divide by zero.
            if (maxX - minX == 0) maxX = minX + 1;

            // Use the x-scale to determine the exact visible region (this is needed to get max and min y vals)
            // Get the y values for the layer that occur at x positions in the visible region
            foreach (var layer in _layers)
            {
                if (layer.Visible)
                {
                    // find the minimum and maximum y values for the layer
                    minY = Math.Min(minY, layer.MinY(VisibleMinX, VisibleMaxX));
                    maxY = Math.Max(maxY, layer.MaxY(VisibleMinX, VisibleMaxX));
                }
            }
            if (maxY - minY == 0) maxY = minY + 1;

            // propagate changes
            if (minX != MinX || maxX != MaxX || minY != MinY || maxY != MaxY)
            {
                MinX = minX; MaxX = maxX; MinY = minY; MaxY = maxY;
                OnAxisLimitsChanged();
            }
        }

        private void OnAxisLimitsChanged()
        {
            // clamp visible region to correct range
            if (VisibleMinX < MinX) VisibleMinX = MinX;
            if (VisibleMaxX > MaxX) VisibleMaxX = MaxX;

            // inform the axis changed listener if there is one
            if (AxisLimitsChanged != null)
                AxisLimitsChanged(this);
        }

        /// <summary>
        /// Pixels per data unit, plot size divided by range; e.g. a 240-pixel-wide plot over
        /// visible x 0..120 gives XScale 2.
        /// </summary>
        private void RecalculateScales()
        {
            // Find how many pixels per value for each axis
            double xRange = Math.Max(VisibleMaxX - VisibleMinX, Double.MinValue);
            double gWidth = Width - Margin.Left - Margin.Right - YAxis.Size;
            XScale = gWidth / xRange;

            double yRange = Math.Max(MaxY - MinY, Double.MinValue);
            double gHeight = Height - Margin.Top - Margin.Bottom - XAxis.Size;
            YScale = gHeight / yRange;
        }

        private void Redraw()
        {
            if (_buffer != null)
            {
                _buffer.Dispose();
            }

            // Get the overall x and y range of the layers, accounting for visible xrange
            RecalculateAxisLimits();
            RecalculateScales();
            // Create the new quick buffer
            _buffer = new Bitmap(ClientRectangle.Width, ClientRectangle.Height);
            Graphics graphics = Graphics.FromImage(_buffer);
            graphics.CompositingQuality = CompositingQuality.HighQuality;
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            graphics.Clear(BackColor);

            // Draw all the layers into frame
            foreach (var layer in _layers)
            {
                if (layer.Visible)
                    layer.Draw(this, graphics);
            }
            graphics.Dispose();

            _requiresRedraw = false;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // The old buffer matches the old size, so it is marked stale and layers are told to
            // resize before the repaint.
            _requiresRedraw = true;
            foreach (var layer in _layers)
                layer.OnResize(this);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            if (_requiresRedraw)
                Redraw();

            // Copy the buffer bitmap to the graphics context
            pe.Graphics.DrawImage(_buffer, pe.ClipRectangle, pe.ClipRectangle, GraphicsUnit.Pixel);
        }

        public void SetVisibleArea(int minX, int maxX)
        {
            VisibleMinX = minX;
            // The window is always at least one unit wide; SetVisibleArea(50, 40) gives 50..51.
            VisibleMaxX = Math.Max(minX + 1, maxX);
            // Recomputing limits here can clamp the new window back into the layers' x range.
            RecalculateAxisLimits();
            _requiresRedraw = true;
            Invalidate();
        }

        #region Public Methods
        public override void Refresh()
        {
            // The base call repaints from the old buffer; the stale flag and second Invalidate
            // then cause a paint that rebuilds it with fresh layer data.
            base.Refresh();
            _requiresRedraw = true;
            Invalidate();
        }
        #endregion Public Methods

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
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion Component Designer generated code

        /// <summary>
        /// Shown as an expandable group in a property grid.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class Axis
        {
            #region Public Properties

            /// <summary>
            /// Thickness in pixels kept for the axis: width on the left for the Y axis, height at
            /// the bottom for the X axis.
            /// </summary>
            public Single Size { get; set; }

            public String Text { get; set; }

            public Boolean Visible { get; set; }

            public Int32 NumMarkers { get; set; }

            #region Value Conversion (native -> intuitive units, e.g. onboard clock)

            public delegate double ConvertAxisValueDelegate(Int32 val);
            public ConvertAxisValueDelegate ValueConverter { get; set; }

            public Double ConvertValue(Int32 val)
            {
                // Without a converter the raw value is returned unchanged as a double.
                if (ValueConverter == null)
                    return val;

                return ValueConverter(val);
            }
        }
        #endregion Value Conversion (native -> intuitive units, e.g. onboard clock)

        #endregion Public Properties

    }
}
