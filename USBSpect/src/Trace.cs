/*
 * Holds one plotted data series: X positions, Y values, pens and a symbol path, the draw mode,
 * visibility, and a PeakInfoSet of its peaks. The main constructor subscribes to the set's four
 * events and re-raises each as the trace's own event with the trace as sender. XScaled wraps the
 * data through delegates that read X and XCoefficients at call time, so replacing either array is
 * seen without rebuilding it. Constructors chain down to the five-argument one, where X defaults
 * to 0..n-1 and every Y entry starts at -1.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace USBSpect
{
    public class Trace
    {
        /// <summary>
        /// These static colours are shared by all traces and feed the pens made in the main
        /// constructor.
        /// </summary>
        private static Color COLOR_TRACE = Color.Red;
        private static Color COLOR_SYMBOL = Color.Red;

        public string Id;
        /// <summary>
        /// X and Y are set separately, and nothing here makes their lengths agree.
        /// </summary>
        int[] _x;    //The X coordinate of each data point
        IList<long> _y;    //The Y coordinate of each data point
        public Pen LinePen;
        public Pen SymbolPen;
        public GraphicsPath Symbol;
        private bool _visible;
        private DrawModeType _drawMode = DrawModeType.LineAndSymbol;
        ArrayScaler _xScaler;
        public bool Fill = false;
        public bool ShowOffScale = false;

        public enum DrawModeType
        {
            Line,
            Symbol,
            LineAndSymbol,
            Cursor,
            /// <summary>
            /// XY is an alias with the same value as Line, so the Line checks also match XY.
            /// </summary>
            XY = Line
        }

        public event EventHandler PeakChanged;
        public event EventHandler SelectedPeakChanged;
        public event EventHandler<PeakEventArgs> PeakBoundChanged;
        public event EventHandler<PeakEventArgs> PeakTextChanged;

        public int[] X
        {
            get
            {
                return _x;
            }
            private set
            {
                _x = value;
            }
        }

        public IList<long> Y
        {
            get
            {
                return _y;
            }
            set
            {
                _y = value;
            }
        }

        public DrawModeType DrawMode
        {
            get
            {
                return _drawMode;
            }
            set
            {
                _drawMode = value;
            }
        }

        /// <summary>
        /// Cursor mode matches neither check here, so it shows neither a line nor a symbol.
        /// </summary>
        public bool LineVisible
        {
            get
            {
                return (DrawMode == DrawModeType.Line || DrawMode == DrawModeType.LineAndSymbol);
            }
        }

        public bool SymbolVisible
        {
            get
            {
                return (DrawMode == DrawModeType.Symbol || DrawMode == DrawModeType.LineAndSymbol);
            }
        }

        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                _visible = value;
            }
        }

        /// <summary>
        /// The peak set is created at field initialisation, and the five-argument constructor hooks
        /// its events.
        /// </summary>
        PeakInfoSet _peaks = new PeakInfoSet();
        public PeakInfoSet Peaks
        {
            get
            {
                return _peaks;
            }
        }

        bool _peaksVisible = true;
        public bool PeaksVisible
        {
            get
            {
                return _peaksVisible;
            }
            set
            {
                if (_peaksVisible != value)
                {
                    _peaksVisible = value;
                }
            }
        }

        /// <summary>
        /// The polynomial X coefficients used to scale the X values for display only
        /// coefficients are in ascending power starting at x^0
        /// </summary>
        public double[] XCoefficients = new double[] { 0, 1 };

        /// <summary>
        /// Whether the underlying data is a series of values, or a single value dataset (such as a spectrum)
        /// </summary>
        public bool IsSeries = true;

        /// <summary>
        /// This is passed to ArrayScaler as a delegate and returns the field when called, so a
        /// later reassignment of XCoefficients takes effect.
        /// </summary>
        public double[] GetXCoefficients()
        {
            return XCoefficients;
        }

        /// <summary>
        /// The default is an empty Id, X = {0}, Y = {-1}, visible.
        /// </summary>
        public Trace()
            :this("", 1, 1, true)
        {
        }

        /// <summary>
        /// Only the Id, draw mode, peaks and visibility flags are copied here; the X and Y
        /// references are shared with rhs, and the peaks go through PeakInfoSet's copy constructor.
        /// </summary>
        public Trace(Trace rhs)
        {
            this.Id = rhs.Id;
            this._drawMode = rhs._drawMode;
            this._peaks = new PeakInfoSet(rhs.Peaks);
            this._peaksVisible = rhs._peaksVisible;
            this._visible = rhs._visible;
            this._x = rhs._x;
            this._y = rhs._y;
        }

        public Trace(string ident, int xLength, int yLength, bool visiblestate)
            : this(ident, xLength, GetInitializedYArray(yLength), visiblestate)
        {
        }

        public Trace(string ident, int xLength, IList<long> yarray, bool visiblestate)
            : this(ident, GetInitializedXArray(xLength), yarray, visiblestate)
        {
        }

        public Trace(string ident, int[] xarray, IList<long> yarray, bool visiblestate)
            : this(ident, xarray, yarray, visiblestate, new double[2] { 0, 1 })
        {
        }

        /// <summary>
        /// X runs 0..xLength-1 and Y is filled with -1, with the two lengths given independently.
        /// </summary>
        public Trace(string ident, int xLength, int yLength, bool visiblestate, double[] xCoefficients)
            : this(ident, GetInitializedXArray(xLength), GetInitializedYArray(yLength), visiblestate, xCoefficients)
        {
        }

        public Trace(string ident, int[] xarray, IList<long> yarray, bool visiblestate, double[] xScaleCoefficients)
        {
            Id = ident;
            X = xarray;
            Y = yarray;
            // The coefficient array is stored as given, so any later change to its elements
            // affects this trace's scaling.
            XCoefficients = xScaleCoefficients;
            LinePen = new Pen(COLOR_TRACE, 1);
            SymbolPen = new Pen(COLOR_SYMBOL);
            Symbol = new GraphicsPath();
            // AddLines joins the points in order, so the symbol is a plus sign: a horizontal bar,
            // a return to the centre, then a vertical bar, each arm 1 unit long.
            Symbol.AddLines(new Point[] { new Point(-1, 0), new Point(1, 0), new Point(0, 0), new Point(0, -1), new Point(0, 1) });
            _visible = visiblestate;
            _drawMode = DrawModeType.LineAndSymbol;
            Fill = false;
            ShowOffScale = false;
            // Delegates are passed instead of the arrays, so the scaler always sees the current X
            // and coefficients.
            _xScaler = new ArrayScaler(GetXCoefficients, GetXCoord, GetXLength);

            // Each peak-set event is forwarded so listeners can subscribe to the trace instead of
            // the set.
            Peaks.Changed += new EventHandler(Peaks_Changed);
            Peaks.SelectedChanged += new EventHandler(Peaks_SelectedChanged);
            Peaks.BoundChanged += new EventHandler<PeakEventArgs>(Peaks_BoundChanged);
            Peaks.TextChanged += new EventHandler<PeakEventArgs>(Peaks_TextChanged);
        }

        public void Initialise(int length)
        {
            // X and Y both get the same length, with X = 0..length-1 and every Y entry -1.
            InitialiseX(length);
            InitialiseY(length);
        }

        public void InitialiseX(int xLength)
        {
            // This replaces the array, and XScaled picks up the new one through GetXCoord and
            // GetXLength.
            X = GetInitializedXArray(xLength);
	    }

        public void InitialiseY(int yLength)
        {
            Y = GetInitializedYArray(yLength);
	    }

        public ArrayScaler XScaled
        {
            get
            {
                return _xScaler;
            }
        }

        private int GetXLength()
        {
            return X.Length;
        }

        private int GetXCoord(int i)
        {
            return X[i];
        }

        private static int[] GetInitializedXArray(int xLength)
        {
            int[] vals = new int[xLength];
            for (int i = 0; i < xLength; ++i)
            {
                vals[i] = i;
            }
            return vals;
        }

        private static long[] GetInitializedYArray(int yLength)
        {
            long[] vals = new long[yLength];
            for (int i = 0; i < yLength; ++i)
            {
                // Every entry starts at -1 rather than 0.
                vals[i] = -1L;
            }
            return vals;
        }

        private void OnPeakChanged()
        {
            // Each raiser returns quietly when there are no subscribers, and the other three
            // follow the same pattern.
            if (PeakChanged != null)
            {
                PeakChanged(this, EventArgs.Empty);
            }
        }

        private void OnSelectedPeakChanged()
        {
            if (SelectedPeakChanged != null)
            {
                SelectedPeakChanged(this, EventArgs.Empty);
            }
        }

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

        private void Peaks_SelectedChanged(object sender, EventArgs e)
        {
            OnSelectedPeakChanged();
        }

        private void Peaks_Changed(object sender, EventArgs e)
        {
            OnPeakChanged();
        }

        private void Peaks_BoundChanged(object sender, PeakEventArgs e)
        {
            OnPeakBoundChanged(e);
        }

        private void Peaks_TextChanged(object sender, PeakEventArgs e)
        {
            OnPeakTextChanged(e);
        }
    }
}
