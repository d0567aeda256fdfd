/*
 * View model that shows the report's video controllers in an observable collection sorted by name.
 * Its search and display strings begin as empty strings and are only stored here with change
 * notification.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class VideoControllersVM : ObservableValidator
    {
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
        public ObservableCollection<VideoControllerInfo> VideoControllers
        {
            get => videoControllers;
            set => SetProperty(ref videoControllers, value);
        }

        private string searchPattern = "";
        private string showText = "";
        private ObservableCollection<VideoControllerInfo> videoControllers;

        public VideoControllersVM(ReportVM reportVM)
        {
            // OrderBy is stable, so controllers with equal names stay in report order. The
            // collection copies the items, so adding or removing entries does not change the
            // report's own list.
            VideoControllers = new ObservableCollection<VideoControllerInfo>(reportVM.Report.Hardware.VideoControllers.OrderBy(c => c.Name));
        }
    }
}
