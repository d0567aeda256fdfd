/*
 * Code-behind for a network connection list. A NetworkVM from the application's service container
 * becomes the DataContext, and the text of a pressed or newly selected NetworkInfo is copied into
 * ViewModel.ShowText. For search, GetSearchResultData builds one SearchResultRow for each matching
 * connection and keeps the NetworkInfo as the row's context. Reflect takes such a row back and
 * selects that object in NetList. Handler exceptions are logged through ReportLogger rather than
 * rethrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Welletec.GARVANEX.SystemDiagnostic;
using Welletec.GARVANEX.SystemDiagnosticDesktop;
using Welletec.GARVANEX.SystemDiagnosticDesktop.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using System.Windows.Threading;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Views
{
    /// <summary>
    /// Interaction logic for Env_Networks.xaml
    /// </summary>
    public partial class Env_Networks : UserControl,ISearched
    {
        public Env_Networks()
        {
            InitializeComponent();
            DataContext = App.Current.Services.GetService<NetworkVM>();
        }
        public NetworkVM ViewModel => (NetworkVM)DataContext;

        /// <summary>
        /// Wired to each cell's PreviewMouseDown in the XAML, so it runs on every mouse press.
        /// If the pressed element's DataContext is not a NetworkInfo, nt is
        /// null and ToString throws; the error is only logged and the details text stays as it was.
        /// </summary>
        private void NetTextItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                NetworkInfo nt = ((FrameworkElement)e.OriginalSource).DataContext as NetworkInfo;
                ViewModel.ShowText = nt.ToString();
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage(this.GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace + "\r\n", MessageTypes.ERROR);
            }
        }

        private void NetListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // When the selection is only cleared, AddedItems is empty, so index 0 throws; the
                // catch logs it and ShowText keeps its previous text.
                NetworkInfo nt = e.AddedItems[0] as NetworkInfo;
                ViewModel.ShowText = nt.ToString();
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage(this.GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace + "\r\n", MessageTypes.ERROR);
            }
        }

        #region ISearched
        public SearchResultContainer GetSearchResultData(string text)
        {
            // Upper-casing both the pattern and each candidate makes the match case-insensitive.
            // Text must not be null, because this ToUpper call is outside any catch.
            text = text.ToUpper();
            ViewModel.SearchPattern = text;
            SearchResultContainer r = new SearchResultContainer();

            foreach (NetworkInfo nt in ViewModel.Networks)
            {
                string str = nt.ToString();
                // Only connections whose whole ToString text holds the pattern get a row. An empty
                // pattern is contained in every string, so then every connection qualifies and its
                // first property matches.
                if(str.ToUpper().Contains(text))
                {
                    bool is_found = false;
                    PropertyList pl = new PropertyList(nt, "Подключение");
                    // Stops at the first property, in pl.Data order, whose header or value holds
                    // the pattern. For "ETH", a value "Ethernet 2" matches as "ETHERNET 2", and
                    // any later matching property is not reported.
                    foreach (PropertyData prop in pl.Data)
                    {
                        if (prop.Header.ToUpper().Contains(text) || prop.StrValue.ToUpper().Contains(text))
                        {
                            is_found = true;
                            r.Data.Add(new SearchResultRow(nt, nt.Caption, "", "", prop.PropertyName, prop.Header, prop.StrValue));
                            break;
                        }
                    }

                    // The pattern was in ToString but in no single header or value, so the
                    // connection still gets exactly one row, carrying its whole ToString text.
                    if (!is_found)
                    {
                        if (!is_found)
                        {
                            r.Data.Add(new SearchResultRow(nt, nt.Caption, "", "", "NetworkInfo", "Информация о подключении", str));
                        }
                    }

                }
            }

            r.Renumeric();

            r.Data1Show = true;
            r.Header1 = "Подключение";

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

            bool is_found = false;
            NetworkInfo nt = row.TableRowContext as NetworkInfo;
            PropertyList pl = new PropertyList(nt, "Информация о подключении");
            foreach (PropertyData prop in pl.Data)
            {
                // Only the Caption property is compared, using case-sensitive equality against
                // row.Data1. On a match, NetList selects and scrolls to the same NetworkInfo
                // instance stored in the row; otherwise the selection is left unchanged and a
                // message names row.Data1.
                if (prop.PropertyName == "Caption")
                {
                    if (row.Data1 == prop.StrValue)
                    {
                        is_found = true;

                        NetList.SelectedItem = nt;
                        NetList.ScrollIntoView(nt);

                        break;
                    }
                }
            }
            if(!is_found)
            {
                MessageBox.Show("Информация " + row.Data1 + " не найдена");
            }
        }
        #endregion Reflect
    }
}
