/*
 * Turns a string into a TextBlock in which each case-insensitive occurrence of the converter
 * parameter is drawn on an aqua background, for showing search hits. ConvertBack returns
 * UnsetValue, so binding works one way only.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class SearchPatternConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var input = value as string;
            string queryStr = "";
            // The query and the text are both uppercased for the containment test and for matching
            // split pieces, which makes the search ignore case.
            if (parameter != null) queryStr = parameter.ToString().ToUpper();
            // With no input or no match, the text is returned as a single plain run without
            // wrapping.
            if (input == null || !input.ToUpper().Contains(queryStr))
            {
                TextBlock textBlock = new TextBlock();
                textBlock.Inlines.Add(new Run(input));
                return textBlock;
            }
            else
            {
                // Escaping makes regex characters in the query literal, and the capturing group
                // makes Regex.Split keep each match as its own element. For input "Disk C:" and
                // parameter "c", the parts are "Disk ", "C", ":", and only "C" equals the query
                // and gets highlighted.
                string[] parts = Regex.Split(input, string.Format("({0})", Regex.Escape(queryStr)), RegexOptions.IgnoreCase);
                if (parts.Any())
                {
                    TextBlock textBlock = new TextBlock();
                    textBlock.TextWrapping = System.Windows.TextWrapping.Wrap;

                    if (input != null)
                    {
                        foreach (var str in parts)
                        {
                            if (str.ToUpper() == queryStr)
                            {
                                textBlock.Inlines.Add(new Run($"{str}")
                                {
                                    Background = new SolidColorBrush(Colors.Aqua)
                                });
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
                        textBlock.Inlines.Add(new Run(input));
                        return textBlock;
                    }
                }
                else
                {
                    return System.Windows.DependencyProperty.UnsetValue;
                }
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Windows.DependencyProperty.UnsetValue;
        }
    }
}
