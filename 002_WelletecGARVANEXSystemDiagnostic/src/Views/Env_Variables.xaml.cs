/*
 * Hosts a list of variables backed by a VariablesVM taken from the app's service container, and
 * lets a shared search feature find and jump to entries. GetSearchResultData matches the query
 * against each variable's name and value and returns rows that carry the matched Variable. Reflect
 * later takes one of those rows back, then selects that Variable and scrolls it into view.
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
    /// Логика взаимодействия для Env_Variables.xaml
    /// </summary>
    public partial class Env_Variables : UserControl, ISearched
    {
        public Env_Variables()
        {
            InitializeComponent();
            // GetService returns null when no VariablesVM is registered, and then ViewModel
            // returns null as well.
            DataContext = App.Current.Services.GetService<VariablesVM>();
        }

        public VariablesVM ViewModel => (VariablesVM)DataContext;

        public SearchResultContainer GetSearchResultData(string text)
        {
            // The query and each field are both upper-cased, so "path" matches "Path" or "PATH".
            text = text.ToUpper();
            SearchResultContainer res = new SearchResultContainer();
            // The loop searches whatever VarList is currently bound to, not the view model, and
            // each item is cast to Variable.
            foreach (Variable prop in VarList.ItemsSource)
            {
                if (prop.Name.ToUpper().Contains(text) || prop.Value.ToUpper().Contains(text))
                    res.Data.Add(new SearchResultRow(prop, "Variable", prop.Name, prop.Value));
            }
            res.Renumeric();
            return res;
        }
        public void Reflect(SearchResultRow row, string text = "")
        {
            if (row == null)
                return;
            if (row.TableRowContext == null)
            {
                MessageBox.Show("Строка потеряна");
                return;
            }
            var prop = row.TableRowContext as Variable;
            // The item is selected only when the row's PropHeader still equals the variable's
            // Name; otherwise nothing happens.
            if (prop.Name == row.PropHeader)
            {
                VarList.SelectedItem = prop;
                VarList.ScrollIntoView(prop);
            }
        }
    }
}
