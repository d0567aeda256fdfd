/*
 * Exposes the report's Windows updates as an observable collection sorted by Name. The collection
 * is copied in the constructor, so the report must already be filled when this VM is created.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class WindowsUpdateVM : CommunityToolkit.Mvvm.ComponentModel.ObservableValidator
    {
        ObservableCollection<WindowsUpdateInfo> windowsUpdates;
        public ObservableCollection<WindowsUpdateInfo> WindowsUpdates
        {
            get => windowsUpdates;
            set => SetProperty(ref windowsUpdates, value);
        }

        public WindowsUpdateVM(ReportVM reportVM)
        {
            WindowsUpdates = new ObservableCollection<WindowsUpdateInfo>(reportVM.Report.OperatingSystem
                .WindowsUpdates.OrderBy(c => c.Name));
        }

    }
}
