/*
 * Exposes the report's services sorted by DisplayName, alongside two text properties,
 * SearchPattern and ShowText, that start as empty strings rather than null.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using System.Linq;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class ServicesVM : ObservableValidator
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

        private ObservableCollection<ServiceInfo> serives;

        public ObservableCollection<ServiceInfo> Services
        {
            get => serives;
            set => SetProperty(ref serives, value);
        }

        public ServicesVM(ReportVM reportVM)
        {
            // Copies the sorted services once into a new collection, so later changes to the
            // report's list do not appear here; equal display names keep their report order.
            Services = new ObservableCollection<ServiceInfo>(reportVM.Report.Environment.Services.OrderBy(c => c.DisplayName));
        }
    }
}
