/*
 * Plots series of float points as lines on a scrollable WinForms control, with a shared x axis and
 * a left and an optional right y axis. Points are kept per series in data units. UpdateBitmap
 * derives the axis ranges and pixel scale from the data, caches them in fields, and renders axes
 * and visible series into one bitmap that may be wider than the control. AddPoint either draws the
 * new segment straight onto that bitmap using the cached ranges, or flags a rebuild that runs on
 * the next Refresh. Mouse movement starts a short one-shot timer whose tick maps the pointer back
 * to data values for the tooltip, and the wheel changes Zoom and rebuilds.
 */
namespace ZenreRel
{
    using ZenreRel.Graph;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;

    public class LineGraphControl : UserControl
    {
        /// <summary>
        /// Chooses which y axis range a series is scaled against.
        /// </summary>
        public enum Axis { Left, Right }
        /// <summary>
        /// Pixel gap on every side of the plot area; axes, ticks and the tooltip position are all
        /// offset by it.
        /// </summary>
        private const int MarginSize = 50;
        private const int AxisMarkerLineLength = 10;
        /// <summary>
        /// One series; its points are stored in data units and converted to pixels only when drawn.
        /// </summary>
        private class PlottedLine
        {
            public Pen Pen               { get; set; }
            public Axis               Axis          { get; set; }
            public List<PointF>       Points       { get; private set; }
            public bool               IsVisible    { get; set; }
            
            public PlottedLine()
            {
                Points = new List<PointF>();
                IsVisible = true;
            }

            /// <summary>
            /// PointF is a struct, so the point is copied, changed and written back; only Y changes
            /// and no redraw is flagged.
            /// </summary>
            public void SetPoint(int pointIndex, float yVal)
            {
                 PointF p =  Points[pointIndex];
                    p.Y = yVal;
                 Points[pointIndex] = p;
            }
        }
        /// <summary>
        /// A series ID is its index in this list, so IDs count up from 0 and restart after Reset
        /// clears it.
        /// </summary>
        private List<PlottedLine> m_plottedLines = new List<PlottedLine>();
        private Brush       m_backgroundBrush = Brushes.White;
        private Pen         m_AxisPen = Pens.Black;
        private Brush       m_textBrush = Brushes.Black;

        /// <summary>
        /// Set whenever data or visibility changes in a way the current bitmap cannot show;
        /// Refresh() rebuilds only while it is true.
        /// </summary>
        private bool        m_needsRedraw  = true;
        /// <summary>
        /// Null until the first successful rebuild; AddPoint's direct drawing and the tooltip both
        /// skip their work while it is null.
        /// </summary>
        private Bitmap      m_renderBitmap = null;

        private bool        m_mouseOver;
        private Point       m_mouseMarkerPoint;

        /// <summary>
        /// One-shot timer: its tick stops it, so many mouse events within 50 ms collapse into one
        /// tooltip update.
        /// </summary>
        private Timer       m_tooltipUpdate;
        private IContainer  components;
        private GraphBitmap graphImage;
        private Label       rightMargin;
        private ToolTip     toolTip;

        [Category("Appearance")]
        [Description("Background Colour")]
        public Brush BackgroundBrush
        {
            get { return m_backgroundBrush; }
            set { m_backgroundBrush = value; }
        }

        [Category("Appearance")]
        [Description("Colour of axis lines")]
        public Pen AxisPen
        {
            get { return m_AxisPen; }
            set { m_AxisPen = value; }
        }

        [Category("Appearance")]
        [Description("Text Colour")]
        public Brush TextBrush
        {
            get { return m_textBrush; }
            set { m_textBrush = value; }
        }

        [Category("XAxis")]
        [Description("Number of image pixels per x value")]
        [DefaultValue(1f)]
        public float XAxisScale { get; set; }

        [Category("XAxis")]
        [Description("Whether the x axis should auto scale when the standard x axis is shorter than the control width")]
        [DefaultValue(true)]
        public bool XAxisAutoScale { get; set; }

        [Category("XAxis")]
        [Description("Text to show on the x axis")]
        [DefaultValue("XAxis")]
        public string XAxisText { get; set; }

        [Category("XAxis")]
        [Description("Format of the x axis value (tooltip)")]
        [DefaultValue("{0}")]
        public string XAxisFormat { get; set; }

        [Category("YAxis")]
        [Description("Text to show on the left Y axis")]
        [DefaultValue("YAxis1")]
        public string YAxis1 { get; set; }

        [Category("YAxis")]
        [Description("Format of the y axis 1 value (tooltip)")]
        [DefaultValue("{0}")]
        public string YAxis1Format { get; set; }

        /// <summary>
        /// Besides the tick count, GetYAxisMinMax rounds the axis maximum up to a multiple of this
        /// value.
        /// </summary>
        [Category("YAxis")]
        [Description("Number of markers to show on the y axis")]
        [DefaultValue("10")]
        public int YAxisVisualMarkers { get; set; }

        [Category("YAxis")]
        [Description("YAxis 2 is optional. Leave the string as empty to disable.")]
        [DefaultValue("")]
        public string YAxis2 { get; set; }

        [Category("YAxis")]
        [Description("Format of the y axis 2 value (tooltip)")]
        [DefaultValue("{0}")]
        public string YAxis2Format { get; set; }

        [Category("XAxis")]
        [Description("Spacing between the horizontal markers on the x axis.")]
        [DefaultValue(100)]
        public int XAxisMarkerSpacing { get; set; }

        [Category("Zoom")]
        [Description("Zoom on X Axis (Y Auto Scales)")]
        [DefaultValue(1f)]
        public float Zoom { get; set; }

        [Category("Zoom")]
        [Description("Maximum allowed zoom")]
        [DefaultValue(5f)]
        public float ZoomMax { get; set; }

        [Category("Zoom")]
        [Description("Minimum allowed zoom")]
        [DefaultValue(1f)]
        public float ZoomMin { get; set; }

        /// <summary>
        /// YAxis2 is left unset, so the right axis is off until a caller gives it text.
        /// </summary>
        public LineGraphControl()
        {
     
            YAxis1 = "YAxis";
            YAxis1Format = "{0:0.##}";

            XAxisText = "XAxis";
            XAxisFormat = "{0:0.##}";
            
            YAxis2Format = "{0:0.##}";

            XAxisScale = 1f;
            XAxisAutoScale = true;
            XAxisMarkerSpacing = 100;
            YAxisVisualMarkers = AxisMarkerLineLength;

            Zoom = 1f;
            ZoomMax = 10f;
            ZoomMin = 1f;

            InitializeComponent();
            DoubleBuffered = true;
            m_tooltipUpdate = new Timer();
            m_tooltipUpdate.Interval = 50;
            m_tooltipUpdate.Tick += TooltipUpdate_Tick;
            MouseWheel += LineGraphControl_MouseWheel;
            // The image child covers the control surface, so wheel events are hooked on both it
            // and the control.
            graphImage.MouseWheel += LineGraphControl_MouseWheel;
        }

        /// <summary>
        /// Also discards every series, so IDs handed out earlier no longer refer to anything.
        /// </summary>
        public void Reset()
        {
            Zoom = 1f;
            m_plottedLines.Clear();
            Refresh(true);
        }

        private void TooltipUpdate_Tick(object sender, EventArgs e)
        {
            m_tooltipUpdate.Stop();
            UpdateMouseTooltip();
        }

        private void LineGraphControl_Load(object sender, EventArgs e)
        {
            Refresh(true);
        }

        /// <summary>
        /// BeginInvoke, which needs a window handle, defers the rebuild until the resize has
        /// finished; passing true stops the rebuild from scrolling to the right end.
        /// </summary>
        private void LineGraphControl_SizeChanged(object sender, EventArgs e)
        {
            if (IsHandleCreated)
            {
                BeginInvoke(new MethodInvoker(() => UpdateBitmap(true)));
            }
        }

        public int CreatePlottedLine(Color colour, Axis axis)
        {
            PlottedLine pl   = new PlottedLine();
            pl.Pen           = new Pen(colour);
            pl.Axis          = axis;
            m_plottedLines.Add(pl);

            // The returned index is the ID that AddPoint, SetPoint and ShowPlottedLine expect.
            return m_plottedLines.Count - 1;
        }
        
        public void AddPoint(int plottedLineID, float xValue, float yValue)
        {
            // An ID past the end is ignored silently; a negative ID reaches the list indexer and
            // throws.
            if (plottedLineID >= m_plottedLines.Count)
                return;

            PlottedLine pl = m_plottedLines[plottedLineID];
            pl.Points.Add(new PointF(xValue, yValue));

            // A single point forms no segment, so nothing is drawn yet.
            if (pl.Points.Count <= 1)
                return;

            bool redrawNeeded = false;

            // The new segment goes straight onto the existing bitmap only when its x lies within
            // the last x marker already laid out and its y lies within the axis range.
            // Anything else needs the axes recomputed.
            if (m_renderBitmap != null && xValue <= m_maxXValueDrawn)
            {
                // Example: with a left range of 0..50 and m_maxXValueDrawn 300, a point (150, 30)
                // is drawn at once, while (150, 60) or (350, 30) only flags a rebuild, which
                // appears after the next Refresh.
                if (pl.Axis == Axis.Left)
                    redrawNeeded = yValue > m_yLeftAxisMax || yValue < m_yLeftAxisMin;
                else
                    redrawNeeded = yValue > m_yRightAxisMax || yValue < m_yRightAxisMin;
            }
            else
            {
                redrawNeeded = true;
            }

            if (redrawNeeded)
            {
                m_needsRedraw = true;
                return;
            }

            // Draws just the newest segment, from the second-last to the last point, then
            // reassigns the image so the change is shown.
            var g = Graphics.FromImage(m_renderBitmap);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            DrawLine(g, pl, pl.Points.Count - 2, 1);
            graphImage.Image = m_renderBitmap;
        }
        /// <summary>
        /// Throws on a bad index and flags no redraw, so the change appears only after a forced
        /// refresh.
        /// </summary>
        public void SetPoint(int plottedLineID, int pointIndex, float xValue, float yValue)
        {
             m_plottedLines[plottedLineID].Points[pointIndex] = new PointF(xValue, yValue);
        }
        public int NumPoints(int graphLineIndex)
        {
            return m_plottedLines[graphLineIndex].Points.Count;
        }
        /// <summary>
        /// Hidden series are also left out of the y range computation, so hiding one can rescale
        /// the axis.
        /// </summary>
        public void ShowPlottedLine(int lineIndex, bool isShown)
        {
            m_plottedLines[lineIndex].IsVisible = isShown;
            m_needsRedraw = true;
        }
        public int NumPlottedLines()
        {
            return m_plottedLines.Count();
        }

        /// <summary>
        /// Finds the y range of visible series on one axis; min is left as found, max is rounded up
        /// to a whole multiple of numVertMarkers. Because both start at 0, the range always
        /// includes 0. Example: data max 23.4 with 10 markers rounds to 24, then steps up to 30.
        /// </summary>
        private void GetYAxisMinMax(Axis axis, int numVertMarkers, out float min, out float max)
        {
            min = max = 0;
            float tempAxisVal;
            foreach (PlottedLine pl in m_plottedLines)
            {
                if (pl.Axis == axis && pl.IsVisible)
                {
                    foreach (PointF p in pl.Points)
                    {
                        if (p.Y > max)
                            max = p.Y;

                        if (p.Y < min)
                            min = p.Y;
                    }
                }
            }

            tempAxisVal = max;

            //round up to next whole number
            if (tempAxisVal - (int)tempAxisVal > 0.0001f)
                tempAxisVal = (int)tempAxisVal + ((tempAxisVal > 0) ? 1 : -1);
            else
                tempAxisVal = (int)tempAxisVal;

            //next round up till it's a multiple
            while (true)
            {
                
                var v = tempAxisVal / numVertMarkers;
                v -= (int)v;
                if (v <= 0.0001f && v >= -0.0001f)
                {
                    max = tempAxisVal;
                    break;
                }
                tempAxisVal++;
            }
        }

        /// <summary>
        /// Unlike the y range, this includes hidden series; both values start at 0, so 0 is always
        /// inside the range.
        /// </summary>
        private void GetXAxisMinMax(out float min, out float max)
        {
            min = max = 0;
            foreach (PlottedLine pl in m_plottedLines)
            {
                foreach (PointF p in pl.Points)
                {
                    if (p.X > max)
                        max = p.X;

                    if (p.X < min)
                        min = p.X;
                }
            }
        }

        


        /// <summary>
        /// Rebuilds the bitmap only when flagged, then repaints.
        /// </summary>
        public void Refresh()
        {
            if (m_needsRedraw)
                UpdateBitmap(false);
            base.Refresh();
        }

        public void Refresh(bool force)
        {
            if (force)
                m_needsRedraw = true;

            Refresh();
        }

        /// <summary>
        /// Marker intervals needed to cover the range, plus one, times the pixel width of an
        /// interval. Example: range 0..250 with spacing 100 gives 250/100 + 1 = 3 intervals, so 300
        /// * scale pixels.
        /// </summary>
        private float CalculateXAxisWidth(float xAxisMin, float xAxisMax, float xAxisScale)
        {
            int numHorMarkers = ((int)xAxisMax - (int)xAxisMin) / XAxisMarkerSpacing + 1;
            return numHorMarkers * XAxisMarkerSpacing * xAxisScale;
        }

        float m_yLeftAxisMin;
        float m_yLeftAxisMax;

        float m_yRightAxisMin;
        float m_yRightAxisMax;

        float m_xAxisMin;
        float m_xAxisMax;

        /// <summary>
        /// Pixels per x unit actually used for drawing: XAxisScale times Zoom, or the auto-fit
        /// value.
        /// </summary>
        float m_currentXAxisScale;
        /// <summary>
        /// Right end, in x units from the axis minimum, of the last marker interval laid out;
        /// AddPoint compares new x values against it.
        /// </summary>
        float m_maxXValueDrawn;

        /// <summary>
        /// Recomputes and caches all axis ranges and the x scale, sizes a new bitmap, then draws
        /// zoom text, axes and series in that order. resizeEvent suppresses the scroll-to-right-end
        /// behaviour.
        /// </summary>
        private void UpdateBitmap(bool resizeEvent)
        {
            try
            {
                GetXAxisMinMax(out m_xAxisMin, out m_xAxisMax);
                GetYAxisMinMax(Axis.Left,  YAxisVisualMarkers, out m_yLeftAxisMin,  out m_yLeftAxisMax);
                GetYAxisMinMax(Axis.Right, YAxisVisualMarkers, out m_yRightAxisMin, out m_yRightAxisMax);


                // Example: x range 250 with spacing 100 gives (2 + 1) * 100 = 300.
                m_maxXValueDrawn = ((int)(m_xAxisMax - m_xAxisMin) / XAxisMarkerSpacing + 1) * XAxisMarkerSpacing;
                m_currentXAxisScale = XAxisScale * Zoom;
                float bitmapWidth = CalculateXAxisWidth(m_xAxisMin, m_xAxisMax, m_currentXAxisScale) + 2 * MarginSize;

   
                // Returns with m_needsRedraw still set, so the next Refresh tries again.
                if (bitmapWidth <= 0 || ClientRectangle.Height <= 0)
                    return;

                // Example: client width 600 leaves 500 px for the plot; with m_maxXValueDrawn 300
                // the auto scale becomes 500 / 300, about 1.67 px per unit. Without auto scale the
                // bitmap is widened but the lines keep their scale.
                if (bitmapWidth < ClientRectangle.Width) //bitmap may be to small, so we may need to change the scaling
                {
                    if (XAxisAutoScale)
                    {
                        float fw = ClientRectangle.Width - 2 * MarginSize;
                        m_currentXAxisScale = fw / m_maxXValueDrawn;
                    }
                    bitmapWidth = ClientRectangle.Width;
                }

                m_renderBitmap = new Bitmap((int)bitmapWidth, ClientRectangle.Height);

                Graphics g = Graphics.FromImage(m_renderBitmap);
                g.SmoothingMode = SmoothingMode.HighSpeed;
                g.FillRectangle(BackgroundBrush, 0, 0, m_renderBitmap.Width, m_renderBitmap.Height);
                string zoomText = string.Format("Zoom: {0} X", Zoom);
                Font zf = new Font(Font, FontStyle.Bold);
                SizeF strSize = g.MeasureString(zoomText, zf);
                // Places the zoom text two text heights above the top margin line.
                g.DrawString(zoomText, zf, TextBrush, MarginSize, MarginSize - strSize.Height * 2);

                // Moves the origin to the bottom margin line, so DrawXAxis draws its axis along y
                // = 0.
                g.TranslateTransform(0, m_renderBitmap.Height - MarginSize);
                DrawXAxis(g, m_xAxisMin, m_xAxisMax, XAxisMarkerSpacing, XAxisText);
                g.ResetTransform();

                //draw the left hand Y Axis
                g.RotateTransform(90);
                // Rotating 90 degrees maps DrawYAxis's horizontal drawing onto the vertical line
                // at the left margin, with ticks pointing left.
                g.TranslateTransform(0, -MarginSize);
                DrawYAxis(g, m_yLeftAxisMin, m_yLeftAxisMax, YAxisVisualMarkers, YAxis1, true);
                g.ResetTransform();

                //draw the right hand y axis if required
                if (!string.IsNullOrEmpty(YAxis2))
                {
                    g.RotateTransform(-90);
                    // Rotating -90 degrees and shifting maps the same horizontal drawing onto the
                    // right margin line, with ticks pointing right and values rising upwards.
                    g.TranslateTransform(-m_renderBitmap.Height, m_renderBitmap.Width - MarginSize);
                    DrawYAxis(g, m_yRightAxisMin, m_yRightAxisMax, YAxisVisualMarkers, YAxis2, false);
                    g.ResetTransform();
                }

                // Axes use the faster mode; only the series lines are anti-aliased.
                g.SmoothingMode = SmoothingMode.HighQuality;

                DrawPlottedLines(g);
                
                // True only when the bitmap is wider than the control, this is not a resize, and
                // there is no scrollbar yet or it already sits at its right end; the view then
                // keeps following newly added data.
                bool wasScrolledAllTheWayOver = false;
                if (ClientRectangle.Width < m_renderBitmap.Width)
                    wasScrolledAllTheWayOver = !resizeEvent && (!HorizontalScroll.Visible || HorizontalScroll.Value + ClientRectangle.Width >= HorizontalScroll.Maximum);

                graphImage.Image = m_renderBitmap;
                graphImage.Width = (int)bitmapWidth;
                 
                if (wasScrolledAllTheWayOver)
                {
                    //need to slide the zero margin along with the scroll bar
                    rightMargin.Left = graphImage.Location.X + graphImage.Width;
                    // The zero-width label is moved to the graph's right edge so scrolling it into
                    // view shows the right end.
                    ScrollControlIntoView(rightMargin);
                }
                // Cleared only on success; after an exception the message box is shown and the
                // next Refresh retries.
                m_needsRedraw = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error creating graph image - " + ex.Message, "Unexpected Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        

        /// <summary>
        /// Converts the last pointer position to data values using the ranges and scale cached by
        /// UpdateBitmap, and shows them only while the pointer is inside the margins.
        /// </summary>
        private void UpdateMouseTooltip()
        {
            if (m_renderBitmap == null)
                return;

            if (m_mouseOver)
            {
                if (m_mouseMarkerPoint.X >= MarginSize &&
                    m_mouseMarkerPoint.X <= m_renderBitmap.Width - MarginSize &&
                    m_mouseMarkerPoint.Y >= MarginSize &&
                    m_mouseMarkerPoint.Y <= m_renderBitmap.Height - MarginSize)
                {
                    var scaledAxisSize = (m_xAxisMax - m_xAxisMin) * m_currentXAxisScale;
                    // This reduces to xMin + (pointer x - margin) / scale, the inverse of the
                    // pixel scale.
                    var xAxisVal = m_xAxisMin + (m_xAxisMax - m_xAxisMin) * ( (m_mouseMarkerPoint.X - MarginSize) / scaledAxisSize);
                    float mouseY = m_mouseMarkerPoint.Y - MarginSize;
                    float yAxisHeight = m_renderBitmap.Height - 2 * MarginSize;
                    // Screen y grows downward, hence 1 - fraction. Example: height 310 gives a 210
                    // px plot; pointer y 155 is 105 px down, fraction 0.5, so a 0..50 axis reads
                    // 25.
                    var yAxis1Val = m_yLeftAxisMin + (m_yLeftAxisMax - m_yLeftAxisMin) * (1 - mouseY / yAxisHeight);
                    
                    
                    //tooltip outlines should appear near the mouse pointer and
                    //dynamically follow it as the user moves it. A fixed pixel offset
                    //seems to work fine here 

                    StringBuilder toolTipText = new StringBuilder(string.Format("{0}: ", XAxisText));
                    toolTipText.AppendFormat(XAxisFormat, xAxisVal);
                    toolTipText.AppendFormat("\n{0}: ", YAxis1);
                    toolTipText.AppendFormat(YAxis1Format, yAxis1Val);
                    if (string.IsNullOrEmpty(YAxis2))
                    {
                        // The tooltip is shifted 40 px right and 10 px down from the pointer.
                        toolTip.Show(toolTipText.ToString(), graphImage, m_mouseMarkerPoint.X + MarginSize - 10, m_mouseMarkerPoint.Y + AxisMarkerLineLength);
                    }
                    else
                    {
                        var yAxis2Val = 
                            m_yRightAxisMin + (m_yRightAxisMax - m_yRightAxisMin) * (1 - mouseY / yAxisHeight);
                        toolTipText.AppendFormat("\n{0}: ", YAxis2);
                        toolTipText.AppendFormat(YAxis2Format, yAxis2Val);
                        toolTip.Show(toolTipText.ToString(), graphImage, m_mouseMarkerPoint.X + MarginSize - 10, m_mouseMarkerPoint.Y + AxisMarkerLineLength);
                    }

                    graphImage.Cursor = Cursors.Cross;
                }
                else
                {
                    graphImage.Cursor = Cursors.Default;
                    toolTip.Hide(graphImage);
                }
            }
            else
            {
                graphImage.Cursor = Cursors.Default;
                toolTip.Hide(graphImage);
            }
        }

        /// <summary>
        /// Draws a tick running from posY along +y in the current transform, with its label centred
        /// below it; under the axis rotations this points outward from the plot.
        /// </summary>
        private void DrawAxisMarker(Graphics g, string strText, float posX, float posY)
        {
            g.DrawLine(AxisPen, posX, posY, posX, posY + AxisMarkerLineLength);
            SizeF s = g.MeasureString(strText, Font);
            g.DrawString(strText, Font, TextBrush, posX - s.Width / 2, posY + AxisMarkerLineLength);
        }

        /// <summary>
        /// Draws a y axis as a horizontal line the length of the plot height; the caller's rotation
        /// stands it upright. rightToLeft starts at the far end and steps backwards, so the minimum
        /// lands at the bottom for the left axis.
        /// </summary>
        private void DrawYAxis(Graphics g, float axisMin, float axisMax, int numMarkers, string axisText, bool rightToLeft)
        {
            float yAxisWidth = m_renderBitmap.Height - 2 * MarginSize;

            g.DrawLine(AxisPen, MarginSize, 0, yAxisWidth + MarginSize, 0);
            Font f = new Font(Font, FontStyle.Bold);
            SizeF s = g.MeasureString(axisText, f);
            g.DrawString(axisText, f, TextBrush, yAxisWidth / 2 - (int)(s.Width / 2) + MarginSize, s.Height + AxisMarkerLineLength);

            // With an empty or inverted range, only the line and caption are drawn.
            if ((axisMax - axisMin) <= 0)
                return;

            // Caps ticks so each step is at least one unit. Example: range 0..5 with 10 markers
            // gives 5 steps of 1.
            if (numMarkers > (axisMax - axisMin))
                numMarkers = (int)(axisMax - axisMin);

            float axisVal = axisMin;
            float axisWidth = axisMax - axisMin;
            float spacing = numMarkers;
            float lineSpacing = yAxisWidth / spacing * (rightToLeft ? -1 : 1);
            float posx = rightToLeft ? MarginSize + yAxisWidth : MarginSize;

            // numMarkers + 1 ticks cover both ends. Example: 0..30 with 10 markers labels 0, 3,
            // ... 30, each 21 px apart on a 210 px axis.
            for (int n = 0; n < numMarkers + 1; n++)
            {
                DrawAxisMarker(g, axisVal.ToString("0.#"), posx, 0);
                axisVal += axisWidth / spacing;
                posx += lineSpacing;
            }
        }

        private void DrawXAxis(Graphics g, float axisMin, float axisMax, int markerSpacing, string axisText)
        {
            CalculateXAxisWidth(axisMin, axisMax, m_currentXAxisScale);

            g.DrawLine(AxisPen, MarginSize, 0, m_renderBitmap.Width - MarginSize, 0);
            Font f = new Font(Font, FontStyle.Bold);
            SizeF s = g.MeasureString(axisText, f);
            g.DrawString(axisText, f, TextBrush, (m_renderBitmap.Width - 100) / 2 - (int)(s.Width / 2) + MarginSize, s.Height + AxisMarkerLineLength);

            if ((axisMax - axisMin) <= 0)
                return;

            float axisVal = axisMin;
            float spacing = markerSpacing * m_currentXAxisScale;
            int numHorMarkers = (int)(axisMax - axisMin) / markerSpacing;
            float posx = MarginSize;

            // Two more ticks than whole intervals, to match CalculateXAxisWidth's width. Example:
            // range 250 with spacing 100 gives 2, so 4 ticks labelled from axisMin in steps of
            // 100.
            for (int n = 0; n < numHorMarkers + 2; n++)
            {
                DrawAxisMarker(g, axisVal.ToString("0"), posx, 0);
                axisVal += markerSpacing;
                posx += spacing;
            }
        }

        /// <summary>
        /// Draws count segments through count + 1 points starting at fromIndex. X is scaled from
        /// zero at the left margin, not from the axis minimum; y is scaled from the axis minimum at
        /// the bottom margin.
        /// </summary>
        private void DrawLine(Graphics g, PlottedLine line, int fromIndex, int count)
        {
            var yAxisWidth = m_renderBitmap.Height - 2 * MarginSize;

            float leftAxisWidth = yAxisWidth / (m_yLeftAxisMax - m_yLeftAxisMin);
            float rightAxisWidth = yAxisWidth / (m_yRightAxisMax - m_yRightAxisMin);

            // A zero range would divide by zero, so that axis gets scale 0 and its points sit on
            // the bottom margin.
            if (m_yLeftAxisMax - m_yLeftAxisMin == 0)
                leftAxisWidth = 0;
            if (m_yRightAxisMax - m_yRightAxisMin == 0)
                rightAxisWidth = 0;

            if (!line.IsVisible)
                return;

            PointF[] scaledPoints = new PointF[count + 1];
            int toIndex = fromIndex + count + 1;
            int s = 0;
            
            //create array of scaled and translated points ready to plot
            for (int n = fromIndex; n < toIndex; n++)
            {
                scaledPoints[s].X = MarginSize + line.Points[n].X * m_currentXAxisScale;
                // Flips y because bitmap y grows downward. Example: height 310, left range 0..30
                // gives 7 px per unit, so y = 15 lands at 310 - (50 + 105) = 155.
                scaledPoints[s].Y = m_renderBitmap.Height - (MarginSize +   ((line.Points[n].Y - ((line.Axis == Axis.Left) ? m_yLeftAxisMin : m_yRightAxisMin)) * ((line.Axis == Axis.Left) ? leftAxisWidth : rightAxisWidth)));
                s++;
            } 
            g.DrawLines(line.Pen, scaledPoints);
        }

        private void DrawPlottedLines(Graphics g)
        {
            foreach (var l in m_plottedLines)
            {
                // A series needs two points to form a segment.
                if (l.Points.Count > 1)
                    DrawLine(g, l, 0, l.Points.Count - 1);
            }
        }

        /// <summary>
        /// Records the pointer only; the timer tick does the tooltip work.
        /// </summary>
        private void graphImage_MouseMove(object sender, MouseEventArgs e)
        {
            m_mouseOver = true;
            m_mouseMarkerPoint = e.Location;

            if (!m_tooltipUpdate.Enabled)
                m_tooltipUpdate.Start();
        }

        private void LineGraphControl_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta != 0)
            {
                // e.Delta / 100 is integer division, so a delta of 120 changes zoom by 1 and a
                // delta below 100 by 0; the result is clamped to ZoomMin..ZoomMax.
                Zoom = Math.Max(ZoomMin, Math.Min(ZoomMax, Zoom = Zoom + e.Delta / 100));

                m_needsRedraw = true;
                Refresh();
            }
        }

        private void graphImage_MouseEnter(object sender, EventArgs e)
        {
            m_mouseOver = true;
            if (!m_tooltipUpdate.Enabled)
                m_tooltipUpdate.Start();
        }

        /// <summary>
        /// Starting the timer here lets its tick hide the tooltip now that m_mouseOver is false.
        /// </summary>
        private void graphImage_MouseLeave(object sender, EventArgs e)
        {
            m_mouseOver = false;
            if (!m_tooltipUpdate.Enabled)
                m_tooltipUpdate.Start();
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// rightMargin is a zero-size label used only as a scroll target; AutoScroll lets the
        /// control scroll when the image is wider than it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.rightMargin = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.graphImage = new GraphBitmap();
            ((System.ComponentModel.ISupportInitialize)(this.graphImage)).BeginInit();
            this.SuspendLayout();
            // 
            // rightMargin
            // 
            this.rightMargin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rightMargin.AutoSize = true;
            this.rightMargin.Location = new System.Drawing.Point(510, 0);
            this.rightMargin.Name = "rightMargin";
            this.rightMargin.Size = new System.Drawing.Size(0, 13);
            this.rightMargin.TabIndex = 1;
            // 
            // graphImage
            // 
            this.graphImage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.graphImage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.graphImage.Cursor = System.Windows.Forms.Cursors.Cross;
            this.graphImage.Location = new System.Drawing.Point(0, 0);
            this.graphImage.Margin = new System.Windows.Forms.Padding(0);
            this.graphImage.Name = "graphImage";
            this.graphImage.Size = new System.Drawing.Size(545, 310);
            this.graphImage.TabIndex = 0;
            this.graphImage.TabStop = false;
            this.graphImage.MouseLeave += new System.EventHandler(this.graphImage_MouseLeave);
            this.graphImage.MouseMove += new System.Windows.Forms.MouseEventHandler(this.graphImage_MouseMove);
            this.graphImage.Click += new System.EventHandler(this.graphImage_Click);
            this.graphImage.MouseEnter += new System.EventHandler(this.graphImage_MouseEnter);
            // 
            // LineGraphControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.rightMargin);
            this.Controls.Add(this.graphImage);
            this.Name = "LineGraphControl";
            this.Size = new System.Drawing.Size(545, 310);
            this.Load += new System.EventHandler(this.LineGraphControl_Load);
            this.SizeChanged += new System.EventHandler(this.LineGraphControl_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.graphImage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void graphImage_Click(object sender, EventArgs e)
        {
            // Taking focus on click lets the control receive mouse wheel input for zooming.
            Focus();
        }

    }
}
