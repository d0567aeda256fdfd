/*
 * Exposes the KOMPAS3DX86 registry key from a report and decides whether the view should treat it
 * as empty.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Linq;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class KOMPAS3DX86RegistryVM : ObservableValidator
    {
        private RegistryKeyInfo kompas3dx86;

        public RegistryKeyInfo KOMPAS3DX86
        {
            get => kompas3dx86;
            set => SetProperty(ref kompas3dx86, value);
        }

        private bool isEmpty;

        public bool IsEmpty
        {
            get => isEmpty;
            set => SetProperty(ref isEmpty, value);
        }

        public string DisplayableRegistryItem
        {
            // Calls the key's ToString; when the key is null, IsEmpty is true.
            get => KOMPAS3DX86.ToString();
        }

        public KOMPAS3DX86RegistryVM(ReportVM reportVM)
        {
            // Set through the property, so change notification fires before IsEmpty is computed.
            KOMPAS3DX86 = reportVM.Report.Environment.KOMPAS3DX86;

            // The same emptiness rule as the x64 view model. E.g. a key whose only subkey holds
            // one value is not empty, while a key whose only subkey is bare counts as empty.
            IsEmpty = KOMPAS3DX86 == null ||
                          (KOMPAS3DX86.RegistryValues.Count == 0 && KOMPAS3DX86.RegistrySubKeys.Count == 0) ||
                          (KOMPAS3DX86.RegistrySubKeys.FirstOrDefault()?.RegistrySubKeys.Count == 0 && KOMPAS3DX86.RegistrySubKeys.FirstOrDefault()?.RegistryValues.Count == 0);
        }
    }
}
