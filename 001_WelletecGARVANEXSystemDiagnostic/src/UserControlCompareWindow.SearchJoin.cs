/*
 * Finds the nodes in one of two side-by-side report trees that match the node selected in the
 * other tree, then reveals the first match. A double-click on either frame calls SearchJoin with
 * that frame's number. SearchJoin clears the JoinSearchSuit flag on every entry of TreeList1 and
 * TreeList2, flags the source node and its matches, expands the matches' parents, copies the
 * scroll position across, and selects the first match. The two helpers at the end push status text
 * and the wait cursor onto the application dispatcher.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Automation;
using System.Windows.Media.TextFormatting;
using System.Windows.Media.Effects;

namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    public partial class UserControlCompareWindow : UserControl
    {
        public void SearchJoin(int sourceTreeNum)
        {
            // Holds the last stage reached, so the logged error message names where the failure
            // happened.
            string loggerStep = "begin";
            try
            {
                loggerStep = "init";
                // Both contents are dynamic, so MyTree and SectionTree are resolved at run time.
                // If either frame has no content, the method does nothing.
                dynamic firstPage = FirstReport.Content;
                dynamic secondPage = SecondReport.Content;
                if (firstPage != null && secondPage != null)
                {
                    loggerStep = "treeSource";
                    // A value of 1 makes the first page the source and the second the target. Any
                    // other value, such as 2, reverses them.
                    TreeView _TreeSource = (sourceTreeNum != 1) ? secondPage.MyTree : firstPage.MyTree;
                    TreeView _TreeViewIn = (sourceTreeNum != 1) ? firstPage.MyTree : secondPage.MyTree;

                    loggerStep = "reset JoinSearchSuit";
                    TreeList1.ForEach(c => c.item.JoinSearchSuit = false);
                    TreeList2.ForEach(c => c.item.JoinSearchSuit = false);

                    loggerStep = "tvItem";
                    TreeViewModel _tvItem = _TreeSource.SelectedItem as TreeViewModel;

                    loggerStep = "FindSame";
                    // The matches are looked up in the target page's SectionTree, not in the
                    // source's.
                    List <TreeViewModel> _sameItems =
                        SameSearch.FindSame(_tvItem, (sourceTreeNum != 1)?firstPage.SectionTree:secondPage.SectionTree);

                    if (_sameItems.Count() > 0)
                    {
                        loggerStep = "found result";
                        TreeViewModel _SameItem = _sameItems.First();
                        _tvItem.JoinSearchSuit = true;
                        _sameItems.ForEach(c => c.JoinSearchSuit = true);
                        // Only items with a parent are expanded, which puts the matches inside
                        // open branches.
                        _sameItems.ForEach(c => { if (c.Parent != null) c.ExpandParent(); });

                        ScrollViewer sourceScrollViewer = _TreeSource.Template.FindName("_tv_scrollviewer_", _TreeSource) as ScrollViewer;
                        ScrollViewer targetScrollViewer = _TreeViewIn.Template.FindName("_tv_scrollviewer_", _TreeViewIn) as ScrollViewer;

                        loggerStep = "scrollViewer";
                        try
                        {
                            // Any exception here is ignored, for example when a template lacks the
                            // named scroll viewer and the cast gives null. The selection still
                            // goes ahead.
                            targetScrollViewer.ScrollToVerticalOffset(sourceScrollViewer.VerticalOffset);
                        }
                        catch
                        { }

                        loggerStep = "found.focus";
                        _TreeViewIn.Focus();
                        // Forces a layout pass so containers exist for the branches just expanded
                        // before the item lookup below.
                        _TreeViewIn.UpdateLayout();

                        _SameItem.IsSelected = true;

                        loggerStep = "found.find really item";
                        // If no container is found, a message box is shown instead of scrolling.
                        TreeViewItem tvSameItem = _SameItem.GetTreeViewItem(_TreeViewIn);
                        if (tvSameItem != null)
                        {
                            tvSameItem.BringIntoView();
                        }
                        else
                            MessageBox.Show("Не найден элемент TreeViewItem");
                    }
                    else
                        MessageBox.Show("Не найдено...");
                }
            }
            catch (Exception ex)
            { ReportLogger.SendLogMessage(this.GetType().Name + ": SearchJoin  step " + loggerStep + ") error: " + ex.Message); }
        }

        private void Frame1DoubleClick(object sender, RoutedEventArgs e)
        {
            SearchJoin(1);
        }

        private void Frame2DoubleClick(object sender, RoutedEventArgs e)
        {
            SearchJoin(2);
        }

        /// <summary>
        /// The Dispatcher.BeginInvoke operation is awaited. The default percento of -1 is passed
        /// through to comparer unchanged.
        /// </summary>
        public async void StatusReportText(string text, int percento = -1)
        {
            await Application.Current.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    comparer.StatusText = text;
                    comparer.Percento = percento;
                }
                ));
        }

        public async void WaitCursor(bool wait)
        {
            await System.Windows.Application.Current.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    // Setting the override to null returns control of the cursor to the elements.
                    if (wait)
                        Mouse.OverrideCursor = Cursors.Wait;
                    else
                        Mouse.OverrideCursor = null;
                }
                ));
        }

    }
}
