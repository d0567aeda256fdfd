/*
 * View model that shows the report's hard drives sorted by volume name. Its search and display
 * strings start empty and are only stored and announced here.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class HardDriveVM : ObservableValidator
    {
        public ObservableCollection<HardDriveInfo> HardDrives
        {
            get => hardDrives;
            set => SetProperty(ref hardDrives, value);
        }
        public string SearchPattern
        {
            get => searchPattern;
            set => SetProperty(ref searchPattern, value);
        }
        public string ShowText
        {
            get => showText;
            set => SetProperty(ref showText, value);
        }

        private ObservableCollection<HardDriveInfo> hardDrives;
        private string searchPattern = "";
        private string showText = "";

        public HardDriveVM(ReportVM reportVM)
        {
            // OrderBy is stable, so drives sharing a volume name keep their report order. The
            // collection holds its own copy, so adding to or removing from it leaves the report's
            // list unchanged.
            HardDrives = new ObservableCollection<HardDriveInfo>(reportVM.Report.Hardware.HardDrives.OrderBy(c => c.VolumeName));
        }
    }
}
