/*
 * Code-behind for a registry view with two modes, chosen by the lookHives radio button. In one
 * mode it shows the RegistryKeyInfo selected in RegList, rendered through the current
 * ProductFilter. In the other it shows a tree whose root holds the RegistryInfo and whose children
 * hold each WelletecAppRegistry section. Every path writes its result into the RegistryShow text
 * box. GetSearchResultData renders each item into the hidden RegistrySearch box and records
 * matching lines. The row context it stores is a RegistryKeyInfo or a TreeViewItem, and Reflect
 * later branches on that type to reselect the item and highlight the line.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Concurrent;
using System.Security;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Views
{
    /// <summary>
    /// Interaction logic for Env_WelletecRegistry.xaml
    /// </summary>
    public partial class Env_WelletecRegistry : UserControl, ISearched
    {

        /// <summary>
        /// The key chosen in the product combo box, passed to RegistryKeyInfo.ToString. While
        /// empty, it is the value used before any product is picked.
        /// </summary>
        private string ProductFilter = string.Empty;


        public Env_WelletecRegistry()
        {
            InitializeComponent();
            // The tree is built and its root selected only when the container supplied a
            // RegistryVM. Selecting the root fires TreeSelectedItemChanged, which fills
            // RegistryShow with the whole RegistryInfo text.
            this.DataContext = App.Current.Services.GetService<RegistryVM>();
            if (DataContext != null)
            {
                BuildTree(Tree, ViewModel.Registry);
                (Tree.Items[0] as TreeViewItem).IsSelected = true;
            }
        }

        public RegistryVM ViewModel => (RegistryVM)this.DataContext;

        /// <summary>
        /// Runs when the view mode changes. It returns early when RegList is not yet created, so
        /// the handler is harmless while the control is still loading.
        /// </summary>
        private void LookChange(object sender, RoutedEventArgs e)
        {
            if (RegList == null) return;

            if (lookHives.IsChecked == true)
            {
                if (RegList.SelectedItem != null)
                {
                    var item = RegList.SelectedItem as RegistryKeyInfo;
                    RegistryShow.Text = item.ToString(ProductFilter);
                }
                else
                {
                    RegistryShow.Text = string.Empty;
                }
            }

            // A TreeView raises SelectedItemChanged only on a real change, so the item is
            // deselected and then reselected to force TreeSelectedItemChanged to rewrite
            // RegistryShow. With nothing selected, the root item is used instead.
            if (lookApps.IsChecked == true)
            {
                if (Tree.SelectedItem == null)
                {
                    var i = Tree.Items[0] as TreeViewItem;
                    i.IsSelected = false;
                    i.IsSelected = true;
                }
                else
                {
                    var i = Tree.SelectedItem as TreeViewItem;
                    i.IsSelected = false;
                    i.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// The text is cleared before the item is read. When the selection is cleared, AddedItems
        /// is empty and indexing it throws. The catch then only logs the exception and the box
        /// stays blank.
        /// </summary>
        private void RegListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                RegistryShow.Text = string.Empty;
                var row = e.AddedItems[0] as RegistryKeyInfo;
                RegistryShow.Text = row.ToString(ProductFilter);
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage(this.GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
            }
        }

        private void ProductListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected ComboBoxItem's Tag holds the filter key, not its visible Content.
            ProductFilter = (e.AddedItems[0] as ComboBoxItem).Tag.ToString();
            ReportLogger.SendLogMessage($"{GetType().Name}: ProductFilter: {ProductFilter}", MessageTypes.Debug);
            // Both controls are null-checked because this handler can run before they exist. The
            // shown text is re-rendered only when a registry key is selected.
            if ((RegList?.SelectedIndex != -1) && RegistryShow != null)
            {
                RegistryShow.Text = (RegList?.SelectedItem as RegistryKeyInfo)?.ToString(ProductFilter);
            }
        }

        /// <summary>
        /// The root item's DataContext is a RegistryInfo and each child's is a WelletecAppRegistry,
        /// so exactly one branch applies. A null NewValue, as during the deselect step in
        /// LookChange, leaves the text unchanged.
        /// </summary>
        private void TreeSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var item = e.NewValue as TreeViewItem;
            if (item == null) return;
            if (item.DataContext is WelletecAppRegistry)
            {
                RegistryShow.Text = (item.DataContext as WelletecAppRegistry).ToString();
            }
            if (item.DataContext is RegistryInfo)
            {
                RegistryShow.Text = (item.DataContext as RegistryInfo).ToString();
            }
        }

        /// <summary>
        /// Context must be a RegistryInfo. Its WelletecAppRegistrySections become one child each
        /// under a single expanded root, in enumeration order.
        /// </summary>
        private void BuildTree(TreeView Tree, object Context)
        {
            if (Context != null)
            {
                var context = Context as RegistryInfo;
                TreeViewItem root = new TreeViewItem() { DataContext = context, Header = "Комплекс решений Нортекс", IsExpanded = true };
                Tree.Items.Add(root);
                foreach (var item in context.WelletecAppRegistrySections)
                {
                    TreeViewItem Item = new TreeViewItem();
                    Item.Header = item.Name;
                    Item.DataContext = item;
                    root.Items.Add(Item);
                }
            }
        }

        /// <summary>
        /// Matching is case-insensitive because the query is uppercased here. The results describe
        /// whichever mode is active when the search runs.
        /// </summary>
        public SearchResultContainer GetSearchResultData(string text)
        {
            text = text.ToUpper();
            SearchResultContainer data = new SearchResultContainer(RegistryShow);

            if (lookHives.IsChecked == true)
            {
                foreach (RegistryKeyInfo i in RegList.ItemsSource)
                {
                    // RegistrySearch is a scratch text box. Each key is rendered into it without
                    // ProductFilter so StringContainer.SearchResults can report line numbers.
                    // Reflect renders the same unfiltered text, so those numbers still point at
                    // the right lines.
                    RegistrySearch.Text = i.ToString();
                    var sc = StringContainer.SearchResults(RegistrySearch, text);
                    if (sc.Count > 0)
                    {
                        foreach (var t in sc)
                        {
                            // One result row per matching line. It keeps the key and its
                            // StringContainer so Reflect can come back to the exact line.
                            data.Data.Add(new(i, t, i.Key, $"{t.StringNumber}", t.StringText, "WelletecAppRegistry", "", ""));
                        }
                    }
                }
                data.SetHeader("SearchResult", "№ Строки", "Текст");
            }
            else
            {
                // In tree mode only the children of the root are searched; the root RegistryInfo
                // text is not. The TreeViewItem itself is stored as the row context.
                if (Tree.Items.Count != 0)
                {
                    var root = Tree.Items[0] as TreeViewItem;
                    foreach (var i in root.Items)
                    {
                        var appRegistry = (i as TreeViewItem).DataContext as WelletecAppRegistry;
                        RegistrySearch.Text = appRegistry.ToString();
                        var sc = StringContainer.SearchResults(RegistrySearch, text);
                        if (sc.Count > 0)
                        {
                            foreach (var t in sc)
                            {
                                data.Data.Add(new(i, t, appRegistry.Name, $"{t.StringNumber}", t.StringText, "WelletecAppRegistry", "", ""));
                            }
                        }
                    }
                }
                data.Data1Show = true;
                data.Header1 = "Приложение";
                data.Data2Show = true;
                data.Header2 = "№ Строки";
                data.Data3Show = true;
                data.Header3 = "Текст";
            }
            data.Renumeric();
            data.PropHeaderShow = false;
            data.PropValueShow = false;
            return data;
        }
        /// <summary>
        /// Navigates to a search hit. The row context's type selects the branch: a TreeViewItem, a
        /// RegistryKeyInfo, or anything else, which only shows its type name. Any exception during
        /// navigation is reported by a generic message box.
        /// </summary>
        public void Reflect(SearchResultRow row, string text = "")
        {
            if (row == null) return;
            if (row.TableRowContext == null) MessageBox.Show("Строка потеряна");
            else
            {
                try
                {
                    if (row.TableRowContext is TreeViewItem)
                    {
                        var tvi = row.TableRowContext as TreeViewItem;
                        var sc = row.TableRowContext2 as StringContainer;
                        // The deselect and reselect step forces TreeSelectedItemChanged to refill
                        // RegistryShow before the line is highlighted.
                        tvi.IsSelected = false; tvi.IsSelected = true;
                        if (RegistryShow.Text != "")
                        {
                            StringContainer.SelectTextBoxLineText(RegistryShow, sc.StringNumber, sc.Pos, text);
                        }
                    }
                    else if (row.TableRowContext is RegistryKeyInfo)
                    {
                        // The list is switched to hive mode first, so the key can be selected in
                        // RegList and shown there.
                        if (lookHives.IsChecked == false) lookHives.IsChecked = true;
                        var item = row.TableRowContext as RegistryKeyInfo;
                        var sc = row.TableRowContext2 as StringContainer;
                        RegList.SelectedItem = item;
                        // Rendered without ProductFilter, matching the text that
                        // GetSearchResultData searched, so sc.StringNumber lands on the same line.
                        RegistryShow.Text = item.ToString();
                        if (RegistryShow.Text != "")
                        {
                            StringContainer.SelectTextBoxLineText(RegistryShow, sc.StringNumber, sc.Pos, text);
                        }
                    }
                    else
                    {
                        MessageBox.Show($"?? {row.TableRowContext.GetType()}");
                    }
                }
                catch
                {
                    MessageBox.Show("Не удалось перейти к найденому элементу");
                }
            }

        }

    }
}
