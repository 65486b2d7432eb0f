//Axis.cs

using System.ComponentModel;
using System.Drawing;

namespace USBSpect {
  /// <summary>
  /// Describes the limits, range, and style of the a data plot axis.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class Axis {

    #region Axis Data Member Definitions

    private int _min;
    private int _max;
    private int _minLimit;
    private int _maxLimit;
    private static Color COLOR_AXIS = Color.White;
    private Color _penColor = COLOR_AXIS;
    private Pen _pen;

    #endregion


    #region Public Member Functions

    /// <summary>
    /// Min Category
    /// </summary>
    public int Min {
      get {return this._min;}
    }

    /// <summary>
    /// Max Category
    /// </summary>
    public int Max {
      get {return this._max;}
    }

    /// <summary>
    /// Range Property (Read Only).
    /// </summary>
    public int Range {
      // Range counts both ends: Min 0, Max 1023 gives 1024.
      get {return Max - Min + 1;}
    }

    /// <summary>
    /// Initial Minimum Value.
    /// </summary>
    public int MinLimit {
      get {return this._minLimit;}
    }

    /// <summary>
    /// Initial Maximum Value.
    /// </summary>
    public int MaxLimit {
      get {return this._maxLimit;}
    }

    /// <summary>
    /// Range Property (Read Only).
    /// </summary>
    public int RangeLimit {
      // Inclusive like Range: limits 0..1 give 2.
      get {return MaxLimit - MinLimit + 1;}
    }

    /// <summary>
    /// Visible Property (Read/Write).
    /// </summary>
    public bool Visible {
      get;set;
    }

    /// <summary>
    /// Determines the color of the axis and ticmarks.
    /// </summary>
    public Color PenColor {
      get {return this._penColor;}
      set
      {
        this._penColor = value;
        // A new Pen is made each time the colour is set, so Pen always matches PenColor.
        this._pen = new Pen(this._penColor);
      }
    }
    
    /// <summary>
    /// Pen of the Axis.
    /// </summary>
    [Browsable(false)]
    public Pen Pen {
      get {return this._pen;}
    }

    public Axis() : this(0, 1, true)
    { }
    
    /// <summary>
    /// Initializer.
    /// </summary>
    /// <param name="initmin">Minimum Axis Value</param>
    /// <param name="initmax">Maximum Axis Value</param>
    /// <param name="initvisible">Initial Axis Visibility</param>
    public Axis(int initmin, int initmax, bool initvisible)
    {
      this._min = initmin;
      this._max = initmax;
      // Limits start equal to the first range, so SetRangeToLimit can restore it.
      this._minLimit = Min;
      this._maxLimit = Max;
      Visible = initvisible;
      PenColor = COLOR_AXIS;
    }
    
    /// <summary>
    /// Sets the allowed range of the axis.
    /// </summary>
    /// <param name="min">new minimum value</param>
    /// <param name="max">new maximum value</param>
    public void SetRange(int min, int max)
    {
      // No check is made that min is not above max; a reversed pair gives Range zero or below.
      this._min = min;
      this._max = max;
    }

    /// <summary>
    /// Sets the nominal range of the axis.
    /// </summary>
    /// <param name="min">new minimum value</param>
    /// <param name="max">new maximum value</param>
    public void SetLimitRange(int min, int max)
    {
      // Changing the limits leaves the current range as is until SetRangeToLimit is called.
      this._minLimit = min;
      this._maxLimit = max;
    }

    /// <summary>
    /// Sets the allowed range of the axis to its initial values.
    /// </summary>
    public void SetRangeToLimit()
    {
      // Resets the displayed range to the stored limits, as after an unzoom.
      this._min = this._minLimit;
      this._max = this._maxLimit;
    }

    #endregion

  }

  /// <summary>
  /// Describes the scale limits, range, and style of a long dataset axis.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class AxisL {

    #region AxisL Data Member Definitions

    private static Color COLOR_AXISL = Color.White;
    private Color _penColor = COLOR_AXISL;
    private Pen _pen;

    #endregion


    #region Public Member Functions

    /// <summary>
    /// Min Property.
    /// </summary>
    public long Min {
      get;set;
    }
    
    /// <summary>
    /// Max Property.
    /// </summary>
    public long Max {
      get;set;
    }
    
    /// <summary>
    /// MinLimit Property.
    /// </summary>
    public long MinLimit {
      get;set;
    }
    
    /// <summary>
    /// MaxLimit Property.
    /// </summary>
    public long MaxLimit {
      get;set;
    }
    
    /// <summary>
    /// Visible Property.
    /// </summary>
    public bool Visible {
      get;set;
    }
    
    /// <summary>
    /// Is this a log axis?
    /// </summary>
    public bool Log {
      get;set;
    }

    /// <summary>
    /// Determines the color of the axis and ticmarks.
    /// </summary>
    public Color PenColor {
      get {return this._penColor;}
      set
      {
        this._penColor = value;
        this._pen = new Pen(this._penColor);
      }
    }
    
    /// <summary>
    /// Pen of the AxisL.
    /// </summary>
    [Browsable(false)]
    public Pen Pen {
      get {return this._pen;}
    }

    public AxisL() : this(0, 1, true, false)
    { }
    
    /// <summary>
    /// Initializer.
    /// </summary>
    /// <param name="initmin">Minimum Axis Value</param>
    /// <param name="initmax">Maximum Axis Value</param>
    /// <param name="initvisible">Initial Axis Visibility</param>
    /// <param name="initlog">Initial AxisL Log Scale</param>
    public AxisL(long initmin, long initmax, bool initvisible, bool initlog) {
      this.Min = initmin;
      this.Max = initmax;
      // Limits start equal to the first Min and Max; they are plain properties, so later changes
      // to either do not touch the other.
      this.MinLimit = Min;
      this.MaxLimit = Max;
      this.Visible = initvisible;
      this.Log = initlog;
      // Set through the property so a Pen exists from construction.
      this.PenColor = COLOR_AXISL;
    }

    #endregion

  }

}
