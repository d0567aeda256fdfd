/*
 * Shows DxDiag output in the DxDShow text box, with a DxDiagVM from the app's service container as
 * data context, and plugs into the app's search. GetSearchResultData turns each match from
 * StringContainer.SearchResults into a result row that keeps its StringContainer. Reflect later
 * casts that row context back and selects the match in the same text box.
 */
using System.Windows.Controls;

using Microsoft.Extensions.DependencyInjection;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Views
{
    /// <summary>
    /// Interaction logic for Hard_DxDiag.xaml
    /// </summary>
    public partial class Hard_DxDiag : UserControl, ISearched
    {
        public Hard_DxDiag()
        {
            InitializeComponent();
            DataContext = App.Current.Services.GetService<DxDiagVM>();
            // Points the search tab at the same text box that both search methods read.
            DxDSearchTab.SearchBox = DxDShow;
        }

        #region SearchFunc
        public SearchResultContainer GetSearchResultData(string text)
        {
            SearchResultContainer rc = new SearchResultContainer(DxDShow);
            // With empty text no search runs, but a container with headers is still returned.
            if (DxDShow.Text != "" && DxDShow.Text != "")
            {
                var list = StringContainer.SearchResults(DxDShow, text);
                if (list.Count > 0)
                {
                    foreach (StringContainer sc in list)
                    {
                        // The StringContainer itself is stored as row context so Reflect can
                        // recover its line and position.
                        rc.Data.Add(new SearchResultRow(sc, $"{sc.StringNumber}", sc.StringText, $"{sc.Pos}", "DxDiagInfo", "", ""));
                    }
                }
            }

            rc.Renumeric();
            rc.Data1Show = true;
            rc.Header1 = "№ Строки";
            rc.Data2Show = true;
            rc.Header2 = "Текст";
            rc.Data3Show = true;
            rc.Header3 = "Позиция в строке";

            // Only the three data columns (line number, text, position) are visible in results.
            rc.PropHeaderShow = false;
            rc.PropValueShow = false;

            return rc;
        }

        public void Reflect(SearchResultRow row, string text)
        {
            if (row == null) { return; }
            if (row.TableRowContext == null)
            {
                System.Windows.MessageBox.Show("Строка потеряна");
            }
            else
            {
                try
                {
                    // Any exception from this cast or the selection below is caught and shown as a
                    // message.
                    StringContainer sc = row.TableRowContext as StringContainer;
                    if (DxDShow.Text != "")
                    {
                        StringContainer.SelectTextBoxLineText(DxDShow, sc.StringNumber, sc.Pos, text);
                    }
                }
                catch
                {
                    System.Windows.MessageBox.Show("Не удалось перейти к найденому элементу");
                }
            }
        }


        #endregion

    }
}
