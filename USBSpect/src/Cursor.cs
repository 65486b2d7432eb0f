//Cursor.cs

using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace USBSpect
{
    /// <summary>
    /// Marks one index of an input trace on a SpectrumPlot with three single-point traces: a dashed
    /// line, a point symbol and a label glyph. Assigning cursorTrace rebuilds these traces, Update
    /// moves them and ConfigureCursor restyles them.
    /// </summary>
    public class Cursor {
        
        #region Cursor Data Member Definitions

        private Trace _cursorTrace;
        private SpectrumPlot cursorSpectrumPlot;
        private Trace cursorLine;
        private Trace cursorPoint;
        private Trace cursorLabel;
        private int xIndex;
        private bool enable;
        private bool enableLabel;
        private Color cursorColor;
        private GraphicsPath cursorSymbol;
        private GraphicsPath labelSymbol;
        /// <summary>
        /// This is the starting index. It is clamped to the bounds of a trace when that trace is
        /// attached.
        /// </summary>
        private int _initX = 1;

        #endregion
        

        #region Read-only (to client) Properties
        
        /// <summary>
        /// Enable Cursor.
        /// </summary>
        public bool Enable   {
          get {return this.enable;}
            set {
              this.enable = value;
                // Enable controls only the line and point traces. The label follows EnableLabel.
                this.ConfigureCursor();
              }
        }
        
        /// <summary>
        /// Enable Cursor Label.
        /// </summary>
        public bool EnableLabel   {
          get {return this.enableLabel;}
            set {
              this.enableLabel = value;
                this.ConfigureCursor();
              }
        }
        
        /// <summary>
        /// Cursor Color.
        /// </summary>
        public Color CursorColor  {
          get {return this.cursorColor;}
            set {
              this.cursorColor = value;
              this.ConfigureCursor();
              }
        }
        
        /// <summary>
        /// Cursor Label Symbol.
        /// </summary>
        public GraphicsPath LabelSymbol {
          get {return this.labelSymbol;}
            // The new path reaches the label only when the next cursorTrace assignment creates a
            // new label trace, because the label symbol is copied only in that setter.
            set {this.labelSymbol = value;}
        }
        
        /// <summary>
        /// X-axis Value.
        /// </summary>
        public double X {
            get
            {
                if(cursorTrace != null) {
                  // Returns the scaled x of the input trace at the current index, or 0 when no
                  // trace is attached.
                  return cursorTrace.XScaled[xIndex];
                }
                else {return 0;}
            }
        }

        /// <summary>
        /// Y-axis Value.
        /// </summary>
        public long Y {
            get
            {
                if(cursorTrace != null) {
                  return cursorTrace.Y[xIndex];
                }
                else {return 0;}
            }
        }

        /// <summary>
        /// Input Trace X Array Length.
        /// </summary>
        public int XLength {
            get
            {
                if(cursorTrace != null) {
                  return cursorTrace.X.Length;
                }
                else {return 0;}
            }
        }

        /// <summary>
        /// Cursor Input Trace.
        /// </summary>
        public Trace cursorTrace  {
          get {return this._cursorTrace;}
            set {
              // Assigning the trace that is already attached does nothing, not even a restyle.
              if(this._cursorTrace != value) {
                this._cursorTrace = value;

                Trace ct = this._cursorTrace;
                SpectrumPlot csp = this.cursorSpectrumPlot;

                // remove any existing cursor traces
                if(this.cursorLine != null)  {csp.RemoveTrace(this.cursorLine);}
                // The old cursor traces leave the plot first, so the plot never holds two sets.
                // When the new trace is null, these fields still refer to the removed traces.
                if(this.cursorPoint != null) {csp.RemoveTrace(this.cursorPoint);}
                if(this.cursorLabel != null) {csp.RemoveTrace(this.cursorLabel);}

                // if a new trace, create a new cursor
                if(ct != null) {
                  // Clamps _initX to [0, X.Length-1]. For example, _initX 1 on a one-element trace
                  // gives 0. An empty trace gives -1, and the array read below then throws
                  // IndexOutOfRangeException.
                  if(this._initX < 0) {xIndex = 0;}
                  else if(_initX > ct.X.Length-1) {xIndex = ct.X.Length-1;}
                  else {xIndex = _initX;}
                  
                  int cx = ct.X[xIndex];
                  long cy = ct.Y[xIndex];
                  
                  // create new cursorLine trace
                  this.cursorLine = new Trace("cursorline",1,1,false);
                    this.cursorLine.IsSeries = false;
                    this.cursorLine.X[0] = cx;
                    this.cursorLine.Y[0] = 0;
                    this.cursorLine.LinePen = new Pen(this.cursorColor);
                    // A dash of 1 and a gap of 2, each scaled by the pen width.
                    this.cursorLine.LinePen.DashPattern = new float[] {1, 2};
                  csp.AddTrace(this.cursorLine);
                  
                  // create new cursorPoint trace
                  this.cursorPoint = new Trace("cursorpoint",1,1,false);
                    this.cursorPoint.IsSeries = false;
                    this.cursorPoint.X[0] = cx;
                    this.cursorPoint.Y[0] = cy;
                    this.cursorPoint.SymbolPen = new Pen(this.cursorColor);
                    this.cursorPoint.Symbol = this.cursorSymbol;
                    this.cursorPoint.ShowOffScale = true;
                  csp.AddTrace(this.cursorPoint);

                  // create new cursorLabel trace
                  this.cursorLabel = new Trace("cursorlabel",1,1,false);
                    this.cursorLabel.IsSeries = false;
                    this.cursorLabel.X[0] = cx;
                    // Places the label at a fixed height that depends on the y axis, not on the
                    // data. Log axis with Max 1000: 10^((3·(3+1))/4 − 1) = 10^2 = 100. Linear axis
                    // with Min 200 and Max 1000: integer arithmetic gives 3·1200/4 = 900.
                    if(csp.YAxis.Log) {this.cursorLabel.Y[0] = (long)Math.Pow(10, ((3 * (Math.Log10(csp.YAxis.Max) + 1)) / 4) - 1);}
                    else {this.cursorLabel.Y[0] = ((3 * (csp.YAxis.Min + csp.YAxis.Max)) / 4);}                  
                    this.cursorLabel.SymbolPen = new Pen(this.cursorColor);
                    this.cursorLabel.Symbol = this.labelSymbol;
                    this.cursorLabel.ShowOffScale = true;
                  csp.AddTrace(this.cursorLabel);
                  
                  // Visibility is set from the current flags, so a cursor that was disabled stays
                  // hidden after switching traces.
                  this.cursorLine.Visible = this.enable;
                  this.cursorPoint.Visible = this.enable;
                  this.cursorLabel.Visible = this.enableLabel;

                  // Keeps the point and label above other traces and the dashed line behind them.
                  csp.SendToFront(this.cursorPoint);
                  csp.SendToFront(this.cursorLabel);
                  csp.SendToBack(this.cursorLine);
                  
                }

                // Draw modes are assigned only here, so the new traces get them through this call.
                this.ConfigureCursor();
              }
            }
        }
        #endregion
        
        #region Private Member Functions

        
        /// <summary>
        /// Configure cursor.
        /// </summary>
        private void ConfigureCursor() {
          // Each trace is checked for null, so the color and enable setters work before any trace
          // is attached. New pens are created on every call.
          if(this.cursorLine != null) {
            this.cursorLine.LinePen = new Pen(this.cursorColor);
            this.cursorLine.SymbolPen = new Pen(this.cursorColor);
            this.cursorLine.LinePen.DashPattern = new float[] {1, 2};
            this.cursorLine.DrawMode = Trace.DrawModeType.Cursor;
            this.cursorLine.Visible = this.enable;
          }
          if(this.cursorPoint != null) {
            this.cursorPoint.SymbolPen = new Pen(this.cursorColor);
            this.cursorPoint.LinePen = new Pen(this.cursorColor);
            this.cursorPoint.DrawMode = Trace.DrawModeType.Symbol;
            this.cursorPoint.Visible = this.enable;
          }
          if(this.cursorLabel != null) {
            this.cursorLabel.SymbolPen = new Pen(this.cursorColor);
            this.cursorLabel.LinePen = new Pen(this.cursorColor);
            this.cursorLabel.DrawMode = Trace.DrawModeType.Symbol;
            this.cursorLabel.Visible = this.enableLabel;
          }
        }

        #endregion


        #region Public Member Functions

        /// <summary>
        /// Cursor Initializer.
        /// </summary>
        /// <param name="csp">Cursor plot object.</param>
        /// <param name="ct">Input trace to which the cursor will be associated.</param>
        /// <param name="xindexinit">xindex to which the cursor will be initialized.</param>
        public Cursor(SpectrumPlot csp, Trace ct, int xindexinit) {
            
            // The index must be stored before cursorTrace is assigned, because that setter reads
            // it.
            this._initX = xindexinit;
            
            this.cursorColor = Color.White;
            
            this.cursorSymbol = new GraphicsPath();
            // A 6×6 circle centered on (0,0).
            this.cursorSymbol.AddEllipse(-3,-3,6,6);
            
            this.labelSymbol = new GraphicsPath();
            // The glyph is made of separate open polylines. Each StartFigure begins a new stroke
            // so neighbouring ones are not joined. Together they span about x −5..5 and y −14..13
            // around the origin.
            this.labelSymbol.AddLines(new Point[] {new Point(2,-14), new Point(2,-7), new Point(5,-7)});
              this.labelSymbol.StartFigure();
            this.labelSymbol.AddLines(new Point[] {new Point(2,-4), new Point(2,3), new Point(5,3)});
              this.labelSymbol.StartFigure();
            this.labelSymbol.AddLines(new Point[] {new Point(2,6), new Point(2,13), new Point(4,13), new Point(5,12), new Point(5,8), new Point(3,6), new Point(2,6)});
              this.labelSymbol.StartFigure();
            this.labelSymbol.AddLines(new Point[] {new Point(-2,-14), new Point(-4,-14), new Point(-5,-13), new Point(-5,-12), new Point(-4,-11), new Point(-3,-11), new Point(-2,-10), new Point(-2,-8), new Point(-3,-7), new Point(-5,-7)});
              this.labelSymbol.StartFigure();
            this.labelSymbol.AddLines(new Point[] {new Point(-5,1), new Point(-2,1), new Point(-2,0), new Point(-3,-1), new Point(-4,-1), new Point(-5,0), new Point(-5,2), new Point(-4,3), new Point(-2,3)});
              this.labelSymbol.StartFigure();
            this.labelSymbol.AddLines(new Point[] {new Point(-4,8), new Point(-4,12), new Point(-3,13), new Point(-4,13)});
              this.labelSymbol.StartFigure();
            this.labelSymbol.AddLines(new Point[] {new Point(-5,9), new Point(-2,9)});
            
            // The fields are set directly, not through the properties, so no restyle runs yet. The
            // traces built by the next assignment therefore start hidden.
            this.enable = false;
            this.enableLabel = false;

            // The plot must be assigned before the trace, because the cursorTrace setter calls
            // AddTrace and RemoveTrace on it.
            this.cursorSpectrumPlot = csp;
            this.cursorTrace = ct;
        }
        
        /// <summary>
        /// Update Cursor.
        /// </summary>
        /// <param name="xindexnew">new xindex value</param>
        /// <param name="force">Force update</param>
        /// <returns></returns>
        public int Update(int xindexnew, bool force) {
          // Without a trace nothing moves, and the argument is returned as given.
          if(cursorTrace != null) {
            int oldcpx = 0, oldcpy = 0;;
            
            // Clamps to [0, XLength-1]. For example, 2000 on a 1024-point trace becomes 1023.
            if(xindexnew < 0) {xindexnew = 0;}
            else if(xindexnew > this.XLength-1) {xindexnew = this.XLength-1;}
            
            this.xIndex = xindexnew;
          
            // Without force, the old pixel position is recorded so that only the strip the cursor
            // swept is repainted.
            if(!force) {
              oldcpx = this.cursorSpectrumPlot.XToPix(this.cursorPoint.X[0]);
              oldcpy = this.cursorSpectrumPlot.YToPix(this.cursorPoint.Y[0],this.cursorSpectrumPlot.YAxis.Min,this.cursorSpectrumPlot.YAxis.Max,this.cursorSpectrumPlot.PlotRegionZoomWindow.Bottom,this.cursorSpectrumPlot.PlotRegionZoomWindow.Top);
            }
            
            // All three traces share the cursor x. Only the point follows the data y.
            this.cursorLine.X[0] = this.cursorTrace.X[this.xIndex];
            this.cursorPoint.X[0] = this.cursorTrace.X[this.xIndex];
            this.cursorPoint.Y[0] = this.cursorTrace.Y[this.xIndex];
            this.cursorLabel.X[0] = this.cursorTrace.X[this.xIndex];

            // The label height is recomputed on every update, so it follows changes to the y axis.
            if(this.cursorSpectrumPlot.YAxis.Log) {this.cursorLabel.Y[0] = (long)Math.Pow(10, ((3 * (Math.Log10(this.cursorSpectrumPlot.YAxis.Max) + 1)) / 4) - 1);}
            else {this.cursorLabel.Y[0] = ((3 * (this.cursorSpectrumPlot.YAxis.Min + this.cursorSpectrumPlot.YAxis.Max)) / 4);}

            if(!force) {
              int newcpx = this.cursorSpectrumPlot.XToPix(this.cursorPoint.X[0]);
              int newcpy = this.cursorSpectrumPlot.YToPix(this.cursorPoint.Y[0],this.cursorSpectrumPlot.YAxis.Min,this.cursorSpectrumPlot.YAxis.Max,this.cursorSpectrumPlot.PlotRegionZoomWindow.Bottom,this.cursorSpectrumPlot.PlotRegionZoomWindow.Top);
            
              // Repaints only if the point moved by at least one pixel. The strip runs from the
              // smaller to the larger x with 10 px of margin on each side, across the full zoom
              // window height plus one. Moving from 100 to 130 invalidates x 90..140. A change in
              // y alone gives a 20 px strip.
              if((oldcpx != newcpx) || (oldcpy != newcpy)) {
                if(newcpx > oldcpx) {cursorSpectrumPlot.Invalidate(new Rectangle(oldcpx-10, this.cursorSpectrumPlot.PlotRegionZoomWindow.Y, (newcpx-oldcpx+20), this.cursorSpectrumPlot.PlotRegionZoomWindow.Height+1));}
                else {cursorSpectrumPlot.Invalidate(new Rectangle(newcpx-10, this.cursorSpectrumPlot.PlotRegionZoomWindow.Y, (oldcpx-newcpx+20), this.cursorSpectrumPlot.PlotRegionZoomWindow.Height+1));}
              }
            }
            else {
              // the trace z-ordering may have been changed, so refresh them as needed
              cursorSpectrumPlot.SendToFront(this.cursorPoint);
              // A forced update restores the z-order and repaints the whole control.
              cursorSpectrumPlot.SendToFront(this.cursorLabel);
              cursorSpectrumPlot.SendToBack(this.cursorLine);
              cursorSpectrumPlot.Invalidate();
            }

          }
          // Returns the clamped index, so the caller can keep its own position in step with the
          // cursor.
          return xindexnew;
        }

        #endregion

    }
    
}
