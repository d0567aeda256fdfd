/*
 * Turns a bool binding value into Visibility, like BoolToVisibilityConverter, except that false
 * collapses the element and frees its layout space.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class BoolToVisibilityConverter2 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // UnsetValue tells the binding that no value is produced on the way back.
            return DependencyProperty.UnsetValue;
        }
    }
}
