/*
 * Exposes the KOMPAS3DX64 registry key from a report and decides whether the view should treat it
 * as empty.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Linq;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class KOMPAS3DX64RegistryVM : ObservableValidator
    {
        private RegistryKeyInfo kompas3dx64;

        public RegistryKeyInfo KOMPAS3DX64
        {
            get => kompas3dx64;
            set => SetProperty(ref kompas3dx64, value);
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
            get => KOMPAS3DX64.ToString();
        }

        public KOMPAS3DX64RegistryVM(ReportVM reportVM)
        {
            // Sets the backing field directly, so no change notification is raised for the key
            // during construction.
            kompas3dx64 = reportVM.Report.Environment.KOMPAS3DX64;

            // Empty when the key is null, has neither values nor subkeys, or its first subkey has
            // neither. For a key with values but no subkeys, FirstOrDefault yields null, both ?.
            // comparisons are false, and IsEmpty is false.
            IsEmpty = KOMPAS3DX64 == null ||
                          (KOMPAS3DX64.RegistryValues.Count == 0 && KOMPAS3DX64.RegistrySubKeys.Count == 0) ||
                          (KOMPAS3DX64.RegistrySubKeys.FirstOrDefault()?.RegistrySubKeys.Count == 0 && KOMPAS3DX64.RegistrySubKeys.FirstOrDefault()?.RegistryValues.Count == 0);
        }
    }
}
