/*
 * Makes a borderless form draw an Aero glass blur behind itself through the DWM, and can keep the
 * form placed over its owner form. The blur settings feed SetBlurRegion, which builds a
 * DWM_BLURBEHIND request and passes it to DwmEnableBlurBehindWindow, optionally with a GDI region
 * from the overridable CreateBlurRegion. OnLoad records the form's offset from its owner and
 * subscribes to the owner's move and resize events. Those events, this form's own moves and
 * resizes, and the layout property setters all lead to RepositionInOwner, which recomputes size
 * and position from the current flags.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace ZenreRel
{
	public class AeroForm : Form
	{
		#region Types 

		/// <summary>
		/// Bit values placed in dwFlags to tell the DWM which DWM_BLURBEHIND members to apply.
		/// </summary>
		[Flags]
		private enum DWM_BB
		{
			Enable = 1,
			BlurRegion = 2,
			TransitionMaximized = 4
		}

		/// <summary>
		/// Sequential layout makes the marshaller lay the fields out in declared order for the
		/// native call; the bool fields marshal as 4-byte Win32 BOOL by default.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct DWM_BLURBEHIND
		{
			public DWM_BB dwFlags;
			public bool fEnable;
			public IntPtr hRgnBlur;
			public bool fTransitionOnMaximized;
		}

		#endregion

		#region DllImports

		/// <summary>
		/// The struct is passed by ref so it is marshalled as a pointer.
		/// </summary>
		[DllImport("dwmapi.dll")]
		private static extern void DwmEnableBlurBehindWindow(IntPtr hwnd, ref DWM_BLURBEHIND blurBehind);

		#endregion

		#region Private Fields 

		private bool _trackOwner;
		private bool _sizeToOwner;
		private bool _autoHCentreInOwner;
		private bool _autoVCentreInOwner;

		/// <summary>
		/// This form's top-left offset from the owner's top-left, captured in OnLoad. TrackOwner
		/// uses it unless SizeToOwner replaces it.
		/// </summary>
		private Point _locationInOwner;

		private bool _blur;
		private bool _blurAll;

		#endregion

		#region Constructors 

		public AeroForm()
		{
			InitializeComponent();
		}

		#endregion

		#region Public Properties

		[
		Category("Layout"),
		Description("If true, the control positions itself vertically in the centre of its owner"),
		DefaultValue(false)
		]
		public bool AutoVCentreInOwner
		{
			get
			{
				return _autoVCentreInOwner;
			}
			set
			{
				// The setter repositions only on a real change, so assigning the current value
				// does nothing; the other three layout setters follow the same pattern.
				if(AutoVCentreInOwner != value)
				{
					_autoVCentreInOwner = value;
					RepositionInOwner();
				}
			}
		}

		[
		Category("Layout"),
		Description("If true, the control positions itself horizontally in the centre of its owner"),
		DefaultValue(false)
		]
		public bool AutoHCentreInOwner
		{
			get
			{
				return _autoHCentreInOwner;
			}
			set
			{
				if(AutoHCentreInOwner != value)
				{
					_autoHCentreInOwner = value;
					RepositionInOwner();
				}
			}
		}

		[
		Category("Layout"),
		Description("If true, the control moves with its owner"),
		DefaultValue(false)
		]
		public bool TrackOwner
		{
			get
			{
				return _trackOwner;
			}
			set
			{
				if(TrackOwner != value)
				{
					_trackOwner = value;
					RepositionInOwner();
				}
			}
		}

		[
		Category("Layout"),
		Description("If true, the control sizes with its owner"),
		DefaultValue(false)
		]
		public bool SizeToOwner
		{
			get
			{
				return _sizeToOwner;
			}
			set
			{
				if(SizeToOwner != value)
				{
					_sizeToOwner = value;
					RepositionInOwner();
				}
			}
		}

		[
		Category("Appearance"),
		Description("If true, the background is Aero glass blurred"),
		DefaultValue(false)
		]
		public bool Blur
		{
			get
			{
				return _blur;
			}
			set
			{
				// Reapplies the DWM blur at once; reading Handle inside SetBlurRegion creates the
				// window handle if it does not exist yet.
				if(Blur != value)
				{
					_blur = value;
					SetBlurRegion();
					Invalidate();
				}
			}
		}

		[
		Category("Appearance"),
		Description("If true and Blur is true, the entire client rectangle background is Aero glass blurred"),
		DefaultValue(false)
		]
		public bool BlurAll
		{
			get
			{
				return _blurAll;
			}
			set
			{
				if(BlurAll != value)
				{
					_blurAll = value;
					SetBlurRegion();
					Invalidate();
				}
			}
		}

		#endregion 

		#region Form Overrides

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);

			// The blur region's shape is computed from the form's size at the moment of this call.
			SetBlurRegion();

			if(Owner != null)
			{
				// Stores the current offset from the owner so TrackOwner can keep it when the
				// owner moves.
				_locationInOwner = new Point(Location.X - Owner.Location.X, Location.Y - Owner.Location.Y);
				// Sits inside the Owner check because HookOwner dereferences Owner.
				HookOwner(true);
				RepositionInOwner();
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// With Blur off, only the call below runs, sending fEnable false and no region, which
		/// switches blur off.
		/// </summary>
		private void SetBlurRegion()
		{
			DWM_BLURBEHIND dwm = new DWM_BLURBEHIND();

			dwm.dwFlags = DWM_BB.Enable;

			// For whole-window blur, blur is switched off first, and the call below then switches
			// it back on without passing a region.
			if(Blur && BlurAll)
			{
				dwm.fEnable = false;
				DwmEnableBlurBehindWindow(Handle, ref dwm);
			}

			dwm.fEnable = Blur;

			Region region = null;
			Graphics graphics = null;

			// Only partial blur needs a region; the Graphics taken from the window handle is what
			// GetHrgn requires.
			if(Blur && !BlurAll)
			{
				graphics = Graphics.FromHwnd(Handle);
				region = CreateBlurRegion(graphics);
			}

			IntPtr blurHrgn = (region == null) 
				? IntPtr.Zero 
				: region.GetHrgn(graphics);

			// The BlurRegion flag is set only when an HRGN was obtained, so the DWM reads hRgnBlur
			// only in that case.
			if(blurHrgn != IntPtr.Zero)
			{
				dwm.dwFlags |= DWM_BB.BlurRegion;
			}

			dwm.hRgnBlur = blurHrgn;
            DwmEnableBlurBehindWindow(Handle, ref dwm);

			// The HRGN is released only after the DWM call has used it; then the managed region
			// and the Graphics are disposed.
			if(region != null)
			{
				if(blurHrgn != IntPtr.Zero)
				{
					region.ReleaseHrgn(blurHrgn);
				}
				region.Dispose();
			}

			if(graphics != null)
			{
				graphics.Dispose();
			}
		}

		/// <summary>
		/// Creates a blur region for the form. This will only apply if BlurAll is false.
		/// The default implementation creates a region with smoothly rounded corners and
		/// an arch cut into its lower edge. This can be overriden in a derived class to create
		/// other blur regions. 
		/// </summary>
		/// <param name="graphics">A Graphics Object containing settings for the form drawing surface</param>
		/// <returns>A Region to use for the blur</returns>
		protected virtual Region CreateBlurRegion(Graphics graphics)
		{
			return CreateSquareArchedRegion(graphics);
		}

		/// <summary>
		/// An example of a complicated region
		/// </summary>
		private Region CreateSquareArchedRegion(Graphics graphics)
		{
			GraphicsPath path = new GraphicsPath();

			// Uses the outer window size, which equals the client size with FormBorderStyle.None.
			// For the 284 by 262 designer size, corners have radius 20, hPoint is 71 and vPoint is
			// 131, so the cut into the bottom spans x 71 to 213 and rises to y 131.
			float w = this.Width;
			float h = this.Height;
			float arcDim = 20;
			float diameter = arcDim * 2;
			float hPoint = w / 4;
			float vPoint = h / 2;


			path.AddArc(new RectangleF(0, 0, diameter, diameter), 180f, 90f);
			path.AddLine(new PointF(arcDim, 0), new PointF(w - arcDim, 0f));

			path.AddArc(new RectangleF(w - diameter, 0, diameter, diameter), -90f, 90f);
			path.AddLine(new PointF(w, arcDim), new PointF(w, h - arcDim));

			path.AddArc(new RectangleF(w - diameter, h - diameter, diameter, diameter), 0f, 90f);
			path.AddLine(new PointF(w - arcDim, h), new PointF(w - (hPoint - arcDim), h));

			path.AddArc(new RectangleF(w - hPoint, h - diameter, diameter, diameter), 90f, 90f);
			path.AddLine(new PointF(w - hPoint, h - arcDim), new PointF(w - hPoint, h - (vPoint - arcDim)));

			path.AddArc(new RectangleF(w - (hPoint + diameter), h - vPoint, diameter, diameter), -90f, 90f);

			path.AddLine(new PointF(w - (hPoint + arcDim), h - vPoint), new PointF(hPoint + arcDim, h - vPoint));

			path.AddArc(new RectangleF(hPoint, h - vPoint, diameter, diameter), 180f, 90f);
			path.AddLine(new PointF(hPoint, h - (vPoint - arcDim)), new PointF(hPoint, h - arcDim));

			path.AddArc(new RectangleF(hPoint - diameter, h - diameter, diameter, diameter), 0f, 90f);

			path.AddLine(new PointF(hPoint - arcDim, h), new PointF(arcDim, h));

			path.AddArc(new RectangleF(0, h - diameter, diameter, diameter), 90f, 90f);

			// Closes the outline back to the start of the top-left corner arc.
			path.CloseFigure();

			return new Region(path);

		}

		#endregion
		#region Event Handlers

		/// <summary>
		/// While any layout flag is set, a move of this form is recomputed, so a user drag is
		/// pulled back to the tracked or centred spot.
		/// </summary>
		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged (e);
			RepositionInOwner();
		}

		/// <summary>
		/// A resize reruns the layout, which matters for centring because centring uses this form's
		/// Width and Height.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);
			RepositionInOwner();
		}

		#endregion
		#region Owner interaction 

		/// <summary>
		/// Requires a non-null Owner; OnLoad calls it with true.
		/// </summary>
		private void HookOwner(bool hook)
		{
			if(hook)
			{
				Owner.Resize += new EventHandler(Owner_Resize);
				Owner.LocationChanged += new EventHandler(Owner_LocationChanged);
			}
			else
			{
				Owner.Resize -= new EventHandler(Owner_Resize);
				Owner.LocationChanged += new EventHandler(Owner_LocationChanged);
			}
		}

		private void RepositionInOwner()
		{
			// Does nothing in the designer, when no layout flag is set, or when there is no owner.
			if(!DesignMode && (AutoHCentreInOwner || AutoVCentreInOwner || TrackOwner || SizeToOwner) && Owner != null)
			{
				int ow = Owner.Width;
				int oh = Owner.Height;

				// The owner's side border thickness is half the gap between its outer and client
				// widths. For example, an 816 by 489 owner with an 800 by 450 client gives 8, and
				// titleHeight is then 489 - 450 - 8 = 31, the title bar plus the top border.
				int ctlBrThick = (Owner.Size.Width - Owner.ClientSize.Width) / 2;
				int titleHeight = Owner.Size.Height - Owner.ClientSize.Height - ctlBrThick;
				

				// Matches this form to the owner's client area, then rebuilds the blur region
				// because its shape depends on the form's size.
				if(SizeToOwner)
				{
					int innerWidth = Owner.ClientSize.Width;
					int innerHeight = Owner.ClientSize.Height;

					int desireWidth = innerWidth;
					int desireHeight = innerHeight;

					// Setting Width or Height re-enters this method through OnSizeChanged; the
					// nested call may finish the resize, and these size checks keep it from
					// looping.
					if(Width != desireWidth || Height != desireHeight)
					{
						Width = desireWidth;
						Height = desireHeight;
						SetBlurRegion();
					}
				}

				int tryLeft = Left;
				int tryTop = Top;

				// Follows the owner at the offset captured on load.
				if(TrackOwner)
				{
					int offX = _locationInOwner.X;
					int offY = _locationInOwner.Y;

					// With SizeToOwner, the offset becomes the owner's border and title bar, so
					// the form lies exactly over the owner's client area.
					if(SizeToOwner)
					{
						offX = ctlBrThick;
						offY = titleHeight;
					}

					tryLeft = Owner.Location.X + offX;
					tryTop = Owner.Location.Y + offY;
				}

				// Centring overrides the tracked position on that axis and uses the owner's outer
				// size, not its client size. For example, an owner 800 wide at X 100 with a form
				// 200 wide gives Left 100 + 300 = 400.
				if(AutoHCentreInOwner)
				{
					tryLeft = Owner.Location.X + (ow - Width) / 2;
				}

				if(AutoVCentreInOwner)
				{
					tryTop = Owner.Location.Y + (oh - Height) / 2;
				}

				Point desire = new Point(tryLeft, tryTop);

				// Assigning only when the point differs stops the re-entry through
				// OnLocationChanged from looping.
				if(Location != desire)
				{
					Location = desire;
				}
			}
		}

		private void Owner_Resize(object sender, EventArgs e)
		{
			RepositionInOwner();
		}

		private void Owner_LocationChanged(object sender, EventArgs e)
		{
			RepositionInOwner();
		}

		#endregion

		#region Component Designer generated code

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			SuspendLayout();
			// 
			// AeroForm
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			BackColor = System.Drawing.Color.Black;
			ClientSize = new System.Drawing.Size(284, 262);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			Name = "AeroForm";
			ShowInTaskbar = false;
			Text = "AeroForm";
			ResumeLayout(false);
		}
		#endregion
	}
}
