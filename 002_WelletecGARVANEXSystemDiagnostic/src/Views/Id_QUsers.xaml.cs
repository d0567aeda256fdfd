/*
 * Lists signed-in users from QUsersVM, which is resolved from the application's service container,
 * and makes them searchable. GetSearchResultData walks the user list and turns each matching user
 * into one result row. That row records which field matched, a column label and the user object
 * itself. Reflect takes such a row, selects that user in QUserList and scrolls to it, and shows a
 * message if it cannot.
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
    /// Логика взаимодействия для Id_QUsers.xaml
    /// </summary>
    public partial class Id_QUsers : UserControl, ISearched
    {
        public Id_QUsers()
        {
            InitializeComponent();
            DataContext = App.Current.Services.GetService<QUsersVM>();
        }

        public QUsersVM ViewModel => (QUsersVM)DataContext;

        #region методы, определяющие область поиска
        public SearchResultContainer GetSearchResultData(string text)
        {

            // The query and the text fields are upper-cased, so matching ignores case.
            text = text.ToUpper();
            SearchResultContainer result = new SearchResultContainer();
            // Each user gives at most one result row. Fields are tried in the order name, session,
            // ID, status, idle and login time, and the first one that matches wins. For example, a
            // user whose name and status both contain the query yields only the Name row. ID and
            // the login time string are compared without being upper-cased first.
            foreach (QUserInfo itm in ViewModel.QUsers)
            {
                if (itm.UserName.ToUpper().Contains(text))
                    result.Data.Add(new SearchResultRow(itm, itm.UserName, "", "", "Name", "ПОЛЬЗОВАТЕЛЬ", itm.UserName));
                else
             if (itm.Session.ToUpper().Contains(text))
                    result.Data.Add(new SearchResultRow(itm, itm.Session, "", "", "Session", " СЕАНС", itm.Session));
                else
            if (itm.ID.Contains(text))
                    result.Data.Add(new SearchResultRow(itm, itm.ID, "", "", "ID", " ID", itm.ID));
                else
            if (itm.Status.ToUpper().Contains(text))
                    result.Data.Add(new SearchResultRow(itm, itm.Status, "", "", "Status", " СТАТУС", itm.Status));
                else
            if (itm.Idle.ToUpper().Contains(text))
                    result.Data.Add(new SearchResultRow(itm, itm.Idle, "", "", "Idle", " БЕЗДЕЙСТВ.", itm.Idle));
                else
            if (itm.LoginTime.ToString().Contains(text))
                    result.Data.Add(new SearchResultRow(itm, itm.LoginTime.ToString(), "", "", "LoginTime", " ВРЕМЯ ВХОДА", itm.LoginTime.ToString()));
            }
            result.Renumeric();
            // Unlike the property-list views, this result also sets Data1Show and Header1 to the
            // user column title.
            result.Data1Show = true; result.Header1 = "Пользователь";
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
            // Any exception thrown by selecting or scrolling is caught and reported in a message
            // box instead of reaching the caller.
            try
            {
                // No field or name check is done here; the user object stored in the result row is
                // selected as is.
                QUserInfo itm = row.TableRowContext as QUserInfo;
                QUserList.SelectedItem = itm;
                QUserList.ScrollIntoView(itm);
            }
            catch { MessageBox.Show("Не удается перейти к указанному элементу"); }
        }
        #endregion
    }
}
