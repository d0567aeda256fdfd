/*
 * Converts between a date string and a DateTime. Both directions use the current thread culture
 * and ignore the culture parameter.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class StringToDateTimeConverteer : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Throws FormatException when the text cannot be parsed, and throws
            // ArgumentNullException when it is null.
            return DateTime.Parse((string)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((DateTime)value).ToString();
        }
    }
}
