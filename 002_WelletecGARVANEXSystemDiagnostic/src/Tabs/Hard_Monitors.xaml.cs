/*
 * Lists the shared report's monitors sorted by monitor name and shows the clicked or selected
 * monitor's text in a detail box. A mouse press and a selection change can both fire for one
 * click, and each rewrites the same box with the same item. Errors are logged with the type name,
 * message and stack trace.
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
    /// Interaction logic for Hard_Monitors.xaml
    /// </summary>
    public partial class Hard_Monitors : UserControl
    {
        public Hard_Monitors()
        {
            InitializeComponent();
            MonList.ItemsSource = App.SDReport.Hardware.Monitors.OrderBy(c => c.MonitorName);
        }

        private void MonTextItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A click on an element that is not a FrameworkElement, or whose DataContext is
                // not a MonitorInfo, leads to a null access that the catch logs.
                var dc = (e.OriginalSource as FrameworkElement).DataContext as MonitorInfo;
                MonShow.Text = dc.ToString();
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage(GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace + "\r\n", MessageTypes.Error);
            }
        }

        private void MonListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Only the first newly selected item is shown.
                var dc = e.AddedItems[0] as MonitorInfo;
                MonShow.Text = dc.ToString();
            }
            catch (Exception ex)
            {
                // The log entry is type name, message and stack trace, each ended by CRLF.
                ReportLogger.SendLogMessage(GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace + "\r\n", MessageTypes.Error);
            }
        }
    }
}
