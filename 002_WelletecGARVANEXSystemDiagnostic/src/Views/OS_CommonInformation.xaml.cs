/*
 * Lists general OS properties from the CommonInfoVM resolved from the app's service container and
 * makes them searchable. GetSearchResultData returns rows that carry each matched PropertyData as
 * their context, and Reflect takes such a row back and selects and scrolls to that item in
 * OSComTable.
 */
using System.Windows;
using System.Windows.Controls;
using Welletec.GARVANEX.SystemDiagnostic;
using Microsoft.Extensions.DependencyInjection;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Views;

/// <summary>
/// Логика взаимодействия для OS_CommonInformation.xaml
/// </summary>
public partial class OS_CommonInformation : UserControl, ISearched {
    public OS_CommonInformation() {
        InitializeComponent();
        DataContext = App.Current.Services.GetService<CommonInfoVM>();
    }

    public CommonInfoVM ViewModel => (CommonInfoVM)DataContext;

    public SearchResultContainer GetSearchResultData(string text) {
        // The query and each field are upper-cased, so matching ignores case; an empty query
        // matches every row.
        text = text.ToUpper();
        SearchResultContainer result = new();
        foreach (PropertyData pData in ViewModel.DataList.Data) {
            if (pData.Header.ToUpper().Contains(text) || pData.StrValue.ToUpper().Contains(text))
                result.Data.Add(new(pData, pData.PropertyName, pData.Header, pData.StrValue));
        }
        result.Renumeric();
        return result;
    }

    public void Reflect(SearchResultRow row, string text = "") {
        if (row == null) return;
        if (row.TableRowContext == null) {
            MessageBox.Show("Строка потеряна");
            return;
        }
        PropertyData? itemContext = row.TableRowContext as PropertyData;
        // Selection happens only when the row was built for this item's property name; otherwise
        // the call does nothing.
        if (itemContext!.PropertyName == row.PropName) {
            OSComTable.SelectedItem = itemContext;
            OSComTable.ScrollIntoView(itemContext);
            return;
        }
    }
}
