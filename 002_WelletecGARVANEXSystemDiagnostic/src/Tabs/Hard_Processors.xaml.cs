/*
 * Lists the shared report's processors sorted by name and shows the clicked or selected
 * processor's text in a detail box. Unlike the other list tabs, a missing Hardware section or
 * processor list leaves the list empty instead of throwing. Handler errors are logged, not shown.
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
    /// Interaction logic for Hard_Processors.xaml
    /// </summary>
    public partial class Hard_Processors : UserControl
    {
        public Hard_Processors()
        {
            InitializeComponent();
            // The null-conditional chain yields a null ItemsSource when Hardware or Processors is
            // null, and the ListBox then shows no rows.
            ProList.ItemsSource = App.SDReport.Hardware?.Processors?.OrderBy(c => c.Name);
        }

        private void ProTextItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var dc = (e.OriginalSource as FrameworkElement).DataContext as ProcessorInfo;
                ProShow.Text = dc.ToString();
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage(GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace + "\r\n", MessageTypes.Error);
            }
        }

        private void ProListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // With no added items the index throws, and the catch logs it.
                var dc = e.AddedItems[0] as ProcessorInfo;
                ProShow.Text = dc.ToString();
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage(GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace + "\r\n", MessageTypes.Error);
            }
        }
    }
}
