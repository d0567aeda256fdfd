/*
 * Lists the .NET entries (name and version) from NetFXInfoVM.MicrosoftNet, resolved from the app's
 * service container, and makes them searchable. GetSearchResultData returns rows that carry each
 * matched NetFXInfo as their context under the fixed property name "NetFXInfo", and Reflect takes
 * such a row back and selects and scrolls to that entry in NetList.
 */
using System.Windows;
using System.Windows.Controls;
using Welletec.GARVANEX.SystemDiagnostic;
using Microsoft.Extensions.DependencyInjection;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Views;

/// <summary>
/// Логика взаимодействия для OS_NetFX.xaml
/// </summary>
public partial class OS_NetFX : UserControl, ISearched {
    public OS_NetFX() {
        InitializeComponent();
        DataContext = App.Current.Services.GetService<NetFXInfoVM>();
    }

    public NetFXInfoVM ViewModel => (NetFXInfoVM)DataContext;

    public SearchResultContainer GetSearchResultData(string text) {
        // Matching on name or version ignores case; an empty query matches every entry.
        text = text.ToUpper();
        SearchResultContainer result = new();
        foreach (NetFXInfo nfx in ViewModel.MicrosoftNet) {
            if (nfx.Name.ToUpper().Contains(text) || nfx.Version.ToUpper().Contains(text))
                result.Data.Add(new(nfx, "NetFXInfo", nfx.Name, nfx.Version));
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
        // Any failure while selecting or scrolling is shown as a message and not thrown.
        try {
            NetFXInfo? itemContext = row.TableRowContext as NetFXInfo;
            NetList.SelectedItem = itemContext;
            NetList.ScrollIntoView(itemContext);
        } catch {
            MessageBox.Show("Не удается перейти к указанному элементу");
        }
    }
}
