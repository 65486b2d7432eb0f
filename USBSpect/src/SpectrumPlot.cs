/*
 * A WinForms user control that plots one or more traces of long-valued counts against channel
 * positions, with peak markers, shaded regions of interest and editable peak labels. Every paint
 * goes through spectrumPlotPaint. It first rescales the Y axis, then, if the view is zoomed, draws
 * a full-scale strip with the zoomed span marked. Next, for each shown trace in list order, it
 * draws the ROIs, the trace and the peaks, and finally the axis lines. XToPix, PixToX and YToPix
 * map data to pixels using XAxis, YAxis and rectangles that updatePlotRegions rebuilds on size,
 * border or scrollbar changes. Label rectangles found while painting are stored on each peak and
 * later read by PeakHitTest, so hit results reflect the most recent paint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace USBSpect
{
    public partial class SpectrumPlot :UserControl
    {
        #region events
        /// <summary>
        /// Re-raised with this control as sender whenever any trace added through AddTrace or
        /// InsertFirstTrace reports a peak bound change.
        /// </summary>
        public event EventHandler<PeakEventArgs> PeakBoundChanged;
        /// <summary>
        /// Re-raised with this control as sender whenever any hooked trace reports a peak text
        /// change.
        /// </summary>
        public event EventHandler<PeakEventArgs> PeakTextChanged;
        #endregion

        #region private vars
        /// <summary>
        /// Linear YToPix pins its result to this value when the scaled offset would fall below it,
        /// so far-off-scale values never produce unbounded pixel numbers.
        /// </summary>
        private const int YPIX_NEGLIMIT = -999999;
        /// <summary>
        /// Default for MinXRange; XZoomTo refuses any new range narrower than MinXRange.
        /// </summary>
        public const int ZOOM_MINIMUMCHANNELS = 32;
        /// <summary>
        /// Rectangle the main plot uses right now. Each paint reassigns it to plotRegionZoom or
        /// plotRegionNoZoom, and the short XToPix, PixToX, YToPix and PeakHitTest all read it.
        /// </summary>
        private Rectangle plotRegionZoomWindow;
        /// <summary>
        /// Whole client area inside the borders and above the scrollbar; used for the main plot
        /// when the full-scale strip is not drawn.
        /// </summary>
        private Rectangle plotRegionNoZoom;
        /// <summary>
        /// Main plot area below the full-scale strip, with a 3 pixel gap; used while zoomed with
        /// the strip enabled.
        /// </summary>
        private Rectangle plotRegionZoom;
        /// <summary>
        /// Top third of the plot area, showing the whole X limit range while zoomed.
        /// </summary>
        private Rectangle plotRegionFullScaleWindow;
        private int _borderPixels = 2;
        private Axis _xAxis = new Axis(0, 15, true);
        private AxisL _yAxis = new AxisL(0, 20, true, false);
        private int _minXRange = ZOOM_MINIMUMCHANNELS;
        /// <summary>
        /// Zero selects autoscaling. Any other value picks a fixed Y maximum in
        /// AdjustVerticalScale: 10 to that power on a log axis, or one entry of a stepped table on
        /// a linear axis.
        /// </summary>
        private int _verticalScaleIndex = 0;
        /// <summary>
        /// Fraction added to the data maximum before autoscale picks a scale; 0.10 turns a peak of
        /// 900 into 990.
        /// </summary>
        private double _autoScaleHeadroom = 0.10;
        /// <summary>
        /// When set and shown, only this trace's Y values drive autoscaling. Otherwise every shown
        /// series trace does.
        /// </summary>
        private Trace _autoScaleTrace;
        /// <summary>
        /// Index chosen by the last autoscale pass. Fixed scale indexes do not write it, so it
        /// keeps the last autoscale result.
        /// </summary>
        private int _autoscaleScaleIndex = 1;
        private bool _fullScaleWindowEnable = true;
        /// <summary>
        /// Treats series traces as visible for painting and autoscaling even when their own Visible
        /// flag is false.
        /// </summary>
        private bool _showSeriesAlways = false;
        /// <summary>
        /// Divisor applied by RescaleX to X values of series traces only. Non-series traces use
        /// XScaled values unchanged.
        /// </summary>
        private double _xScale = 1.0;
        private double _xOffset = 0.0;
        private DashStyle _peakCentreDashStyle = DashStyle.Dash;
        private DashStyle _peakBoundsDashStyle = DashStyle.Custom;
        /// <summary>
        /// On and off lengths for the custom dash used on peak bound lines.
        /// </summary>
        private float[] _peakBoundsDashPattern = new float[] { 5.0f, 10.0f};
        /// <summary>
        /// Dotted pattern for the centre line of peaks that are not valid.
        /// </summary>
        private float[] _peakNotValidCentreDashPattern = new float[] { 2.0f, 10.0f };
        /// <summary>
        /// Alpha for peaks that are neither valid nor selected. DrawPeak applies it to centre line
        /// and label colours.
        /// </summary>
        private int _notValidOpacity = 64;
        /// <summary>
        /// Alpha for valid peaks while some other peak in the same trace is selected, so the
        /// selected one stands out.
        /// </summary>
        private int _validNotSelectedOpacity = 128;
        private int _selectedOpacity = 255;
        /// <summary>
        /// Alpha for valid peaks when the trace has no selected peak at all.
        /// </summary>
        private int _validNoSelectedOpacity = 255;
        /// <summary>
        /// Alpha for bound lines of peaks that are not selected.
        /// </summary>
        private int _boundsNotSelectedOpacity = 64;
        private System.Windows.Forms.Cursor _defaultCursor = Cursors.Default;
        private bool _analysisVisible = false;
        /// <summary>
        /// Peak whose label is being edited. It is set by EditPeakText, cleared by EndEditPeakText,
        /// and compared in DrawPeak to decide where the text box goes.
        /// </summary>
        private PeakInfo _activePeak;
        private Color _peakRoiColor = Color.Orchid;
        private Color _peakRoiBackgroundColor = Color.DarkOrchid;
        /// <summary>
        /// Exists only during an edit. It is created hidden, then positioned, shown and focused by
        /// DrawPeak on the next paint.
        /// </summary>
        private TextBox _textBoxPeakText;
        private bool _hideAllPeakText = false;
        private bool _hideAllPeakRois = false;
        private bool _isEditingPeakText = false;
        // Gray Zoom window
        private static Color COLOR_ZOOMFILL = Color.FromArgb(80, 80, 80);
        #endregion

        /// <summary>
        /// Paint order follows list order, so later traces draw over earlier ones. SendToFront,
        /// SendToBack and InsertFirstTrace change that order.
        /// </summary>
        private List<Trace> TraceList;
        /// <summary>
        /// A mouse X counts as on a peak line when it is strictly less than this many pixels away,
        /// meaning within 2 pixels.
        /// </summary>
        public const int HitTestPixels = 3;

        public SpectrumPlot()
        {
            PlotInvalid = false;
            InitializeComponent();
            // UserPaint with AllPaintingInWmPaint and DoubleBuffer makes all drawing go through
            // OnPaint into an off-screen buffer, with no separate background erase.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            
            //default layout
            // 2 pixels for axis top and bottom plus 
            //scroller if needed down bottom and 
            //Y axis numbers to the left
            updatePlotRegions();
            TraceList = new List<Trace>();
            // set scroller parameters
            hScrollBarSpectrumPlot.Maximum = plotRegionZoomWindow.Width;
            hScrollBarSpectrumPlot.LargeChange = hScrollBarSpectrumPlot.Maximum;
            hScrollBarSpectrumPlot.Value = 0;
            hScrollBarSpectrumPlot.Enabled = false;
            // Hooked after InitializeComponent, so showing or hiding the scrollbar rebuilds the
            // plot rectangles with or without room for it at the bottom.
            hScrollBarSpectrumPlot.VisibleChanged += new System.EventHandler(this.hScrollBarSpectrumPlot_VisibleChanged);
            // Captured after InitializeComponent so DefaultMouseCursor returns whatever cursor the
            // control started with.
            _defaultCursor = Cursor;
        }

        #region properties
        /// <summary>
        /// Content serialization makes the designer save the axis objects' own properties, since
        /// the properties have no setter.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Axis XAxis { get { return _xAxis; } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AxisL YAxis { get { return _yAxis; } }

        /// <summary>
        /// Smallest channel count XZoomTo will accept. AtMaxXZoom also reads it.
        /// </summary>
        public int MinXRange
        {
            get { return _minXRange; }
            set { _minXRange = value;}
        }

        /// <summary>
        /// Inclusive channel count between the axis limits; limits 0 to 1023 give 1024.
        /// </summary>
        public int MaxXRange
        {
            get { return XAxis.MaxLimit - XAxis.MinLimit + 1; }
        }

        /// <summary>
        /// A change invalidates the control, so the next paint runs AdjustVerticalScale with the
        /// new index.
        /// </summary>
        public int VerticalScaleIndex
        {
            get { return _verticalScaleIndex; }
            set
            {
                if (_verticalScaleIndex != value)
                {
                    _verticalScaleIndex = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Changing it invalidates the control so autoscale reruns on the next paint. Setting null
        /// makes all shown series traces count again.
        /// </summary>
        public Trace AutoScaleTrace
        {
            get { return _autoScaleTrace; }
            set 
            {
                if (_autoScaleTrace != value)
                {
                    _autoScaleTrace = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Used only when VerticalScaleIndex is 0, but the multiplication runs in every
        /// AdjustVerticalScale call.
        /// </summary>
        public double AutoScaleHeadRoom
        {
            get { return _autoScaleHeadroom; }
            set
            {
                if (_autoScaleHeadroom != value)
                {
                    _autoScaleHeadroom = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// returns the last vertical scale choice used, the result of the autoscaling feature
        /// </summary>
        public int AutoScaleScaleIndex { get { return _autoscaleScaleIndex; } }

        /// <summary>
        /// Can be used to get or set the scale and offset in the X axis. An X value given 
        /// for a data point will be scaled, such that the actual value used for plotting
        /// xscaled[point] = (X - XOffset) / XScale
        /// </summary>
        public double XScale
        {
            // The setter does not invalidate, so a new scale shows only on the next paint.
            get { return _xScale; }
            set
            {
                if (_xScale != value)
                {
                    _xScale = value;
                }
            }
        }

        public double XOffset
        {
            // Subtracted from series X values before dividing by XScale. Like XScale, it does not
            // trigger a repaint.
            get { return _xOffset; }
            set
            {
                if (_xOffset != value)
                {
                    _xOffset = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the default colour for ROI around energy peaks
        /// </summary>
        public Color PeakRoiColor
        {
            get { return _peakRoiColor; }
            set 
            {
                if (_peakRoiColor != value)
                {
                    _peakRoiColor = value;
                    this.Invalidate();
                }
            }
        }

        public Color PeakRoiBackgroundColor
        {
            get { return _peakRoiBackgroundColor; }
            set 
            {
                if (_peakRoiBackgroundColor != value)
                {
                    _peakRoiBackgroundColor = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// An edit in progress is cancelled first, discarding typed text, because a hidden label
        /// would leave the text box with nowhere to be placed.
        /// </summary>
        public bool HideAllPeakText
        {
            get { return _hideAllPeakText; }
            set
            {
                if (_hideAllPeakText != value)
                {
                    if (IsEditingPeakText) EndEditPeakText(true);
                    _hideAllPeakText = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// When true, ROI fills are skipped, bounds of unselected peaks are not drawn, and those
        /// bounds are not hit-tested. A selected peak's bounds may still show.
        /// </summary>
        public bool HideAllPeakRois
        {
            get { return _hideAllPeakRois; }
            set
            {
                if (_hideAllPeakRois != value)
                {
                    _hideAllPeakRois = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// The strip is drawn only when this is true and the X axis is also zoomed away from its
        /// limits.
        /// </summary>
        public bool FullScaleWindowEnable
        {
            get { return _fullScaleWindowEnable; }
            set
            {
                if (_fullScaleWindowEnable != value)
                {
                    _fullScaleWindowEnable = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether peaks are visible or not. Setting to false will also disable interaction for placing or manipulating peaks.
        /// </summary>
        public bool AnalysisVisible
        {
            get { return _analysisVisible; }
            set
            {
                if (_analysisVisible != value)
                {
                    _analysisVisible = value;
                }
            }
        }
        #endregion

        /// <summary>
        /// Reflects the choice made in the most recent paint; before any paint it is an empty
        /// rectangle.
        /// </summary>
        public Rectangle PlotRegionZoomWindow
        {
            get { return plotRegionZoomWindow; }
        }
        public Rectangle PlotRegionNoZoom
        {
            get { return plotRegionNoZoom; }
        }
        public Rectangle PlotRegionZoom
        {
            get { return plotRegionZoom; }
        }
        public Rectangle PlotRegionFullScaleWindow
        {
            get { return plotRegionFullScaleWindow; }
        }

        /// <summary>
        /// Rebuilds the plot rectangles at once but does not repaint.
        /// </summary>
        public int BorderPixels
        {
            get { return _borderPixels; }
            set
            {
                _borderPixels = value;
                updatePlotRegions();
            }
        }

        private bool _horizontalScrollBarVisible = true;
        /// <summary>
        /// The field is updated before Visible changes, because the VisibleChanged handler calls
        /// updatePlotRegions, which reads this field to reserve scrollbar height.
        /// </summary>
        public bool HorizontalScrollBarVisible
        {
            get { return _horizontalScrollBarVisible; }
            set
            {
                _horizontalScrollBarVisible=value;
                hScrollBarSpectrumPlot.Visible = value;
            }
        }

        #region Tooltip/helpbox credits
        /// <summary>
        /// Inclusive count of channels shown; Min 100 and Max 227 give 128.
        /// </summary>
        public int XRange
        {
            get { return XAxis.Max - XAxis.Min + 1; }
        }
        #endregion

        #region "XOutputDestination"

        /// <summary>
        /// Returns the cursor captured at construction, not the control's current cursor.
        /// </summary>
        public System.Windows.Forms.Cursor DefaultMouseCursor
        {
            get
            {
                return _defaultCursor;
            }
        }


        /// <summary>
        /// This function is called to reset the mouse cursor to the
        /// default cursor.
        /// </summary>
        public void ResetMouseCursor()
        {
            this.Cursor = DefaultCursor;
        }

        #endregion "XOutputDestination"

        #region tooltip stuff
        /// <summary>
        /// Wraps toolTip1, which InitializeComponent creates inactive.
        /// </summary>
        [Browsable(true)]
        public bool ToolTipActive
        {
            get { return toolTip1.Active; }
            set { toolTip1.Active = value; }
        }
        /// <summary>
        /// Tooltip text attached to the control as a whole, not to any point of the plot.
        /// </summary>
        public string ToolTip
        {
            get { return toolTip1.GetToolTip(this); }
            set { toolTip1.SetToolTip(this, value); }
        }
        public string ToolTipTitle
        {
            get { return toolTip1.ToolTipTitle; }
            set { toolTip1.ToolTipTitle = value; }
        }
        #endregion

        /// <summary>
        /// The setter does not invalidate; the flag takes effect on the next paint or autoscale.
        /// </summary>
        [Browsable(true)]
        public bool ShowSeriesAlways
        {
            get { return _showSeriesAlways; }
            set { _showSeriesAlways = value; }
        }

        #region intermethod communication
        #region Modify the plot stuff
        /// <summary>
        /// Events are hooked before the trace joins the list, so it paints last, on top of the
        /// others.
        /// </summary>
        public void AddTrace(Trace trace)
        {
            HookTrace(trace, true);
            TraceList.Add(trace);
        }

        /// <summary>
        /// The inserted trace paints first, beneath every other trace.
        /// </summary>
        public void InsertFirstTrace(Trace trace)
        {
            HookTrace(trace, true);
            TraceList.Insert(0, trace);
        }

        /// <summary>
        /// Unhooks even if the trace is not in the list; List.Remove then does nothing.
        /// </summary>
        public void RemoveTrace(Trace trace)
        {
            HookTrace(trace, false);
            TraceList.Remove(trace);
        }

        /// <summary>
        /// Each trace is unhooked before the list is emptied, so cleared traces no longer
        /// invalidate this control or raise its peak events.
        /// </summary>
        public void ClearTraces()
        {
            foreach(Trace trace in TraceList)
                HookTrace(trace, false);
            TraceList.Clear();
        }

        /// <summary>
        /// Removing with fresh delegate instances works because C# delegate equality compares
        /// target and method. Hooking the same trace twice subscribes twice.
        /// </summary>
        private void HookTrace(Trace trace, bool hook)
        {
            if(hook)
            {
                // place hooks for events here
                trace.PeakChanged += new EventHandler(trace_PeakChanged);
                trace.SelectedPeakChanged += new EventHandler(trace_SelectedPeakChanged);
                trace.PeakBoundChanged += new EventHandler<PeakEventArgs>(trace_PeakBoundChanged);
                trace.PeakTextChanged += new EventHandler<PeakEventArgs>(trace_PeakTextChanged);
            }
            else
            {
                trace.PeakChanged -= new EventHandler(trace_PeakChanged);
                trace.SelectedPeakChanged -= new EventHandler(trace_SelectedPeakChanged);
                trace.PeakBoundChanged -= new EventHandler<PeakEventArgs>(trace_PeakBoundChanged);
                trace.PeakTextChanged -= new EventHandler<PeakEventArgs>(trace_PeakTextChanged);
            }
        }

        /// <summary>
        /// Forwards the trace's notification through this control's PeakTextChanged.
        /// </summary>
        private void trace_PeakTextChanged(object sender, PeakEventArgs e)
        {
            // Raise event
            OnPeakTextChanged(e);
        }

        /// <summary>
        /// Forwards the trace's notification through this control's PeakBoundChanged.
        /// </summary>
        private void trace_PeakBoundChanged(object sender, PeakEventArgs e)
        {
            // Raise event
            OnPeakBoundChanged(e);
        }


        /// <summary>
        /// A selection change alters peak opacity and bound visibility, so the whole control is
        /// repainted.
        /// </summary>
        private void trace_SelectedPeakChanged(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        private void trace_PeakChanged(object sender, EventArgs e)
        {
            this.Invalidate();
        }


        #endregion
        #endregion

        /// <summary>
        /// Reached when HorizontalScrollBarVisible toggles Visible, so the bottom margin matches.
        /// </summary>
        private void hScrollBarSpectrumPlot_VisibleChanged(object sender, EventArgs e)
        {
            updatePlotRegions();
        }

        /// <summary>
        /// Sets YAxis.Max from VerticalScaleIndex, or in autoscale mode from the largest Y among
        /// the relevant series traces plus headroom. Every branch assigns YAxis.Max, so any earlier
        /// value, such as one from autoscaleYMax, is replaced on each paint. YAxis.Min is never
        /// changed.
        /// </summary>
        public void AdjustVerticalScale()
        {
            // always work in linear
            long max = 0;
            long ymax = YAxis.Max;
            // Only series traces take part. Non-series traces never affect the autoscale maximum.
            if (VerticalScaleIndex == 0) // autoscale
            {
                // it it's a line series then we need to check the autoscale trace (+_visible traces should be on)
                // it's a live series then we need to check all the visible traces
                Trace at = AutoScaleTrace;

                //  if autoscale trace not shown then no-one cares about it
                if(at!=null)
                {
                    // A hidden autoscale trace still counts when it is a series and
                    // ShowSeriesAlways is on. Otherwise the scan falls back to all shown series
                    // traces.
                    if(!at.Visible)
                    {
                        if(!(at.IsSeries && ShowSeriesAlways)) at=null;
                    }
                }

                // With at null, max becomes the largest Y over all shown series. With at set, only
                // at is scanned and the loop stops right after it.
                foreach (Trace t in TraceList)
                {
                    if (t.IsSeries)
                    {
                        if (t.Visible || ShowSeriesAlways)
                        {
                            if (at == null || t == at)
                                foreach (long y in t.Y)
                                {
                                    if (y > max) max = y;
                                }
                            if(t==at) break;
                        }
                    }

                }
            }
            // Headroom raises the peak before a scale is chosen: a peak of 900 with 0.10 becomes
            // 990.
            max = (int)(max * (1.0 + AutoScaleHeadRoom));
            if (YAxis.Log)
            {
                if (VerticalScaleIndex == 0)
                {
                    int scaleIndex = -1;
                    // Picks the smallest power of ten with 2 × max below it, so the peak sits no
                    // higher than half the top value. For max 990, 1980 < 10^4, so the index is 4
                    // and ymax is 10000. Above the loop's range it falls back to 9.
                    for (int i = 1; i < 10; i++)
                    {
                        if (max * 2 < Math.Pow(10, i))
                        {
                            scaleIndex = i;
                            break;
                        }
                    }
                    if (scaleIndex == -1) scaleIndex = 9;
                    _autoscaleScaleIndex = scaleIndex;
                    ymax = (long)Math.Pow(10, scaleIndex);
                }
                else
                {
                    // A fixed log index is a power of ten; index 3 gives a top of 1000.
                    ymax = (long)Math.Pow(10, VerticalScaleIndex);
                }
            }
            else
            {
                // Autoscale walks three tiers and takes the first value above max. Indexes 1 to 7
                // map to 4·2^i (8 to 512). Indexes 8 to 17 map to 1000·2^(i−8). Indexes 18 to 27
                // map to 1,000,000·2^(i−18). Index 28 maps to 1,000,000,000.
                if (VerticalScaleIndex == 0)//autoscale
                {
                    int scaleIndex = -1;
                    for (int i = 1; i < 8; i++)
                    {
                        // Index 0 is reserved for autoscale, so the first tier starts at i = 1,
                        // giving 8.
                        long potentialymax = (long)(4.0 * Math.Pow(2, i));
                        if (max < potentialymax)
                        {
                            scaleIndex = i;
                            _autoscaleScaleIndex = i;
                            ymax = potentialymax;
                            break;
                        }
                    }
                    if (scaleIndex == -1)
                    {
                        for (int i = 0; i < 10; i++)
                        {
                            // For max 990 the first tier tops out at 512, so this tier's i = 0
                            // gives 1000 > 990, which is index 8 with ymax 1000.
                            long potentialymax = (long)(1000.0 * Math.Pow(2, i));
                            if (max < potentialymax)
                            {
                                scaleIndex = i;
                                _autoscaleScaleIndex = i + 8;
                                ymax = potentialymax;
                                break;
                            }
                        }
                        if (scaleIndex == -1)
                        {
                            for (int i = 0; i < 10; i++)
                            {
                                long potentialymax = (long)(1000000.0 * Math.Pow(2, i));
                                if (max < potentialymax)
                                {
                                    scaleIndex = i;
                                    _autoscaleScaleIndex = i + 18;
                                    ymax = potentialymax;
                                    break;
                                }
                            }
                            if (scaleIndex == -1)
                            {
                                _autoscaleScaleIndex = 28;
                                ymax = (long)(1000000000.0);
                            }
                        }
                    }
                }
                else if (VerticalScaleIndex < 8)
                {
                    ymax = (long)(4.0 * Math.Pow(2, VerticalScaleIndex));
                }
                else if (VerticalScaleIndex < 18)
                {
                    ymax = (long)(1000.0 * Math.Pow(2, VerticalScaleIndex - 8));
                }
                else if (VerticalScaleIndex < 28)
                {
                    ymax = (long)(1000000.0 * Math.Pow(2, VerticalScaleIndex - 18));
                }
                else
                {
                    ymax = (long)(1000000000.0);
                }
            }
            YAxis.Max = ymax;
        }


        #region OnPaint and supporting members
        /// <summary>
        /// Arrow keys are delivered to this control's key events instead of moving focus to another
        /// control.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            if (keyData == Keys.Up || keyData == Keys.Down ||
                keyData == Keys.Left || keyData == Keys.Right)
            {
                return true;
            }

            return base.IsInputKey(keyData);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Painting always covers the whole client rectangle. The clip rectangle only narrows
            // which channels are redrawn.
            spectrumPlotPaint(e.Graphics, new Rectangle(0, 0, ClientSize.Width, ClientSize.Height), e.ClipRectangle);
            base.OnPaint(e);

        }

        /// <summary>
        /// Renders the plot at the control's own size into a new bitmap. The background is filled
        /// first because painting does not clear it. Width and height 0 return that bitmap as is; a
        /// nonzero pair resamples it. Because it runs the normal paint path, it also updates the
        /// autoscaled Y maximum and the main plot rectangle.
        /// </summary>
        public Image GetSnapshot(int width, int height)
        {
            Rectangle rect = ClientRectangle;
            Bitmap bmp = new Bitmap(rect.Width, rect.Height);
            Graphics g = System.Drawing.Graphics.FromImage(bmp);
            Brush brush = new SolidBrush(BackColor);
            g.FillRectangle(brush, new Rectangle(0, 0, bmp.Width, bmp.Height));
            spectrumPlotPaint(g, rect, rect);
            if (width != 0 || height != 0)
            {
                // resize to the required dimensions - preserving aspect ratio if just one value given, bicubic interpolation
                bmp = ResizeImage(bmp, width, height);
            }
            return bmp;
        }

        /// <summary>
        /// One zero dimension is derived from the other to keep the aspect ratio: an 800×600 image
        /// asked for width 400 and height 0 becomes 400×300.
        /// </summary>
        public static Bitmap ResizeImage(Image image, int width, int height)
        {
            if (width == 0)
                width = (int)Math.Round((double)image.Width * (double)height / image.Height);
            else if (height == 0)
                height = (int)Math.Round((double)image.Height * (double)width / image.Width);
            var destImage = new Bitmap(width, height);

            using (var graphics = Graphics.FromImage(destImage))
            {
                graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                graphics.DrawImage(image, 0, 0, width, height);
            }

            return destImage;
        }

        /// <summary>
        /// Tests only the mouse Y against the strip and whether the strip is enabled, not whether
        /// it is currently drawn. The X result is the fraction across the strip times
        /// XAxis.RangeLimit: with the strip at left 2 and width 600, mouse X 302 gives half of
        /// RangeLimit. It is not offset by MinLimit. locationX stays −1 on false.
        /// </summary>
        public bool InsideFullScaleWindow(Point mouseLocation, out int locationX)
        {
            locationX = -1;

            // If the FullScaleWindow is enabled and the mouse is within the window
            //   then return the correspoinding X location
            if (FullScaleWindowEnable && (mouseLocation.Y >= plotRegionFullScaleWindow.Top && mouseLocation.Y <= plotRegionFullScaleWindow.Bottom))
            {
                double numerator = mouseLocation.X - plotRegionFullScaleWindow.Left;
                double denominator = plotRegionFullScaleWindow.Width;
                double fraction = numerator / denominator;
                locationX = (int)(fraction * XAxis.RangeLimit);

                return true;
            }

            return false;

        }

        /// <summary>
        /// Determines whether given XY location hits a peak of the given trace
        /// </summary>
        /// <param name="trace"></param>
        /// <param name="mouseLocation">XY in pixels</param>
        /// <returns></returns>
        public PeakInfo PeakHitTest(Trace trace, Point mouseLocation, out HitTestResult result)
        {
            PeakInfo hitPeak = null;
            result = HitTestResult.None;

            // Check that the location is within the plot area
            if (mouseLocation.Y < PlotRegionZoomWindow.Top) return hitPeak;
            // The zoom window bottom is exclusive, matching Rectangle.Bottom.
            if (mouseLocation.Y >= PlotRegionZoomWindow.Bottom) return hitPeak;

            // Iterate peaks
            foreach (PeakInfo peakInfo in trace.Peaks)
            {
                // Check only active peak
                if (!peakInfo.EnergyLineAnalysis.IncludedInResults) continue;

                // Check whether the selected peak or not
                bool isSelectedPeak = peakInfo == trace.Peaks.Selected;

                // Check if hit text area
                if (peakInfo.TextArea.Contains(mouseLocation))
                {
                    hitPeak = peakInfo;
                    result = HitTestResult.Text;
                    break;
                }

                bool isHit;

                // Check if hit peak edges (only visible bounds or selected peak)
                if ((!HideAllPeakRois && peakInfo.BoundsVisible) || isSelectedPeak)
                {
                    // The left bound is tested at the start pixel of LowX. isHit is false when the
                    // channel is off the visible range, so a clamped edge pixel cannot be grabbed.
                    int lowXpix = XToPix(peakInfo.LowX, false, out isHit);
                    if (isHit && Math.Abs(lowXpix - mouseLocation.X) < HitTestPixels)
                    {
                        hitPeak = peakInfo;
                        result = HitTestResult.LeftEdge;
                        break;
                    }

                    // The right bound is tested at the last pixel of channel HighX, using
                    // channelEnd.
                    int highXpix = XToPix(peakInfo.HighX, true, out isHit);
                    if (isHit && Math.Abs(highXpix - mouseLocation.X) < HitTestPixels)
                    {
                        hitPeak = peakInfo;
                        result = HitTestResult.RightEdge;
                        break;
                    }
                }

                // Check if hit peak centre
                int centreXpix = XToPix(peakInfo.CentreX, false, out isHit);
                if (isHit && Math.Abs(centreXpix - mouseLocation.X) < HitTestPixels)
                {
                    hitPeak = peakInfo;
                    result = HitTestResult.Energy;
                    break;
                }
            }

            return hitPeak;
        }


        /// <summary>
        /// Entry point for editing peak's text
        /// </summary>
        /// <param name="peakInfo"></param>
        public void EditPeakText(PeakInfo peakInfo)
        {
            // Display text edit box
            _activePeak = peakInfo;
            _isEditingPeakText = true;
            _textBoxPeakText = new TextBox();
            _textBoxPeakText.AcceptsReturn = false;
            // The box size also serves as the space reserved for the label while editing.
            _textBoxPeakText.Width = 80;
            _textBoxPeakText.Text = peakInfo.Text;
            _textBoxPeakText.Visible = false;
            // Adding a control raises ControlAdded, which re-lays out the scrollbar and plot
            // rectangles.
            Controls.Add(_textBoxPeakText);
            _textBoxPeakText.LostFocus += new EventHandler(_textBoxPeakText_LostFocus);
            _textBoxPeakText.KeyPress += new KeyPressEventHandler(_textBoxPeakText_KeyPress);
            Invalidate();
        }

        /// <summary>
        /// Enter commits and Escape (27) cancels. Marking them handled stops them reaching the text
        /// box.
        /// </summary>
        private void _textBoxPeakText_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                e.Handled = true;
                EndEditPeakText();
            }
            else if (e.KeyChar == 27)
            {
                e.Handled = true;
                EndEditPeakText(true);
            }
        }

        public void EndEditPeakText()
        {
            EndEditPeakText(false);
        }
        /// <summary>
        /// Does nothing when no edit is active. Handlers are detached before the box is removed, so
        /// losing focus during removal cannot re-enter this method. Edit state is cleared before
        /// Text is assigned, so anything reacting to the new text sees editing as finished. A
        /// cancelled edit leaves the peak's text unchanged.
        /// </summary>
        public void EndEditPeakText(bool cancelEdit)
        {
            if (IsEditingPeakText)
            {
                // Keep reference to active peak
                PeakInfo peakInfo = _activePeak;

                // Get text
                string peakText = _textBoxPeakText.Text;

                // Remove textbox
                _textBoxPeakText.LostFocus -= new EventHandler(_textBoxPeakText_LostFocus);
                _textBoxPeakText.KeyPress -= new KeyPressEventHandler(_textBoxPeakText_KeyPress);
                Controls.Remove(_textBoxPeakText);
                _textBoxPeakText = null;
                _activePeak = null;
                _isEditingPeakText = false;

                // Save text
                if (!cancelEdit) peakInfo.Text = peakText;

                // Update plot
                Invalidate();
            }
        }

        public bool IsEditingPeakText { get { return _isEditingPeakText; } }

        /// <summary>
        /// Clicking elsewhere commits the typed text rather than discarding it.
        /// </summary>
        private void _textBoxPeakText_LostFocus(object sender, EventArgs e)
        {
            EndEditPeakText();
        }

        /// <summary>
        /// When true, spectrumPlotPaint returns at once, so neither traces nor axis lines are drawn
        /// and the Y scale is not updated.
        /// </summary>
        public bool PlotInvalid
        {
            get;
            set;
        }

        private void spectrumPlotPaint(Graphics g, Rectangle drawRectangle, Rectangle clipRectangle)
        {
            if (PlotInvalid) return;
            // Runs on every paint, so an autoscaled Y maximum tracks data as it changes.
            AdjustVerticalScale();

            // Redraw only the clipping region rectangle
            Rectangle redraw;
            int redrawxmin, redrawxmax;


            // Paint zoomed area on fullscale first if enabled
            //  but only if zoomed
            if (FullScaleWindowEnable && (XAxis.Min != XAxis.MinLimit || XAxis.Max != XAxis.MaxLimit))
            {
                g.Clip = setClipAndDrawRegions(clipRectangle, plotRegionFullScaleWindow, XAxis.MinLimit, XAxis.MaxLimit, out redraw, out redrawxmin, out redrawxmax);

                //Draw indicator rectangle showing zoomed area (the current region in the trace)
                int rectXLeft = XToPix(XAxis.Min, XAxis.MinLimit, XAxis.MaxLimit, plotRegionFullScaleWindow.Left, plotRegionFullScaleWindow.Right);
                int rectXRight = XToPix(XAxis.Max, XAxis.MinLimit, XAxis.MaxLimit, plotRegionFullScaleWindow.Left, plotRegionFullScaleWindow.Right);
                // A span narrower than one strip pixel is widened to one pixel, growing left
                // instead of right at the strip's right edge.
                if (rectXRight - rectXLeft == 0) // Force to have at least 1 pixel width
                {
                    if (rectXRight < plotRegionFullScaleWindow.Right)
                        rectXRight += 1;
                    else
                        rectXLeft -= 1;
                }
                Rectangle zoomedWindowRectangle = new Rectangle(rectXLeft, plotRegionFullScaleWindow.Y, rectXRight - rectXLeft, plotRegionFullScaleWindow.Height);
                using (SolidBrush zoomFillBrush = new SolidBrush(COLOR_ZOOMFILL))
                {
                    g.FillRectangle(zoomFillBrush, zoomedWindowRectangle);
                }
                using (Pen zoomRectPen = new Pen(COLOR_ZOOMFILL))
                {
                    g.DrawRectangle(zoomRectPen, zoomedWindowRectangle);
                }


                // The strip shows only series traces, visible or kept by ShowSeriesAlways, across
                // the full limits but with the same Y maximum as the main plot.
                foreach (Trace tpitem in TraceList)
                {
                    if (tpitem.IsSeries)
                    {
                        if (tpitem.Visible || ShowSeriesAlways)
                        {
                            PlotTrace(g, redraw, redrawxmin, redrawxmax,
                            plotRegionFullScaleWindow, XAxis.MinLimit, XAxis.MaxLimit, YAxis.Min, YAxis.Max, tpitem);
                        }
                    }
                }

                // Full scale window is visible
                plotRegionZoomWindow = plotRegionZoom;
            }
            else
            {
                // Full scale window is hidden
                plotRegionZoomWindow = plotRegionNoZoom;
            }

            // always plot the zoomed data. If the arrays start out with
            // the right array bounds - entire range - the unzoomed data
            // will be plotted.
            g.Clip = setClipAndDrawRegions(clipRectangle, plotRegionZoomWindow, XAxis.Min, XAxis.Max, out redraw, out redrawxmin, out redrawxmax);
            foreach (Trace tpitem in TraceList)
            {

                // Non-series traces need Visible; series traces also show when ShowSeriesAlways is
                // on.
                if (tpitem.Visible || (tpitem.IsSeries && ShowSeriesAlways))
                {
                    // Draw peak ROIs
                    if (AnalysisVisible && tpitem.PeaksVisible) DrawPeaksRois(g, tpitem, redraw, redrawxmin, redrawxmax,
                            plotRegionZoomWindow, XAxis.Min, XAxis.Max, YAxis.Min, YAxis.Max);

                    // Draw trace
                    PlotTrace(g, redraw, redrawxmin, redrawxmax,
                            plotRegionZoomWindow, XAxis.Min, XAxis.Max, YAxis.Min, YAxis.Max, tpitem);

                    // Draw peaks
                    if (AnalysisVisible && tpitem.PeaksVisible) DrawPeaks(g, tpitem, redraw, redrawxmin, redrawxmax,
                            plotRegionZoomWindow, XAxis.Min, XAxis.Max, YAxis.Min, YAxis.Max);
                }
            }

            // Draw axes lines (without clipping)
            g.Clip = new Region(new Rectangle(0, 0, drawRectangle.Width, drawRectangle.Height));
            if (XAxis.Visible)
            {
                // Paint delimiter line between full scale plot and zoomed plot
                if (FullScaleWindowEnable && (XAxis.Min != XAxis.MinLimit || XAxis.Max != XAxis.MaxLimit))
                    g.DrawLine(XAxis.Pen, 0, plotRegionFullScaleWindow.Bottom + 1, drawRectangle.Width, plotRegionFullScaleWindow.Bottom + 1);

                // Paint bottom axis line
                g.DrawLine(
                    XAxis.Pen,
                    0, plotRegionZoomWindow.Bottom + 1,
                    drawRectangle.Width, plotRegionZoomWindow.Bottom + 1);
            }
        }

        /// <summary>
        /// Draws selected, active and enabled peaks over the plot
        /// </summary>
        /// <param name="g"></param>
        /// <param name="trace"></param>
        /// <param name="redraw"></param>
        /// <param name="redrawxmin"></param>
        /// <param name="redrawxmax"></param>
        /// <param name="plotr"></param>
        /// <param name="xaxismin"></param>
        /// <param name="xaxismax"></param>
        /// <param name="yaxismin"></param>
        /// <param name="yaxismax"></param>
        private void DrawPeaks(Graphics g, Trace trace, Rectangle redraw, int redrawxmin, int redrawxmax,
            Rectangle plotr, int xaxismin, int xaxismax, long yaxismin, long yaxismax)
        {
            // Label rectangles are shared only among peaks of this trace, so each label avoids
            // earlier labels of the same trace. Labels of different traces are not checked against
            // each other.
            List<Rectangle> textExtents = new List<Rectangle>();
            foreach (PeakInfo peakInfo in trace.Peaks)
            {
                // Check only active peak
                if (!peakInfo.EnergyLineAnalysis.IncludedInResults) continue;

                // Draw peak
                DrawPeak(g, trace, peakInfo, textExtents, redraw, redrawxmin, redrawxmax,
                        plotr, xaxismin, xaxismax, yaxismin, yaxismax);
            }
        }

        /// <summary>
        /// Draws selected, enabled and visible peak boundaries over the plot.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="trace"></param>
        /// <param name="redraw"></param>
        /// <param name="redrawxmin"></param>
        /// <param name="redrawxmax"></param>
        /// <param name="plotr"></param>
        /// <param name="xaxismin"></param>
        /// <param name="xaxismax"></param>
        /// <param name="yaxismin"></param>
        /// <param name="yaxismax"></param>
        private void DrawPeaksRois(Graphics g, Trace trace, Rectangle redraw, int redrawxmin, int redrawxmax,
            Rectangle plotr, int xaxismin, int xaxismax, long yaxismin, long yaxismax)
        {
            // Check if ROIs hidden
            if (HideAllPeakRois) return;

            // Iterate all visible peaks
            foreach (PeakInfo peakInfo in trace.Peaks)
            {
                if (peakInfo.BoundsVisible && peakInfo.EnergyLineAnalysis.IncludedInResults)
                {
                    // Draw peak ROI
                    DrawPeakRoi(g, trace, peakInfo, redraw, redrawxmin, redrawxmax,
                            plotr, xaxismin, xaxismax, yaxismin, yaxismax);
                }

            }
        }

        /// <summary>
        /// Fills the trace between the peak bounds with the ROI colour and the area under the
        /// peak's background line with the ROI background colour.
        /// </summary>
        private void DrawPeakRoi(Graphics g, Trace trace, PeakInfo peakInfo, Rectangle redraw, int redrawxmin, int redrawxmax,
            Rectangle plotr, int xaxismin, int xaxismax, long yaxismin, long yaxismax)
        {
            // LowX and HighX serve as data indices here and are clamped to the shorter of the X
            // and Y arrays. A range with x1 ≤ x0, such as a single channel, draws nothing.
            int x0 = Math.Max(peakInfo.LowX, 0);
            int x1 = Math.Min(peakInfo.HighX, Math.Min(trace.X.Length, trace.Y.Count) - 1);
            if (x1 <= x0) return;
            using (Pen roiPen = new Pen(_peakRoiColor))
            using (Pen backgroundPen = new Pen(_peakRoiBackgroundColor))
            {
                // Reuses the trace plotter in Line mode with fill on and lines and symbols off.
                // The area under the trace between the bounds gets the ROI colour. Then the area
                // under the peak's background line, slope·x + offset clamped to between 0 and the
                // trace value, gets the background colour.
                PlotTrace(g, redraw, redrawxmin, redrawxmax, plotr, xaxismin, xaxismax, yaxismin, yaxismax, x0, x1,
                    Trace.DrawModeType.Line, false, false, false, true, trace.IsSeries, roiPen, roiPen, trace.Symbol,
                    trace.XScaled, trace.Y, true, backgroundPen, peakInfo.BackgroundSlope, peakInfo.BackgroundOffset);
            }
        }

        private void DrawPeak(Graphics g, Trace trace, PeakInfo peakInfo, List<Rectangle> textExtents,
            Rectangle redraw, int redrawxmin, int redrawxmax,
            Rectangle plotr, int xaxismin, int xaxismax, long yaxismin, long yaxismax)
        {
            // Convert onscreen Y values into pixels
            int yPixBot = YToPix(yaxismin, yaxismin, yaxismax, plotr.Bottom, plotr.Top);
            int yPixTop = YToPix(yaxismax, yaxismin, yaxismax, plotr.Bottom, plotr.Top);

            // Convert onscreen X values into pixels
            int xPixLeftAx = XToPix(xaxismin, xaxismin, xaxismax, plotr.Left, plotr.Right);
            int xPixRightAx = XToPix(xaxismax, xaxismin, xaxismax, plotr.Left, plotr.Right);


            // Label placement starts at the peak's height; PeakY is cast to int before conversion.
            int peakYPix = YToPix((int)peakInfo.PeakY, yaxismin, yaxismax, plotr.Bottom, plotr.Top);


            // Get peak X position
            bool isHit;
            // isHit is false when the centre is outside the visible X range. The peak is then not
            // drawn at all, and its TextArea keeps its previous value.
            int peakXPix = XToPix(peakInfo.CentreX, xaxismin, xaxismax, plotr.Left, plotr.Right, out isHit);

            // Check whether a valid peak
            bool isSelectedPeak = peakInfo == trace.Peaks.Selected;

            // Paint visible part of the peak
            if (isHit)
            {
                // Determine opacity to be used from CentreColor
                int alpha = _notValidOpacity;
                // Alpha rules: selected 255; valid with another peak selected 128; valid with none
                // selected 255; not valid and not selected 64.
                if (isSelectedPeak)
                    alpha = _selectedOpacity;
                else if (peakInfo.IsValid)
                    alpha = trace.Peaks.Selected == null ? _validNoSelectedOpacity : _validNotSelectedOpacity;

                // Modify CentreColor pen adding opacity
                Color newCColor = peakInfo.CentreColor;
                newCColor = Color.FromArgb(alpha, newCColor);

                // Draw dashed line on peak centre
                Pen penPeak = new Pen(newCColor);
                if (peakInfo.IsValid)
                {
                    penPeak.DashStyle = _peakCentreDashStyle;
                }
                else
                {
                    // Peaks that are not valid get the dotted custom pattern instead of the
                    // standard dash.
                    penPeak.DashStyle = DashStyle.Custom;
                    penPeak.DashPattern = _peakNotValidCentreDashPattern;
                }
                g.DrawLine(penPeak, new Point(peakXPix, yPixBot), new Point(peakXPix, yPixTop));

                // Draw peak bounds (selected or all not selected and shown)
                if ((!HideAllPeakRois && peakInfo.BoundsVisible) || (isSelectedPeak && peakInfo.HighlightedBoundsVisible))
                {
                    // Modify BoundColor pen
                    Color newBColor = peakInfo.BoundColor;
                    // If no selected peak use larger alpha for all peaks (if selected use the same as centre)
                    newBColor = Color.FromArgb(isSelectedPeak ? alpha : _boundsNotSelectedOpacity, newBColor);

                    Pen penBounds = new Pen(newBColor);
                    penBounds.DashStyle = _peakBoundsDashStyle;
                    // A dash pattern is only valid with a Custom style, so it is applied only in
                    // that case.
                    if (penBounds.DashStyle == DashStyle.Custom) penBounds.DashPattern = _peakBoundsDashPattern;
                    int boundXPix;
                    bool isHitBound;

                    // Draw low X bound
                    boundXPix = XToPix(peakInfo.LowX, xaxismin, xaxismax, plotr.Left, plotr.Right, out isHitBound);
                    if (isHitBound) g.DrawLine(penBounds, new Point(boundXPix, yPixBot), new Point(boundXPix, yPixTop));

                    // Draw high X bound
                    boundXPix = XToPix(peakInfo.HighX, xaxismin, xaxismax, plotr.Left, plotr.Right, false, out isHitBound);
                    if (isHitBound) g.DrawLine(penBounds, new Point(boundXPix, yPixBot), new Point(boundXPix, yPixTop));
                }

                // Get text and text dimension
                bool isBeingEdited = IsEditingPeakText && _activePeak == peakInfo;
                string topTitle = peakInfo.Title;
                string subTitle = peakInfo.SubTitle;
                string text = peakInfo.Text;
                SizeF sizeTitle = new SizeF(0.0f, 0.0f);
                SizeF sizeSubTitle = new SizeF(0.0f, 0.0f);
                SizeF sizeText = new SizeF(0.0f, 0.0f);

                // Modify CentreColor adding opacity
                Color newTColor = peakInfo.TextColor;
                newTColor = Color.FromArgb(alpha, newTColor);

                // Create brush to paint text
                Brush textBrush = new SolidBrush(newTColor);

                // Create default font
                Font fontTitle = this.Font;
                Font fontSubTitle = this.Font;
                Font fontText = this.Font;

                StringFormat strFormat = new StringFormat();

                // Get default text position
                int textXPos = peakXPix + 5;
                int textYPos = peakYPix;

                // Measure text
                if (!string.IsNullOrEmpty(topTitle))
                {
                    sizeTitle = g.MeasureString(peakInfo.Title, fontTitle, new PointF(0, 0), strFormat);
                }
                if (!string.IsNullOrEmpty(subTitle))
                {
                    sizeSubTitle = g.MeasureString(peakInfo.SubTitle, fontSubTitle, new PointF(0, 0), strFormat);
                }
                // Titles are measured for every drawn peak, but all label text, titles included,
                // is drawn only here. With HideAllPeakText on, peaks that are neither selected nor
                // being edited get no label and no updated TextArea.
                if(!HideAllPeakText || isSelectedPeak || isBeingEdited)
                {
                    // While editing, the text box size is reserved in place of the measured text
                    // so titles and the box stack correctly.
                    if (isBeingEdited)
                        sizeText = new SizeF(_textBoxPeakText.Size.Width, _textBoxPeakText.Size.Height);
                    else if (peakInfo.TextVisible && !string.IsNullOrEmpty(text))
                        sizeText = g.MeasureString(peakInfo.Text, fontText, new PointF(0, 0), strFormat);

                    // Get full text bounds
                    float totalHeight = sizeTitle.Height + sizeSubTitle.Height + sizeText.Height;
                    float totalWidth = Math.Max(sizeTitle.Width, Math.Max(sizeSubTitle.Width, sizeText.Width));
                    Rectangle textExtent = new Rectangle(textXPos, textYPos, (int)totalWidth, (int)totalHeight);

                    // Find suitable free space
                    Rectangle plotExtent = new Rectangle(xPixLeftAx, yPixTop, xPixRightAx - xPixLeftAx + 1, yPixBot - yPixTop + 1);
                    Rectangle freeSpace = FindFreeSpace(textExtents, textExtent, plotExtent);
                    // Only the vertical position is taken from the free space; text is drawn at
                    // textXPos.
                    int curTextYPos = freeSpace.Y;

                    // Draw text
                    if (!string.IsNullOrEmpty(topTitle))
                    {
                        g.DrawString(topTitle, fontTitle, textBrush, new PointF(textXPos, curTextYPos), strFormat);
                        // Each line is followed by a 1 pixel gap.
                        curTextYPos += (int)sizeTitle.Height + 1;
                    }
                    if (!string.IsNullOrEmpty(subTitle))
                    {
                        g.DrawString(subTitle, fontTitle, textBrush, new PointF(textXPos, curTextYPos), strFormat);
                        curTextYPos += (int)sizeSubTitle.Height + 1;
                    }
                    // The box follows the label on every paint. Focus is given only when it first
                    // becomes visible, so repaints do not steal focus back.
                    if (isBeingEdited)
                    {
                        _textBoxPeakText.Left = textXPos;
                        _textBoxPeakText.Top = curTextYPos;
                        if (!_textBoxPeakText.Visible)
                        {
                            _textBoxPeakText.Visible = true;
                            _textBoxPeakText.Focus();
                        }
                    }
                    else if (peakInfo.TextVisible && !string.IsNullOrEmpty(text))
                    {
                        g.DrawString(text, fontText, textBrush, new PointF(textXPos, curTextYPos), strFormat);
                    }

                    // Keep text extent updated for peak hit calculations
                    textExtents.Add(freeSpace);
                    peakInfo.TextArea = freeSpace;
                }
            }
        }

        /// <summary>
        /// Fills the area below a line with a brush. It only fills using a flat line between the points given for X
        /// </summary>
        /// <param name="g"></param>
        /// <param name="x0"></param>
        /// <param name="y0"></param>
        /// <param name="x1"></param>
        /// <param name="y1"></param>
        /// <param name="brush"></param>
        /// <param name="plotr"></param>
        /// <param name="xaxismin"></param>
        /// <param name="xaxismax"></param>
        /// <param name="yaxismin"></param>
        /// <param name="yaxismax"></param>
        private void FillAreaBelowLine(Graphics g, double x0, long y0, double x1, long y1, Brush brush, Rectangle plotr, int xaxismin, int xaxismax, long yaxismin, long yaxismax)
        {
            bool isHit;
            // Convert onscreen X values into pixels
            int xPix0 = XToPix(x0, xaxismin, xaxismax, plotr.Left, plotr.Right, out isHit);
            int xPix1 = XToPix(x1, xaxismin, xaxismax, plotr.Left, plotr.Right, true, out isHit);

            // Convert onscreen Y values into pixels
            int yPix0 = YToPix(y0, yaxismin, yaxismax, plotr.Bottom, plotr.Top);
            int yPix1 = YToPix(y1, yaxismin, yaxismax, plotr.Bottom, plotr.Top);

            Point[] region = { new Point(xPix0, plotr.Bottom), new Point(xPix0, yPix0),
                                new Point(xPix1, yPix1), new Point(xPix1, plotr.Bottom)};

            g.FillPolygon(brush, region);
        }

        /// <summary>
        /// Clamps the label into the plot, then moves it down below the first label it overlaps,
        /// repeating until nothing overlaps. When it would pass the bottom it wraps once to the
        /// top. If, after wrapping, it would be pushed back past its starting Y, the search stops
        /// and the clamped starting spot is used even if it overlaps.
        /// </summary>
        private Rectangle FindFreeSpace(List<Rectangle> textExtents, Rectangle textExtent, Rectangle plotExtent)
        {
            // Get size of the rectangle
            int xPos = textExtent.X;
            int yPos = textExtent.Y;
            int width = textExtent.Width;
            int height = textExtent.Height;

            // Check that this space is not outside the plot
            if (xPos + width > plotExtent.Right)
                xPos = plotExtent.Right - width;
            if (xPos < plotExtent.Left)
                xPos = plotExtent.Left;
            if (yPos + height > plotExtent.Bottom)
                yPos = plotExtent.Bottom - height;
            if (yPos < plotExtent.Top)
                yPos = plotExtent.Top;
            textExtent = new Rectangle(xPos, yPos, width, height);

            int yPosOrigin = yPos;
            bool wrapped = false;
            bool hasCollision = false;
            bool foundFree = false;
            while (!foundFree && !hasCollision)
            {
                // Iterate text area extents
                bool movedText = false;
                foreach (Rectangle textExtentCheck in textExtents)
                {
                    // Find collisions - if so move new extent down
                    if (Rectangle.Intersect(textExtent, textExtentCheck) != Rectangle.Empty)
                    {
                        movedText = true;
                        // Moving to one pixel below the other label keeps the two from sharing an
                        // edge, which Rectangle.Intersect would report as an intersection.
                        yPos = textExtentCheck.Bottom + 1;
                        if (wrapped)
                        {
                            // Only after wrapping can the position pass the original Y; that marks
                            // the whole height as tried.
                            if (yPos > yPosOrigin) hasCollision = true;
                        }
                        if (yPos + height > plotExtent.Bottom)
                        {
                            yPos = plotExtent.Top;
                            wrapped = true;
                        }
                        textExtent = new Rectangle(xPos, yPos, width, height);
                        break;
                    }
                }

                // If text didn't move then not collision detected and we can finish the loop
                if (!movedText) foundFree = true;
            }

            // If couldn't find a free space (probably the plot is very small)
            //   then return the original where the text should be shown
            if (!foundFree)
            {
                // Keeps the clamped X and original Y, accepting the overlap.
                textExtent = new Rectangle(xPos, yPosOrigin, width, height);
            }

            return textExtent;
        }
        #endregion

        private void SpectrumPlot_ControlAdded(object sender, ControlEventArgs e)
        {
            updateScrollControl();
            updatePlotRegions();
        }

        private void SpectrumPlot_ClientSizeChanged(object sender, EventArgs e)
        {
            updateScrollControl();
            updatePlotRegions();
        }

        /// <summary>
        /// Example: a 600×300 client, border 2 and a visible 15 pixel scrollbar give a bottom
        /// margin of 18, a plot of 596×280, a strip 93 high at Y 2, and a zoom region from Y 98
        /// that is 184 high.
        /// </summary>
        private void updatePlotRegions()
        {
            int leftDelimiterPixels = _borderPixels;
            int rightDelimiterPixels = _borderPixels;
            int bottomDelimiterPixels = _borderPixels;
            if (HorizontalScrollBarVisible) bottomDelimiterPixels += hScrollBarSpectrumPlot.Height + 1;
            int topDelimiterPixels = _borderPixels; //to leave pixels for the axis tick labels

            int plotWidth = ClientSize.Width - (leftDelimiterPixels + rightDelimiterPixels);
            int plotHeight = ClientSize.Height - (topDelimiterPixels + bottomDelimiterPixels);

            // Full scale window height is 1/3 of the available height
            int fullScaleWindowHeight = plotHeight / 3;

            // Define three rectangles (one with zoom window without any full scale window, other
            // with full scale window and zoom window, and other for full scale window region only)
            plotRegionNoZoom = new Rectangle(leftDelimiterPixels, topDelimiterPixels, plotWidth, plotHeight);
            plotRegionFullScaleWindow = new Rectangle(leftDelimiterPixels, topDelimiterPixels, plotWidth, fullScaleWindowHeight);
            plotRegionZoom = new Rectangle(leftDelimiterPixels, topDelimiterPixels + fullScaleWindowHeight + 3, plotWidth, plotHeight - fullScaleWindowHeight - 3);  // 3 pixels padding between windows

        }

        /// <summary>
        /// Docks the scrollbar full width and 15 pixels high along the bottom of the control.
        /// </summary>
        private void updateScrollControl()
        {
            hScrollBarSpectrumPlot.Size = new Size(Size.Width, 15);
            hScrollBarSpectrumPlot.Location = new Point(0, Size.Height - hScrollBarSpectrumPlot.Size.Height);
        }

        /// <summary>
        /// Do set clip, and do some adjustments
        /// </summary>
        /// <param name="g"></param>
        /// <param name="clipRectangle"></param>
        private Region setClipAndDrawRegions(Rectangle clipRectangle, Rectangle plotr, int xaxismin, int xaxismax, out Rectangle redraw, out int redrawxmin, out int redrawxmax)
        {
            Region clip = null;
            if (clipRectangle.Width < plotr.Width) //we have only redraw part of the trace
            {
                // Calculate clipping
                int xLeftTmp = clipRectangle.X - 1;
                int widthTmp = clipRectangle.Width + 2;
                if (xLeftTmp < plotr.X) // check for left
                { // adjust width
                    widthTmp = clipRectangle.Width + plotr.X - clipRectangle.X;
                    xLeftTmp = plotr.X;
                }
                if (xLeftTmp + widthTmp > plotr.Right + 1) // check for right
                    widthTmp = plotr.Right + 1 - xLeftTmp;

                // Apply non-overlaping clipping to this plot
                clip = new Region(new Rectangle(xLeftTmp, plotr.Y, widthTmp, plotr.Height + 1));

                int dataPointsWithinXPixels = (plotr.Width / (xaxismax - xaxismin)) + 5;
                xLeftTmp = clipRectangle.X - dataPointsWithinXPixels;
                widthTmp = clipRectangle.Width + 2 * dataPointsWithinXPixels;
                if (xLeftTmp < plotr.X) // check for left
                { // adjust width
                    widthTmp = clipRectangle.Width + plotr.X - clipRectangle.X + 2 * dataPointsWithinXPixels;
                    xLeftTmp = plotr.X;
                }
                if (xLeftTmp + widthTmp > plotr.Right) // check for right
                    widthTmp = plotr.Right - xLeftTmp;
                redraw = new Rectangle(xLeftTmp, plotr.Y, widthTmp, plotr.Height);
                redrawxmin = PixToX(redraw.Left, xaxismin, xaxismax, plotr.Left, plotr.Right);
                redrawxmax = PixToX(redraw.Right, xaxismin, xaxismax, plotr.Left, plotr.Right);
            }
            else
            {
                // Apply non-overlaping clipping to this plot
                clip = new Region(new Rectangle(plotr.X, plotr.Y, plotr.Width+1, plotr.Height + 1));

                // Use the plot region when redrawing all plot
                redraw = plotr;
                redrawxmin = xaxismin;
                redrawxmax = xaxismax;
            }
            return clip;
        }

        private void PlotTrace(Graphics g, Rectangle redraw, int redrawxmin, int redrawxmax,
                                    Rectangle plotr, int xaxismin, int xaxismax, long yaxismin, long yaxismax, Trace traceitem)
        {
            int x0,x1;
            x0 = 0;

            // Plots the whole trace, stopping at the last index present in both X and Y.
            x1 = traceitem.X.Length -1;
            if (x1 >= traceitem.Y.Count)
                x1 = traceitem.Y.Count - 1; // adjust array length if data is too small
            PlotTrace(g, redraw, redrawxmin, redrawxmax, plotr, xaxismin, xaxismax, yaxismin, yaxismax, traceitem, x0, x1);
        }

        private void PlotTrace(Graphics g, Rectangle redraw, int redrawxmin, int redrawxmax,
                               Rectangle plotr, int xaxismin, int xaxismax, long yaxismin, long yaxismax, Trace traceitem, 
                               int x0, int x1)
        {
            // Normal traces draw with their own style and no background fill.
            PlotTrace(g, redraw, redrawxmin, redrawxmax, plotr, xaxismin, xaxismax, yaxismin, yaxismax, x0, x1, 
                           traceitem.DrawMode, traceitem.SymbolVisible, traceitem.ShowOffScale,
                           traceitem.LineVisible, traceitem.Fill, traceitem.IsSeries, 
                           traceitem.LinePen, traceitem.SymbolPen, traceitem.Symbol,
                           traceitem.XScaled, traceitem.Y, false, null, 0, 0);
        }

        /// <summary>
        /// Finds a starting index just left of the redraw region, then walks points, joining each
        /// to the last one drawn. A negative X or Y breaks the line so the next point starts fresh.
        /// Points landing on the same pixel as the previous one are skipped. Lines, fills and
        /// symbols are drawn only for segments touching the redraw region, and the walk stops once
        /// a point past redrawxmax has been joined.
        /// </summary>
        private void PlotTrace(Graphics g, Rectangle redraw, int redrawxmin, int redrawxmax,
                                    Rectangle plotr, int xaxismin, int xaxismax, long yaxismin, long yaxismax, 
                                    int x0, int x1, 
                                    Trace.DrawModeType drawMode, bool symbolVisible, bool showOffScale, 
                                    bool lineVisible, bool fill, bool isSeries,
                                    Pen linePen, Pen symbolPen, GraphicsPath symbol,
                                    ArrayScaler xScaled, IList<long> ypoints, 
                                    bool fillBackground, Pen backgroundFillPen, double backgroundSlope, double backgroundOffset)
        {
            int x, y, xtemp, ytemp;
            int bgy=0, bgytemp = 0;
            double xactual=0;
            long yactual=0;
            Boolean drawn, inarea, inareatemp;
            bool didfirst = true;

            // Colour to fill
            int yPixBottom = YToPix(yaxismin, yaxismin, yaxismax, plotr.Bottom, plotr.Top);
            SolidBrush fillBrush = new SolidBrush(linePen.Color);
            FillMode fillMode = FillMode.Alternate;
            SolidBrush fillBgBrush = fillBackground ? new SolidBrush(backgroundFillPen.Color) : null;

            // Find first in range INDEX
            int firstINIndex = -2;
            for (int i = x0; i < x1 + 1; i++)
            {
                double sx=GetScaledX(xScaled, isSeries, i);
                if (sx >= redrawxmin)
                {
                    firstINIndex = i - 1;
                    break;
                }
            }
            // A match at x0 itself cannot step back past the start of the range.
            if (firstINIndex == x0 - 1) firstINIndex = x0;
            // −2 means no point reaches the redraw range, so nothing is drawn. Nothing is drawn
            // either when x1 lies beyond the Y data.
            if (firstINIndex == -2 || x1 + 1 > ypoints.Count)
                didfirst = false;

            // Get starting point
            if (didfirst)
            {
                int firstValidXIndex = firstINIndex;
                firstINIndex = -2;
                for (int i = firstValidXIndex; i < x1 + 1; i++)
                {
                    double sx=GetScaledX(xScaled, isSeries, i);
                    // GetScaledX returns −1 for indices outside the X array, so this also skips
                    // those.
                    if (sx < 0)
                        continue;   // some series can have negative x coords
                    if (ypoints[i] >= 0)
                    {
                        firstINIndex = i;
                        break;
                    }
                }
                if (firstINIndex == -2)
                    didfirst = false;
            }

            if (didfirst)
            {
                drawn = true;
                yactual = ypoints[firstINIndex];
                // In Cursor mode the first point is placed at the Y minimum and every later point
                // at the Y maximum.
                if (drawMode == Trace.DrawModeType.Cursor)
                    yactual = yaxismin;
                xactual = GetScaledX(xScaled, isSeries, firstINIndex);
                x = XToPix(xactual, xaxismin, xaxismax, plotr.Left, plotr.Right);
                y = YToPix(yactual, yaxismin, yaxismax, plotr.Bottom, plotr.Top);

                // Get background point
                if (fillBackground)
                {
                    long yActualBackground = GetBackgroundY(xactual, yactual, backgroundSlope, backgroundOffset);
                    bgy = YToPix(yActualBackground, yaxismin, yaxismax, plotr.Bottom, plotr.Top);
                }

                // Check visibility
                inarea = x >= redraw.Left && x <= redraw.Right && y >= redraw.Top && y <= redraw.Bottom;
                if (symbolVisible)
                {
                    if (inarea)
                        DrawSymbol(g, symbolPen, x, y, symbol);
                    else
                    {
                        // Check if off scale
                        if (showOffScale && x >= redraw.Left && x <= redraw.Right && y <= plotr.Top)
                        {
                            DrawSymbol(g, symbolPen, x, plotr.Top, symbol);
                        }
                    }
                }

                while (firstINIndex < x1 + 1)
                {
                    // X and ytemps are the second values for a pair - y and x are the first values for a pair
                    //   but we need all four values to draw the interconnecting lines
                    xactual = GetScaledX(xScaled, isSeries, firstINIndex);

                    yactual = ypoints[firstINIndex];
                    if (drawMode == Trace.DrawModeType.Cursor)
                        yactual = yaxismax; // we do the cursor trace with fast line drawing to get vertical lines
                    // Skipping without moving x and y keeps the last good point, and drawn = false
                    // stops the next point being joined to it.
                    if (xactual < 0 || yactual < 0)
                    {
                        drawn = false;
                        firstINIndex++;
                    }
                    else
                    {
                        xtemp = XToPix(xactual, xaxismin, xaxismax, plotr.Left, plotr.Right);
                        ytemp = YToPix(yactual, yaxismin, yaxismax, plotr.Bottom, plotr.Top);
                        // Check already drawn
                        if (xtemp == x && ytemp == y)
                        {
                            drawn = true;
                            firstINIndex++;
                        }
                        else
                        {
                            inareatemp = xtemp >= redraw.Left && xtemp <= redraw.Right && ytemp >= redraw.Top && ytemp <= redraw.Bottom;
                            // & binds tighter than ||, so Cursor mode always draws lines whatever
                            // lineVisible or drawn say.
                            Boolean drawLine = lineVisible & drawn || drawMode == Trace.DrawModeType.Cursor;
                            // A quadrilateral from the previous point down to the baseline and up
                            // to the current point is outlined with the line pen, then filled. A
                            // tension of 0 gives straight edges.
                            if (drawn & fill)
                            {
                                Point[] points ={new Point(x, y), new Point(x, yPixBottom),
                                                            new Point(xtemp, yPixBottom),
                                                            new Point(xtemp, ytemp)
                                                           };
                                g.DrawLines(linePen, points); 
                                g.FillClosedCurve(fillBrush, points, fillMode, 0.0f);
                            }
                            // Same shape under the background line, with the background clamped
                            // per point by GetBackgroundY.
                            if (drawn && fillBackground)
                            {
                                long yActualBackground = GetBackgroundY(xactual, yactual, backgroundSlope, backgroundOffset);
                                bgytemp = YToPix(yActualBackground, yaxismin, yaxismax, plotr.Bottom, plotr.Top);
                                Point[] points = { new Point(x, bgy), new Point(x, yPixBottom),
                                                            new Point(xtemp, yPixBottom),
                                                            new Point(xtemp, bgytemp)
                                                           };
                                g.DrawLines(backgroundFillPen, points);
                                g.FillClosedCurve(fillBgBrush, points, fillMode, 0.0f);
                                
                            }
                            if (symbolVisible)
                            {
                                if (inareatemp)
                                    DrawSymbol(g, symbolPen, xtemp, ytemp, symbol);
                                else
                                {
                                    // Check if off scale
                                    if (showOffScale && xtemp >= redraw.Left && xtemp <= redraw.Right && ytemp <= plotr.Top)
                                    {
                                        DrawSymbol(g, symbolPen, xtemp, plotr.Top, symbol);
                                    }
                                }
                            }
                            // A segment is drawn when either end lies in the redraw region, so
                            // lines crossing its edge are not lost.
                            if (drawLine && (inarea || inareatemp))
                            {
                                g.DrawLine(linePen, x, y, xtemp, ytemp);
                            }
                            // Stops after the first joined point beyond redrawxmax, once the
                            // segment leaving the right edge has been drawn.
                            if (xactual > redrawxmax) break;
                            drawn = true;
                            x = xtemp;
                            y = ytemp;
                            bgy = bgytemp;
                            inarea = inareatemp;
                            firstINIndex++;
                        }
                    }
                }
            }
            fillBrush.Dispose();        // Done!
        }

        /// <summary>
        /// Background at x is slope·x + offset, rounded, then clamped to between 0 and the trace
        /// value y. Slope 0.5, offset 10 and x 100 give 60, but with y 40 the result is 40.
        /// </summary>
        private long GetBackgroundY(double x, long y, double backgroundSlope, double backgroundOffset)
        {
            long bgyactual = (long)Math.Round(x * backgroundSlope + backgroundOffset);
            if (bgyactual < 0)
                bgyactual = 0;
            else if (bgyactual > y)
                bgyactual = y;
            return bgyactual;
        }

        /// <summary>
        /// Gets the scaled X value from a trace at the specified index
        /// (if the trace is not a series then the raw X value is returned)
        /// </summary>
        /// <param name="trace"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private double GetScaledX(Trace trace, int index)
        {
            return GetScaledX(trace.XScaled, trace.IsSeries, index);
        }

        /// <summary>
        /// Gets the scaled X value from a trace at the specified index
        /// (if the trace is not a series then the raw X value is returned)
        /// </summary>
        /// <param name="xScaled"></param>
        /// <param name="isSeries"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private double GetScaledX(ArrayScaler xScaled, bool isSeries, int index)
        {
            if (index >= xScaled.Length || index < 0)
            {
                return -1.0;
            }
            double actualx = xScaled[index];
            if (isSeries) actualx = RescaleX(actualx);
            return actualx;
        }

        /// <summary>
        /// With offset 100 and scale 2, a raw X of 300 plots at 100.
        /// </summary>
        private double RescaleX(double x)
        {
            return (x - _xOffset) / _xScale;
        }

        /// <summary>
        /// The symbol path is defined around the origin; a translated clone is drawn so the shared
        /// path is never moved.
        /// </summary>
        private void DrawSymbol(Graphics g, Pen spen,int xpix, int ypix, GraphicsPath sym)
        {
            GraphicsPath pth=new GraphicsPath();

            pth = (GraphicsPath)sym.Clone();
            System.Drawing.Drawing2D.Matrix mtx = new System.Drawing.Drawing2D.Matrix();
            mtx.Translate(xpix, ypix);
            pth.Transform(mtx);
            g.DrawPath(spen, pth);
        }

        /// <summary>
        /// Converts real axis data into screen pixels
        /// </summary>
        /// <param name="xloc"></param>
        /// <param name="xaxismin"></param>
        /// <param name="xaxismax"></param>
        /// <param name="xpixleft"></param>
        /// <param name="xpixright"></param>
        /// <returns></returns>
        public int XToPix(double xloc, int xaxismin, int xaxismax, int xpixleft, int xpixright)
        {
            bool isHit;
            return XToPix(xloc, xaxismin, xaxismax, xpixleft, xpixright, false, out isHit);
        }

        public int XToPix(double xloc, int xaxismin, int xaxismax, int xpixleft, int xpixright, out bool isHit)
        {
            return XToPix(xloc, xaxismin, xaxismax, xpixleft, xpixright, false, out isHit);
        }

        /// <summary>
        /// Maps linearly across pixel edges. With channelEnd, it returns the last pixel of the
        /// channel. With pixels 2 to 602 and an axis of 0 to 299 the scale is about 2.007: channel
        /// 10 starts at pixel 22 and ends at 2 + 22 − 1 = 23. Results outside the edges are
        /// clamped, and isHit is set false.
        /// </summary>
        public int XToPix(double xloc, int xaxismin, int xaxismax, int xpixleft, int xpixright, bool channelEnd, out bool isHit)
        {
            isHit = true;
            int xpix = 0;
            double scale = (double)(xpixright - xpixleft)/(double)(xaxismax - xaxismin);
            if (channelEnd)
                xpix = xpixleft + (int)((xloc + 1 - xaxismin) * scale) -1;
            else
                xpix = xpixleft + (int)((xloc - xaxismin) * scale);
            if (xpix < xpixleft)
            {
                isHit = false;
                xpix = xpixleft;
            }
            else if (xpix > xpixright)
            {
                isHit = false;
                xpix = xpixright;
            }

            return xpix;
        }

        public int XToPix(double xloc)
        {
            bool isHit;
            return XToPix(xloc, false, out isHit);
        }

        /// <summary>
        /// Uses the current visible X range and the zoom window chosen by the last paint.
        /// </summary>
        public int XToPix(double xloc, bool channelEnd, out bool isHit)
        {
            return XToPix(xloc, XAxis.Min, XAxis.Max, PlotRegionZoomWindow.Left, PlotRegionZoomWindow.Right, channelEnd, out isHit);
        }

        /// <summary>
        /// Inverse of XToPix, rounded to the nearest channel. With pixels 2 to 602 and an axis of 0
        /// to 299, pixel 302 gives (int)(149.5 + 0.5) = 150.
        /// </summary>
        public int PixToX(int xpix, int xaxismin, int xaxismax, int xpixleft, int xpixright)
        {
            return xaxismin + (int)(((double)(xaxismax - xaxismin) * (double)(xpix - xpixleft) / (xpixright - xpixleft)) + 0.5);
        }

        public int PixToX(int xpix)
        {
            return PixToX(xpix, XAxis.Min, XAxis.Max, PlotRegionZoomWindow.Left, PlotRegionZoomWindow.Right);
        }

        /// <summary>
        /// On a log axis, values of 0 or less sit on the bottom. Others map by (log10 y + 1)/(log10
        /// max + 1), so a value of 0.1 would reach the bottom: with bottom 300, top 100 and max
        /// 10000, y 100 gives −600/5 = −120, which is pixel 180. On a linear axis, with min 0 and
        /// max 1000, y 250 gives 300 − 50 = 250.
        /// </summary>
        public int YToPix(long yloc, long yaxismin, long yaxismax, int ypixbottom, int ypixtop)
        {
            int ypix;
            if (YAxis.Log)
            {
                if (yloc <= 0.10) // system can also be log so use 0.1 limit
                    ypix = ypixbottom;
                else
                    ypix = ypixbottom + (int)((long)((ypixtop - ypixbottom) * (Math.Log10(yloc) + 1)) / (Math.Log10(yaxismax) + 1));
            }
            else
            {
                // Rounding problems, de desired yloc is negative.
                if (((ypixtop - ypixbottom) * (yloc - yaxismin)) / (yaxismax - yaxismin) < YPIX_NEGLIMIT)
                    ypix = YPIX_NEGLIMIT;
                else
                    ypix = ypixbottom + (int)(((ypixtop - ypixbottom) * (yloc - yaxismin)) / (yaxismax - yaxismin));
            }

            return ypix;
        }

        public int YToPix(long yloc)
        {
            return YToPix(yloc, YAxis.Min, YAxis.Max, PlotRegionZoomWindow.Bottom, PlotRegionZoomWindow.Top);
        }


        /// <summary>
        /// Compares ids case-insensitively and returns the list position of the first match, or −1
        /// when none matches.
        /// </summary>
        public int GetTraceIndex(string id)
        {
            int count = 0;
            foreach(Trace tpitem in TraceList)
            {
                if (string.Compare(tpitem.Id, id, true) == 0)
                    return count;
                count++;
            }
            return -1;
        }

        /// <summary>
        /// Moves the trace to the end of the list so it paints last, on top. A trace not yet in the
        /// list is added without hooking its events.
        /// </summary>
        public void SendToFront(Trace trace)
        {
            TraceList.Remove(trace);
            TraceList.Add(trace);
        }


        /// <summary>
        /// Moves the trace to the start of the list so it paints first, beneath the rest. As with
        /// SendToFront, events are not hooked.
        /// </summary>
        public void SendToBack(Trace trace)
        {
            TraceList.Remove(trace);
            TraceList.Insert(0,trace);
        }

        /// <summary>
        /// Disables the scrollbar when unzoomed. Otherwise the thumb size is proportional to the
        /// visible share of the limit range, with a minimum of 1. The thumb position is pinned to
        /// the ends when the view touches a limit, and otherwise proportional and clamped to
        /// between Minimum and Maximum − LargeChange. SmallChange is half a page.
        /// </summary>
        public void updateXAxisScrollBar()
        {
            if (XAxis.Min == XAxis.MinLimit && XAxis.Max == XAxis.MaxLimit)
            {
                hScrollBarSpectrumPlot.Enabled = false;
                return;
            }
            hScrollBarSpectrumPlot.Minimum = XAxis.MinLimit;
            hScrollBarSpectrumPlot.Maximum = XAxis.MaxLimit;
            int LargeChange = (int)((double)hScrollBarSpectrumPlot.Maximum * (double)XAxis.Range / XAxis.RangeLimit);
            if (LargeChange < 1) LargeChange = 1;
            hScrollBarSpectrumPlot.LargeChange = LargeChange;

            if (XAxis.Min == XAxis.MinLimit)
                hScrollBarSpectrumPlot.Value = hScrollBarSpectrumPlot.Minimum;
            else
                if (XAxis.Max == XAxis.MaxLimit)
                    hScrollBarSpectrumPlot.Value = hScrollBarSpectrumPlot.Maximum - hScrollBarSpectrumPlot.LargeChange;
                else
                {
                    int scrolledValue = (int)(hScrollBarSpectrumPlot.Minimum + ((double)(hScrollBarSpectrumPlot.Maximum - hScrollBarSpectrumPlot.Minimum) * (double)(XAxis.Min - XAxis.MinLimit) / (double)XAxis.RangeLimit));

                    if (scrolledValue < hScrollBarSpectrumPlot.Minimum)
                        hScrollBarSpectrumPlot.Value = hScrollBarSpectrumPlot.Minimum;
                    else
                        if (scrolledValue > (hScrollBarSpectrumPlot.Maximum - hScrollBarSpectrumPlot.LargeChange))
                            hScrollBarSpectrumPlot.Value = hScrollBarSpectrumPlot.Maximum - hScrollBarSpectrumPlot.LargeChange;
                        else
                            hScrollBarSpectrumPlot.Value = scrolledValue;
                }

            hScrollBarSpectrumPlot.SmallChange = hScrollBarSpectrumPlot.LargeChange / 2;
            hScrollBarSpectrumPlot.Enabled = true;
        }

        /// <summary>
        /// Sets YAxis.Max to the largest Y of all shown traces plus 25 percent, so 800 gives 1000.
        /// With no data above YAxis.Min the top becomes Min + 10, and a maximum under 8 gives 10.
        /// The next paint replaces this through AdjustVerticalScale.
        /// </summary>
        public void autoscaleYMax()
        {
            long max = 0;
            foreach (Trace tpitem in TraceList)
            {
                if (tpitem.Visible || (tpitem.IsSeries && ShowSeriesAlways))
                {
                    for (int i = 0; i < tpitem.Y.Count; i++)
                    {
                        if (tpitem.Y[i] > max) max = tpitem.Y[i];
                    }
                }

            }
            if (max < YAxis.Min)
            {
                YAxis.Max = YAxis.Min + 10;
                return;
            }
            if (max < 8)
            {
                YAxis.Max = 10;
                return;
            }
            YAxis.Max = (max * 10) / 8;
        }

        public bool XZoomIn(int centre)
        {
            return XZoomBy(centre, 2.0);
        }

        public bool XZoomOut(int centre)
        {
            return XZoomBy(centre, 0.5);
        }

        public bool XZoomBy(int centre, double zoom)
        {
            // Zoom divides the visible channel count: 256 channels at zoom 2 become 128, and at
            // 0.5 become 512.
            int newnumchannels = (int)Math.Round((double)XRange / zoom);
            return XZoomTo(centre, newnumchannels);
        }

        /// <summary>
        /// A request for at least 90 percent of the full range snaps to the limits. A request below
        /// MinXRange changes nothing and returns false. Otherwise the window is centred and shifted
        /// inside the limits: centre 500 with 128 channels gives 437 to 564.
        /// </summary>
        public bool XZoomTo(int centre, int newnumchannels)
        {
            bool ret = false;
            if ((double)newnumchannels >= ((double)MaxXRange * 0.90))
            {
                SetXAxisToMaxRange();
                ret = true;
            }
            else if (newnumchannels >= MinXRange)
            {
                int min = centre - (newnumchannels / 2 - 1);
                if (min < XAxis.MinLimit)
                    min = XAxis.MinLimit;
                int max = min + newnumchannels - 1;
                if (max > XAxis.MaxLimit)
                {
                    max = XAxis.MaxLimit;
                    min = max - newnumchannels + 1;
                    if (min < XAxis.MinLimit)
                        min = XAxis.MinLimit;
                }
                SetXAxisRange(min,max);
                ret = true;
            }
            return ret;
        }

        public bool AtMaxXZoom
        {
            get
            {
                // True when one more 2× zoom-in would fall below MinXRange; 63 channels with a
                // minimum of 32 gives 31 < 32.
                return XRange / 2 < MinXRange;
            }
        }

        public bool AtMinXZoom
        {
            get
            {
                return XRange >= MaxXRange;
            }
        }

        public double XZoom
        {
            // Full-range channels over visible channels; 1024 over 128 gives 8.
            get { return (double)MaxXRange / (double)XRange; }
        }

        public bool XUnzoomed
        {
            get
            {
                return (XAxis.Min == XAxis.MinLimit && XAxis.Max == XAxis.MaxLimit);
            }
        }

        public void SetXAxisRangeAndMaxRange(int min, int max)
        {
            XAxis.SetLimitRange(min, max);
            SetXAxisRange(min, max);
        }

        /// <summary>
        /// Keeps the zoom factor and the relative start position when the limits change. An
        /// unzoomed view simply takes the new limits. Old limits 0 to 1023 showing 256 to 511 (zoom
        /// 4), moved to limits 0 to 2047, give a start of 512 and a range of 512, so 512 to 1023.
        /// </summary>
        public void SetXAxisMaxRange(int minLimit, int maxLimit)
        {
            if (XUnzoomed)
            {
                SetXAxisRangeAndMaxRange(minLimit, maxLimit);
                return;
            }

            double cZoom = Math.Round(XZoom);
            int currentMin = XAxis.Min;
            int currentMax = XAxis.Max;
            int currentMinLimit = XAxis.MinLimit;
            int currentMaxLimit = XAxis.MaxLimit;

            double dMin = (double)(maxLimit - minLimit + 1) / (double)(currentMaxLimit - currentMinLimit + 1);
            int newMin = (int)((currentMin - currentMinLimit) * dMin) + minLimit;
            int newRange = (int)((maxLimit - minLimit + 1) / cZoom);
            int newMax = newMin + newRange - 1;

            if (newMin < minLimit)
                newMin = minLimit;
            if (newMax > maxLimit)
                newMax = maxLimit;

            XAxis.SetLimitRange(minLimit, maxLimit);
            SetXAxisRange(newMin, newMax);
        }

        public void SetXAxisRange(int min, int max)
        {
            XAxis.SetRange(min, max);
        }

        public void SetXAxisToMaxRange()
        {
            XAxis.SetRangeToLimit();
        }


        #region Event handlers raiser
        /// <summary>
        /// Raised event to notify container that peak boundaries were changed
        /// </summary>
        /// <param name="e"></param>
        private void OnPeakBoundChanged(PeakEventArgs e)
        {
            if (PeakBoundChanged != null)
            {
                PeakBoundChanged(this, e);
            }
        }

        private void OnPeakTextChanged(PeakEventArgs e)
        {
            if (PeakTextChanged != null)
            {
                PeakTextChanged(this, e);
            }
        }
        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.HScrollBar hScrollBarSpectrumPlot;
        private System.Windows.Forms.ToolTip toolTip1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The scrollbar is added before ControlAdded is hooked, so only controls added later, such
        /// as the peak text box, trigger re-layout through that handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.hScrollBarSpectrumPlot = new System.Windows.Forms.HScrollBar();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // hScrollBarSpectrumPlot
            // 
            this.hScrollBarSpectrumPlot.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.hScrollBarSpectrumPlot.Location = new System.Drawing.Point(0, 135);
            this.hScrollBarSpectrumPlot.Name = "hScrollBarSpectrumPlot";
            this.hScrollBarSpectrumPlot.Size = new System.Drawing.Size(150, 15);
            this.hScrollBarSpectrumPlot.TabIndex = 0;
            // 
            // toolTip1
            // 
            this.toolTip1.Active = false;
            // 
            // SpectrumPlot
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.hScrollBarSpectrumPlot);
            this.Name = "SpectrumPlot";
            this.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.SpectrumPlot_ControlAdded);
            this.ClientSizeChanged += new System.EventHandler(this.SpectrumPlot_ClientSizeChanged);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// NoHit, PeakNameText and PeakShape share the values of None, Text and Energy, so either
        /// name compares equal.
        /// </summary>
        public enum HitTestResult
        {
            None,
            Text,
            LeftEdge,
            RightEdge,
            Energy,
            NoHit = None, PeakNameText = Text, PeakShape = Energy
        }
    }
}
