/*
 * Shows common identification data in a user control whose DataContext is the
 * IdentificationCommonInformationVM taken from the application's service container, and exposes it
 * to the shared search. GetSearchResultData collects each property row whose header or value
 * contains the query, ignoring case, and returns them numbered in one result. Reflect takes a
 * chosen result row and selects and scrolls to that same object in IDTable.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Extensions.DependencyInjection;
using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Views
{
    /// <summary>
    /// Логика взаимодействия для Id_CommonInformation.xaml
    /// </summary>
    public partial class Id_CommonInformation : UserControl, ISearched
    {
        public Id_CommonInformation()
        {
            InitializeComponent();
            DataContext = App.Current.Services.GetService<IdentificationCommonInformationVM>();
        }

        public IdentificationCommonInformationVM ViewModel => (IdentificationCommonInformationVM)DataContext;

        #region методы, определяющие область поиска

        public SearchResultContainer GetSearchResultData(string text)
        {
            text = text.ToUpper();
            SearchResultContainer result = new SearchResultContainer();

            foreach (PropertyData itm in ViewModel.DataList.Data)
            {
                // An empty query matches every row, since Contains of an empty string is true.
                if (itm.Header.ToUpper().Contains(text) || itm.StrValue.ToUpper().Contains(text))
                    result.Data.Add(new SearchResultRow(itm, itm.PropertyName, itm.Header, itm.StrValue));
            }
            result.Renumeric();
            return result;
        }

        public void Reflect(SearchResultRow row, string text = "")
        {
            if (row == null) return;

            if (row.TableRowContext == null)
            {
                MessageBox.Show("Строка потеряна");
                return;
            }
            PropertyData itm = row.TableRowContext as PropertyData;
            // The row is selected only when its PropertyName still equals the name stored in the
            // result row; otherwise the call does nothing.
            if (itm.PropertyName == row.PropName)
            {
                IDTable.SelectedItem = itm;
                IDTable.ScrollIntoView(itm);
            }
        }
        #endregion
    }
}
