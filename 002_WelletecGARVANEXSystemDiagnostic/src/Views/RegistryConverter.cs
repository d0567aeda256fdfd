/*
 * One-way value converter that maps a Dictionary<string,string> to ComboBoxItems. The key becomes
 * the visible content and the value goes into Tag. Any other input yields null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Views
{
    public class RegistryConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            List<ComboBoxItem> result = null;
            // For example, the entry {"A", "x"} becomes an item showing "A" whose Tag is "x".
            // Items follow the dictionary's enumeration order.
            if (value is Dictionary<string,string>) result = (value as Dictionary<string,string>).Select(c => new ComboBoxItem() { Content = c.Key, Tag = c.Value }).ToList();
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }

    }
}
