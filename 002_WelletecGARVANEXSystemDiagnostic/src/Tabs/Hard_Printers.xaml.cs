/*
 * Lists the shared report's printers sorted by name and shows the picked printer's text in a
 * detail box when the user clicks a row or changes the selection. Failures in either handler are
 * caught and sent to ReportLogger as errors, leaving the box unchanged.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Tabs
{
    /// <summary>
    /// Interaction logic for Hard_Printers.xaml
    /// </summary>
    public partial class Hard_Printers : UserControl
    {
        public Hard_Printers()
        {
            InitializeComponent();
            // App.SDReport.Hardware and its Printers list are accessed without null checks, so
            // both must be set before the control is built.
            PrintList.ItemsSource = App.SDReport.Hardware.Printers.OrderBy(c => c.Name);
        }

        private void PrintTextItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // OriginalSource is the innermost element under the pointer, and its inherited
                // DataContext is the bound item.
                var dc = (e.OriginalSource as FrameworkElement).DataContext as PrinterInfo;
                PrintShow.Text = dc.ToString();
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage(GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace + "\r\n", MessageTypes.Error);
            }
        }

        private void PrintListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                var dc = e.AddedItems[0] as PrinterInfo;
                // ToString supplies all of the text shown.
                PrintShow.Text = dc.ToString();
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage(GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace + "\r\n", MessageTypes.Error);
            }
        }
    }
}
