/*
 * WPF value converter that negates a boolean in both binding directions.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Zenranix.Modeler.WindowsGui.Dashboard.Views
{
	class InverseBooleanConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Null or any non-boolean value throws instead of returning a fallback value.
			if (!(value is bool))
			{
				throw new InvalidOperationException("Value is not a boolean");
			}

			return !(bool)value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Negation is its own inverse, so converting back reuses Convert.
			return Convert(value, targetType, parameter, culture);
		}
	}
}
