/*
 * Presents the operating system's common information as a titled PropertyList. Assigning
 * CommonInformationInfo, as the constructor does from the report, always rebuilds DataList, so
 * views bound to DataList refresh on every assignment.
 */
using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class CommonInfoVM : CommunityToolkit.Mvvm.ComponentModel.ObservableValidator
    {
        private PropertyList dataList;
        public PropertyList DataList { get => dataList; set => SetProperty(ref dataList, value); }



        private CommonInformationInfo commonInformationInfo;

        public CommonInformationInfo CommonInformationInfo
        {
            get => commonInformationInfo;
            set
            {
                SetProperty(ref commonInformationInfo, value);
                // This runs even when SetProperty saw an unchanged value. The getter already
                // returns the new value at this point.
                DataList = new PropertyList(CommonInformationInfo, "ОС. Общая информация");


            }
        }
        public CommonInfoVM(ReportVM reportVM)
        {

            CommonInformationInfo = reportVM.Report.OperatingSystem.CommonInformation
                ;
        }

    }
}
