/*
 * Lets the property grid show a PointF as editable "x, y" text and turns that text back into a
 * point. The property grid can still expand the point into its fields.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace ZenreRel
{
	/// <summary>
	/// Converts a PointF to and from "x, y" text for the property grid.
	/// </summary>
	public class TypeConverterPointF : ExpandableObjectConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;
			if (text == null)
			{
				return base.ConvertFrom(context, culture, value);
			}
			// The text must hold at least two comma-separated numbers, and any further parts are
			// ignored. Parsing always uses the invariant culture, whatever culture is passed in,
			// so "3.5, 7" gives (3.5, 7) on every locale.
			string[] parts = text.Split(',');
			return new PointF(float.Parse(parts[0].Trim(), CultureInfo.InvariantCulture), float.Parse(parts[1].Trim(), CultureInfo.InvariantCulture));
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is PointF)
			{
				PointF point = (PointF)value;
				// The invariant culture matches ConvertFrom, so the text this produces always
				// parses back to the same point.
				return string.Format(CultureInfo.InvariantCulture, "{0}, {1}", point.X, point.Y);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
