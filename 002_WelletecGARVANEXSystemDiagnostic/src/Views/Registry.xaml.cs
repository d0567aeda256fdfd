/*
 * Code-behind for the registry view. It takes its RegistryVM from the application's service
 * provider and points the embedded search tab at the RegShow text box. It shows the selected
 * RegistryKeyInfo in that box through ToString with the product filter picked in a combo box.
 * Changing either the key or the product redraws the text.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System;
using System.Windows;
using System.Windows.Controls;
using static Welletec.GARVANEX.SystemDiagnostic.ReportLogger;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Views
{
    using Microsoft.Extensions.DependencyInjection;

    /// <summary>
    /// Логика взаимодействия для Registry.xaml
    /// </summary>
    public partial class Registry
    {
        public RegistryVM ViewModel => (RegistryVM)DataContext;
        private string ProductFilter;

        public Registry() : base()
        {
            InitializeComponent();
            DataContext = App.Current.Services.GetService<RegistryVM>();
            RegSearchTab.SearchBox = RegShow;
        }

        private void RegListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Clearing first means that when AddedItems is empty (for example, the selection
                // is cleared), indexing it throws, the error is logged, and the box stays blank.
                RegShow.Text = string.Empty;
                RegistryKeyInfo selectedItem = e.AddedItems[0] as RegistryKeyInfo;

                RegShow.Text = selectedItem.ToString(ProductFilter);
            }
            catch (Exception ee)
            {
                SendLogMessage(GetType().Name + ": " + ee.Message + "\r\n" + ee.StackTrace + "\r\n", MessageTypes.Error);
            }
        }

        private void ProductListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ProductFilter = (e.AddedItems[0] as ComboBoxItem).Tag.ToString();
            // If RegList is null, the test becomes null != -1, which is true, so only the RegShow
            // check guards that case.
            if (RegList?.SelectedIndex != -1 && RegShow != null)
            {
                RegShow.Text = (RegList?.SelectedItem as RegistryKeyInfo)?.ToString(ProductFilter);
            }
        }


    }
}
