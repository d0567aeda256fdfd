/*
 * Displays file-system event logs from the shared App.SDReport. The constructor lists each
 * distinct log name in the picker and shows the report's system time. Picking a name binds the
 * event list to the events of the first log with that name.
 */
using System.Windows.Controls;
using System.Linq;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Tabs
{
    /// <summary>
    /// Interaction logic for FileSystemEventLogs.xaml
    /// </summary>
    public partial class FileSystemEventLogs : UserControl
    {
        public FileSystemEventLogs()
        {
            InitializeComponent();
            // Distinct lists a repeated log name once, so only the first log carrying that name
            // can ever be shown.
            EventLogList.ItemsSource = App.SDReport.FileSystemSystemLogs.EventLogs.Select(c => c.EventLogName).Distinct();
            SystemTimeBox.Text = SystemDiagnostic.Translation.GetSystemTime(App.SDReport.FileSystemSystemLogs.SystemTime);
        }

        void EventLogListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox Box = (ComboBox)sender;
            string SelectedLog = Box.SelectedItem.ToString();
            if (App.SDReport.FileSystemSystemLogs.EventLogs.First(c => c.EventLogName == SelectedLog) != null)
            {
                if (App.SDReport.FileSystemSystemLogs.EventLogs.First(c => c.EventLogName == SelectedLog).Events != null)
                {
                    EventList.ItemsSource = App.SDReport.FileSystemSystemLogs.EventLogs.First(c => c.EventLogName == SelectedLog).Events;
                }
            }
        }

    }
}
