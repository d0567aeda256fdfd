/*
 * Presents memory property rows from a MemoryVM resolved through the application's service
 * container and answers the search feature. GetSearchResultData collects items whose header or
 * value contains the query, ignoring case. Each match is wrapped in a SearchResultRow that keeps
 * the item itself. Reflect uses that kept item to select and scroll to it in MemoryTable.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using Microsoft.Extensions.DependencyInjection;
using System.Windows;
using System.Windows.Controls;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Views
{

    public partial class Hard_Memory : UserControl, ISearched
    {
        public Hard_Memory()
        {
            InitializeComponent();

            // This is set after InitializeComponent, and the ViewModel cast below reads it back.
            DataContext = App.Current.Services.GetService<MemoryVM>();
        }
        public MemoryVM ViewModel
        {
            get { return (MemoryVM)DataContext; }
        }
        public SearchResultContainer GetSearchResultData(string text)
        {
            text = text.ToUpper();
            SearchResultContainer container = new SearchResultContainer();
            foreach (SystemDiagnostic.PropertyData d in ViewModel.DataList.Data)
            {
                if (d.Header.ToUpper().Contains(text) ||
                    d.StrValue.ToUpper().Contains(text))
                    container.Data.Add(new SearchResultRow(d, d.PropertyName, d.Header, d.StrValue));
            }
            container.Renumeric();
            return container;
        }
        public void Reflect(SearchResultRow row, string text = "")
        {
            if (row == null) return;
            // A row without its context item cannot be located in the table, so a message box is
            // shown instead.
            if (row.TableRowContext == null)
                MessageBox.Show("Строка потеряна");
            else
            {
                SystemDiagnostic.PropertyData d = row.TableRowContext as SystemDiagnostic.PropertyData;
                if (d.PropertyName == row.PropName)
                {
                    // Setting SelectedItem alone may leave the row off screen, so ScrollIntoView
                    // follows it.
                    MemoryTable.SelectedItem = d;
                    MemoryTable.ScrollIntoView(d);
                }
            }
        }
    }
}
