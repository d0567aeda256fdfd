/*
 * Writes the user manual PDF embedded in the resources to the temp folder, then opens it at a
 * requested page by starting IExplore.exe.
 */
using Welletec.GARVANEX.Common;
using System.IO;
using System.Windows;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Views
{
    public class ReferenceViewer
    {
        public const string REFERENS_FILE_NAME = "SD_Info3 User Manual.pdf";
        /// <summary>
        /// Static, so only the first instance created in a process writes the file; later instances
        /// reuse the same temp path.
        /// </summary>
        private static bool _isOpen = false;
        private string _curentFile;
        public ReferenceViewer()
        {
            _curentFile = System.IO.Path.GetTempPath() + REFERENS_FILE_NAME;
            if (!_isOpen)
            {
                var data = Properties.Resources.SD_Info3_User_Manual;

                File.WriteAllBytes(_curentFile, data);
                _isOpen = true;
            }
        }

        public void ShowReference(int page = 1)
        {
            // The "#page=N" fragment requests that page; for example, page 5 opens "...SD_Info3
            // User Manual.pdf#page=5".
            System.Diagnostics.Process.Start("IExplore.exe", _curentFile + "#page=" + page.ToString());
        }

        public void ShowReference(ReferencePoints referencePoints)
        {
            // The enum value is used directly as the page number.
            ShowReference((int)referencePoints);
        }
    }
}
