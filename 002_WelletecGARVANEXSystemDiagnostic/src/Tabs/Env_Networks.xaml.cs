/*
 * Lists the report's network interfaces in NetList, ordered by Caption. When the user clicks an
 * item's text or the list selection changes, the chosen NetworkInfo's ToString text appears in the
 * NetShow box. Both handlers catch any exception and send it to ReportLogger as an ERROR message
 * instead of letting it leave the handler.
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
    /// Логика взаимодействия для Env_Networks.xaml
    /// </summary>
    public partial class Env_Networks : UserControl
    {
        public Env_Networks()
        {
            InitializeComponent();
            // Окружение. Сетевые интерфейсы. Список
            NetList.ItemsSource = App.SDReport.Environment.Networks.OrderBy(c => c.Caption);
        }


        /// <summary>
        /// The clicked element's DataContext is the interface bound to its list item. This lets a
        /// click on any text inside the item show that interface.
        /// </summary>
        private void NetTextItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Окружение. Сетевые интерфейсы. Детальний просмотр интерфейса
                var SelectedItemContext = (e.OriginalSource as FrameworkElement).DataContext as NetworkInfo;
                NetShow.Text = SelectedItemContext.ToString();
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage($"{GetType().Name}: {ex.Message}\r\n{ex.StackTrace}\r\n", MessageTypes.ERROR);
            }
        }

        /// <summary>
        /// Only the first newly selected item is shown, even if several were added at once.
        /// </summary>
        private void NetListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Окружение. Сетевые интерфейсы. Детальний просмотр интерфейса
                var SelectedItemContext = e.AddedItems[0] as NetworkInfo;
                NetShow.Text = SelectedItemContext.ToString();
            }
            catch (Exception ex)
            {
                // The log text contains the control's type name, the message and the stack trace,
                // each ending with CRLF.
                ReportLogger.SendLogMessage($"{GetType().Name}: {ex.Message}\r\n{ex.StackTrace}\r\n", MessageTypes.ERROR);
            }
        }
    }
}
