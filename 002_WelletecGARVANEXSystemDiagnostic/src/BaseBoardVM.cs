/*
 * Exposes a report's base board data to a view: the constructor takes the hardware base board from
 * the ReportVM's report and builds a PropertyList from it and its name.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class BaseBoardVM : ObservableValidator
    {
        private BaseBoardInfo baseBoard;

        public BaseBoardInfo BaseBoard
        {
            get => baseBoard;
            set => SetProperty(ref baseBoard, value);
        }

        private PropertyList dataList;

        public PropertyList DataList
        {
            get => dataList;
            set => SetProperty(ref dataList, value);
        }

        public BaseBoardVM(ReportVM reportVM)
        {
            BaseBoard = reportVM.Report.Hardware.BaseBoard;
            // Reads BaseBoard back through the property, so BaseBoard must be assigned on the line
            // above first.
            DataList = new PropertyList(BaseBoard, nameof(BaseBoard));
        }
    }
}
