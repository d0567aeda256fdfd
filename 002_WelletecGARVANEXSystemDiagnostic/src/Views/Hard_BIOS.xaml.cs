/*
 * Shows BIOS properties from a BIOSVM resolved from the app's service container and supports the
 * same search-and-jump flow as the other views. GetSearchResultData matches the query against each
 * property's header and string value and returns rows that carry the matched PropertyData. Reflect
 * uses such a row to select that property in BIOSTable and scroll it into view.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Views
{
    /// <summary>
    /// Логика взаимодействия для Hard_BIOS.xaml
    /// </summary>
    public partial class Hard_BIOS : UserControl, ISearched
    {
        private PropertyList DataList { get; set; }
        
        public Hard_BIOS()
        {
            InitializeComponent();
            // If no BIOSVM is registered, DataContext is null and GetSearchResultData fails on
            // ViewModel.DataList.
            DataContext = App.Current.Services.GetService<BIOSVM>();
        }

        public BIOSVM ViewModel => (BIOSVM)DataContext;

        public SearchResultContainer GetSearchResultData(string text)
        {
            text = text.ToUpper();
            SearchResultContainer res = new SearchResultContainer();
            // The search reads the view model's DataList.Data directly rather than the table's
            // items.
            foreach (PropertyData prop in ViewModel.DataList.Data)
            {
                // Upper-casing both the query and each field makes the match case-insensitive.
                if (prop.Header.ToUpper().Contains(text) || prop.StrValue.ToUpper().Contains(text))
                    res.Data.Add(new SearchResultRow(prop, prop.PropertyName, prop.Header, prop.StrValue));
            }
            res.Renumeric();
            return res;
        }
        public void Reflect(SearchResultRow row, string text = "")
        {
            if (row == null)
                return;
            // A row that has lost its source object cannot be located, so the user gets a message
            // box and the selection stays unchanged.
            if(row.TableRowContext == null)
            {
                MessageBox.Show("Строка потеряна");
                return;
            }
            var prop = row.TableRowContext as PropertyData;
            // The property is selected only when its PropertyName still equals the row's PropName.
            if (prop.PropertyName == row.PropName)
            {
                BIOSTable.SelectedItem = prop;
                BIOSTable.ScrollIntoView(prop);
            }
        }
    }
}
