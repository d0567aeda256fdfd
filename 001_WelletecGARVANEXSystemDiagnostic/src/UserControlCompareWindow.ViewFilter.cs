/*
 * Builds the second report's flattened tree list for a section and filters the tree items of both
 * report panes, either by comparison colour or by search result. Each Show command first makes
 * every item on a side visible, then collapses items by their background brush. A command only
 * touches the sides whose Left/Right menu items are checked. Each of the three filter commands
 * leaves exactly one of the Unique/Identical/Restore menu items checked, and the content-rendered
 * handlers replay that choice after a report renders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using NLog;
using System.Windows.Input;
using static Welletec.GARVANEX.SystemDiagnosticComparer.Comparer;
using DataGridRow = System.Windows.Controls.DataGridRow;


namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    /// <summary>
    /// Логика взаимодействия для UserControlCompareWindow.xaml
    /// </summary>
    public partial class UserControlCompareWindow : System.Windows.Controls.UserControl
    {

        /// <summary>
        /// Caches per section: a non-empty tvaList is reused as is, otherwise the list is built
        /// from o2's tree and then from o22's. If o2 is null, TreeList2 is left unchanged. First()
        /// throws when no section in Sections2 has this name.
        /// </summary>
        public void FillTreeList2(string sectionName, dynamic o2, dynamic o22 = null)
        {

            if (o2 != null)
            {
                IndexSection currentSection2 = Sections2.Where(c => c.Name == sectionName).First();
                if (currentSection2.tvaList.Count() > 0)
                {
                    TreeList2 = currentSection2.tvaList;
                }
                else
                {
                    TreeList2 = new List<TreeViewItemAdvanced>();
                    // idx2 is passed by ref, so the o22 loop continues from the value the o2 loop
                    // left rather than restarting at SectionIndex.
                    int idx2 = currentSection2.SectionIndex;
                    foreach (TreeViewModel item in o2.SectionTree)
                        TreeList2.AddRange(BuildTreeList(item, sectionName, ref idx2));
                    if (o22 != null)
                    {
                        foreach (TreeViewModel item in o22.SectionTree)
                            TreeList2.AddRange(BuildTreeList(item, sectionName, ref idx2));
                    }
                    // If both trees produced no items, the stored list is empty and the Count()
                    // check above makes the next call rebuild it.
                    currentSection2.tvaList = TreeList2;
                }
            }

        }

        private void FirstReportContentRendered(object sender, EventArgs e)
        {
            // While a search is active, the search filter owns visibility, so the menu filter is
            // not reapplied over it.
            if (comparer.SearchIsActive) return;
            if (FirstReport.Content != null)
            {
                if (UniqueMenu.IsChecked)
                {
                    // Event args are passed as null; the filter methods only forward them.
                    ShowUniqueExecuted(sender, null);
                }
                else if (IdenticalMenu.IsChecked) { ShowIdenticalExecuted(sender, null); }
                else if (RestoreMenu.IsChecked) { RestoreExecuted(sender, null); }
            }
        }

        private void SecondReportContentRendered(object sender, EventArgs e)
        {
            if (comparer.SearchIsActive) return;
            if (SecondReport.Content != null)
            {
                if (UniqueMenu.IsChecked)
                {
                    ShowUniqueExecuted(sender, null);
                }
                else if (IdenticalMenu.IsChecked) { ShowIdenticalExecuted(sender, null); }
                else if (RestoreMenu.IsChecked) { RestoreExecuted(sender, null); }
            }
        }

        private void ShowUniqueLeftExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Restore first, so items hidden by an earlier filter reappear before the new filter
            // is applied.
            RestoreLeftExecuted(sender, e);
            // Unique view hides items painted with eqvBrush, the matching ones. ToList() snapshots
            // the matches before visibility is changed.
            TreeList1?.Where(c => c.item.Background == eqvBrush).ToList().ForEach(c => c.item.Visibility = Visibility.Collapsed);
        }

        private void ShowUniqueRightExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            RestoreRightExecuted(sender, e);
            TreeList2?.Where(c => c.item.Background == eqvBrush).ToList().ForEach(c => c.item.Visibility = Visibility.Collapsed);
        }

        private void ShowIdenticalLeftExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            RestoreLeftExecuted(sender, e);
            // Identical view is the inverse: it hides both differing (noEqvBrush) and not-found
            // (noFoundBrush) items.
            TreeList1?.Where(c => c.item.Background == noEqvBrush || c.item.Background == noFoundBrush).ToList().ForEach(c => c.item.Visibility = Visibility.Collapsed);
        }

        private void ShowIdenticalRightExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            RestoreRightExecuted(sender, e);
            TreeList2?.Where(c => c.item.Background == noEqvBrush || c.item.Background == noFoundBrush).ToList().ForEach(c => c.item.Visibility = Visibility.Collapsed);
        }

        private void RestoreLeftExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            TreeList1?.ForEach(c => c.item.Visibility = Visibility.Visible);
        }

        private void RestoreRightExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            TreeList2?.ForEach(c => c.item.Visibility = Visibility.Visible);
        }

        private void ShowUniqueExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Restoring runs before the check flags are reset. RestoreExecuted itself checks
            // RestoreMenu, which the next line clears again.
            RestoreExecuted(sender, e);
            RestoreMenu.IsChecked = false;
            IdenticalMenu.IsChecked = false;
            UniqueMenu.IsChecked = true;
            if (LeftItemMenu.IsChecked)
                ShowUniqueLeftExecuted(sender, e);
            if (RightItemMenu.IsChecked)
                ShowUniqueRightExecuted(sender, e);
        }

        private void ShowIdenticalExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            RestoreExecuted(sender, e);
            RestoreMenu.IsChecked = false;
            IdenticalMenu.IsChecked = true;
            UniqueMenu.IsChecked = false;
            if (LeftItemMenu.IsChecked)
                ShowIdenticalLeftExecuted(sender, e);
            if (RightItemMenu.IsChecked)
                ShowIdenticalRightExecuted(sender, e);
        }

        private void RestoreExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            RestoreMenu.IsChecked = true;
            IdenticalMenu.IsChecked = false;
            UniqueMenu.IsChecked = false;
            if (LeftItemMenu.IsChecked)
                RestoreLeftExecuted(sender, e);
            if (RightItemMenu.IsChecked)
                RestoreRightExecuted(sender, e);
        }

        private async void ShowSearchedItems1(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
               // Nothing happens unless switch1 is set.
               if (switch1)
            {
                RestoreLeftExecuted(sender, e);
                // The section is taken from the header text of the selected node in SelectionTree.
                // With no selected TreeViewItem, the cast yields null and this line throws.
                string sectionName = (SelectionTree.SelectedItem as System.Windows.Controls.TreeViewItem).Header.ToString();
                IndexSection currentSection = GetSection1(sectionName);
                // Список id найденных элементов текущей секции, включаю элементы с найдеными наследниками 
                List<IndexItem> foundList1 = new List<IndexItem>();
                StatusReportText($"Выполняется вывод результатов поиска секции {currentSection.Name} первого отчета", -1);
                await Task.Run(() =>
                    {
                        // Matches are items of this section that satisfy the search themselves or,
                        // per the comment above, have a matching descendant, so their ancestor
                        // path stays reachable.
                        foundList1 = IndexList1.Where(p => p.Section == currentSection.SectionIndex && (p.SearchSuit || p.SearchAncestorSuit)).ToList();
                        // All found items are expanded, so a matching descendant is shown inside
                        // its opened parents.
                        TreeList1?.Where(c => foundList1.Any(f => f.Index == c.Index)).ToList().ForEach(r => r.item.IsExpanded = true);
                        // Only direct matches get SearchSuit, so ancestors are shown without being
                        // marked as hits.
                        TreeList1?.Where(c => foundList1.Any(p => p.Index == c.Index && p.SearchSuit)).ToList().ForEach(v => v.item.SearchSuit = true);
                        // Everything is collapsed first, then only found items are made visible
                        // again on the next line.
                        TreeList1?.ForEach(c => c.item.Visibility = Visibility.Collapsed);
                        TreeList1?.Where(c => foundList1.Any(p => p.Index == c.Index)).ToList().ForEach(v => v.item.Visibility = Visibility.Visible);
                        // Marks the section so other code can tell its view is currently
                        // search-filtered.
                        currentSection.IsFiltered = true;
                    });
                
            }
        }
    }
}
