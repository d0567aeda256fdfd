/*
 * Shows server components in ServCompList and makes them searchable by the shared search feature.
 * GetSearchResultData enumerates the items bound to the list, not a view-model collection, so it
 * searches only what the list currently holds. Each matching component becomes one numbered result
 * row that keeps the component object. Reflect uses that object to select the component and scroll
 * to it.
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
    /// Логика взаимодействия для OS_ServerComponents.xaml
    /// </summary>
    public partial class OS_ServerComponents : UserControl, ISearched
    {
        public OS_ServerComponents()
        {
            InitializeComponent();
            DataContext = App.Current.Services.GetService<ServerComponentsVM>();
        }

        #region методы, определяющие область поиска

        public SearchResultContainer GetSearchResultData(string text)
        {
            text = text.ToUpper();
            SearchResultContainer result = new SearchResultContainer();

            // Every bound item is cast to ServerComponentInfo. Name, ID and ParentID are tried in
            // that order, and the first match wins. ID and ParentID are compared as they are
            // against the upper-cased query.
            foreach (ServerComponentInfo itm in ServCompList.ItemsSource)
            {
                if (itm.Name.ToUpper().Contains(text))
                    result.Data.Add(new SearchResultRow(itm, itm.Name, "", "", "Name", "Наименование", itm.Name));
                else
            if (itm.ID.Contains(text))
                    result.Data.Add(new SearchResultRow(itm, itm.ID, "", "", "ID", "Идентификатор", itm.ID));
                else
            if (itm.ParentID.Contains(text))
                    result.Data.Add(new SearchResultRow(itm, itm.ParentID, "", "", "ParentID", "Идентификатор родителя", itm.ParentID));
            }
            result.Renumeric();
            // Sets Data1Show and Header1 on the result to the component column title.
            result.Data1Show = true; result.Header1 = "Компонент сервера";
            return result;
        }

        public void Reflect(SearchResultRow row, string text)
        {
            if (row == null) return;

            if (row.TableRowContext == null)
            {
                MessageBox.Show("Строка потеряна");
                return;
            }
            // Any exception thrown by selecting or scrolling is caught and reported in a message
            // box.
            try
            {
                ServerComponentInfo itm = row.TableRowContext as ServerComponentInfo;
                ServCompList.SelectedItem = itm;
                ServCompList.ScrollIntoView(itm);
            }
            catch { MessageBox.Show("Не удается перейти к указанному элементу"); }
        }
        #endregion
    }
}
