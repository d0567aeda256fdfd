/*
 * Exposes the report's server components as an observable collection sorted by Name. The
 * collection is copied once in the constructor and does not follow later changes to the report.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class ServerComponentsVM : CommunityToolkit.Mvvm.ComponentModel.ObservableValidator
    {
        ObservableCollection<ServerComponentInfo> serverComponents;
        public ObservableCollection<ServerComponentInfo> ServerComponents
        {
            get => serverComponents;
            set => SetProperty(ref serverComponents, value);
        }

        public ServerComponentsVM(ReportVM reportVM)
        {
            ServerComponents = new ObservableCollection<ServerComponentInfo>(reportVM.Report.OperatingSystem
                .ServerComponents.OrderBy(c => c.Name));
        }
    }
}
