/*
 * Lists the report's video controllers sorted by name and shows the text of one in VidShow, either
 * when the list selection changes or when a name cell is pressed. Both handlers catch any
 * exception and log it as an ERROR, with the control's type name and stack trace.
 */
using System;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Tabs
{
    /// <summary>
    /// Логика взаимодействия для Hard_VideoControllers.xaml
    /// </summary>
    public partial class Hard_VideoControllers : UserControl
    {
        public Hard_VideoControllers()
        {
            InitializeComponent();

            // Sorted ascending by Name; the LINQ query is deferred and is enumerated by the list
            // when it binds.
            VidList.ItemsSource = App.SDReport.Hardware.VideoControllers.OrderBy(c => c.Name);
        }

        /// <summary>
        /// Clicking the item that is already selected raises no SelectionChanged, so this handler
        /// still refreshes the details.
        /// </summary>
        private void VidTextItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // This runs on any mouse press in a name cell. A
                // non-VideoControllerInfo DataContext throws here, and the error is logged.
                VideoControllerInfo currentItem = (e.OriginalSource as FrameworkElement).DataContext as VideoControllerInfo;
                VidShow.Text = currentItem.ToString();
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage(this.GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace + "\r\n", MessageTypes.ERROR);
            }
        }

        private void VidListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Clearing the selection leaves AddedItems empty, so the indexing throws; that
                // case is only logged and VidShow keeps its previous text.
                VideoControllerInfo currentItem = e.AddedItems[0] as VideoControllerInfo;
                VidShow.Text = currentItem.ToString();
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage(this.GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace + "\r\n", MessageTypes.ERROR);
            }
        }
    }
}
