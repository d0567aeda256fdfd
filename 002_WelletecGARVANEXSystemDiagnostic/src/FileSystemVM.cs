/*
 * Exposes a report's file system section to a view, copied from the ReportVM's report when
 * constructed.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class FileSystemVM : ObservableValidator
    {
        private FileSystemInfo fileSystem;

        /// <summary>
        /// Static, so IsMerged and DateFormat are shared by every FileSystemVM instance rather than
        /// held per report.
        /// </summary>
        public static bool IsMerged { get; set; } = false;
        public static string DateFormat { get; set; } = "dd.MM.yyyy HH:mm:ss";

        public FileSystemInfo FileSystem
        {
            get => fileSystem;
            set => SetProperty(ref fileSystem, value);
        }

        public FileSystemVM(ReportVM reportVM)
        {
            FileSystem = reportVM.Report.FileSystem;
        }
    }
}
