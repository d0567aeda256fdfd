/*
 * Shows Windows updates in a user control and implements the search contract. The view model comes
 * from the app's service provider and becomes the DataContext. GetSearchResultData builds result
 * rows from that view model's updates, and Reflect selects a row's update in UpdList and scrolls
 * to it.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Views
{
    /// <summary>
    /// Логика взаимодействия для OS_Updates.xaml
    /// </summary>
    public partial class OS_Updates : UserControl, ISearched
    {
        public static string DateFormat = "dd.MM.yyyy HH:mm:ss";
        public OS_Updates()
        {
            InitializeComponent();
            
            // ViewModel casts this DataContext back, so it has to stay a WindowsUpdateVM.
            DataContext = App.Current.Services.GetService<WindowsUpdateVM>();
        }
        public WindowsUpdateVM ViewModel => (WindowsUpdateVM)DataContext;

        public SearchResultContainer GetSearchResultData(string text)
        {
            // Only the name is also upper-cased below, so the name match ignores case while the
            // date match compares against upper-cased text.
            text = text.ToUpper();
            var container = new SearchResultContainer();
            foreach (var item in ViewModel.WindowsUpdates)
            {
                // The date is tested only when the name doesn't match, so each update adds at most
                // one row.
                if (item.Name.ToUpper().Contains(text))
                {
                    container.Data.Add(new SearchResultRow(item, item.Name, "", "", nameof(item.Name), "Наименование", item.Name));
                }
                else if (item.Date.ToString().Contains(text))
                {
                    container.Data.Add(new SearchResultRow(item, item.Name, "", "", nameof(item.Date), " Дата", item.Date.ToString()));
                }
            }
            container.Renumeric();
            container.Data1Show = true;
            container.Header1 = "Обновление";
            return container;
        }
         
        public void Reflect(SearchResultRow row, string text = "")
        {
            if (row == null)
                return;
            // A row with no update object attached can't be located, so the user gets a message
            // instead.
            if (row.TableRowContext == null)
                MessageBox.Show("Строка потеряна");
            else
            {
                // Any exception from selecting or scrolling is turned into a message box.
                try
                {
                    var ri = row.TableRowContext as WindowsUpdateInfo;
                    UpdList.SelectedItem = ri;
                    UpdList.ScrollIntoView(ri);
                }
                catch
                {
                    MessageBox.Show("Не удается перейти к указанному элементу");
                }
            }
        }
    }
}
