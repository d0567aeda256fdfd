/*
 * Exposes a report's registry section and a copy of its top-level keys sorted by Key for the view.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using System.Linq;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class RegistryVM : ObservableValidator
    {
        private RegistryInfo registry;

        public RegistryInfo Registry
        {
            get => registry;
            set => SetProperty(ref registry, value);
        }

        private ObservableCollection<RegistryKeyInfo> registryKeys;

        public ObservableCollection<RegistryKeyInfo> RegistryKeys
        {
            get => registryKeys;
            set => SetProperty(ref registryKeys, value);
        }

        public RegistryVM(ReportVM reportVM)
        {
            Registry = reportVM.Report.Environment.Registry;

            // When the report has no registry section, RegistryKeys stays null rather than
            // becoming an empty collection.
            if (Registry != null)
            {
                // OrderBy keeps the report order for keys with equal Key values, and the
                // collection is a one-time copy.
                RegistryKeys = new ObservableCollection<RegistryKeyInfo>(Registry.RegistryKeys.OrderBy(c => c.Key));
            }
        }
    }
}
