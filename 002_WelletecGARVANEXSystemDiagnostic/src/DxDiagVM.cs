/*
 * View model that takes the DxDiag section of a ReportVM's hardware report at construction and
 * offers it as text through DisplayableDxDiag, which calls that object's ToString on every read.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class DxDiagVM : ObservableValidator
    {
        public DxDiagInfo DxDiag
        {
            get => dxdiag;
            set => SetProperty(ref dxdiag, value);
        }

        public string DisplayableDxDiag
        {
            get
            {
                return DxDiag.ToString();
            }
        }

        DxDiagInfo dxdiag;

        public DxDiagVM(ReportVM reportVM)
        {
            DxDiag = reportVM.Report.Hardware.DxDiag;
        }
    }
}
