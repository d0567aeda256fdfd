/*
 * Presents a report's system event logs: the constructor takes the log section from the ReportVM's
 * report, derives a list of log names for selection, and turns the recorded system time into a
 * display string through Translation.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using System.Linq;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class EventLogVM : ObservableValidator
    {
        private EventLogSystemInfo eventLogSystem;

        public EventLogSystemInfo EventLogSystem
        {
            get => eventLogSystem;
            set => SetProperty(ref eventLogSystem, value);
        }

        private ObservableCollection<string> eventLogList;

        public ObservableCollection<string> EventLogList
        {
            get => eventLogList;
            set => SetProperty(ref eventLogList, value);
        }

        private string systemTime;

        public string SystemTime
        {
            get => systemTime;
            set => SetProperty(ref systemTime, value);
        }

        public EventLogVM(ReportVM reportVM)
        {
            EventLogSystem = reportVM.Report.FileSystemSystemLogs;
            // Each log name appears once however many entries share it; e.g. entries named A, B, A
            // give the two names A and B.
            EventLogList = new ObservableCollection<string>(EventLogSystem.EventLogs.Select(c => c.EventLogName).Distinct());
            // The stored SystemTime is not shown directly; only the string returned by Translation
            // is bound.
            SystemTime = Translation.GetSystemTime(EventLogSystem.SystemTime);
        }
    }
}
