/*
 * Shows a file-system snapshot taken from FileSystemVM as a tree and lists the selected node's
 * files in the FileList grid, filtered by extension. The tree has a root node for the whole
 * snapshot and one child per folder. Under each folder sit four category nodes whose DataContext
 * is that folder's files, filtered by the extension lists on FileSystemInfo. Selecting a node
 * stores it in NewItem and resets the FilterList ComboBox, whose SelectionChanged handler refills
 * the grid. GetSearchResultData matches text against the snapshot's files, and Reflect goes back
 * to a hit by selecting its folder and its row.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Views
{
    public partial class FileSystem : UserControl, ISearched
    {
        public FileSystem()
        {
            InitializeComponent();
            // If FileSystemVM is not registered in the service provider, DataContext is null and
            // BuildTree adds no nodes.
            DataContext = App.Current.Services.GetService<FileSystemVM>();

            // BuildTree has to run before the next line, which reads Tree.Items[0].
            BuildTree(Tree);
            (Tree.Items[0] as TreeViewItem).IsSelected = true;

            FileSearchTab.SearchDataGrid = FileList;
            // The search tab gets the rows the grid holds at this moment; TreeSelectedItemChanged
            // replaces this list whenever another node is chosen.
            FileSearchTab.SearchItems = FileList.Items.Cast<FileItemInfo>().ToList();
            NewItem = Tree.Items[0] as TreeViewItem;
        }

        public FileSystemVM ViewModel => (FileSystemVM)DataContext;

        /// <summary>
        /// Each category list is built once here with ToList, so it does not follow later changes
        /// to folder.Files. A file whose extension is in none of the four lists shows only under
        /// its folder node. A file whose extension is in several lists shows under each of them.
        /// </summary>
        private void BuildTree(TreeView Tree)
        {
            if (ViewModel != null)
            {
                TreeViewItem item = new()
                {
                    DataContext = ViewModel.FileSystem,
                    Header = ViewModel.FileSystem.Tag,
                    IsExpanded = true
                };
                Tree.Items.Add(item);

                foreach (var folder in ViewModel.FileSystem.Folders)
                {
                    TreeViewItem treeFolder = new()
                    {
                        DataContext = folder,
                        Header = folder.Name,
                    };
                    item.Items.Add(treeFolder);
                    treeFolder.Items.Add(new TreeViewItem { Header = "Исполняемые файлы", Tag = "Exec", DataContext = folder.Files.Where(c => FileSystemInfo.ExecExtensions.Contains(c.Extension)).ToList() });
                    treeFolder.Items.Add(new TreeViewItem { Header = "Конфигурационные файлы", Tag = "Config", DataContext = folder.Files.Where(c => FileSystemInfo.ConfigExtensions.Contains(c.Extension)).ToList() });
                    treeFolder.Items.Add(new TreeViewItem { Header = "Журналы приложений", Tag = "Log", DataContext = folder.Files.Where(c => FileSystemInfo.LogExtensions.Contains(c.Extension)).ToList() });
                    treeFolder.Items.Add(new TreeViewItem { Header = "Прочие файлы", Tag = "Other", DataContext = folder.Files.Where(c => FileSystemInfo.OtherExtensions.Contains(c.Extension)).ToList() });
                }
            }
        }

        /// <summary>
        /// Setting SelectedIndex to -1 and then to 0 makes FilterList raise SelectionChanged even
        /// when entry 0 was already selected, so the grid is refilled for the new node. A category
        /// node's DataContext is the file list itself; any other node's DataContext exposes Files.
        /// </summary>
        private void TreeSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            NewItem = e.NewValue as TreeViewItem;
            FilterList.SelectedIndex = -1;
            FilterList.SelectedIndex = 0;
            dynamic context = NewItem.DataContext;
            FileSearchTab.SearchItems = context is List<FileItemInfo> ? context : context.Files;
        }

        /// <summary>
        /// The tree node whose files the grid and the search tab currently use.
        /// </summary>
        private TreeViewItem NewItem;

        /// <summary>
        /// While an entry is selected, its text carries its tooltip, as in ".log (tooltip)".
        /// Splitting at the first '(' and trimming gives ".log" back for matching, and the same
        /// split restores the plain text when the entry is deselected.
        /// </summary>
        private void FilterListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (NewItem == null) return;
            // IsMerged is static and marks that the grid shows the placeholder row; it is cleared
            // here and set again below only when nothing is listed.
            FileSystemVM.IsMerged = false;
            dynamic obj = null;
            FileList.ItemsSource = null;
            if (NewItem.DataContext is FolderInfo) obj = (NewItem.DataContext as FolderInfo).Files;
            else if (NewItem.DataContext is FileSystemInfo) obj = (NewItem.DataContext as FileSystemInfo).Files;
            else if (NewItem.DataContext is List<FileItemInfo>) obj = NewItem.DataContext;

            if (e.RemovedItems.Count > 0)
            {
                ((ComboBoxItem)e.RemovedItems[0]).Content = ((ComboBoxItem)e.RemovedItems[0]).Content.ToString().Split('(')[0].Trim();
            }

            // The entry "Все файлы" shows the node's files without any extension filter.
            if ((FilterList.SelectedItem as ComboBoxItem)?.Content.ToString() == "Все файлы")
            {
                FileList.ItemsSource = obj;
            }
            else
            {
                // Where is lazy, so SelectedItem is read each time the grid enumerates. This is
                // one reason the '(' split is needed after the suffix is added below. During the
                // -1 reset SelectedItem is null, so each extension is compared with null.
                FileList.ItemsSource = (obj as IEnumerable<FileItemInfo>).Where(c => c.Extension == (FilterList.SelectedItem as ComboBoxItem)?.Content.ToString().Split('(')[0].Trim());
                if (e.AddedItems.Count > 0)
                {
                    ((ComboBoxItem)FilterList.SelectedItem).Content = string.Format("{0} ({1})", (e.AddedItems[0] as ComboBoxItem).Content, (e.AddedItems[0] as ComboBoxItem).ToolTip);
                }
            }

            // An empty result is swapped for a single row with empty fields and the current time.
            if (FileList.Items.Count == 0)
            {
                List<FileItemInfo> l = new()
                {
                    new FileItemInfo().GetFileItemInfo("", "", "", false, null, null, DateTime.Now.ToString())
                };

                FileList.ItemsSource = l;
                FileSystemVM.IsMerged = true;
            }
        }

        /// <summary>
        /// Upper-casing both sides makes the match case-insensitive, except for the formatted date,
        /// which is compared as produced by DateFormat. One file can yield up to six rows, one per
        /// matching field. Only ViewModel.FileSystem.Files is searched, not the tree's category
        /// lists.
        /// </summary>
        public SearchResultContainer GetSearchResultData(string text)
        {
            text = text.ToUpper();

            SearchResultContainer container = new();

            IEnumerable<FileItemInfo> items = ViewModel.FileSystem.Files;
            foreach (var item in items)
            {
                if (item.Name.ToUpper().Contains(text)) container.Data.Add(new SearchResultRow(item, item.Name, item.Version, item.Path, nameof(FileItemInfo), "Название", item.Name));
                if (item.Extension.ToUpper().Contains(text)) container.Data.Add(new SearchResultRow(item, item.Name, item.Version, item.Path, nameof(FileItemInfo), "Расширение", item.Extension));
                if (item.Version?.ToUpper().Contains(text) ?? false) container.Data.Add(new SearchResultRow(item, item.Name, item.Version, item.Path, nameof(FileItemInfo), "Версия", item.Version));
                if (item.Path.ToUpper().Contains(text)) container.Data.Add(new SearchResultRow(item, item.Name, item.Version, item.Path, nameof(FileItemInfo), "Путь", item.Path));
                if (item.MD5?.ToUpper().Contains(text) ?? false) container.Data.Add(new SearchResultRow(item, item.Name, item.Version, item.Path, nameof(FileItemInfo), "MD5", item.MD5));
                if (item.ChangeDate.ToString(FileSystemVM.DateFormat).Contains(text)) container.Data.Add(new SearchResultRow(item, item.Name, item.Version, item.Path, nameof(FileItemInfo), "Дата изм.", item.ChangeDate.ToString(FileSystemVM.DateFormat)));
            }

            container.Renumeric();
            // These headers match the name, version and path values passed as the second to fourth
            // arguments of each row.
            container.SetHeader("Название", "Версия", "Путь");
            return container;
        }

        /// <summary>
        /// Reflect searches the folder nodes under the root for one whose Files holds the found
        /// item (compared with ==) and selects it. It then resets the filter to entry 0 so the grid
        /// is refilled before the row is selected and scrolled into view. Any exception on the way
        /// is reported in a message box.
        /// </summary>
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
                FileItemInfo info = row.TableRowContext as FileItemInfo;

                TreeViewItem sysFiles = Tree.Items[0] as TreeViewItem;
                foreach (TreeViewItem item in sysFiles.Items)
                {
                    FolderInfo folder = item.DataContext as FolderInfo;
                    if (folder.Files.Any(f => f == info))
                    {
                        item.IsSelected = true;
                        break;
                    }
                }

                FilterList.SelectedIndex = -1;
                FilterList.SelectedIndex = 0;

                FileList.SelectedItem = info;
                FileList.ScrollIntoView(info);
            }
            catch
            {
                MessageBox.Show("Не удалось перейти к найденному элементу");
            }
        }
    }
}
