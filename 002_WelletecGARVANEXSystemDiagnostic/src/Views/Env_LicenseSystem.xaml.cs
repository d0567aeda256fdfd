/*
 * Shows license-system data in a user control whose DataContext is the LicenseSystemVM resolved
 * from the application's service container, and lets the shared search feature query and navigate
 * it. GetSearchResultData scans the view model's property rows and returns matches as numbered
 * result rows that carry the row object itself. Reflect later takes one of those rows back and
 * selects and scrolls to that same object in LicenseTable.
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
    /// Логика взаимодействия для Env_LicenseSystem.xaml
    /// </summary>
    public partial class Env_LicenseSystem : UserControl, ISearched
    {
        public Env_LicenseSystem()
        {
            InitializeComponent();
            DataContext = App.Current.Services.GetService<LicenseSystemVM>();
        }

        public LicenseSystemVM ViewModel => (LicenseSystemVM)DataContext;

        #region методы, определяющие область поиска

        public SearchResultContainer GetSearchResultData(string text)
        {
            text = text.ToUpper();
            SearchResultContainer result = new SearchResultContainer();

            foreach (PropertyData itm in ViewModel.DataList.Data)
            {
                // Both fields are upper-cased to match the upper-cased query, so case is ignored;
                // an empty query matches every row, because Contains of an empty string is true.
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
            // result row; otherwise nothing happens and no message is shown.
            if (itm.PropertyName == row.PropName)
            {
                LicenseTable.SelectedItem = itm;
                LicenseTable.ScrollIntoView(itm);
            }
        }
        #endregion
    }
}
