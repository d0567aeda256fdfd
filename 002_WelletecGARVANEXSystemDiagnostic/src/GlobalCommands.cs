using System.Windows;
using System.Windows.Input;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public static class GlobalCommands
    {
        /// <summary>
        /// Deactivates search control
        /// </summary>
        /// <remarks>
        /// Default key gesture ESC
        /// </remarks>
        public static RoutedUICommand SearchDeactivateCommand = new RoutedUICommand("SearchDeactivate ", "SearchDeactivateCommand", typeof(MainWindow));
    }
}
