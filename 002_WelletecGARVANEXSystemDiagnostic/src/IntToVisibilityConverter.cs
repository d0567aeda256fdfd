/*
 * Maps an int to Visibility so that negative values hide the element (-1 gives Hidden) and zero or
 * positive values show it (0 gives Visible).
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class IntToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws on null or on a value that is not an int.
            return ((int)value < 0) ? Visibility.Hidden : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
