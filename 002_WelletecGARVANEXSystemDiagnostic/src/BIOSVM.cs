/*
 * View model exposing the BIOS section of a ReportVM's hardware report and a PropertyList built
 * from it for display. Both are set once in the constructor, and assigning BIOS later does not
 * rebuild DataList.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class BIOSVM : ObservableValidator
    {
        public BIOSInfo BIOS
        {
            get => bios;
            set => SetProperty(ref bios, value);
        }
        public PropertyList DataList
        {
            get => dataList;
            set => SetProperty(ref dataList, value);
        }

        private BIOSInfo bios;
        private PropertyList dataList;

        public BIOSVM(ReportVM reportVM)
        {
            BIOS = reportVM.Report.Hardware.BIOS;
            DataList = new PropertyList(BIOS, "BIOS");
        }
    }
}
