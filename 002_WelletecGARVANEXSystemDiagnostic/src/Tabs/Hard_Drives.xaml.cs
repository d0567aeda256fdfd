/*
 * Lists the shared report's hard drives sorted by volume name and shows the text of the drive the
 * user clicks or selects in a detail box. Both handlers write to the same box, so the latest event
 * wins, and any exception is logged through ReportLogger rather than left to reach the UI.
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
    /// Interaction logic for Hard_Drives.xaml
    /// </summary>
    public partial class Hard_Drives : UserControl
    {
        public Hard_Drives()
        {
            InitializeComponent();
            // OrderBy is deferred, so the sort runs when the list enumerates its source.
            HardDList.ItemsSource = App.SDReport.Hardware.HardDrives.OrderBy(c => c.VolumeName);
        }

        private void HardDTextItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The clicked element inherits the row's DataContext, so this yields the drive
                // item behind the row.
                var dc = (e.OriginalSource as FrameworkElement).DataContext as HardDriveInfo;
                HardDShow.Text = dc.ToString();
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage(GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace + "\r\n", MessageTypes.Error);
            }
        }

        private void HardDListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // If AddedItems is empty, as when the selection is cleared, the index throws and
                // the catch logs it.
                var dc = e.AddedItems[0] as HardDriveInfo;
                HardDShow.Text = dc.ToString();
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage(GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace + "\r\n", MessageTypes.Error);
            }
        }
    }
}
