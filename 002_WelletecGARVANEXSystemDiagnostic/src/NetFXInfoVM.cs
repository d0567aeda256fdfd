/*
 * Exposes the report's .NET entries as an observable collection sorted by Name. The collection is
 * a snapshot copied at construction, so later changes to the report are not reflected.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class NetFXInfoVM : CommunityToolkit.Mvvm.ComponentModel.ObservableValidator
    {
        ObservableCollection<NetFXInfo> microsoftNet;
        public ObservableCollection<NetFXInfo> MicrosoftNet
        {
            get => microsoftNet;
            set => SetProperty(ref microsoftNet, value);
        }

        public NetFXInfoVM(ReportVM reportVM)
        {
            MicrosoftNet = new ObservableCollection<NetFXInfo>(reportVM.Report.OperatingSystem.MicrosoftNet.OrderBy(c => c.Name));
        }
    }
}
