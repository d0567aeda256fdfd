/*
 * Shows a scanned file system as a tree and lists the files of the selected node in a grid,
 * narrowed by an extension filter. BuildTree turns the FileSystemInfo context into a root node
 * with one node per folder and four category nodes under each folder, each holding its own
 * pre-filtered file list. Selecting a node records it in NewItem and resets the filter combo box.
 * The combo box's handler then picks that node's files, filters them and fills FileList. The file
 * search tab is given FileList and the selected node's files, so searches follow the tree.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using Microsoft.Win32;

using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Tabs
{
    /// <summary>
    /// Interaction logic for FileSystem.xaml
    /// </summary>
    public partial class FileSystem : UserControl
    {
        public static string DateFormat = "dd.MM.yyyy HH:mm:ss";

        /// <summary>
        /// Shared by all instances; true only while FileList holds the single blank row that is
        /// added when the filtered list is empty.
        /// </summary>
        public static bool IsMerged = false;

        /// <summary>
        /// Tree node whose files FilterListSelectionChanged shows; it starts as the root and
        /// changes on each tree selection.
        /// </summary>
        TreeViewItem NewItem;

        public FileSystem()
        {
            InitializeComponent();
        }

        public FileSystem(object Context) : this()
        {
            this.DataContext = Context;

            BuildTree(Tree, this.DataContext);

            (Tree.Items[0] as TreeViewItem).IsSelected = true;

            FileSearchTab.SearchDataGrid = FileList;
            // The search tab starts from the rows FileList holds once the root is selected, cast
            // to FileItemInfo.
            FileSearchTab.SearchItems = FileList.Items.Cast<FileItemInfo>().ToList();

            NewItem = Tree.Items[0] as TreeViewItem;
        }

        private void BuildTree(TreeView Tree, object Context)
        {
            if (Context != null)
            {
                FileSystemInfo root = Context as FileSystemInfo;

                TreeViewItem TVI = new TreeViewItem()
                {
                    DataContext = root,
                    Header = root.Tag,
                    IsExpanded = true
                };
                Tree.Items.Add(TVI);

                // A folder node lists all of its files, while each category node below it holds
                // only files whose extension is in the matching FileSystemInfo set, so a file in
                // none of the sets appears only under its folder.
                foreach (FolderInfo folder in root.Folders)
                {
                    TreeViewItem TVIfolds = new TreeViewItem() { DataContext = folder, Header = folder.Name };
                    TVI.Items.Add(TVIfolds);

                    TVIfolds.Items.Add(new TreeViewItem() { 
                        Header = "Исполняемые файлы",
                        Tag = "Exec",
                        DataContext = folder.Files.Where(c => FileSystemInfo.ExecExtensions.Contains(c.Extension)).ToList() 
                    });
                    TVIfolds.Items.Add(new TreeViewItem() { 
                        Header = "Конфигурационные файлы",
                        Tag = "Config",
                        DataContext = folder.Files.Where(c => FileSystemInfo.ConfigExtensions.Contains(c.Extension)).ToList() 
                    });
                    TVIfolds.Items.Add(new TreeViewItem() { 
                        Header = "Журналы приложений", 
                        Tag = "Log",
                        DataContext = folder.Files.Where(c => FileSystemInfo.LogExtensions.Contains(c.Extension)).ToList() 
                    });
                    TVIfolds.Items.Add(new TreeViewItem() { 
                        Header = "Прочие файлы", 
                        Tag = "Other",
                        DataContext = folder.Files.Where(c => FileSystemInfo.OtherExtensions.Contains(c.Extension)).ToList() 
                    });
                }              
            }
        }

        private void TreeSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            NewItem = e.NewValue as TreeViewItem;

            // Passing through -1 makes index 0 a real change, so the filter handler reruns for the
            // new node even when index 0 was already selected.
            FilterList.SelectedIndex = -1;
            FilterList.SelectedIndex = 0;

            // Category nodes carry a List<FileItemInfo>, while folder and root nodes carry an
            // object with a Files property, which is read here through dynamic.
            FileSearchTab.SearchItems = (NewItem.DataContext as List<FileItemInfo>) == null ? (NewItem.DataContext as dynamic).Files : NewItem.DataContext;
        }

        private void FilterListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (NewItem == null) return;
            
            IsMerged = false;

            dynamic List = null;            
            FileList.ItemsSource = null;

            if (NewItem.DataContext is FolderInfo)
            {
                List = (NewItem.DataContext as FolderInfo).Files;
            }
            else
            if (NewItem.DataContext is FileSystemInfo)
            {
                List = (NewItem.DataContext as FileSystemInfo).Files;
            }
            else
            if (NewItem.DataContext is List<FileItemInfo>)
            {
                List = NewItem.DataContext;
            }

            // Переприсвоение отображаемого значения для комбо-бокса предыдущего выделения
            if (e.RemovedItems.Count > 0)
            {
                (e.RemovedItems[0] as ComboBoxItem).Content = (e.RemovedItems[0] as ComboBoxItem).Content.ToString().Split('(')[0].Trim();
            }
            if ((FilterList.SelectedItem as ComboBoxItem)?.Content.ToString() == "Все файлы")
            {
                FileList.ItemsSource = List;
            }
            else
            {
                // The label is cut at '(' because Where runs lazily when FileList reads it, after
                // the code below has added a suffix to the label; for example ".txt (text)" gives
                // ".txt".
                FileList.ItemsSource = (List as IEnumerable<FileItemInfo>).Where(c => c.Extension == (FilterList.SelectedItem as ComboBoxItem)?.Content.ToString().Split('(')[0].Trim());
                
                // Корректировка отображения для выделенного комбо-бокса
                if (e.AddedItems.Count > 0)
                {
                    (FilterList.SelectedItem as ComboBoxItem).Content = string.Format("{0} ({1})", 
                        (e.AddedItems[0] as ComboBoxItem).Content, (e.AddedItems[0] as ComboBoxItem).ToolTip
                    );
                }
            }

            if (FileList.Items.Count == 0)
            {
                // An empty result shows one blank row dated now instead of an empty grid.
                List<FileItemInfo> ListNew = new List<FileItemInfo> { new FileItemInfo().GetFileItemInfo("", "", "", false, null, null, DateTime.Now.ToString()) };
                FileList.ItemsSource = ListNew;
                IsMerged = true;
            }
        }
    }
}
