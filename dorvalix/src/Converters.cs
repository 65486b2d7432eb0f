/*
 * Value converters and markup extensions for WPF bindings, plus a TypeConverter that reads and
 * writes WindowPosition as a string. Most converters derive from MarkupValueConverter or
 * MarkupMultiValueConverter. Their ProvideValue returns the instance itself, so XAML can use them
 * inline instead of declaring them as resources. The base class supplies shared helpers. Bool
 * decides truthiness, and Nullable decides whether the ConverterParameter asks for an empty UI
 * string to map to a sentinel number and back. Multi-value converters reduce their inputs to one
 * boolean and pass it through ToType for the binding's target type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;

namespace dorvalix
{
	#region TypeConverters

	/// <summary>
	/// This is used as a seperate attribute from IValueConverter classes and MarkupExtension (where class derivation is appropriate)
	/// so that other non-IValueConverter instances can call specific conversion routines.
	/// </summary>
	public class StringConverter : TypeConverter
	{
		/// <summary>
		/// Only strings are accepted as a source; subclasses supply the actual parsing in
		/// ConvertFrom.
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string);
		}
	}

	public class WindowPositionConverter : StringConverter
	{ 
		/// <summary>
		/// Strings go through WindowPosition's explicit conversion from string; anything else falls
		/// back to the TypeConverter default.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (!(value is string))
				return base.ConvertFrom(context, culture, value);
			return (WindowPosition)(value as string);
		}

		/// <summary>
		/// Only string targets are handled here, via WindowPosition's explicit conversion to
		/// string; other targets use the TypeConverter default.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) 
		{
			if (destinationType != typeof(string))
				return base.ConvertTo(context, culture, value, destinationType);
			return (string)(value as WindowPosition);
		}
	}
	#endregion

	#region Markups

	public abstract class MarkupValueConverter : MarkupExtension, IValueConverter
	{
		public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);
		/// <summary>
		/// Returning the instance lets the converter be written inline in a binding, e.g.
		/// Converter={local:SomeConverter}.
		/// </summary>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return this;
		}

		/// <summary>
		/// Converters that don't override this return null for any value written back.
		/// </summary>
		public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}

		/// <summary>
		/// Nullable handling is on only when ConverterParameter is exactly the string "Nullable".
		/// </summary>
		protected bool Nullable(object parameter) { return "Nullable".Equals(parameter); }
		/// <summary>
		/// Truthiness rule shared by several converters: bools as they are, ints and doubles only
		/// when above zero (so -1 is false), strings when non-empty, and any other object when
		/// non-null.
		/// </summary>
		protected bool Bool(object value)
		{
			if (value is bool)
				return (bool)value;
			if (value is int)
				return (int)value > 0;
			if (value is double)
				return (double)value > 0;
			if (value is string)
				return !String.IsNullOrEmpty(value as string);
			return (value != null);
		}
	}

	public abstract class MarkupMultiValueConverter : MarkupExtension, IMultiValueConverter
	{
		public abstract object Convert(object[] values, Type targetType, object parameter, CultureInfo culture);
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return this;
		}

		public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			return null;
		}
	}

	public class EqualityConverter : MarkupMultiValueConverter
	{
		public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Fewer than two values gives false; with more, only the first two are compared, using
			// the first value's Equals.
			return (values.Length >= 2 ? values[0].Equals(values[1]) : false).ToType(targetType);
		}
	}

	public class BitwiseAndConverter : MarkupMultiValueConverter
	{
		public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// True when the two ints share any set bit, e.g. 6 & 4 = 4 gives true while 6 & 1 = 0
			// gives false; an unset value anywhere in the array gives false before any cast is
			// tried.
			return (values.Length >= 2 && !values.Contains(DependencyProperty.UnsetValue) ? ((int)values[0] & (int)values[1]) > 0 : false).ToType(targetType);
		}
	}

	public class LogicalAndConverter : MarkupMultiValueConverter
	{
		public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Both of the first two values must be true bools; the UnsetValue check returns false
			// before the casts, which would fail on that marker.
			return (values.Length >= 2 && !values.Contains(DependencyProperty.UnsetValue) ? (bool)values[0] && (bool)values[1] : false).ToType(targetType);
		}
	}

	public class IntegerConverter : MarkupValueConverter
	{
        /// <summary>
        /// Holds the value being converted back so that Value can reuse its string form.
        /// </summary>
        private object Object { get; set; }
		private string Value { get { return Object.ToString(); } }
		
		/// <summary>
		/// In nullable mode Int32.MinValue is shown as an empty string; in every other case the
		/// value passes through unchanged.
		/// </summary>
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) { return !Nullable(parameter) || !Int32.MinValue.Equals(value) ? value : "";	}
		public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			Object = value;
			if (Object == null)
			return 0;
			// The reverse of Convert: an emptied field becomes the Int32.MinValue sentinel.
			if (Nullable(parameter) && "".Equals(Object))
				return Int32.MinValue;
			if (Object is Int32)
				return Object;
			// Text beginning with 0x is handed whole to ToInt. Other text is cut down to its first
			// signed digit run, so "abc-12px" gives "-12". Text with no digits passes an empty
			// string, with 0 as the fallback.
			return Value.StartsWith("0x") ? Value.ToInt(0, NumberStyles.Integer) : Regex.Match(Value, @"-?\d+").Value.ToInt(0, NumberStyles.Integer);
		}
	}
	
	public class UIntConverter : MarkupValueConverter
	{
		private object Object { get; set; }
		private string Value { get { return Object.ToString(); } }
		
		/// <summary>
		/// Here the nullable sentinel is 0u, so in nullable mode zero shows as an empty field and
		/// an empty field converts back to zero.
		/// </summary>
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) { return !Nullable(parameter) || !0u.Equals(value) ? value : ""; }
		public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			Object = value;
			if (Object == null)
			return 0;
			if (Nullable(parameter) && "".Equals(Object))
				return 0u;
			if (Object is uint)
				return Object;
			// The 0x check ignores case here, so "0X1F" is also passed whole to ToUInt.
			return Value.StartsWith("0x", StringComparison.CurrentCultureIgnoreCase) ? Value.ToUInt(0u, NumberStyles.Integer) : Regex.Match(Value, @"-?\d+").Value.ToUInt(0u, NumberStyles.Integer);
		}
	}

	public class DoubleConverter : MarkupValueConverter
	{
		/// <summary>
		/// Double.Epsilon, the smallest positive double, is the nullable sentinel that shows as an
		/// empty field.
		/// </summary>
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) { return !Nullable(parameter) || !Double.Epsilon.Equals(value) ? value : "";	}
		public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
				return 0d;
			if (Nullable(parameter) && "".Equals(value))
				return Double.Epsilon;
			// The pattern takes the first number, including an optional fraction and exponent,
			// e.g. "x=1.5e-3 m" yields "1.5e-3".
			return value is double ? value : Regex.Match(value.ToString(), @"-?\d*\.?\d*(e|E)?(\+|\-)?\d+").Value.ToDouble(0d);
		}
	}

	public class VisibilityConverter : MarkupValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A false value collapses the element unless the parameter is "Hidden", which keeps
			// its layout space.
			return Bool(value) ? Visibility.Visible : "Hidden".Equals(parameter) ? Visibility.Hidden : Visibility.Collapsed;
		}

		public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Casts directly, so only Visibility values can be written back; Visible maps to true
			// and the other states to false.
			return (Visibility)value == Visibility.Visible;
		}
	}

	public class VisibilityInverter : VisibilityConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Negates the truthiness first and reuses the base mapping, so the "Hidden" parameter
			// still applies.
			return base.Convert(!Bool(value), targetType, parameter, culture);
		}

		public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return !(bool)base.ConvertBack(value, targetType, parameter, culture);
		}
	}

	public class FontWeightConverter : MarkupValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Only bools and ints count here, unlike Bool: a non-empty string or a positive double
			// gives normal weight.
			return (value is bool ? (bool)value : value is int ? (int)value > 0 : false) ? FontWeights.Bold : FontWeights.Normal;
		}

		public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return (FontWeight)value == FontWeights.Bold;
		}
	}

	public class EnumConverter : MarkupValueConverter
	{
		/// <summary>
		/// The parameter decides the mode: none returns the enum as an int, a comma pair picks one
		/// of two enum names for a bool value, and a single name returns whether the value matches
		/// it.
		/// </summary>
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (parameter == null)
				return value == null ? 0 : (int)value;
			if (value is bool)
				return Enum.Parse(targetType, (parameter as string).Split(',')[Bool(value) ? 1 : 0]);
			if (parameter is string)
				return value.ToString().Equals(parameter);
			throw new NotImplementedException();
		}

		public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (parameter == null)
				throw new NotImplementedException();
			if (parameter is string)
				return Enum.Parse(targetType, parameter as string);
			throw new NotImplementedException();
		}
	}

	public class EnumDescriptionConverter : MarkupValueConverter
	{
		private string GetEnumDescription(Enum enumObj)
		{
			// The first DescriptionAttribute is read; without one the member name is used.
			object[] attribArray = enumObj.GetType().GetField(enumObj.ToString()).GetCustomAttributes(false);

			// A field with no custom attributes at all returns its name directly.
			if (attribArray.Length == 0)
			{
				return enumObj.ToString();
			}
			else
			{
				DescriptionAttribute attrib = attribArray.OfType<DescriptionAttribute>().FirstOrDefault();
				return attrib != null ? attrib.Description : enumObj.ToString();
			}
		}
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The value must be an Enum; the cast throws for anything else.
			return GetEnumDescription((Enum)value);
		}

		public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Writing back always gives an empty string.
			return String.Empty;
		}
	}

	public class EnumExtension : MarkupExtension
	{
		public Type Type { get; set; }
		/// <summary>
		/// Selects which text becomes Name for each member; "Name" and any unrecognised value use
		/// ToString.
		/// </summary>
		public string Style { get; set; } = "Name";

		public EnumExtension(Type type)
		{
			Type = type;
		}

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// Yields anonymous items carrying Value and Name; members whose chosen text is null
			// are left out of the list.
			return Enum.GetValues(Type).Cast<object>().Select(e => new { Value = e, Name = GetName(e) }).Where(x => x.Name != null);
		}

		private string GetName(object e)
		{
			switch (Style)
			{
				case "Description": return e.ToDescription(true);
				case "DescriptionOnly": return e.ToDescription(false);
				case "Display.Name": return e.ToDisplayAttribute(true).Name;
				case "Display.NameOnly": return e.ToDisplayAttribute(false).Name;
				case "Display.Description": return e.ToDisplayAttribute(true).Description;
				case "Display.DescriptionOnly": return e.ToDisplayAttribute(false).Description;
				default : return e.ToString();
			}
		}
	}

	public class PropertyConverter : MarkupValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				// The parameter names a public property of the value. A null value throws inside
				// the try and ends as a null result, the same result a missing property gives.
				PropertyInfo p = value.GetType().GetProperty(parameter as string);
				if (p != null)
					return p.GetValue(value);
			}
			catch (NullReferenceException) { }

			return null;
		}
	}

	public class OpacityConvertor : MarkupValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)	// 0.1,0.8
		{
			// With parameter "0.1,0.8", false gives 0.1 and true gives 0.8. Without a parameter
			// both are 1.0, and a lone number sets only the false opacity.
			string[] parts = (parameter is string ? parameter as string : "1.0").Split(',');
			double onOpacity = parts[0].ToDouble(1.0);
			double offOpacity = parts.ElementAtOrElse(1, "1.0").ToDouble(1.0); 
			if (value is bool)
				return (bool)value ? offOpacity : onOpacity;
			// Values that are not bools throw.
			throw new NotImplementedException();
		}
	}

	public class BoolConvertor : MarkupValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (parameter is string)
				return (parameter as string).Split(',')[Bool(value) ? 1 : 0];
			return Bool(value);
		}
	}

	public class BoolInverter : MarkupValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return !Bool(value);
		}

		public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Applies the same negation in both directions, so a two-way binding round-trips.
			return !Bool(value);
		}
	}

	/// <summary>
	/// Wraps a bool so that bindings can reach both the value and its negation through Value and
	/// Invert; the implicit operators let it stand in for bool in code.
	/// </summary>
	public class InvertableBool
	{
		bool value;
		public bool Value { get { return value; } }
		public bool Invert { get { return !value; } }
		public InvertableBool(bool b) { value = b; }
		public static implicit operator InvertableBool(bool b) { return new InvertableBool(b); }
		public static implicit operator bool(InvertableBool b) { return b.value; }
	};

	public class ColourToSolidBrushConverter : MarkupValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Drawing colours go through the ToBrush extension, WPF colours get a new
			// SolidColorBrush, and anything else gives null.
			if (value is System.Drawing.Color)
				return ((System.Drawing.Color)value).ToBrush();
			if (value is Color)
				return new SolidColorBrush((Color)value);
			return null;
		}

		public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) 
		{
			// Writing back parses an int as IntegerConverter does without the 0x branch, including
			// the Int32.MinValue sentinel for an empty field in nullable mode.
			if (value == null)
				return 0;
			if (Nullable(parameter) && "".Equals(value))
				return Int32.MinValue;
			return value is Int32 ? value : Regex.Match(value.ToString(), @"-?\d+").Value.ToInt(0, NumberStyles.Integer);
		}
	}

	public class StringOperationConverter : MarkupValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string filename = value as string;
			// The parameter is an operation name and then its argument. "EndsWith,.log" returns a
			// bool, and "IsNullOrEmpty,None" returns "None" for empty text and the text itself
			// otherwise. Unknown operations give false.
			string[] parts = (parameter as string).Split(',');
			switch (parts[0])
			{
				case "EndsWith": return filename.EndsWith(parts[1]);
				case "IsNullOrEmpty": return String.IsNullOrEmpty(filename) ? parts[1] : filename;
			}
			return false;
		}
	}
		
	public class FileOperationConverter : MarkupValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string filename = value as string;
			string[] parts = (parameter as string).Split(',');
			switch (parts[0])
			{
				// Parameter "Exists" is true for an existing file or directory; other operations
				// give false.
				case "Exists": return File.Exists(filename) || Directory.Exists(filename);
			}
			return false;
		}
	}

	public class CloneConverter : MarkupValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Returns whatever the value's ICloneable.Clone produces.
			return (value as ICloneable).Clone();
		}

		public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}

	public class ObservableConverter : MarkupValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The parameter must be a Type, e.g. {x:Type local:Item}; Create is closed over it by
			// reflection, so the element type comes from XAML at run time.
			Type t = parameter as Type;
			var method = typeof(ObservableConverter).GetMethod("Create").MakeGenericMethod(new[] { t });
			return method.Invoke(null, new[] { value });
		}

		public static System.Collections.ObjectModel.ObservableCollection<T> Create<T>(object value)
		{
			// Copies the items into a new collection, so later changes to the source sequence do
			// not show up in it.
			return new System.Collections.ObjectModel.ObservableCollection<T>(value as IEnumerable<T>);
		}

		public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}

	public class EnumerableConverter : MarkupValueConverter
	{
		/// <summary>
		/// Stands in for a comma inside the parameter, since a literal comma there ends the
		/// separator.
		/// </summary>
		public static string CommaTag = "&comma;";
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Each item's ToString is collected; the value must be enumerable.
			IEnumerable e = value as IEnumerable;
			List<string> list = new List<string>();
			foreach (var i in e)
				list.Add(i.ToString());
			// The default separator is ", ". Only the text before the first comma is used, e.g.
			// "&comma; " joins with ", ".
			return String.Join((parameter as string ?? CommaTag + " ").Split(',')[0].Replace(CommaTag, ","), list);
		}
	}

	#endregion
}
