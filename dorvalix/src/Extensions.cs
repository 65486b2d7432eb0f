using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace dorvalix
{
	public static class Extensions
	{
		public static bool IsSet(this ProMainWindow.Options options, ProMainWindow.Options flag)
		{
			return (options & flag) == flag;
		}

		/// <summary>
		/// A bool for a binding target: Visibility gives Visible/Collapsed, other types a plain conversion.
		/// </summary>
		public static object ToType(this bool value, Type targetType)
		{
			if (targetType == typeof(Visibility))
				return value ? Visibility.Visible : Visibility.Collapsed;
			if (targetType == null || targetType == typeof(object) || targetType == typeof(bool) || targetType == typeof(bool?))
				return value;
			return System.Convert.ChangeType(value, targetType);
		}

		/// <summary>
		/// Parses decimal or "0x" hex text; text that does not parse gives the default.
		/// </summary>
		public static int ToInt(this string text, int defaultValue, NumberStyles style)
		{
			int result;
			if (IsHex(ref text, ref style) ? Int32.TryParse(text, style, CultureInfo.InvariantCulture, out result) : Int32.TryParse(text, style, CultureInfo.CurrentCulture, out result))
				return result;
			return defaultValue;
		}

		public static uint ToUInt(this string text, uint defaultValue, NumberStyles style)
		{
			uint result;
			if (IsHex(ref text, ref style) ? UInt32.TryParse(text, style, CultureInfo.InvariantCulture, out result) : UInt32.TryParse(text, style, CultureInfo.CurrentCulture, out result))
				return result;
			return defaultValue;
		}

		static bool IsHex(ref string text, ref NumberStyles style)
		{
			if (text == null || !text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
				return false;
			text = text.Substring(2);
			style = NumberStyles.HexNumber;
			return true;
		}

		public static double ToDouble(this string text, double defaultValue)
		{
			double result;
			if (Double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
				return result;
			return defaultValue;
		}

		public static T ElementAtOrElse<T>(this IEnumerable<T> items, int index, T otherwise)
		{
			foreach (T item in items.Skip(index))
				return item;
			return otherwise;
		}

		/// <summary>
		/// The [Description] of an enum member; without one, its name when orName is set, else null.
		/// </summary>
		public static string ToDescription(this object value, bool orName)
		{
			var attribute = GetAttribute<DescriptionAttribute>(value);
			return attribute != null ? attribute.Description : orName ? value.ToString() : null;
		}

		/// <summary>
		/// The [Display] of an enum member; without one, a Display named after the member when orName is set, else an empty one.
		/// </summary>
		public static DisplayAttribute ToDisplayAttribute(this object value, bool orName)
		{
			return GetAttribute<DisplayAttribute>(value) ?? new DisplayAttribute { Name = orName ? value.ToString() : null };
		}

		static T GetAttribute<T>(object value) where T : Attribute
		{
			var field = value.GetType().GetField(value.ToString());
			return field == null ? null : (T)Attribute.GetCustomAttribute(field, typeof(T));
		}

		public static Brush ToBrush(this System.Drawing.Color color)
		{
			return new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B));
		}

		public static BitmapSource ToBitmapSource(this System.Drawing.Bitmap bitmap)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
				stream.Position = 0;
				return BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
			}
		}
	}
}
