/*
 * Multi-value converter for the mouse position. When the first value equals
 * MouseProperties.OffScreen, that marker is returned. Otherwise the live mouse position relative
 * to the second value, a FrameworkElement, goes through MouseProperties.ToDecimalPosition.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;

namespace dorvalix
{
	public class DecimalPositionConverter : MarkupExtension, System.Windows.Data.IMultiValueConverter
	{
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return this;
		}

		public virtual object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return MouseProperties.OffScreen.Equals(values[0]) ? MouseProperties.OffScreen : MouseProperties.ToDecimalPosition(values[1] as FrameworkElement, Mouse.GetPosition(values[1] as FrameworkElement));
		} 
		
		public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			return null;
		}
	}
}
