/*
 * Exposes the report's processes sorted by Name, alongside two text properties, SearchPattern and
 * ShowText, that start as empty strings rather than null.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using System.Linq;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class ProcessesVM : ObservableValidator
    {
        private string searchPattern = "";

        public string SearchPattern
        {
            get => searchPattern;
            set => SetProperty(ref searchPattern, value);
        }

        private string showText = "";

        public string ShowText
        {
            get => showText;
            set => SetProperty(ref showText, value);
        }

        private ObservableCollection<ProcessInfo> processes;

        public ObservableCollection<ProcessInfo> Processes
        {
            get => processes;
            set => SetProperty(ref processes, value);
        }

        public ProcessesVM(ReportVM reportVM)
        {
            // Copies the sorted processes once into a new collection, so later changes to the
            // report's list do not appear here; processes with equal names keep their report
            // order.
            Processes = new ObservableCollection<ProcessInfo>(reportVM.Report.Environment.Processes.OrderBy(p => p.Name));
        }
    }
}
