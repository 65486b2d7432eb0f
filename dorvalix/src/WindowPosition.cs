/*
 * Holds a window's bounds and state and converts them to and from one comma-separated settings
 * string. The WindowPositionConverter type converter is attached so that settings can store it.
 * Equality compares both the rectangle and the state, which lets callers tell whether a saved
 * position has changed.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;

namespace dorvalix
{
	/// <summary>
	/// A window's normal bounds and state, stored in settings as "left,top,width,height,state".
	/// </summary>
	[TypeConverter(typeof(WindowPositionConverter))]
	public class WindowPosition
	{
		public Rect Rect { get; set; }
		public WindowState State { get; set; }

		public WindowPosition(Rect rect, WindowState state)
		{
			Rect = rect;
			State = state;
		}

		public override bool Equals(object obj)
		{
			WindowPosition other = obj as WindowPosition;
			return other != null && other.Rect == Rect && other.State == State;
		}

		public override int GetHashCode()
		{
			// The hash combines the same two fields that Equals compares, so equal positions hash
			// alike.
			return Rect.GetHashCode() ^ State.GetHashCode();
		}

		/// <summary>
		/// Text that does not hold five parts gives null.
		/// </summary>
		public static explicit operator WindowPosition(string text)
		{
			// Null text becomes an empty string, which splits into one part and so yields null
			// instead of throwing.
			string[] parts = (text ?? String.Empty).Split(',');
			if (parts.Length != 5)
				return null;
			// Enum.Parse accepts the state's name or its number and throws on anything else. For
			// example, "10,20,800,600,Maximized" gives a rectangle at (10, 20) of 800 by 600,
			// maximised.
			return new WindowPosition(new Rect(
				parts[0].ToDouble(0d), parts[1].ToDouble(0d), parts[2].ToDouble(0d), parts[3].ToDouble(0d)),
				(WindowState)Enum.Parse(typeof(WindowState), parts[4]));
		}

		public static explicit operator string(WindowPosition position)
		{
			if (position == null)
				return null;
			// The invariant culture keeps the decimal point from clashing with the comma
			// separators. The state is written by name, which the string operator above parses
			// back.
			return String.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4}",
				position.Rect.X, position.Rect.Y, position.Rect.Width, position.Rect.Height, position.State);
		}
	}
}
