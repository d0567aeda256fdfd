/*
 * Shows base-board property rows in a grid bound to a BaseBoardVM taken from the application's
 * service container, and serves the search feature. GetSearchResultData scans the view model's
 * DataList for matching items and returns them as SearchResultRow entries. Reflect later takes one
 * of those rows and selects and scrolls to its item in BaseBoardTable.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using Microsoft.Extensions.DependencyInjection;
using System.Windows;
using System.Windows.Controls;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Views
{

    public partial class Hard_BaseBoard : UserControl, ISearched
    {
        public Hard_BaseBoard()
        {
            InitializeComponent();
            // The ViewModel property reads DataContext back with a cast, so it holds this instance
            // only once the constructor has run.
            DataContext = App.Current.Services.GetService<BaseBoardVM>();
        }
        public BaseBoardVM ViewModel
        {
            get { return (BaseBoardVM)DataContext; }
        }
        public SearchResultContainer GetSearchResultData(string text)
        {
            // Both the query and each item's Header and StrValue are upper-cased, making the match
            // case-insensitive; for example "cpu" matches a header "CPU Socket".
            text = text.ToUpper();
            SearchResultContainer container = new SearchResultContainer();
            foreach (SystemDiagnostic.PropertyData d in ViewModel.DataList.Data)
            {
                if (d.Header.ToUpper().Contains(text) ||
                    d.StrValue.ToUpper().Contains(text))
                    container.Data.Add(new SearchResultRow(d, d.PropertyName, d.Header, d.StrValue));
            }
            // Renumeric is called once, after every match has been added.
            container.Renumeric();
            return container;
        }
        public void Reflect(SearchResultRow row, string text = "")
        {
            if (row == null) return;
            if (row.TableRowContext == null)
                MessageBox.Show("Строка потеряна");
            else
            {
                SystemDiagnostic.PropertyData d = row.TableRowContext as SystemDiagnostic.PropertyData;
                // The item is selected only while its PropertyName still equals the PropName
                // recorded in the row.
                if (d.PropertyName == row.PropName)
                {
                    BaseBoardTable.SelectedItem = d;
                    BaseBoardTable.ScrollIntoView(d);
                }
            }
        }
    }
}
