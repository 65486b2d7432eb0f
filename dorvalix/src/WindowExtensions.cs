/*
 * Saves and restores a window's bounds and state through WindowPosition. A zero saved width leaves
 * the bounds alone, but the state is still applied. When the window is not Normal, RestoreBounds
 * is stored, so restoring keeps the normal size.
 */
using System.Windows;

namespace dorvalix
{
	public static class WindowExtensions
	{
		public static void SetPosition(this Window w, WindowPosition p)
		{
			if (p != null)
				if (p.Rect.Size.Width != 0)
				{
					w.Left = p.Rect.Location.X;
					w.Top = p.Rect.Location.Y;
					w.Width = p.Rect.Size.Width;
					w.Height = p.Rect.Size.Height;
				}
			if (p != null && w.WindowState != p.State)
				w.WindowState = p.State;
		}

		public static WindowPosition GetPosition(this Window w)
		{
			return new WindowPosition(w.WindowState == WindowState.Normal ? new Rect(w.Left, w.Top, w.Width, w.Height) : w.RestoreBounds, w.WindowState);
		}
	}
}
