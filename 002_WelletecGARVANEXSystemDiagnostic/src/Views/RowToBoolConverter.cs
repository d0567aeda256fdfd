/*
 * Two one-way boolean converters for bindings. RowToBoolConverter is false only for the integer 1.
 * IsNullConverter reports whether a value is present. ConvertBack returns UnsetValue in both, so
 * they suit one-way bindings only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Views
{
    public class RowToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed int, or the cast throws. For example, 0 and 2 give true,
            // and 1 gives false.
            return ((int)value != 1);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
    public class IsNullConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // True for any non-null value, including 0 or an empty string.
            return (value != null);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
