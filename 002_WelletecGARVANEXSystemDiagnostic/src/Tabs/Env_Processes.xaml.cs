/*
 * Lists the report's processes in ProcList, ordered by Name. Clicking an item's text or changing
 * the selection writes that ProcessInfo's ToString text into ProcShow. Every exception inside
 * either handler is caught and logged through ReportLogger as an ERROR message, so the UI event
 * does not propagate it.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Tabs
{
    /// <summary>
    /// Логика взаимодействия для Env_Processes.xaml
    /// </summary>
    public partial class Env_Processes : UserControl
    {
        public Env_Processes()
        {
            InitializeComponent();
            // Окружение. Процессы. Список
            ProcList.ItemsSource = App.SDReport.Environment.Processes.OrderBy(c => c.Name);
        }

        /// <summary>
        /// The clicked element's DataContext gives the process of the item under the mouse,
        /// whichever child element received the click.
        /// </summary>
        private void ProcTextItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Детальный просмотр процесса
                var SelectedItemContext = (e.OriginalSource as FrameworkElement).DataContext as ProcessInfo;
                ProcShow.Text = SelectedItemContext.ToString();
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage($"{GetType().Name}: {ex.Message}\r\n{ex.StackTrace}\r\n", MessageTypes.ERROR);
            }
        }

        /// <summary>
        /// When several items are added to the selection at once, only the first is displayed.
        /// </summary>
        private void ProcListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Детальный просмотр процесса
                var SelectedItemContext = e.AddedItems[0] as ProcessInfo;
                ProcShow.Text = SelectedItemContext.ToString();
            }
            catch (Exception ex)
            {
                // The message carries the control's type name, the exception message and the stack
                // trace.
                ReportLogger.SendLogMessage($"{GetType().Name}: {ex.Message}\r\n{ex.StackTrace}\r\n", MessageTypes.ERROR);
            }
        }

    }
}
