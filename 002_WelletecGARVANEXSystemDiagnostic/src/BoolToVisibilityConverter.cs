/*
 * Turns a bool binding value into Visibility: true shows the element and false hides it while
 * keeping its layout space. Conversion back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class BoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast throws on null or on any value that is not a bool.
            return ((bool)value) ? Visibility.Visible : Visibility.Hidden;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
