/*
 * Paints a panel's background through the DrawRoundedBackground extension, passing all of its
 * appearance properties, then lets the base class paint on top. The panel can also keep itself
 * centred horizontally, vertically or both within its parent's client area. It recomputes its
 * position whenever it gets a parent, the parent resizes or its own size changes.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZenreRel
{
	/// <summary>
	/// A panel drawn with rounded corners, a gradient and a highlight, optionally kept centred in its parent.
	/// </summary>
	public class RoundedPanel : Panel
	{
		public bool AutoHCentreInParent { get; set; }
		public bool AutoVCentreInParent { get; set; }
		public Brush BackgroundBrush { get; set; }
		public Color BorderColor { get; set; } = Color.Black;
		public float BorderWidth { get; set; } = 1F;
		public Color TopColor { get; set; } = Color.FromArgb(244, 245, 247);
		public Color BottomColor { get; set; } = Color.FromArgb(171, 174, 189);
		public Color RoundedBackColor { get; set; } = Color.Transparent;
		public BorderStyle RoundedBorderStyle { get; set; } = BorderStyle.FixedSingle;
		public float CornerRadius { get; set; } = 10F;
		public float HighLightAngle { get; set; }
		public float HighLightWidth { get; set; }
		public int HighLightOpacity { get; set; } = 96;

		public RoundedPanel()
		{
			// SupportsTransparentBackColor lets a transparent colour show the parent behind the
			// rounded corners.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The rounded background is drawn first, so anything the base paint draws lands on top
			// of it.
			this.DrawRoundedBackground(e.Graphics, CornerRadius, true, true, true, true, RoundedBackColor, BackgroundBrush, TopColor, BottomColor, BackgroundImage, BackgroundImageLayout, BorderColor, RoundedBorderStyle, BorderWidth, HighLightWidth, HighLightOpacity, HighLightAngle);
			base.OnPaint(e);
		}

		protected override void OnParentChanged(System.EventArgs e)
		{
			base.OnParentChanged(e);
			if (Parent != null)
			{
				// This subscription keeps the panel centred as the parent window is resized.
				Parent.Resize += (sender, args) => Centre();
				Centre();
			}
		}

		protected override void OnSizeChanged(System.EventArgs e)
		{
			base.OnSizeChanged(e);
			Centre();
		}

		private void Centre()
		{
			if (Parent == null)
			{
				return;
			}
			// An axis that is not auto-centred keeps its current coordinate. For a 500-pixel-wide
			// parent and a 300-pixel panel, x is (500 − 300) / 2 = 100. The result is negative
			// when the panel is larger than the parent.
			int x = AutoHCentreInParent ? (Parent.ClientSize.Width - Width) / 2 : Left;
			int y = AutoVCentreInParent ? (Parent.ClientSize.Height - Height) / 2 : Top;
			Location = new Point(x, y);
		}
	}
}
