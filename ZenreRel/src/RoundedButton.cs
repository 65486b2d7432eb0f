using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace ZenreRel
{
	/// <summary>
	/// A flat custom-drawn button with rounded corners that responds to mouse clicks.
	/// </summary>
	public class RoundedButton : Control, IButtonControl
	{
		private float _cornerRadius = 4.0f;
		private bool _topLeft = true;
		private bool _topRight = true;
		private bool _bottomLeft = true;
		private bool _bottomRight = true;
		private Color _borderColor = Color.FromArgb(131, 138, 156);
		private float _borderWidth = 1.0f;
		private BorderStyle _borderStyle = BorderStyle.FixedSingle;
		private float _highLightWidth;
		private int _highLightOpacity = 96;
		private float _highLightAngle;
		private Color _topColor = Color.FromArgb(244, 245, 247);
		private Color _bottomColor = Color.FromArgb(171, 174, 189);
		private Brush _backgroundBrush;
		private Color _selectedTopColor = Color.FromArgb(0, 143, 247);
		private Color _selectedBottomColor = Color.FromArgb(0, 107, 233);
		private bool _selected;
		private PointF _shadowOffset = new PointF(2, 2);
		private Color _shadowColor = Color.FromArgb(128, Color.Black);
		private Color _selectedShadowColor = Color.FromArgb(128, Color.Black);
		private Color _selectedForeColor = Color.White;
		private ContentAlignment _textAlign = ContentAlignment.MiddleCenter;
		private float _imageMargin = 10;
		private Image _image;
		private Image _selectedImage;
		private bool _showButtonFlare = true;
		private bool _showButtonTextShift;
		private string _text = "Button Text";
		private bool _isButtonAnimating;
		private Timer _timer = new Timer();
		private int _timerSteps;
		private double _startTime = Timing.TotalSeconds;
		private GraphicsPath _buttonPath;
		private Region _buttonRegion;
		private bool _isButtonDown;
		private bool _autoCentreInParent;
		private Control _parent;


		/// <summary>
		/// Creates a new default button.
		/// </summary>
		public RoundedButton()
		{
            // Together with the four flare steps counted in OnPaint, this gives a flare of about
            // 200 ms.
            _timer.Interval = 50;   // 20 frames a second - seems OK
            _timer.Tick += new EventHandler(_timer_Tick);

            // UserPaint leaves all drawing to OnPaint. ResizeRedraw repaints the whole control on
            // resize, because the rounded outline and gradient depend on the size.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
			
			// Double buffering avoids flicker from the repeated flare repaints.
			this.DoubleBuffered = true;
        }


		/// <summary>
		/// Whether to automatically centre the control in its parent.
		/// </summary>
		[Category("Layout")]
		[Description("If true, the control positions itself in the centre of its parent")]
		public bool AutoCentreInParent
		{
			get { return _autoCentreInParent; }
			set 
			{ 
				// Turning this off leaves the control where it is; only turning it on repositions
				// it.
				if (this.AutoCentreInParent != value)
				{
					_autoCentreInParent = value;
					this.RepositionInParent();
				}
			}
		}


		private Color _originalBottomColor;		// Hack - some colors which need preserving temporarily for mouse hover
		private Color _originalTopColor;
		private Color _originalBorderColor;
		private Color _originalForeColor;

		private Color _mouseHoverForeColor = Color.FromArgb(255, 80, 80, 80);
		private Color _mouseHoverBottomColor = Color.Yellow;
		private Color _mouseHoverTopColor = Color.White;
		private Color _mouseHoverBorderColor = Color.OrangeRed;
		private DialogResult _dialogResult;
		private bool _isDefault;
		/// <summary>
		/// This is true from the first mouse move with hover enabled until the mouse leaves. The
		/// saved original colours are meaningful only while it is set.
		/// </summary>
		private bool _isMouseHoverApplied;
		private bool _mouseHoverStyleEnabled;

		/// <summary>
		/// Whether to apply the mouse hover colours while the mouse is over the control.
		/// </summary>
		[Category("Apperance")]
		[Description("If true, the control positions itself in the centre of its parent")]
		public bool MouseHoverStyleEnabled
		{
			get { return this._mouseHoverStyleEnabled; }
			set 
			{ 
				if (this.MouseHoverStyleEnabled != value)
				{
					this._mouseHoverStyleEnabled = value;
					this.Invalidate();
				}
			}
		}

        
        /// <summary>
		/// The alignment of the text within the control. The default is MiddleCenter.
		/// </summary>
		[Category("Appearance")]
        [Description("The alignment of the text within the control")]
		public ContentAlignment TextAlign
		{
			get { return this._textAlign; }
			set 
			{ 
				if (this.TextAlign != value)
				{
					this._textAlign = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// The text within the control. The default is "Button Text".
		/// </summary>
		[Category("Appearance")]
		[Description("The text within the control")]
		public override string Text
		{
			get { return _text; }
			set
			{
				if (Text != value)
				{
					_text = value;
					// Raises TextChanged, which repaints and lays out an auto-sized button again.
					base.Text = value;
				}
			}
		}

		/// <summary>
		/// Whether to round the top-left corner. The default is True.
		/// </summary>
		[Category("Appearance")]
		[Description("Whether to round the top-left corner")]
		public bool CornerTopLeft
		{
			get { return _topLeft; }
			set
			{ 
				if (CornerTopLeft != value) 
				{ 
					_topLeft = value;
					Invalidate();
				} 
			}
		}

		/// <summary>
		/// Whether to round the top-right corner. The default is True.
		/// </summary>
		[Category("Appearance")]
		[Description("Whether to round the top-right corner")]
		public bool CornerTopRight
		{
			get { return _topRight; }
			set
			{ 
				if (CornerTopRight != value) 
				{ 
					_topRight = value;
					Invalidate();
				} 
			}
		}

		/// <summary>
		/// Whether to round the bottom-left corner. The default is True.
		/// </summary>
		[Category("Appearance")]
		[Description("Whether to round the bottom-left corner")]
		public bool CornerBottomLeft
		{
			get { return _bottomLeft; }
			set
			{ 
				if (CornerBottomLeft != value) 
				{ 
					_bottomLeft = value;
					Invalidate();
				} 
			}
		}

		/// <summary>
		/// Whether to round the bottom-right corner. The default is True.
		/// </summary>
		[Category("Appearance")]
		[Description("Whether to round the bottom-right corner")]
		public bool CornerBottomRight
		{
			get { return _bottomRight; }
			set
			{ 
				if (CornerBottomRight != value) 
				{ 
					_bottomRight = value;
					Invalidate();
				} 
			}
		}

		/// <summary>
		/// The radius of the rounded corners in pixels. The default is 4.
		/// </summary>
		[Category("Appearance")]
		[Description("The radius of the rounded corners")]
		public float CornerRadius
		{
			get { return _cornerRadius; }
			set
			{
				if (CornerRadius != value)
				{
					_cornerRadius = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// The border colour. The default is 131, 138, 156.
		/// </summary>
		[Category("Appearance")]
		[Description("The border colour")]
		public Color BorderColor
		{
			get { return _borderColor; }
			set
			{ 
				if (BorderColor != value) 
				{ 
					_borderColor = value;
					Invalidate();
				} 
			}
		}

		/// <summary>
		/// The border thickness in pixels. The border is drawn around the inside of the control.
		/// Set to zero for no border. The default is 1.
		/// </summary>
		[Category("Appearance")]
		[Description("The border thickness")]
		public float BorderWidth
		{
			get { return _borderWidth; }
			set
			{ 
				if (BorderWidth != value) 
				{ 
					_borderWidth = value;
					Invalidate();
				} 
			}
		}

		/// <summary>
		/// The border style. The border is drawn around the inside of the control. The default is FixedSingle.
		/// </summary>
		[Category("Appearance")]
		[Description("The border style")]
		public BorderStyle BorderStyle
		{
			get { return _borderStyle; }
			set
			{ 
				if (BorderStyle != value) 
				{ 
					_borderStyle = value;
					Invalidate();
				} 
			}
		}

        /// <summary>
        /// The width of the highlight at the border or zero for no highlight.
        /// </summary>
        [Category("Appearance")]
        [Description("The width of the highlight at the border or zero for no highlight")]
		public float HighLightWidth 
		{ 
			get { return this._highLightWidth; } 
			set 
			{ 
				if (this.HighLightWidth != value)
				{
					this._highLightWidth = value;
					this.Invalidate();
				}
			} 
		}

		/// <summary>
		/// The angle of the highlight at the border.
		/// </summary>
		[Category("Appearance")]
		[Description("The angle of the highlight at the border")]
		public float HighLightAngle 
		{ 
			get { return this._highLightAngle; } 
			set 
			{ 
				if (this.HighLightAngle != value)
				{
					this._highLightAngle = value;
					this.Invalidate();
				}
			} 
		}

		/// <summary>
		/// The opacity of the highlight at the border - 255 is maximum.
		/// </summary>
		[Category("Appearance")]
		[Description("The opacity of the highlight at the border - 255 is maximum")]
		public int HighLightOpacity 
		{ 
			get { return _highLightOpacity; } 
			set 
			{ 
				if (this.HighLightOpacity != value)
				{
					this._highLightOpacity = value;
					this.Invalidate();
				}
			} 
		}

        
		/// <summary>
        /// The colour at the top of the background gradient. Set TopColor and BottomColor to 
		/// the same colour for a flat (non-gradient) background. The default is 244, 245, 247.
        /// </summary>
		[Category("Appearance")]
        [Description("The colour at the top of the background gradient")]
		public Color TopColor
		{
			get { return _topColor; }
			set
			{ 
				if (TopColor != value) 
				{ 
					_topColor = value;
					Invalidate();
				} 
			}
		}

		/// <summary>
		/// The colour at the bottom of the background gradient. Set TopColor and BottomColor to 
		/// the same colour for a flat (non-gradient) background. The default is 171, 174, 189.
		/// </summary>
		[Category("Appearance")]
		[Description("The colour at the bottom of the background gradient")]
		public Color BottomColor
		{
			get { return _bottomColor; }
			set
			{ 
				if (BottomColor != value) 
				{ 
					_bottomColor = value;
					Invalidate();
				} 
			}
		}


		/// <summary>
		/// The colour at the top of the background gradient when the button is selected.
		/// </summary>
		[Category("Appearance")]
		[Description("The colour at the top of the background gradient when the button is selected")]
		public Color SelectedTopColor
		{
			get { return _selectedTopColor; }
			set
			{ 
				if (SelectedTopColor != value) 
				{ 
					_selectedTopColor = value;
					Invalidate();
				} 
			}
		}

		/// <summary>
		/// The colour at the bottom of the background gradient when the button is selected.
		/// </summary>
		[Category("Appearance")]
		[Description("The colour at the bottom of the background gradient when the button is selected")]
		public Color SelectedBottomColor
		{
			get { return _selectedBottomColor; }
			set
			{ 
				if (SelectedBottomColor != value) 
				{ 
					_selectedBottomColor = value;
					Invalidate();
				} 
			}
		}

		/// <summary>
		/// The colour of the text when the button is selected. The default is white.
		/// </summary>
		[Category("Appearance")]
		[Description("The colour of the text when the button is selected")]
		public Color SelectedForeColor
		{
			get { return _selectedForeColor; }
			set
			{ 
				if (SelectedForeColor != value) 
				{ 
					_selectedForeColor = value;
					Invalidate();
				} 
			}
		}

		/// <summary>
		/// Whether the button is in the selected state. The default is False.
		/// </summary>
		[Category("Behavior")]
		[Description("Whether the button is in the selected state")]
		public bool Selected
		{
			get { return _selected; }
			set
			{ 
				if (Selected != value) 
				{ 
					_selected = value;
					Invalidate();
				} 
			}
		}

		/// <summary>
		/// The brush to use for the background - overrides TopColor and BottomColor, if not null.
		/// </summary>
		[Category("Appearance")]
		[Description("The brush to use for the background - overrides TopColor and BottomColor, if not null")]
		public Brush BackgroundBrush
		{
			get { return _backgroundBrush; }
			set
			{ 
				if (BackgroundBrush != value) 
				{ 
					_backgroundBrush = value;
					Invalidate();
				} 
			}
		}

		/// <summary>
		/// The offset of the shadow from the text. The default is 2, 2.
		/// </summary>
		[Category("Appearance")]
		[Description("The offset of the shadow from the text")]
		[TypeConverter(typeof(TypeConverterPointF))]
		public PointF ShadowOffset
		{
			get { return _shadowOffset; }
			set
			{
				if (ShadowOffset != value)
				{
					_shadowOffset = value;
					Invalidate();
				}
			}
		}


		/// <summary>
		/// The colour of the shadow. Set to the same colour as the background for a recessed effect.
		/// The default is 128, 0, 0, 0.
		/// </summary>
		[Category("Appearance")]
		[Description("The colour of the shadow")]
		public Color ShadowColor
		{
			get { return _shadowColor; }
			set
			{
				if (ShadowColor != value)
				{
					_shadowColor = value;
					Invalidate();
				}
			}
		}


		/// <summary>
		/// The colour of the shadow when the button is in the selected state.
		/// </summary>
		[Category("Appearance")]
		[Description("The colour of the shadow when the button is in the selected state")]
		public Color SelectedShadowColor
		{
			get { return _selectedShadowColor; }
			set
			{
				if (SelectedShadowColor != value)
				{
					_selectedShadowColor = value;
					Invalidate();
				}
			}
		}


		/// <summary>
		/// Whether to show an animated flare when the button is pressed. The default is True.
		/// </summary>
		[Category("Appearance")]
		[Description("Whether to show an animated flare when the button is pressed")]
		public bool ShowButtonFlare
		{
			get { return _showButtonFlare; }
			set
			{
				if (ShowButtonFlare != value)
				{
					_showButtonFlare = value;
					Invalidate();
				}
			}
		}


        /// <summary>
        /// Whether to show a text shift when the button is pressed. The default is False.
        /// </summary>
        [Category("Appearance")]
        [Description("Whether to show a text shift when the button is pressed")]
        public bool ShowButtonTextShift
        {
            get { return _showButtonTextShift; }
            set
            {
                if (ShowButtonTextShift != value)
                {
                    _showButtonTextShift = value;
                    Invalidate();
                }
            }
        }


        /// <summary>
        /// The image to show beside the text. The default is null.
        /// </summary>
        [Category("Appearance")]
        [Description("The image to show beside the text")]
        public Image Image
        {
            get { return _image; }
            set
            {
                if (Image != value)
                {
                    _image = value;
                    Invalidate();
                }
            }
        }


        /// <summary>
        /// The image to show beside the text when the button is in the selected state. The default is null.
        /// </summary>
        [Category("Appearance")]
        [Description("The image to show beside the text when the button is in the selected state")]
        public Image SelectedImage
        {
            get { return _selectedImage; }
            set
            {
                if (SelectedImage != value)
                {
                    _selectedImage = value;
                    Invalidate();
                }
            }
        }


        /// <summary>
        /// The margin around the image.
        /// </summary>
        [Category("Appearance")]
        [Description("The margin around the image")]
        public float ImageMargin
        {
            get { return _imageMargin; }
            set
            {
                if (ImageMargin != value)
                {
                    _imageMargin = value;
                    Invalidate();
                }
            }
        }


		/// <summary>
		/// The border color during mouse hover.
		/// </summary>
		[Category("Appearance"), Description("The border colour during mouse hover.")]
		public Color MouseHoverBorderColor 
		{ 
			get { return this._mouseHoverBorderColor; } 
			set 
			{ 
				if (this._mouseHoverBorderColor != value)
				{
					this._mouseHoverBorderColor = value;
					this.Invalidate();
				}
			} 
		}

		/// <summary>
		/// The forecolour during mouse hover.
		/// </summary>
		[Category("Appearance"), Description("The forecolour during mouse hover.")]
		public Color MouseHoverForeColor 
		{ 
			get { return this._mouseHoverForeColor; } 
			set 
			{ 
				if (this._mouseHoverForeColor != value)
				{
					this._mouseHoverForeColor = value;
					this.Invalidate();
				}
			} 
		}

		/// <summary>
		/// The top gradient colour during mouse hover.
		/// </summary>
		[Category("Appearance"), Description("The top gradient colour during mouse hover.")]
		public Color MouseHoverTopColor 
		{ 
			get { return this._mouseHoverTopColor; } 
			set 
			{ 
				if (this._mouseHoverTopColor != value)
				{
					this._mouseHoverTopColor = value;
					this.Invalidate();
				}
			} 
		}

		/// <summary>
		/// The bottom gradient colour during mouse hover.
		/// </summary>
		[Category("Appearance"), Description("The bottom gradient colour during mouse hover.")]
		public Color MouseHoverBottomColor 
		{ 
			get { return this._mouseHoverBottomColor; } 
			set 
			{ 
				if (this._mouseHoverBottomColor != value)
				{
					this._mouseHoverBottomColor = value;
					this.Invalidate();
				}
			} 
		}

		/// <summary>
		/// Sets whether control automatically resizes to fit its content.
		/// </summary>
		/// <remarks>
		/// <para>
		/// When <b>AutoSize</b> is set to <b>true</b> the control automatically resizes
		/// to encompass its current text.
		/// </para>
		/// </remarks>
		/// <value>
		/// <para><b>true</b> if control should resize to encompass its contents;
		/// otherwise, <b>false</b>.
		/// </para>
		/// </value>
		[Browsable(true),
		EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)] 
		public override bool AutoSize 
		{
			get { return base.AutoSize; }
			set
			{
				if (this.AutoSize != value)
				{
					// Setting base.AutoSize triggers a layout, which calls GetPreferredSize for
					// the new size.
					base.AutoSize = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets how the control behaves when <see cref="AutoSize"/> is enabled.
		/// </summary>
		/// <value>
		/// <para>One of the<see cref="AutoSizeMode"/> values. The default is
		/// GrowOnly.</para>
		/// </value>
		[
			Browsable(true), 
			DefaultValue(AutoSizeMode.GrowOnly), 
			Localizable(true),
			Category("Layout")
		]
		public AutoSizeMode AutoSizeMode 
		{
			get { return this.GetAutoSizeMode(); }
			set
			{
				if (this.AutoSizeMode != value) 
				{
					this.SetAutoSizeMode(value);
					this.Invalidate();
				}
			}
		}


		public bool IsDefault
		{
			get { return this._isDefault; }
			set 
			{ 
				if (this.IsDefault != value)
				{
					this._isDefault = value;
					this.Invalidate();
				}
			}
		}
		
		/// <summary>
		/// Calculates the preferred size of the control.
		/// </summary>
		/// <remarks>
		/// <para>When <see cref="AutoSize"/> is true, the size is the measured text size plus
		/// the padding. With <see cref="System.Windows.Forms.AutoSizeMode.GrowOnly"/> the
		/// control never becomes smaller than its current size.</para>
		/// </remarks>
		/// <param name="proposedSize">
		/// The Size with which this method should attempt to calculate a preferred size.
		/// </param>
		/// <returns>
		/// The preferred Size, in pixels, of the control.
		/// </returns>
		public override Size GetPreferredSize(Size proposedSize)
		{
			int newWidth = this.Width;
			int newHeight = this.Height;

			if (this.AutoSize) 
			{
				// Reading Handle creates the window handle if it does not exist yet.
				Graphics g = Graphics.FromHwnd(this.Handle);
				g.SmoothingMode = SmoothingMode.AntiAlias;
				SizeF textSize = g.MeasureString(this.Text, this.Font);
				// The size is the measured text plus padding; the image and proposedSize are not
				// taken into account. Text measuring 70.2 x 15.6 with padding 3 on every side
				// gives 77 x 22.
				newWidth = (int) Math.Ceiling(textSize.Width) + this.Padding.Left + this.Padding.Right;
				newHeight = (int) Math.Ceiling(textSize.Height) + this.Padding.Top + this.Padding.Bottom;
				// With GrowOnly the control only ever grows, so shorter text leaves it at its
				// current size.
				if (this.AutoSizeMode == AutoSizeMode.GrowOnly) 
				{
					if (newWidth < this.Width) newWidth = this.Width;
					if (newHeight < this.Height) newHeight = this.Height;
				}
			}

			return new Size(newWidth, newHeight);
		}


		private bool IsButtonDown
		{
			get { return _isButtonDown; }
			set
			{
				// The guard means repeated mouse moves that keep the same state neither restart
				// the flare nor repaint.
				if (IsButtonDown != value)
				{
					_isButtonDown = value;
					// Each new press restarts the flare from step 0, even if an earlier one is
					// still running.
					if (_isButtonDown && ShowButtonFlare)
						StartButtonAnimation();
					Invalidate();
				}
			}
		}

		private Color CurrentTopColor
		{
			get { return Selected ? SelectedTopColor : TopColor; }
		}

		private Color CurrentBottomColor
		{
			get { return Selected? SelectedBottomColor : BottomColor; }
		}

		private Color CurrentShadowColor
		{
			get { return Selected ? SelectedShadowColor : ShadowColor; }
		}

		private Color CurrentForeColor
		{
			get { return Selected ? SelectedForeColor : ForeColor; }
		}

		private Image CurrentImage
		{
			get
			{
				// The selected state falls back to Image when SelectedImage is null.
				if (Selected && SelectedImage != null)
					return SelectedImage;
				else
					return Image;
			}
		}

		/// <summary>
		/// Paints the control.
		/// </summary>
		/// <param name="pevent">Common parameters used for painting.</param>
		protected override void OnPaint(PaintEventArgs pevent)
		{
			// Mono also paints a control with no area (RadMessageBox's hidden buttonOK is 0 x 0),
			// where the gradient brush below cannot be made.
			if (ClientSize.Width < 2 || ClientSize.Height < 2)
				return;
			Graphics g = pevent.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;

			Color topColor = CurrentTopColor;
			Color bottomColor = CurrentBottomColor;

			if (!Enabled)
			{
				// Convert colors to grayscale shades while preserving alpha value
				int value = (topColor.R + topColor.G + topColor.B) / 3;
				// This is a plain average of the channels using integer division. For example, the
				// default top colour 244, 245, 247 becomes 245 (736 / 3). Alpha is kept, so
				// transparent colours stay transparent.
				topColor = Color.FromArgb(topColor.A, value, value, value);
				value = (bottomColor.R + bottomColor.G + bottomColor.B) / 3;
				bottomColor = Color.FromArgb(bottomColor.A, value, value, value);
			}

			_buttonPath = ControlExtensions.DrawRoundedBackground(this, g, CornerRadius, CornerTopLeft, CornerTopRight, CornerBottomLeft, CornerBottomRight, BackColor, BackgroundBrush, topColor, bottomColor, BackgroundImage, BackgroundImageLayout, BorderColor, BorderStyle, BorderWidth, HighLightWidth, HighLightOpacity, HighLightAngle);

			// The region is rebuilt on every paint from the path just drawn, and OnMouseDown and
			// OnMouseMove hit-test against it. A press therefore counts only inside the rounded
			// outline. Before the first paint the region is null and no press counts.
			_buttonRegion = new Region(_buttonPath);

			if (_isButtonAnimating)
			{
				const int times = 4;        // Simply to define the number of steps
				// The animation stops here in the paint, not in the tick handler. The flare only
				// ends on a repaint after the fourth tick, which at a 50 ms interval is about 200
				// ms after the press.
				if (_timerSteps == times)
				{
					StopButtonAnimation();
				}
				else
				{
					// The factor is (step + 1) / 4 for steps 0 to 3, giving 0.25, 0.5, 0.75 and
					// 1.0. The clamp keeps it from going above 1.0.
					float factor = ((float) (_timerSteps + 1 < times ? _timerSteps + 1 : times)) / times;

					ColorBlend blend = new ColorBlend(3);
					blend.Positions[0] = 0;
					blend.Colors[0] = Color.Transparent;
					// For PathGradientBrush interpolation colours, position 0 is the path outline
					// and 1 is its centre. This middle stop therefore moves from 0.75 to 0.0 over
					// the steps, and the faint white band spreads from near the centre out to the
					// edge. ColorBlend positions must start at 0 and end at 1, and at factor 1.0
					// this stop coincides with the first.
					blend.Positions[1] = 1.0f - factor;
					blend.Colors[1] = Color.FromArgb(32, Color.White);
					blend.Positions[2] = 1.0f;
					blend.Colors[2] = Color.FromArgb(128, Color.White);

					PathGradientBrush pathBrush = new PathGradientBrush(_buttonPath);
					pathBrush.InterpolationColors = blend;
					g.FillPath(pathBrush, _buttonPath);
				}
			}

			// This state is used later on to clip unwanted painted shadows from the text (and image if present)
			GraphicsState gs = g.Save();
			// The state is saved before the clip is set, so the Restore below removes the clip.
			// Clipping to the rounded region keeps the offset shadow and the image from painting
			// past the rounded corners.
			g.Clip = _buttonRegion;

			// Determine the colours to use.
			Brush shadowBrush = new SolidBrush(CurrentShadowColor);
			bool shadowNonTransparent = (CurrentShadowColor.A > 0);
			Color foreColor = CurrentForeColor;
			if (!Enabled)
				foreColor = Color.FromArgb(foreColor.A / 2, foreColor);
			Brush textBrush = new SolidBrush(foreColor);

			// Determine the text alignment.
			StringFormat stringFormat = new StringFormat();
			ControlExtensions.SetAlignment(stringFormat, this.TextAlign);

			// Draw the image if present and adjust text position and size to take the image size into account.
			float width = Width;
			float height = Height;
			PointF textPos = new PointF(0, 0);
			SizeF textSize = new SizeF(width, height);

			Image image = CurrentImage;

			if (image != null)
			{
				float imageMargin = _imageMargin;
				float imageWidth = image.Width;
				float imageHeight = image.Height;
				float imagePosX = imageMargin;
				float imagePosY = 0f;

				// Images taller than the control are scaled down to its height, with the width
				// scaled by the same factor; 100 x 60 in a 40 pixel high button becomes about 66.7
				// x 40. Shorter images are centred vertically and never enlarged; 20 high in 50
				// gives a top of 15.
				if (imageHeight > Height)
				{
					float imageScale = ((float) Height) / imageHeight;
					imageHeight = Height;
					imageWidth *= imageScale;
				}
				else if (imageHeight < Height)
				{
					imagePosY = (((float) Height) - imageHeight) / 2F;
				}

				g.DrawImage(image, new RectangleF(imagePosX, imagePosY, imageWidth, imageHeight));

				// Position the text
				float remainingX = imageWidth + imageMargin;
				// Hack for left alignment to avoid text and image getting too close
				if (ControlExtensions.HorizontalAlignment(this.TextAlign) == StringAlignment.Near)
					remainingX += imageMargin;
				textPos = new PointF(remainingX, 0);
				textSize = new SizeF(width - remainingX, height);
			}

			// Draw the text.
			RectangleF textRect = new RectangleF(textPos, textSize);
			ControlExtensions.DrawStringWithShadow(g, Text, Font, textBrush, textRect, stringFormat, shadowBrush, ShadowOffset, shadowNonTransparent);

			// Restore the graphics state to get rid of the clip etc.
			g.Restore(gs);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if (this.AutoSize)
				this.Parent?.PerformLayout(this, "Text");
			this.Invalidate();
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			this.Invalidate();
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		   base.OnPaintBackground(pevent);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// A press while disabled, or outside the rounded shape such as in a clipped corner,
			// leaves the button up. No flare is shown and OnMouseClick does not pass the click on.
			IsButtonDown = (Enabled && _buttonRegion != null && _buttonRegion.IsVisible(e.Location));
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			IsButtonDown = false;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (IsButtonDown)
				IsButtonDown = (Enabled && _buttonRegion != null && _buttonRegion.IsVisible(e.Location));
			if (!this._isMouseHoverApplied && this._mouseHoverStyleEnabled)
			{
				// The originals must be saved before the hover colours are written through the
				// public setters. From then until OnMouseLeave restores them, those properties
				// return the hover values.
				this._originalBorderColor = this.BorderColor;
				this._originalBottomColor = this.BottomColor;
				this._originalTopColor = this.TopColor;
				this._originalForeColor = this.ForeColor;

				this.TopColor = this._mouseHoverTopColor;
				this.BottomColor = this._mouseHoverBottomColor;
				this.ForeColor = this._mouseHoverForeColor;
				this.BorderColor = this._mouseHoverBorderColor;
				this.ShadowOffset = new PointF(0.0f, 0.0f);

				this._isMouseHoverApplied = true;
				// Refresh paints synchronously, so the hover colours appear at once rather than at
				// the next idle paint.
				this.Refresh();
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			// Leaving the control also ends a press, so releasing outside raises no MouseClick.
			IsButtonDown = false;
			if (_isMouseHoverApplied)
			{
				// Writing back through the setters also invalidates, so the restored colours are
				// repainted without an explicit refresh. Any value set for these four properties
				// while hovered is replaced by the saved one here.
				this.TopColor = this._originalTopColor;
				this.BottomColor = this._originalBottomColor;
				this.BorderColor = this._originalBorderColor;
				this.ForeColor = this._originalForeColor;
				this.ShadowOffset = new PointF(2.0f, 2.0f);
				this._isMouseHoverApplied = false;
			}
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			// Windows Forms raises MouseClick before MouseUp, so IsButtonDown still reflects the
			// press here. It is false when the press began outside the shape or the pointer left
			// the shape while held.
			if (IsButtonDown)
				base.OnMouseClick(e);
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);

			if (this._parent != this.Parent)
			{

				// The old parent must be unhooked before _parent is replaced, since HookParent
				// works on _parent. The comparison above prevents a second subscription to the
				// same parent.
				if (this._parent != null)
				{
					this.HookParent(false);
				}

				this._parent = this.Parent;

				if (this._parent != null)
				{
                    this.HookParent(true);
				}
			}
		}

		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged(e);
			this.RepositionInParent();
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			this.RepositionInParent();
		}


		private void HookParent(bool hook)
		{
			if (hook)
			{
				this._parent.Resize += new EventHandler(this._parent_Resize);
			}
			else
			{
				// Removing with a new delegate instance works because delegates compare equal by
				// target and method.
				this._parent.Resize -= new EventHandler(this._parent_Resize);
			}
		}


		private void RepositionInParent()
		{
			// Repositioning is skipped in the designer, so the control can be placed freely there,
			// and before a parent is attached.
			if (!this.DesignMode && this._autoCentreInParent && this._parent != null)
			{
				int parentWidth = this._parent.Width;
				int parentHeight = this._parent.Height;

				// This centres horizontally only and keeps Top, using the parent's outer Width. A
				// parent of 400 and a button of 150 give a left of 125.
				int newLeft = (parentWidth - this.Width) / 2;
				int newTop = this.Top;

				Point newLocation = new Point(newLeft, newTop);

				// Setting Location raises OnLocationChanged, which calls back into this method.
				// The comparison makes that second call do nothing instead of assigning again.
				if (this.Location != newLocation)
				{
					this.Location = newLocation;
				}
			}
		}


		private void StartButtonAnimation()
		{
			StartTiming();

			_timerSteps = 0;
			_isButtonAnimating = true;
			this._timer.Enabled = true;
		}

		private void StopButtonAnimation()
		{
			this._timer.Enabled = false;
			this._isButtonAnimating = false;
		}

		private void StartTiming()
		{
			_startTime = Timing.TotalSeconds;
		}

		#region IButtonControl implementation

		public DialogResult DialogResult
		{
			get { return this._dialogResult; }
			set { this._dialogResult = value; }
		}

		public void NotifyDefault(bool value)
		{
			this.IsDefault = value;
		}

		protected override void OnClick(EventArgs e)
		{
			// As a Button does, the owning form takes this button's result first.
			Form form = this.FindForm();
			if (form != null)
				form.DialogResult = this.DialogResult;
			base.OnClick(e);
		}

		public void PerformClick()
		{
			// This raises Click without the shape hit test or the flare.
			if (this.CanSelect && this.Enabled)
				this.OnClick(EventArgs.Empty);
		} 
		#endregion

		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // RoundedButton
            // 
            this.Size = new System.Drawing.Size(150, 50);
            this.ResumeLayout(false);

		}


		private void _timer_Tick(object sender, System.EventArgs e)
		{
			// This only counts and repaints, because OnPaint reads _timerSteps and decides when to
			// stop.
			this._timerSteps++;
			Invalidate();
		}

		private void _parent_Resize(object sender, System.EventArgs e)
		{
			this.RepositionInParent();
		}
	}
}
