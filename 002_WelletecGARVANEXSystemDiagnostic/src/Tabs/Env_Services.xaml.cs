/*
 * Lists the report's services in ServList, ordered by DisplayName. Pressing a cell or changing the
 * selected cells fills ServShow with the chosen ServiceInfo's ToString text. Both handlers log any
 * exception to ReportLogger as an ERROR message rather than rethrowing it.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using Welletec.GARVANEX.SystemDiagnosticDesktop;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Tabs
{
    /// <summary>
    /// Логика взаимодействия для Env_Services.xaml
    /// </summary>
    public partial class Env_Services : UserControl
    {
        public Env_Services()
        {
            InitializeComponent();
            // Окружение. Службы. Список
            ServList.ItemsSource = App.SDReport.Environment.Services.OrderBy(c => c.DisplayName);
        }


        /// <summary>
        /// Attached to PreviewMouseDown, so every press on a cell
        /// shows that service's details.
        /// </summary>
        private void ServTextItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Детальный просмотр службы
                var SelectedItemContext = (e.OriginalSource as FrameworkElement).DataContext as ServiceInfo;
                ServShow.Text = SelectedItemContext.ToString();
            }
            catch (Exception ex)
            {
                // The log entry has the control's type name, the message and the stack trace,
                // separated by CRLF.
                ReportLogger.SendLogMessage($"{GetType().Name}: {ex.Message}\r\n{ex.StackTrace}\r\n", MessageTypes.ERROR);
            }
        }

        /// <summary>
        /// Runs when the set of selected cells changes. It shows the row item of the first added
        /// cell, so when a selection spans several cells or rows, only that first row is displayed.
        /// </summary>
        private void ServListSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            try
            {
                // Детальный просмотр службы
                var SelectedItemContext = e.AddedCells[0].Item as ServiceInfo;
                ServShow.Text = SelectedItemContext.ToString();
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage($"{GetType().Name}: {ex.Message}\r\n{ex.StackTrace}\r\n", MessageTypes.ERROR);
            }
        }
    }
}
