using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace USBSpect
{
    /// <summary>
    /// RateMonitorGraph class to display a RateMonitorEx object grapically, including
    /// axes.
    /// </summary>
    public partial class RateMonitorGraph : UserControl
    {
        /// <summary>
        /// Raised on the UI thread with this control as the sender; nothing is raised when there
        /// are no subscribers.
        /// </summary>
        public delegate void RateMonitorEventHandler(RateMonitorGraph sender);

        public event RateMonitorEventHandler ClearDataClicked;
        public event RateMonitorEventHandler RemoveClicked;
        public event RateMonitorEventHandler ShowSettingsClicked;
        public event RateMonitorEventHandler ExportDataClicked;

        //
        //  Constants used as part of the drawing style.
        private const int LeftAxisWidthDIP = 60;   // Width, in 1/96ths of an inch, of the left (vertical) axis.
        private const int BottomAxisHeightDIP = 20;// Height, in 1/96ths of an inch, of the bottom (horizontal) axis.
        private const int MarginSizeDIP = 20;      // Size, in 1/96ths of an inch, of the margins around the graph.
        private const int AxisMarkerLineLengthDIP = 10;    // Length, in 1/96ths of an inch, of an axis marker.

        //
        //  Strings for the axis labels.
        private const string XAxisText = "Time";
        private const string XAxisFormat = "HH:mm:ss";  // format used to display times on
                                                        // the x axis.
        private const string YAxisText = "CPS";
        private const string YAxisFormat = "{0:0.##}";  // Format used to display values on
                                                        // the y axis.

        //
        //  These values need setting up according to the resolution of the graphics
        //  device to make them scale on different resolution devices.
        private float LeftAxisWidth = LeftAxisWidthDIP;
        private float BottomAxisHeight = BottomAxisHeightDIP;
        private float MarginSize = MarginSizeDIP;
        private float AxisMarkerLineLength = AxisMarkerLineLengthDIP;

        //
        //  Member variables to hold the render bitmap and control drawing style.
        private Bitmap m_renderBitmap = null;
        private Brush m_backgroundBrush = Brushes.White;
        private Pen m_axisPen = Pens.Black;
        private Pen m_plotPen = Pens.Red;
        private Brush m_textBrush = Brushes.Black;

        // Publicly exposed properties to control whether the graph contains
        // a particular bit.
        [Category("YAxis"), Description("Number of markers to show on the y axis")]
        public int YAxisVisualMarkers { get; set; } = 4;
        [Category("XAxis"), Description("Spacing between the horizontal markers on the x axis.")]
        public int XAxisMarkerSpacing { get; set; } = 10;

        private bool m_needsRedraw = true;

        // Mouse tracking
        private bool m_mouseOver = false;
        private Point m_mouseMarkerPoint;
        private float m_xAxisMin;
        private float m_xAxisMax;
        private float m_yLeftAxisMax;
        private float m_currentXAxisScale;
        private int m_xMaxDrawnAxis;
        private System.Windows.Forms.Timer m_tooltipUpdate;
        //
        //  Constructor.
        public RateMonitorGraph(RateMonitorEx monitor, int intervalTime)
        {
            // RateMonitor must be set before IntervalTime, whose setter reads it. IntervalTime
            // also triggers a draw that needs the controls from InitializeComponent, so it must
            // come after that call.
            RateMonitor = monitor;
            DoubleBuffered = true;
            RecalcDPI();

            InitializeComponent();
            // Removes the line a professional-style toolstrip draws around its edge, so the
            // buttons blend into the title area.
            toolStrip1.Renderer = new ToolstripRendererNoBorder();
            m_needsRedraw = true;

            m_tooltipUpdate = new System.Windows.Forms.Timer();
            m_tooltipUpdate.Interval = 50;
            m_tooltipUpdate.Tick += TooltipUpdate_Tick;

            IntervalTime = intervalTime;
            RateMonitor.DataChanged += RateMonitor_DataChanged;
            RateMonitor.PropertyChanged += RateMonitor_PropertyChanged;

            BackColor = (System.Drawing.Color)new Pen(m_backgroundBrush).Color;
            titleLabel.Text = RateMonitor.Name;
            CenterTitle();
            // Buttons take the graph background colour so the title area matches the plot.
            removeButton.BackColor = BackColor;
            settingsButton.BackColor = BackColor;
            exportButton.BackColor = BackColor;
            clearButton.BackColor = BackColor;

            RecalcDPI();
        }

        /// <summary>
        /// Centers the title label
        /// </summary>
        private void CenterTitle()
        {
            int left = (int)(MarginSize + LeftAxisWidth);
            // The title is centred over the plot area (from the left axis to the right margin),
            // not over the whole control. For example, an image 341 px wide with an 80 px left
            // side and a 20 px margin puts the label at 180 px.
            titleLabel.Left = (int)((graphImage.Width - left - MarginSize) / 2 - (int)(titleLabel.Width / 2) + left);
        }

        /// <summary>
        /// Handler for the Name property of the RateMonitorEx changing.
        /// </summary>
        private void RateMonitor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a name change is acted on; other property changes are ignored.
            if (e.PropertyName.CompareTo("Name") == 0)
            {
                titleLabel.Text = RateMonitor.Name;
                CenterTitle();
            }
        }

        /// <summary>
        /// Handler for the data of the RateMonitorEx changing.
        /// </summary>
        private void RateMonitor_DataChanged(Spect.DotNet.RateMonitor sender)
        {
            // This only marks the graph stale; nothing is drawn until the owner calls Refresh or
            // Update.
            if (!m_needsRedraw)
                m_needsRedraw = true;
        }

        /// <summary>
        /// Mouse events only start this 50 ms timer if it is not already running, and the tick
        /// stops it. The tooltip is therefore recalculated at most once per tick, using the latest
        /// mouse position.
        /// </summary>
        private void TooltipUpdate_Tick(object sender, EventArgs e)
        {
            m_tooltipUpdate.Stop();
            UpdateMouseTooltip();
        }

        /// <summary>
        /// Sets the currently displayed interval duration.
        /// </summary>
        private void SetInterval(int intervalInSeconds)
        {
            DisplayedIntervalIndex = RateMonitor.GetIntervalCollectionIndex(intervalInSeconds);

            m_needsRedraw = true;
            Refresh();
        }

        /// <summary>
        /// Gets the minimum and maximum for the Y axis
        /// </summary>
        private void GetYAxisMinMax(int numVertMarkers, out float max)
        {
            max = 0;

            // Min is 0 by default, so only fill in max.
            if ((DisplayedIntervalIndex == -1) || (DisplayedIntervalIndex >= RateMonitor.NumIntervalCollections))
                return;

            const float stepEpsilon = 0.0001f;
            // This scans the same TotalIntervals - 1 values that DrawPlottedLines plots, so the
            // axis max covers every drawn point.
            for (int i = 0; i < RateMonitor.TotalIntervals - 1; i++)
            {
                double cps = RateMonitor.GetCountRate(DisplayedIntervalIndex, i);
                if (cps > max)
                    max = (float)cps;
            }

            //  We want to make the max a 'nice rounded' value so the step between the markers
            //  is also in round-ish numbers. Take the step and start trying values for max
            //  until we get one without a remainder on the step division.
            float decimalPlacesMult = 1;
            // Peaks below 1 are scaled up so the rounding works on tenths or hundredths. A peak of
            // 0.237 becomes 2.37, is rounded up to 3, raised to 4 for 4 markers, and comes back as
            // 0.4.
            if (max < 0.1f)
                decimalPlacesMult = 100;
            else if (max < 1.0f)
                decimalPlacesMult = 10;

            float realMaxTest = max * decimalPlacesMult;
            // Round the scaled peak up to the next whole unit unless it is already within
            // stepEpsilon of one. For example, 2.37 becomes 3 and 5.00001 becomes 5.
            if (realMaxTest - (int)realMaxTest > stepEpsilon)
                realMaxTest = (int)realMaxTest + (realMaxTest <= 0.0f ? -1 : 1);
            else
                realMaxTest = (int)realMaxTest;

            // With no counts, or all-zero counts, the max stays 0. DrawYAxis then draws no ticks
            // and DrawLine plots every point on the x axis.
            if (realMaxTest == 0.0)
            {
                max = 0;
                return;
            }

            // A max below the marker count would give steps under one unit, so it is raised to the
            // marker count.
            if (realMaxTest < numVertMarkers)
                realMaxTest = (float)numVertMarkers;

            do
            {
                // Requires numVertMarkers > 0. The loop raises the max one unit at a time until
                // the step between markers is a whole number, which ends at the next multiple of
                // numVertMarkers. With 4 markers, a peak of 13 gives steps of 3.25, 3.5 and 3.75,
                // then 16 with a step of 4.
                double step = realMaxTest / numVertMarkers;
                double fraction = step;
                fraction -= (int)fraction;
                if ((fraction <= stepEpsilon) && (fraction >= -stepEpsilon))
                {
                    max = realMaxTest;
                    break;
                }
                else
                    realMaxTest++;
            } while (true);

            max = max / decimalPlacesMult;
        }

        /// <summary>
        /// Gets the minimum and maximum for the X axis
        /// </summary>
        private void GetXAxisMinMax(out float min, out float max)
        {
            min = 0;
            max = 0;

            if ((DisplayedIntervalIndex == -1) || (DisplayedIntervalIndex >= RateMonitor.NumIntervalCollections))
                return;

            max = RateMonitor.TotalIntervals - 1;
        }

        /// <summary>
        /// Calls the refresh on the control
        /// </summary>
        public new void Refresh()
        {
            // `new` hides Control.Refresh, so calls made through a Control or UserControl
            // reference skip the redraw of the bitmap.
            if (m_needsRedraw)
                UpdateBitmap(false);
            base.Refresh();
        }

        /// <summary>
        /// Calls the update method on the control
        /// </summary>
        public new void Update()
        {
            // Repaints only when data or settings have changed since the last successful draw.
            if (m_needsRedraw)
            {
                Refresh();
            }
        }

        /// <summary>
        /// Calculates the width of the X axis
        /// </summary>
        private float CalculateXAxisWidth(float xAxisMin, float xAxisMax, float xAxisScale)
        {
            // The integer division truncates before scaling, so any partial last marker span adds
            // no width.
            return (float)(((int)xAxisMax - (int)xAxisMin) / XAxisMarkerSpacing * XAxisMarkerSpacing * xAxisScale);
        }

        /// <summary>
        /// Converts a DIP measurement to a DPI measurement for the given DPI resolution
        /// </summary>
        private float DIPToDPI(float dip, float dpi)
        {
            return (float)((dip / 96.0f) * dpi);
        }

        /// <summary>
        /// Draws the graph to the buffer bitmap and to the graph image.
        /// </summary>
        private void UpdateBitmap(bool resizeEvent)
        {
            try
            {
                // Sanity check
                if (RateMonitor == null)
                    return;

                // Get the lower and upper bounds of the x and y axes.
                GetXAxisMinMax(out m_xAxisMin, out m_xAxisMax);

                // Y axis is keft (vertical) axis.
                GetYAxisMinMax(YAxisVisualMarkers, out m_yLeftAxisMax);

                // If there's no data, we're probably not in the correct data view.
                if (m_xAxisMax == 0)
                    return;

                // The drawn range is cut down to whole marker spans, e.g. 57 intervals with a
                // spacing of 10 draws 50. CalculateXAxisWidth uses the same rounding.
                m_xMaxDrawnAxis = (int)(m_xAxisMax - m_xAxisMin) / XAxisMarkerSpacing * XAxisMarkerSpacing;

                m_currentXAxisScale = 1.0f;    // Scale, in pixels per unit, of the X axis.

                // Look at X values to get the overall image length.
                float xAxisWidth = CalculateXAxisWidth(m_xAxisMin, m_xAxisMax, m_currentXAxisScale) + LeftAxisWidth + MarginSize * 2;

                if (xAxisWidth <= 0 || graphPanel.Height <= 0)
                    return;

                // Need to ensure the base part of the image, at least, gets drawn
                // as we may be being resized.
                if (xAxisWidth < graphImage.Width)
                {
                    // Not able to fit in this, knock the X scale down and use the full width
                    float availableWidth = graphPanel.Width - LeftAxisWidth - (MarginSize * 2);
                    m_currentXAxisScale = availableWidth / (m_xMaxDrawnAxis > 0 ? m_xMaxDrawnAxis : (m_xAxisMax - m_xAxisMin));
                    xAxisWidth = (float)graphPanel.Width;
                }

                // We can now create a Bitmap and a Graphics object to draw on it.
                m_renderBitmap = new Bitmap((int)xAxisWidth, graphPanel.Height);
                Graphics g = Graphics.FromImage(m_renderBitmap);
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;

                // Draw background colour
                g.FillRectangle(BackgroundBrush, 0, 0, m_renderBitmap.Width, m_renderBitmap.Height);

                // Moves the origin onto the bottom axis line, because DrawXAxis draws with its
                // axis at y = 0. The transform is reset afterwards because DrawYAxis and
                // DrawPlottedLines use whole-bitmap coordinates.
                g.TranslateTransform(0, m_renderBitmap.Height - MarginSize - BottomAxisHeight);

                DrawXAxis(g, m_xAxisMin, m_xAxisMax, XAxisMarkerSpacing, XAxisText);

                g.ResetTransform();

                // Draw the left axis tick points so that they start at the bounds of the left axis.
                DrawYAxis(g, m_yLeftAxisMax, YAxisVisualMarkers, YAxisText);

                // Only the plotted line is antialiased; the axes are drawn in HighSpeed mode.
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                DrawPlottedLines(g);

                //  Update the UI with the new image
                graphImage.Image = m_renderBitmap;
                graphImage.Width = (int)xAxisWidth;

                // Only cleared after a complete draw. Every early return and every exception
                // leaves the flag set, so the next Refresh or Update tries again.
                m_needsRedraw = false;

            }
            catch (Exception ex)
            {
                // Errors are shown to the user and not rethrown, so a failed draw inside the
                // resize handler does not propagate.
                MessageBox.Show(String.Format("Error creating graph image - {0}", ex.Message), "Unexpected Error!",
                                MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Updates the tooltips displayed around the mouse cursor when it moves
        /// over the graph image
        /// </summary>
        private void UpdateMouseTooltip()
        {
            if (m_renderBitmap == null)
                return;

            if (RateMonitor != null && DisplayedIntervalIndex != -1 && DisplayedIntervalIndex < RateMonitor.NumIntervalCollections)
            {
                // The tooltip is hidden while the context menu is open so the two do not overlap.
                if (m_mouseOver && !rightClickMenu.Visible)
                {
                    // Is the mouse  inside the graph?
                    if (m_mouseMarkerPoint.X >= LeftAxisWidth + MarginSize && m_mouseMarkerPoint.X <= m_renderBitmap.Width - MarginSize &&
                        m_mouseMarkerPoint.Y >= MarginSize && m_mouseMarkerPoint.Y <= m_renderBitmap.Height - MarginSize)
                    {
                        //  Work out where the mouse left  is pointing to

                        //  Get the range we're inside on the x axis
                        float xAxisRange = m_xAxisMax - m_xAxisMin;
                        // This inverts the plot mapping. At 6 px per interval, a mouse 150 px
                        // right of the axis over a range of 57 gives 150 / 342 * 57 = 25, which is
                        // interval 25.
                        float mouseX = m_mouseMarkerPoint.X - LeftAxisWidth - MarginSize;

                        float scaledXRange = xAxisRange * m_currentXAxisScale;
                        float xAxisRatio = mouseX / scaledXRange;
                        float xAxisValue = m_xAxisMin + xAxisRange * xAxisRatio;

                        //  Work out the count rate value at that point
                        double cpsValue = 0;
                        int index = (int)Math.Round(xAxisValue);
                        // Positions past the last interval show a rate of 0 instead of reading out
                        // of range.
                        if (index < RateMonitor.TotalIntervals)
                            cpsValue = RateMonitor.GetCountRate(DisplayedIntervalIndex, index);

                        StringBuilder xAxisText = new StringBuilder(String.Format("{0}: ", XAxisText));

                        // The time is the displayed collection's start time plus the fractional
                        // interval position times the interval length, so it can fall between
                        // intervals.
                        xAxisText.Append(RateMonitor.GetIntervalStartTime(DisplayedIntervalIndex).ToLocalTime().AddSeconds(xAxisValue * RateMonitor.GetIntervalTime(DisplayedIntervalIndex)).ToString(XAxisFormat));
                        xAxisText.AppendFormat("\n{0}: ", YAxisText);
                        xAxisText.AppendFormat(YAxisFormat, cpsValue);
                        toolTip.Show(xAxisText.ToString(), graphImage, m_mouseMarkerPoint.X + 40, m_mouseMarkerPoint.Y + AxisMarkerLineLengthDIP);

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
        }

        /// <summary>
        /// Draws an axis marker to the graphics object at the given point
        /// </summary>
        private void DrawAxisMarker(Graphics g, string strText, float posX, float posY)
        {
            // Draw marker line.
            g.DrawLine(AxisPen, posX, posY, posX, posY + AxisMarkerLineLength);

            //  Measure and draw text.
            SizeF szText = g.MeasureString(strText, Font);
            g.DrawString(strText, Font, TextBrush, posX - (szText.Width / 2f), posY + AxisMarkerLineLength);
        }

        /// <summary>
        /// Draws the left (vertical) axis to the graphics object.
        /// </summary>
        private void DrawYAxis(Graphics g, float axisMax, int numMarkers, string axisText)
        {
            float axisLength = m_renderBitmap.Height - MarginSize * 2 - BottomAxisHeight;

            float axisPos = MarginSize + LeftAxisWidth;

            // Draw axis line.
            g.DrawLine(AxisPen, axisPos, MarginSize, axisPos, axisLength + MarginSize);

            // Draw axis text.
            g.RotateTransform(-90.0f);
            // After the -90° rotation, x runs upwards from the bottom edge. This shift puts the
            // rotated origin at the bottom-left, so the label reads bottom to top along the left
            // edge.
            g.TranslateTransform(-m_renderBitmap.Height, 0);

            Font rotatedTextFont = new Font(Font, FontStyle.Bold);
            SizeF szText = g.MeasureString(axisText, rotatedTextFont);
            g.DrawString(axisText, rotatedTextFont, TextBrush, axisLength / 2 - (int)(szText.Width / 2) + MarginSize + BottomAxisHeight, 0);

            g.ResetTransform();

            if (axisMax == 0)
                return;

            // Draw axis tick marks.
            float axisTextVal = 0.0f;
            float step = axisMax / numMarkers;
            float stepLength = axisLength / numMarkers;
            float axisTextPos = MarginSize + axisLength;

            String rateFormat = "0";

            // Two decimals are shown only when the marker step has a fraction of at least 0.01. A
            // max of 0.4 over 4 markers (step 0.1) uses "0.00"; a max of 16 (step 4) uses "0".
            if (step - (int)step >= 0.01f)
                rateFormat = "0.00";

            // numMarkers + 1 ticks, so both 0 and the axis max are labelled.
            for (int i = 0; i < numMarkers + 1; i++)
            {
                g.DrawLine(AxisPen, axisPos - AxisMarkerLineLength, axisTextPos, axisPos, axisTextPos);

                // Draw the tick text, right at the limit of the width of the bounding
                // box.

                // no spaces in the text as we need to measure its width
                String axisString;
                // Values above 999999 switch to three significant figures so the labels fit within
                // the left axis width.
                if (axisTextVal <= 999999)
                    axisString = axisTextVal.ToString(rateFormat);
                else
                    axisString = axisTextVal.ToString("G3");
                SizeF szAxisText = g.MeasureString(axisString, Font);
                g.DrawString(axisString, Font, TextBrush, (axisPos - AxisMarkerLineLength) - szAxisText.Width, axisTextPos - szAxisText.Height / 2);

                // Move to next tick point.
                axisTextVal += step;
                axisTextPos -= stepLength;
            }
        }

        /// <summary>
        /// Draws the bottom (horizontal) axis to the graphics object.
        /// </summary>
        private void DrawXAxis(Graphics g, float axisMin, float axisMax, int markerSpacing, string axisText)
        {
            float fullAxisLength = CalculateXAxisWidth(axisMin, axisMax, m_currentXAxisScale);
            float axisPos = LeftAxisWidth + MarginSize;

            // Draw axis line.
            g.DrawLine(AxisPen, axisPos, 0, m_renderBitmap.Width - MarginSize, 0);

            // Draw axis text.
            Font xAxisFont = new Font(Font, FontStyle.Bold);
            SizeF szText = g.MeasureString(axisText, xAxisFont);
            g.DrawString(axisText, xAxisFont, TextBrush, (m_renderBitmap.Width - axisPos - MarginSize) / 2 - (int)(szText.Width / 2) + axisPos, szText.Height + AxisMarkerLineLength);

            // Draw axis tick marks.
            if (axisMax - axisMin <= 0)
                return;

            //  Work out the format of the horizontal axis text.
            String timeFormat;
            System.DateTime xAxisValue = RateMonitor.GetIntervalStartTime(DisplayedIntervalIndex).ToLocalTime();
            int intervalTime = RateMonitor.GetIntervalTime(DisplayedIntervalIndex);
            // Intervals of a minute or more show hours and minutes only.
            if ((intervalTime / 60) > 0)
                timeFormat = "HH:mm";
            else
                timeFormat = XAxisFormat;

            //  Markere are every 'markerSpacing' marker spaces.
            //  We work out where the nearest time marker is inside that.
            // Find how many seconds past the hour the start time is
            int numSeconds = xAxisValue.Minute * 60 + xAxisValue.Second;
            xAxisValue = xAxisValue.AddSeconds(-numSeconds);

            //  Get the current marker multiple by dividing this by the interval time
            //  and the marker spacing.
            int markerMultiple = numSeconds / intervalTime / markerSpacing;

            //  What is the remainder once that's taken away?
            numSeconds -= markerMultiple * markerSpacing * intervalTime;

            int numAxisMarkers = (int)(axisMax - axisMin) / markerSpacing;

            //  What is the first position?
            float markerPos;
            // A start that falls exactly on a marker gets a marker at the axis origin as well as
            // one at the far end, hence the extra count.
            if (numSeconds == 0)
            {
                // Straight on the marker - so this will have the first time ending in a standard display.
                markerPos = axisPos;
                numAxisMarkers++;
            }
            else
            {
                markerMultiple++;
                markerPos = axisPos + m_currentXAxisScale * (markerSpacing - ((float)numSeconds / (float)intervalTime));
            }

            //  Work out the marker time - add the starting multiple.
            xAxisValue = xAxisValue.AddSeconds(markerMultiple * markerSpacing * intervalTime);

            float markerInc = markerSpacing * m_currentXAxisScale;

            for (int i = 0; i < numAxisMarkers; i++)
            {
                DrawAxisMarker(g, xAxisValue.ToString(timeFormat), markerPos, 0);

                xAxisValue = xAxisValue.AddSeconds(markerSpacing * intervalTime);
                markerPos += markerInc;
            }
        }

        /// <summary>
        /// Draws a line onto the graph, using the specific set of points
        /// </summary>
        private void DrawLine(Graphics g, PointF[] points, int fromIndex, int count)
        {
            // Calcualte scale of left (vertical) axis.
            float yAxisScale = (float)(m_renderBitmap.Height - MarginSize * 2 - BottomAxisHeight) / m_yLeftAxisMax;
            float xAxisStart = MarginSize + LeftAxisWidth;
            float yAxisStart = MarginSize + BottomAxisHeight;

            // A zero max would make the scale infinite, so it is forced to 0 and every point sits
            // on the x axis.
            if (m_yLeftAxisMax == 0)
                yAxisScale = 0;

            // Takes count + 1 points, from fromIndex through fromIndex + count inclusive.
            // DrawPlottedLines passes Length - 1, so every point is drawn.
            PointF[] drawPoints = new PointF[count + 1];

            int toIndex = fromIndex + count + 1;
            int cnt = 0;
            for (int i = fromIndex; i < toIndex; i++)
            {
                drawPoints[cnt].X = xAxisStart + (points[i].X * m_currentXAxisScale);
                // Bitmap y grows downwards, so the value is measured up from the bottom axis and
                // then flipped.
                drawPoints[cnt].Y = m_renderBitmap.Height - (yAxisStart + (points[i].Y * yAxisScale));

                cnt++;
            }

            // Draw the points
            g.DrawLines(PlotPen, drawPoints);
        }

        /// <summary>
        /// Draws the plotted lines onto the graphics object
        /// </summary>
        private void DrawPlottedLines(Graphics g)
        {
            if (DisplayedIntervalIndex < 0 || DisplayedIntervalIndex >= RateMonitor.NumIntervalCollections)
                return;

            int count = RateMonitor.TotalIntervals - 1;
            PointF[] xorderedPoints = new PointF[count];

            for (int i = 0; i < count; i++)
                xorderedPoints[i] = new PointF((float)i, (float)RateMonitor.GetCountRate(DisplayedIntervalIndex, i));

            // Draw for interval.
            if (xorderedPoints.Length > 1)
                DrawLine(g, xorderedPoints, 0, xorderedPoints.Length - 1);
        }

        private void graphImage_MouseMove(object sender, MouseEventArgs e)
        {
            m_mouseOver = true;
            m_mouseMarkerPoint = e.Location;

            if (!m_tooltipUpdate.Enabled)
                m_tooltipUpdate.Start();
        }

        private void graphImage_MouseEnter(object sender, EventArgs e)
        {
            m_mouseOver = true;
            if (!m_tooltipUpdate.Enabled)
                m_tooltipUpdate.Start();
        }

        /// <summary>
        /// Leaving also goes through the timer, so the tooltip is hidden by the same path that
        /// shows it.
        /// </summary>
        private void graphImage_MouseLeave(object sender, EventArgs e)
        {
            m_mouseOver = false;
            if (!m_tooltipUpdate.Enabled)
                m_tooltipUpdate.Start();
        }

        private void RateMonitorGraph_Load(object sender, EventArgs e)
        {
            m_needsRedraw = true;
            Refresh();
        }

        private void RaiseSettingsClicked()
        {
            if (ShowSettingsClicked != null)
                ShowSettingsClicked(this);
        }

        private void rightClickSettingsMenuItem_Click(object sender, EventArgs e)
        {
            RaiseSettingsClicked();
        }

        private void RaiseRemoveClicked()
        {
            if (RemoveClicked != null)
                RemoveClicked(this);
        }

        private void rightClickRemoveMenuItem_Click(object sender, EventArgs e)
        {
            RaiseRemoveClicked();
        }

        private void RaiseClearClicked()
        {
            if (ClearDataClicked != null)
                ClearDataClicked(this);
        }

        private void rightClickClearMenuItem_Click(object sender, EventArgs e)
        {
            RaiseClearClicked();
        }

        private void clearButton_Click(object sender, EventArgs e)
        {
            RaiseClearClicked();
        }

        private void settingsButton_Click(object sender, EventArgs e)
        {
            RaiseSettingsClicked();
        }

        private void removeButton_Click(object sender, EventArgs e)
        {
            RaiseRemoveClicked();
        }

        private void RateMonitorGraph_ClientSizeChanged(object sender, EventArgs e)
        {
            CenterTitle();
            UpdateBitmap(true);
        }

        private void exportButton_Click(object sender, EventArgs e)
        {
            if (ExportDataClicked != null)
                ExportDataClicked(this);
        }

        private void RecalcDPI()
        {
            using (Graphics g = CreateGraphics())
            {
                // Converts the 1/96-inch constants to device pixels. At 144 DPI, the 60 DIP left
                // axis becomes 90 px.
                LeftAxisWidth = (float)(LeftAxisWidthDIP / 96.0f) * g.DpiX;
                BottomAxisHeight = (float)(BottomAxisHeightDIP / 96.0f) * g.DpiY;
                MarginSize = (float)(MarginSizeDIP / 96.0f) * g.DpiX;
                AxisMarkerLineLength = (float)(AxisMarkerLineLengthDIP / 96.0f) * g.DpiY;
            }
        }

        [Category("Appearance"), Description("Background Colour")]
        public Brush BackgroundBrush
        {
            get
            {
                return m_backgroundBrush;
            }

            set
            {
                m_backgroundBrush = value;
                BackColor = (System.Drawing.Color)new Pen(m_backgroundBrush).Color;

                removeButton.BackColor = BackColor;
                settingsButton.BackColor = BackColor;
                exportButton.BackColor = BackColor;
                clearButton.BackColor = BackColor;
            }
        }

        [Category("Appearance"), Description("Colour of axis lines")]
        public Pen AxisPen
        {
            get
            {
                return m_axisPen;
            }

            set
            {
                m_axisPen = value;
            }
        }

        [Category("Appearance"), Description("Colour of plotted lines")]
        public Pen PlotPen
        {
            get
            {
                return m_plotPen;
            }

            set
            {
                m_plotPen = value;
            }
        }

        [Category("Appearance"), Description("Text Colour")]
        public Brush TextBrush
        {
            get
            {
                return m_textBrush;
            }

            set
            {
                m_textBrush = value;
            }
        }

        /// <summary>
        /// An index of -1, or one at or beyond NumIntervalCollections, is treated everywhere as
        /// nothing to display.
        /// </summary>
        public int DisplayedIntervalIndex { get; private set; }

        public int IntervalTime
        {
            get
            {
                if (RateMonitor == null)
                    return 0;

                return RateMonitor.GetIntervalTime(DisplayedIntervalIndex);
            }

            set
            {
                if (RateMonitor == null)
                    return;

                // Maps an interval length in seconds to the monitor's matching collection, then
                // redraws.
                DisplayedIntervalIndex = RateMonitor.GetIntervalCollectionIndex(value);
                m_needsRedraw = true;
                Refresh();
            }
        }

        public RateMonitorEx RateMonitor { get; private set; }

        /// <summary>
        /// Toolstrip renderer that draws no border around the toolstrip.
        /// </summary>
        public class ToolstripRendererNoBorder : ToolStripProfessionalRenderer
        {
            public ToolstripRendererNoBorder()
            {
            }

            /// <summary>
            /// Left empty so no toolstrip border is drawn.
            /// </summary>
            protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
            {
            }
        }
    }
}
