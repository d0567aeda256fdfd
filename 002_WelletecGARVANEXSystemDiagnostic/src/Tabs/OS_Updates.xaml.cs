/*
 * Lists the Windows updates recorded in App.SDReport in UpdList, sorted by name, when the tab is
 * constructed.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using Microsoft.Win32;

using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Tabs
{
    /// <summary>
    /// Interaction logic for OS_Updates.xaml
    /// </summary>
    public partial class OS_Updates : UserControl
    {
        public static string DateFormat = "dd.MM.yyyy HH:mm:ss";

        public OS_Updates()
        {
            InitializeComponent();

            // OrderBy is lazy, so the sort runs when UpdList enumerates its items source.
            UpdList.ItemsSource = App.SDReport.OperatingSystem.WindowsUpdates.OrderBy(c => c.Name);
        }

        private void UpdTextItemMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage($"{this.GetType().Name}: {ex.Message}\r\n{ex.StackTrace}\r\n", MessageTypes.Error);
            }
        }        
    }
}
