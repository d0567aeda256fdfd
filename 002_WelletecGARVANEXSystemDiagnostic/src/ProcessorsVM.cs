/*
 * View model that lists the report's processors in an observable collection sorted by name. Its
 * search and display strings start empty and are only stored and announced here.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class ProcessorsVM : ObservableValidator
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
        public ObservableCollection<ProcessorInfo> Processors
        {
            get => processors;
            set => SetProperty(ref processors, value);
        }

        private string searchPattern = "";
        private string showText = "";
        private ObservableCollection<ProcessorInfo> processors;

        public ProcessorsVM(ReportVM reportVM)
        {
            // OrderBy keeps processors with the same name in report order. The collection is
            // filled from a copy, so editing its membership does not alter the report's list.
            Processors = new ObservableCollection<ProcessorInfo>(reportVM.Report.Hardware.Processors.OrderBy(c => c.Name));
        }
    }
}
