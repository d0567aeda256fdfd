/*
 * One-way WPF value converter that turns a string into a wrapping TextBlock in which every
 * case-insensitive match of a fixed search pattern has an aqua background. A null string, or one
 * without the pattern, becomes a plain TextBlock with a single Run.
 */
using System;
using System.Linq;

using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Documents;

using System.Text.RegularExpressions;

namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    public class tvSearchPatternConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string s = value as string;
            string searchPattern = "123";
            string[] parts;
            // The search runs on the upper-cased text, so the pattern can match only while it
            // contains no lower-case letters.
            if (s == null || !s.ToUpper().Contains(searchPattern))
            {
                TextBlock textBlock = new TextBlock();
                textBlock.Inlines.Add(new Run(s));
                return textBlock;
            }
            else
            {
                // The capturing group keeps each match in the split result. For example, "x123y"
                // gives "x", "123" and "y", and only the middle part is highlighted.
                parts = Regex.Split(s, string.Format("({0})", searchPattern), RegexOptions.IgnoreCase);
                if (parts.Any())
                {
                    TextBlock textBlock = new TextBlock();
                    textBlock.TextWrapping = TextWrapping.Wrap;
                    if (s != null)
                    {
                        foreach (string str in parts)
                        {
                            if (str.ToUpper() == searchPattern)
                            {
                                textBlock.Inlines.Add(new Run(str) { Background = new SolidColorBrush(System.Windows.Media.Colors.Aqua) });
                            }
                            else
                            {
                                textBlock.Inlines.Add(new Run(str));
                            }

                        }
                        return textBlock;
                    }
                    else
                    {
                        textBlock.Inlines.Add(new Run(s));
                        return textBlock;
                    }

                }
                else
                {
                    return DependencyProperty.UnsetValue;
                }

            }


        }

        /// <summary>
        /// Converting back is not supported; UnsetValue is returned for any input.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }


}
