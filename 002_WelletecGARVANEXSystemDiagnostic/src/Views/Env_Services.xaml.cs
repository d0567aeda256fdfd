/*
 * Code-behind for a service list. A ServicesVM from the service container is the DataContext, and
 * the text of a pressed row, or of the first newly selected cell's ServiceInfo, goes to
 * ViewModel.ShowText. The ISearched members return one row for each matching service, which
 * Reflect then selects in ServList.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Welletec.GARVANEX.SystemDiagnostic;
using Welletec.GARVANEX.SystemDiagnosticDesktop;
using Welletec.GARVANEX.SystemDiagnosticDesktop.ViewModels;
using Microsoft.Win32;
using Microsoft.Extensions.DependencyInjection;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Views
{
    /// <summary>
    /// Interaction logic for Env_Services.xaml
    /// </summary>
    public partial class Env_Services : UserControl, ISearched
    {
        public Env_Services()
        {
            InitializeComponent();
            DataContext = App.Current.Services.GetService<ServicesVM>();
        }

        public ServicesVM ViewModel => (ServicesVM)DataContext;

        private void ServTextItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                ServiceInfo sr = ((FrameworkElement)e.OriginalSource).DataContext as ServiceInfo;
                ViewModel.ShowText = sr.ToString();
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage(this.GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace + "\r\n", MessageTypes.ERROR);
            }
        }

        private void ServListSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            try
            {
                // The list reports cell selection, so the item is taken from the first added cell.
                // When cells are only deselected, AddedCells is empty and the thrown exception is
                // just logged.
                ServiceInfo sr = e.AddedCells[0].Item as ServiceInfo;
                ViewModel.ShowText = sr.ToString();
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage(this.GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace + "\r\n", MessageTypes.ERROR);
            }
        }

        #region ISearched
        public SearchResultContainer GetSearchResultData(string text)
        {
            // Upper-casing both sides makes the match case-insensitive. Text must not be null,
            // because this ToUpper call is outside any catch.
            text = text.ToUpper();
            ViewModel.SearchPattern = text;
            SearchResultContainer r = new SearchResultContainer();

            foreach (ServiceInfo sv in ViewModel.Services)
            {
                string str = sv.ToString();
                // Only services whose ToString holds the pattern produce a row, at most one each;
                // an empty pattern matches every service.
                if (str.ToUpper().Contains(text))
                {
                    bool is_found = false;
                    PropertyList pl = new PropertyList(sv, "Информация о службе");
                    foreach (PropertyData prop in pl.Data)
                    {
                        // The first matching property in pl.Data order wins, and later matches for
                        // the same service are not reported.
                        if (prop.Header.ToUpper().Contains(text) || prop.StrValue.ToUpper().Contains(text))
                        {
                            is_found = true;
                            r.Data.Add(new SearchResultRow(sv, sv.Name, "", "", prop.PropertyName, prop.Header, prop.StrValue));
                            break;
                        }
                    }

                    // No single header or value held the pattern although ToString did, so the row
                    // falls back to the whole ToString text.
                    if (!is_found)
                    {
                        if (!is_found)
                        {
                            r.Data.Add(new SearchResultRow(sv, sv.Name, "", "", "ServiceInfo", "Информация о службе", str));
                        }
                    }

                }
            }

            r.Renumeric();

            // Of the three data columns, only the first, holding the service name, is shown,
            // beside the matched property's header and value.
            r.Data1Show = true;
            r.Header1 = "Имя службы";

            r.Data2Show = false;
            r.Data3Show = false;
            r.PropHeaderShow = true;
            r.PropValueShow = true;     

            return r;
        }
        #endregion ISearched

        #region Reflect
        public void Reflect(SearchResultRow row, string text = "")
        {
            if (row == null) return;
            if (row.TableRowContext == null)
            {
                MessageBox.Show("Строка потеряна");
                return;
            }

            try
            {
                ServiceInfo sv = row.TableRowContext as ServiceInfo;

                // The stored ServiceInfo instance is selected directly, with no re-check. Any
                // exception while selecting or scrolling is replaced by a failure message.
                ServList.SelectedItem = sv;
                ServList.ScrollIntoView(sv);
            }
            catch
            {
                MessageBox.Show("Не удалось перейти к найденому элементу");
            }

        }
        #endregion Reflect
    }
}
