/*
 * Code-behind for a WPF resource dictionary that handles events raised by the templates defined in
 * it. A column header click sorts the owning ListView's default collection view on that one
 * column. Repeat clicks toggle the direction, and arrow header templates are swapped to match.
 * Context menu and double-click handlers on DataGrid cells work on the cell's TextBlock text or
 * its FileItemInfo. They copy text to the clipboard, open the file's folder, or write the stored
 * content to a temporary file and open it. Sort state lives in fields of this dictionary instance,
 * not per list.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    public partial class Styles : ResourceDictionary
    {
        /// <summary>
        /// The header sorted last and its direction together decide whether the next click toggles
        /// the direction or restarts at ascending.
        /// </summary>
        private GridViewColumnHeader _lastHeaderClicked = null;
        private System.ComponentModel.ListSortDirection _lastDirection = System.ComponentModel.ListSortDirection.Ascending;
        /// <summary>
        /// The ListView found from the latest header click, used by Sort; it is reassigned on every
        /// click.
        /// </summary>
        private ListView SourceList;
        public static readonly RoutedCommand CopyCommand = new RoutedCommand();
        private void GridViewColumnHeaderClick(object sender, RoutedEventArgs e)
        {
            // Reaches the ListView by walking the exact parent chain of the header's template: row
            // presenter, ScrollViewer, DockPanel, Grid, then two templated parents. If the
            // template nests differently, a step yields null and SourceList ends up null.
            var sourcePanel = (((sender as GridViewColumnHeader)?.Parent as GridViewHeaderRowPresenter)?.Parent as ScrollViewer)?.Parent as DockPanel;
            SourceList = ((sourcePanel?.Parent as Grid)?.TemplatedParent as ScrollViewer)?.TemplatedParent as ListView;
            var headerClicked = e.OriginalSource as GridViewColumnHeader;
            if (headerClicked != null)
            {
                // The Padding header fills the space to the right of the last column and is
                // ignored.
                if (headerClicked.Role != GridViewColumnHeaderRole.Padding)
                {
                    System.ComponentModel.ListSortDirection direction;
                    // A new column always starts ascending; clicking the same column again flips
                    // the direction.
                    if (headerClicked != _lastHeaderClicked)
                    {
                        direction = System.ComponentModel.ListSortDirection.Ascending;
                    }
                    else
                    {
                        if (_lastDirection == System.ComponentModel.ListSortDirection.Ascending)
                        {
                            direction = System.ComponentModel.ListSortDirection.Descending;
                        }
                        else
                        {
                            direction = System.ComponentModel.ListSortDirection.Ascending;
                        }
                    }

                    Binding binding = headerClicked.Column.DisplayMemberBinding as Binding;
                    // The sort key is the binding path of the column's DisplayMemberBinding, e.g.
                    // "Name" for {Binding Name}. A column without one falls back to its header,
                    // when that header is a string.
                    string sortBy = binding?.Path.Path ?? headerClicked.Column.Header as string;

                    Sort(sortBy, direction);

                    if (direction == System.ComponentModel.ListSortDirection.Ascending)
                    {
                        // The arrow templates come from application-level resources. A missing key
                        // gives null, and the header then shows its default look.
                        headerClicked.Column.HeaderTemplate = Application.Current.Resources["HeaderTemplateArrowUp"] as DataTemplate;
                    }
                    else
                    {
                        headerClicked.Column.HeaderTemplate = Application.Current.Resources["HeaderTemplateArrowDown"] as DataTemplate;
                    }

                    // Remove arrow from previously sorted header 
                    if (_lastHeaderClicked != null && _lastHeaderClicked != headerClicked)
                    {
                        _lastHeaderClicked.Column.HeaderTemplate = null;
                    }


                    // Stored after the templates are swapped, so the next click can compare
                    // against this header.
                    _lastHeaderClicked = headerClicked;
                    _lastDirection = direction;
                }
            }
        }

        private void Sort(string sortBy, System.ComponentModel.ListSortDirection direction)
        {
            // Sorting goes through the default view of ItemsSource, so the source collection keeps
            // its own order. Clearing first leaves a single sort key, so columns never combine.
            System.ComponentModel.ICollectionView dataView = CollectionViewSource.GetDefaultView(SourceList.ItemsSource);
            dataView.SortDescriptions.Clear();
            System.ComponentModel.SortDescription sd = new System.ComponentModel.SortDescription(sortBy, direction);
            dataView.SortDescriptions.Add(sd);
            dataView.Refresh();
        }



        #region HandleExecutedCopy
        /// <summary>
        /// Copies the text of the DataGrid cell the context menu was opened on. It expects the menu
        /// item to sit directly in the ContextMenu and the cell content to be a TextBlock.
        /// </summary>
        void CopyExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            MenuItem s = sender as MenuItem;
            var parentCont = s.Parent as ContextMenu;
            var parentCell = parentCont.PlacementTarget as DataGridCell;

            var cellTextBlock = parentCell.Content as TextBlock;
            Clipboard.SetText(cellTextBlock.Text.ToString());
        }
        #endregion HandleExecutedCopy

        /// <summary>
        /// The Open item is shown only when the row's FileItemInfo carries Content that can be
        /// written out.
        /// </summary>
        private void FileMenuOpened(object sender, RoutedEventArgs e)
        {
            ContextMenu cm = sender as ContextMenu;
            DataGridCell cell = cm.PlacementTarget as DataGridCell;
            FileItemInfo file = cell.DataContext as FileItemInfo;
            if (file.Content != null)
            {
                OpenMenu.Visibility = Visibility.Visible;
            }
            else
            {
                OpenMenu.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The same clipboard copy as CopyExecuted, wired as a plain Click handler instead of the
        /// routed command.
        /// </summary>
        private void CopyClick(object sender, RoutedEventArgs e)
        {
            MenuItem s = sender as MenuItem;
            var parentCont = s.Parent as ContextMenu;
            var parentCell = parentCont.PlacementTarget as DataGridCell;
            var cellTextBlock = parentCell.Content as TextBlock;
            Clipboard.SetText(cellTextBlock.Text.ToString());
        }

        private void FolderClick(object sender, RoutedEventArgs e)
        {
            MenuItem s = sender as MenuItem;
            var parentCont = s.Parent as ContextMenu;
            var parentCell = parentCont.PlacementTarget as DataGridCell;
            FileItemInfo file = parentCell.DataContext as FileItemInfo;
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(file.Path);
            try
            {
                // Starting a directory path through the shell opens it in the file browser. Any
                // failure shows a not-found message naming the directory.
                System.Diagnostics.Process.Start(fileInfo.DirectoryName);
            }
            catch
            {
                MessageBox.Show("Файл '" + System.IO.Path.GetDirectoryName(file.Path) + "' не найден");
            }
        }

        private void OpenClick(object sender, RoutedEventArgs e)
        {
            MenuItem s = sender as MenuItem;
            var parentCont = s.Parent as ContextMenu;
            var parentCell = parentCont.PlacementTarget as DataGridCell;
            FileItemInfo file = parentCell.DataContext as FileItemInfo;

            try
            {
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(file.Path);
                // Uses the original file name in the temp folder, so the file's extension decides
                // which program opens it. An existing temp file with that name is overwritten.
                var fn = System.IO.Path.Combine(System.IO.Path.GetTempPath(), fileInfo.Name);
                System.IO.File.WriteAllText(fn, file.Content);

                var pr = System.Diagnostics.Process.Start(fn);
                // Blocks the UI thread until the started program exits, so the temp file is
                // deleted only after it is closed. A viewer that was already running gives no
                // process, and the file stays for it.
                if (pr != null)
                {
                    pr.WaitForExit();

                    System.IO.File.Delete(fn);
                }
            }
            catch
            {
                MessageBox.Show("Файл '" + System.IO.Path.GetDirectoryName(file.Path) + "' не найден");
            }
        }

        /// <summary>
        /// A double-click opens the stored content the same way as OpenClick when there is any.
        /// Otherwise it opens the folder of the file on disk, but only if the file still exists.
        /// </summary>
        private void FileDataGridCellPreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DataGridCell cell = sender as DataGridCell;
            FileItemInfo file = cell.DataContext as FileItemInfo;
            if (file.HasContent)
            {
                try
                {
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(file.Path);
                    var fn = System.IO.Path.Combine(System.IO.Path.GetTempPath(), fileInfo.Name);
                    System.IO.File.WriteAllText(fn, file.Content);

                    var pr = System.Diagnostics.Process.Start(fn);
                    if (pr != null)
                    {
                        pr.WaitForExit();

                        System.IO.File.Delete(fn);
                    }
                }
                catch
                {
                    MessageBox.Show("Файл '" + System.IO.Path.GetDirectoryName(file.Path) + "' не найден");
                }
            }
            else
            {
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(file.Path);
                if (fileInfo.Exists)
                {
                    System.Diagnostics.Process.Start(fileInfo.DirectoryName);
                }
                else
                {
                    // This message names the full file path, unlike the other handlers, which show
                    // only the directory.
                    MessageBox.Show("Файл '" + file.Path + "' не найден");
                }
            }
        }
    }
}
