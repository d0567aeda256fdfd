/*
 * View model that lists the report's monitors in an observable collection sorted by monitor name.
 * Its search and display strings start empty and are only stored and announced here.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Win32;
using System.Collections.ObjectModel;
using System.Linq;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class MonitorsVM : ObservableValidator
    {
        public string SearchPattern
        {
            get => searchPattern;
            set => SetProperty(ref searchPattern, value);
        }
        public string ShowText
        {
            get => showText;
            set => SetProperty(ref showText, value);
        }
        public ObservableCollection<MonitorInfo> Monitors
        {
            get => monitors;
            set => SetProperty(ref monitors, value);
        }

        private string searchPattern = "";
        private string showText = "";
        private ObservableCollection<MonitorInfo> monitors;

        public MonitorsVM(ReportVM reportVM)
        {
            // A stable sort keeps monitors with equal names in report order. The collection is a
            // separate copy, so changes to its membership do not reach the report's list.
            Monitors = new ObservableCollection<MonitorInfo>(reportVM.Report.Hardware.Monitors.OrderBy(c => c.MonitorName));
        }
    }
}
