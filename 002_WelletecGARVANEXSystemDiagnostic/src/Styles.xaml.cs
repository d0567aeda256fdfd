/*
 * Code-behind for a resource dictionary whose templates route their events here. It resizes
 * columns by capturing the mouse on a grip rectangle, using one static flag that every instance
 * shares. Clicking a column header sorts the owning ListView's default collection view and toggles
 * the direction. Each click stores that list in SourceList before Sort reads it. Context menu and
 * double-click handlers on DataGridCells read a FileItemInfo from the cell's DataContext to copy
 * text, open the file through explorer, or open its folder. Failures are written to the main
 * window's StatusReport.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Shapes;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public partial class Styles : ResourceDictionary
    {
        // Column resizing
        private static bool ResizeInProcess = false;

        /// <summary>
        /// These two fields keep the sort state between header clicks, per Styles instance, so a
        /// repeated click on the same header can reverse the direction.
        /// </summary>
        private GridViewColumnHeader _lastHeaderClicked = null;
        private ListSortDirection _lastDirection = ListSortDirection.Ascending;

        internal static System.Windows.Media.Brush ColorBrush1;
        internal static System.Windows.Media.Brush ColorBrush2;

        /// <summary>
        /// This field is reassigned on every header click, and Sort relies on it having been set
        /// first.
        /// </summary>
        private ListView SourceList;

        //  Copy to clipboard
        public static readonly RoutedCommand CopyCommand = new RoutedCommand("CopyCommand", typeof(Styles));

        public Styles()
        {
        }

        // Routines to resize tree columns 
        private void ResizeStart(object sender, MouseButtonEventArgs e)
        {
            // Only a Rectangle sender starts a resize, so any other sender leaves the flag and the
            // cursor unchanged.
            var rectangle = sender as Rectangle;
            if (rectangle != null)
            {
                ResizeInProcess = true;
                Mouse.OverrideCursor = Cursors.SizeWE;
                // Capturing the mouse keeps move and button-up events coming to the rectangle even
                // after the pointer leaves its narrow area, so ResizeEnd still runs.
                rectangle.CaptureMouse();

            }
        }

        private void ResizeOff(object sender, MouseEventArgs e)
        {
            // This clears the forced resize cursor, but it does not touch ResizeInProcess or the
            // mouse capture.
            Mouse.OverrideCursor = null;
        }

        private void ResizeEnd(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var rectangle = sender as Rectangle;
                if (rectangle != null)
                {
                    // Resetting the flag lets HeaderMouseMove set the resize cursor again.
                    ResizeInProcess = false;
                    Mouse.OverrideCursor = null;
                    rectangle.ReleaseMouseCapture();
                }
            }
            catch
            {

            }
        }



        private void HeaderMouseMove(object sender, MouseEventArgs e)
        {
            // During a drag the cursor was already set by ResizeStart, so the cursor is only
            // forced here while no resize is running.
            if (!ResizeInProcess)
                Mouse.OverrideCursor = Cursors.SizeWE;
        }

        /// <summary>
        /// Sort first level of tree items
        /// </summary>
        /// <param name="sender">GridViewCoulmnHeader object</param>
        /// <param name="e"></param>
        private void GridViewColumnHeaderClick(object sender, RoutedEventArgs e)
        {

            // This walks up the header's parents and templated parents to the ListView that owns
            // the header row, so Sort knows which list to sort.
            SourceList = (((((((sender as GridViewColumnHeader).Parent as GridViewHeaderRowPresenter).Parent as ScrollViewer).Parent as DockPanel).Parent as Grid).TemplatedParent as ScrollViewer).TemplatedParent as ListView);
            var headerClicked = e.OriginalSource as GridViewColumnHeader;
            if (headerClicked != null)
            {
                // A Padding header is the filler to the right of the last column and has no
                // Column, so it is skipped.
                if (headerClicked.Role != GridViewColumnHeaderRole.Padding)
                {
                    ListSortDirection direction;
                    // Example: the first click on column A sorts Ascending, a second click on A
                    // gives Descending, and a third gives Ascending again. A click on column B
                    // then starts B at Ascending.
                    if (headerClicked != _lastHeaderClicked)
                    {
                        direction = ListSortDirection.Ascending;
                    }
                    else
                    {
                        if (_lastDirection == ListSortDirection.Ascending)
                        {
                            direction = ListSortDirection.Descending;
                        }
                        else
                        {
                            direction = ListSortDirection.Ascending;
                        }
                    }
                    var columnBinding = headerClicked.Column.DisplayMemberBinding as Binding;
                    // The sort property is the path of the column's DisplayMemberBinding. When the
                    // column has no such binding, its header is used instead if that header is a
                    // string.
                    var sortBy = columnBinding?.Path.Path ?? headerClicked.Column.Header as string;
                    Sort(sortBy, direction);

                    if (direction == ListSortDirection.Ascending)
                    {
                        // The arrow templates come from application resources, and a missing key
                        // yields a null template.
                        headerClicked.Column.HeaderTemplate =
                          Application.Current.Resources["HeaderTemplateArrowUp"] as DataTemplate;
                    }
                    else
                    {
                        headerClicked.Column.HeaderTemplate =
                          Application.Current.Resources["HeaderTemplateArrowDown"] as DataTemplate;
                    }

                    // Сброс
                    if (_lastHeaderClicked != null && _lastHeaderClicked != headerClicked)
                    {
                        // This removes the arrow from the previously sorted column, so only the
                        // active column shows a direction.
                        _lastHeaderClicked.Column.HeaderTemplate = null;
                    }

                    _lastHeaderClicked = headerClicked;
                    _lastDirection = direction;
                }
            }
        }

        private void Sort(string sortBy, ListSortDirection direction)
        {
            // Clearing the list first means only one column sorts at a time. Refresh then
            // reapplies the order to the view over SourceList.ItemsSource.
            var dataView = CollectionViewSource.GetDefaultView(SourceList.ItemsSource);
            dataView.SortDescriptions.Clear();
            SortDescription sd = new SortDescription(sortBy, direction);
            dataView.SortDescriptions.Add(sd);
            dataView.Refresh();
        }

        private void CopyExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // This follows the menu item to its ContextMenu and then to the DataGridCell it was
            // opened on, and copies the text of the cell's TextBlock content.
            var menu = (sender as MenuItem);
            var pMenu = menu.Parent as ContextMenu;
            var cell = pMenu.PlacementTarget as DataGridCell;
            var textBlock = cell.Content as TextBlock;
            Clipboard.SetText(textBlock.Text.ToString());
        }

        private void FileMenuOpened(object sender, RoutedEventArgs e)
        {
            // The Open item is shown only for files that have content. Otherwise it is collapsed,
            // so only the other menu actions remain.
            var menu = sender as ContextMenu;
            var cell = menu.PlacementTarget as DataGridCell;
            var fInfo = cell.DataContext as FileItemInfo;
            if (fInfo.HasContent)
            {
                OpenMenu.Visibility = Visibility.Visible;
            }
            else
            {
                OpenMenu.Visibility = Visibility.Collapsed;
            }
        }

        private void CopyClick(object sender, RoutedEventArgs e)
        {
            var menu = (sender as MenuItem);
            var pMenu = menu.Parent as ContextMenu;
            var cell = pMenu.PlacementTarget as DataGridCell;
            var textBlock = cell.Content as TextBlock;
            Clipboard.SetText(textBlock.Text.ToString());
        }

        private void FolderClick(object sender, RoutedEventArgs e)
        {
            var menu = (sender as MenuItem);
            var pMenu = menu.Parent as ContextMenu;
            var cell = pMenu.PlacementTarget as DataGridCell;
            var fInfo = cell.DataContext as FileItemInfo;
            try
            {
                // This opens the folder that contains the file's LocalPath. Any exception is
                // reported in the status bar as a file-not-found message using fInfo.Path.
                var fName = new System.IO.FileInfo(fInfo.LocalPath);
                System.Diagnostics.Process.Start(fName.DirectoryName);
            }
            catch
            {
                ((MainWindow)(App.Current.MainWindow)).StatusReport.Text = $"Файл '{fInfo.Path}' не найден";
            }
        }

        /// <summary>
        /// Opens file menu command
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenClick(object sender, RoutedEventArgs e)
        {
            var menu = (sender as MenuItem);
            var pMenu = menu.Parent as ContextMenu;
            var cell = pMenu.PlacementTarget as DataGridCell;
            var fInfo = cell.DataContext as FileItemInfo;
            try
            {
                using (System.Diagnostics.Process proc = new System.Diagnostics.Process())
                {
                    // The path is quoted so explorer receives paths with spaces as one argument.
                    // WaitForExit holds this handler until the explorer process ends.
                    proc.StartInfo.FileName = "explorer";
                    proc.StartInfo.Arguments = "\"" + fInfo.LocalPath + "\"";
                    proc.Start();
                    proc.WaitForExit();
                }
            }
            catch
            {
                ((MainWindow)(App.Current.MainWindow)).StatusReport.Text = $"Файл '{fInfo.Path}' не найден";
            }
        }

        /// <summary>
        /// Overrides base doubleclick treeview behavor because of it collapses all children expanded child nodes
        /// and it's not handy when you need to use analizer.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FileDataGridCellPreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var cell = sender as DataGridCell;
            var fInfo = cell.DataContext as FileItemInfo;
            // Files that have content and whose name does not contain ".dll" are opened through
            // explorer. Every other file opens its containing folder instead, which replaces the
            // tree's default double-click behaviour.
            if (fInfo.HasContent && (!fInfo.Name.Contains(".dll")))
            {
                try
                {
                    using (System.Diagnostics.Process proc = new System.Diagnostics.Process())
                    {
                        proc.StartInfo.FileName = "explorer";
                        proc.StartInfo.Arguments = "\"" + fInfo.LocalPath + "\"";
                        proc.Start();
                        proc.WaitForExit();
                    }
                }
                catch (Exception ex)
                {
                    // In this branch a failure is logged as an Error with its stack trace, and the
                    // same message and stack trace are shown in the status bar.
                    SystemDiagnostic.ReportLogger.SendLogMessage($"{GetType().Name}: {ex.Message}\r\n{ex.StackTrace}\r\n", MessageTypes.Error);
                    ((MainWindow)(App.Current.MainWindow)).StatusReport.Text = $"{ex.Message}\r\n{ex.StackTrace}\r\n";
                }
            }
            else
            {
                try
                {
                    var fName = new System.IO.FileInfo(fInfo.LocalPath);
                    System.Diagnostics.Process.Start(fName.DirectoryName);
                }
                catch
                {
                    ((MainWindow)(App.Current.MainWindow)).StatusReport.Text = $"Файл '{fInfo.Path}' не найден";
                }
            }
        }
    }
}
