/*
 * Exposes a report's license system section with a PropertyList built from it and its name; it
 * derives from ObservableObject, so it has no validator support.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class LicenseSystemVM : ObservableObject
    {
        private LicenseSystemInfo licensesystem;

        public LicenseSystemInfo LicenseSystem
        {
            get => licensesystem;
            set => SetProperty(ref licensesystem, value);
        }

        private PropertyList dataList;

        public PropertyList DataList
        {
            get => dataList;
            set => SetProperty(ref dataList, value);
        }

        public LicenseSystemVM(ReportVM reportVM)
        {
            LicenseSystem = reportVM.Report.Environment.LicenseSystem;
            // Reads LicenseSystem back through the property, so it must be assigned on the line
            // above first.
            DataList = new PropertyList(LicenseSystem, nameof(LicenseSystem));
        }
    }
}
