/*
 * Opens a debug window that shows a list of SearchRef rows in a read-only DataGrid, titled with
 * the given caption and sized 900 by 600. Show does not block, so the caller carries on.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    /// <summary>
    /// Отладочное окно с таблицей плоского списка дерева сравнения
    /// </summary>
    public static class TreeViewTable
    {
        public static void OpenTreeViewDataWindow(List<SearchRef> table, string caption)
        {
            Window window = new Window
            {
                Title = caption,
                Width = 900,
                Height = 600,
                Content = new DataGrid { ItemsSource = table, IsReadOnly = true }
            };
            window.Show();
        }
    }
}
