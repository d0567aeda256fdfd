/*
 * View model that lists the report's printers sorted by name. Its search and display strings start
 * as empty strings and are only stored here with change notification.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class PrintersVM : ObservableValidator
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

        public ObservableCollection<PrinterInfo> Printers
        {
            get => printers;
            set => SetProperty(ref printers, value);
        }

        private string searchPattern = "";
        private string showText = "";
        private ObservableCollection<PrinterInfo> printers;

        public PrintersVM(ReportVM reportVM)
        {
            // Printers sharing a name keep their report order because OrderBy is stable. The new
            // collection copies the items, so adding or removing entries leaves the report
            // untouched.
            Printers = new ObservableCollection<PrinterInfo>(reportVM.Report.Hardware.Printers.OrderBy(c => c.Name));
        }
    }
}
