/*
 * Lists the registry keys from App.SDReport in RegList, sorted by key, and shows the selected key
 * as text in RegShow. A product combo box sets ProductFilter, which is passed to
 * RegistryKeyInfo.ToString, so changing the product re-renders the selected key. The registry
 * search tab searches inside RegShow.
 */
using System;
using System.Linq;
using System.Windows.Controls;

using Microsoft.Win32;

using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Tabs
{
    /// <summary>
    /// Interaction logic for Registry.xaml
    /// </summary>
    public partial class Registry : UserControl
    {
        private string ProductFilter;

        public Registry RegistryControlTab;

        public Registry()
        {
            InitializeComponent();

            RegList.ItemsSource = App.SDReport.Environment.Registry.RegistryKeys.OrderBy(c => c.Key);

            RegSearchTab.SearchBox = RegShow;
        }

        private void RegListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Failures, such as AddedItems being empty when the selection is cleared, are caught
            // and logged to ReportLogger as errors.
            try
            {
                RegShow.Text = string.Empty;

                RegistryKeyInfo SelectKey = e.AddedItems[0] as RegistryKeyInfo;

                RegShow.Text = SelectKey.ToString(ProductFilter);
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage($"{this.GetType().Name}: {ex.Message}\r\n{ex.StackTrace}\r\n", MessageTypes.Error);
            }
        }

        private void ProductListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ProductFilter = (e.AddedItems[0] as ComboBoxItem).Tag.ToString();

            // The key is re-rendered only when one is selected and RegShow exists; otherwise
            // ProductFilter is just stored for the next key selection.
            if (RegList?.SelectedIndex != -1 && RegShow != null)
            {
                RegShow.Text = (RegList?.SelectedItem as RegistryKeyInfo)?.ToString(ProductFilter);
            }
        }
    }
}
