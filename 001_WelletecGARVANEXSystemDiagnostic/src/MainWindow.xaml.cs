/*
 * Compares two system diagnostic reports, held on the App object as Report1 and Report2, in a
 * window with a navigation tree and two page frames. CompareReports colors every tree node by
 * matching the corresponding parts of both reports. It then sets App.IsCompared and reselects the
 * current node, so that node's Selected handler swaps the frames and repaints the pages. Each
 * frame's ContentRendered handler flattens its page's tree into TreeList1 or TreeList2. The filter
 * commands hide rows in those lists by background color, per side or on both sides. A status text
 * box also feeds a timestamped event log that can be shown or hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections;
using System.Windows;
using System.Windows.Media;
using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    /// <summary>
    /// Логика взаимодействия для MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        #region Commands

        /// <summary>
        /// Routed commands for loading each report file, comparing, and filtering tree rows on the
        /// left side, the right side or both sides; each one has a matching ...Executed handler in
        /// this class.
        /// </summary>
        public static readonly RoutedCommand LoadFromFile1Command;
        public static readonly RoutedCommand LoadFromFile2Command;
        public static readonly RoutedCommand CompareFilesCommand;
        public static readonly RoutedCommand ShowUniqueLeftCommand;
        public static readonly RoutedCommand ShowIdenticalLeftCommand;
        public static readonly RoutedCommand RestoreLeftCommand;
        public static readonly RoutedCommand ShowUniqueRightCommand;
        public static readonly RoutedCommand ShowIdenticalRightCommand;
        public static readonly RoutedCommand RestoreRightCommand;
        public static readonly RoutedCommand ShowUniqueCommand;
        public static readonly RoutedCommand ShowIdenticalCommand;
        public static readonly RoutedCommand RestoreCommand;

        #endregion

        #region Constructor

        /// <summary>
        /// Shared loader; the two load commands differ only in the key string they pass to
        /// StartWorker.
        /// </summary>
        public BackgroundWorkers Workers { get; set; }

        public MainWindow()
        {
            InitializeComponent();
            // Built after InitializeComponent, so the window passed in already has its named XAML
            // elements created.
            Workers = new BackgroundWorkers(this);
        }

        #endregion

        #region EventLog

        private void StatusReportTextChanged(object sender, TextChangedEventArgs e)
        {
            // Every change to StatusReport appends one line, including a change to empty text,
            // stamped with local 24-hour time; for example "Loaded - [14:05:09]". ScrollToEnd
            // keeps the newest entry in view.
            EventLogBox.Text += $"{StatusReport.Text} - [{DateTime.Now:HH:mm:ss}]\n";
            EventLogBox.ScrollToEnd();
        }

        #endregion

        #region Events

        /// <summary>
        /// Toggles the event log between Collapsed and Visible and flips the arrow in the
        /// EventPointer label to match. A Hidden state matches neither branch, so the click does
        /// nothing.
        /// </summary>
        private void EventPointerPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (EventLogBox.Visibility == Visibility.Collapsed)
            {
                EventLogBox.Visibility = Visibility.Visible;
                EventLogBox.ScrollToEnd();
                EventPointer.Text = "События < ";
            }
            else if (EventLogBox.Visibility == Visibility.Visible)
            {
                EventLogBox.Visibility = Visibility.Collapsed;
                EventPointer.Text = "События > ";
            }
        }

        #endregion

        #region Loaders

        /// <summary>
        /// Only the key string differs from the File2 handler; CompareReports later reads whatever
        /// App.Report1 and App.Report2 hold.
        /// </summary>
        private void LoadFromFile1Executed(object sender, ExecutedRoutedEventArgs e) => Workers.StartWorker("File1");

        private void LoadFromFile2Executed(object sender, ExecutedRoutedEventArgs e) => Workers.StartWorker("File2");

        #endregion

        #region Comparer

        /// <summary>
        /// Paints each navigation node by comparing the same sub-object of both reports. The
        /// null-conditional chains let either report, or any branch of it, be missing. With Report2
        /// null, for instance, every call receives a null second argument and every node turns
        /// Crimson.
        /// </summary>
        public void CompareReports()
        {
            var report1 = ((App)Application.Current).Report1;
            var report2 = ((App)Application.Current).Report2;

            PaintTreeViewItem(report1, report2, ReportItem);

            PaintTreeViewItem(report1?.Identification, report2?.Identification, IDItem);

            PaintTreeViewItem(report1?.OperatingSystem, report2?.OperatingSystem, OSItem);

            PaintTreeViewItem(report1?.OperatingSystem?.CommonInformation, report2?.OperatingSystem?.CommonInformation, CommonItem);

            // Collections are sorted by Name before comparison because PaintTreeViewItem compares
            // index by index. Lists holding the same names in a different order, such as [B, A]
            // against [A, B], therefore line up as [A, B] on both sides.
            PaintTreeViewItem(report1?.OperatingSystem?.MicrosoftNet?.OrderBy(c => c.Name).ToList(), report2?.OperatingSystem?.MicrosoftNet?.OrderBy(c => c.Name).ToList(), NetFXItem);
            PaintTreeViewItem(report1?.OperatingSystem?.WindowsUpdates?.OrderBy(c => c.Name).ToList(), report2?.OperatingSystem?.WindowsUpdates?.OrderBy(c => c.Name).ToList(), UpdatesItem);

            PaintTreeViewItem(report1?.Environment, report2?.Environment, ENVItem);
            PaintTreeViewItem(report1?.Environment?.Variables?.OrderBy(c => c.Name).ToList(), report2?.Environment?.Variables?.OrderBy(c => c.Name).ToList(), VarItem);
            PaintTreeViewItem(report1?.Environment?.Processes?.OrderBy(c => c.Name).ToList(), report2?.Environment?.Processes?.OrderBy(c => c.Name).ToList(), ProcessesItem);
            PaintTreeViewItem(report1?.Environment?.Services?.OrderBy(c => c.Name).ToList(), report2?.Environment?.Services?.OrderBy(c => c.Name).ToList(), ServicesItem);
            PaintTreeViewItem(report1?.Environment?.InstalledProducts, report2?.Environment?.InstalledProducts, ProductsItem);
            PaintTreeViewItem(report1?.Environment?.Networks, report2?.Environment?.Networks, NetworksItem);
            PaintTreeViewItem(report1?.Environment?.KOMPAS3DX64, report2?.Environment?.KOMPAS3DX64, KOMPAS64Item);
            PaintTreeViewItem(report1?.Environment?.KOMPAS3DX86, report2?.Environment?.KOMPAS3DX86, KOMPAS86Item);
            PaintTreeViewItem(report1?.Environment?.Registry, report2?.Environment?.Registry, RegistryItem);

            PaintTreeViewItem(report1?.Hardware, report2?.Hardware, HardItem);
            PaintTreeViewItem(report1?.Hardware?.BaseBoard, report2?.Hardware?.BaseBoard, BaseBoardItem);
            PaintTreeViewItem(report1?.Hardware?.BIOS, report2?.Hardware?.BIOS, BIOSItem);
            PaintTreeViewItem(report1?.Hardware?.Processors?.OrderBy(c => c.Name).ToList(), report2?.Hardware?.Processors?.OrderBy(c => c.Name).ToList(), ProcessorsItem);
            PaintTreeViewItem(report1?.Hardware?.Memory, report2?.Hardware?.Memory, MemoryItem);
            PaintTreeViewItem(report1?.Hardware?.VideoControllers?.OrderBy(c => c.Name).ToList(), report2?.Hardware?.VideoControllers?.OrderBy(c => c.Name).ToList(), VideoItem);
            PaintTreeViewItem(report1?.Hardware?.Printers?.OrderBy(c => c.Name).ToList(), report2?.Hardware?.Printers?.OrderBy(c => c.Name).ToList(), PrinterItem);
            // Hard drives are ordered by DeviceID rather than Name, so the same rule lines them up
            // by device.
            PaintTreeViewItem(report1?.Hardware?.HardDrives?.OrderBy(c => c.DeviceID).ToList(), report2?.Hardware?.HardDrives?.OrderBy(c => c.DeviceID).ToList(), DriveItem);
            PaintTreeViewItem(report1?.Hardware?.DxDiag, report2?.Hardware?.DxDiag, DxDItem);

            PaintTreeViewItem(report1?.User, report2?.User, UserItem);
            PaintTreeViewItem(report1?.FileSystem, report2?.FileSystem, FileItem);
            PaintTreeViewItem(report1?.FileSystemSystemLogs, report2?.FileSystemSystemLogs, SystemItem);

            ((App)Application.Current).IsCompared = true;
            // IsCompared is set just before this block, and the order matters. Flipping IsSelected
            // off and on re-raises the node's Selected handler, which sees IsCompared as true and
            // repaints the freshly assigned pages. If the flag were set after the flip, that
            // handler would skip its repaint.
            if (SelectionTree?.SelectedItem is TreeViewItem treeViewItem)
            {
                treeViewItem.IsSelected = false;
                treeViewItem.IsSelected = true;
            }
            if (FirstReport.Content != null && SecondReport.Content != null)
            {
                dynamic firstFrame = FirstReport.Content;
                // The page is bound at run time, so its type must expose a CompareAndPaint method
                // that takes both frames' contents. The first page is asked to paint itself
                // against the second.
                firstFrame.CompareAndPaint(FirstReport.Content, SecondReport.Content);
            }
        }

        private void CompareFilesExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            CompareReports();
        }

        #endregion

        #region TreeList

        /// <summary>
        /// Flattened, pre-order lists of every TreeViewItem on the left and right pages. They are
        /// rebuilt on each ContentRendered and are what the filter commands walk; they stay null
        /// until the first render.
        /// </summary>
        public List<TreeViewItem> TreeList1 { get; private set; }
        public List<TreeViewItem> TreeList2 { get; private set; }

        /// <summary>
        /// Depth-first, parent before children. A root A with children B and D, where B holds C,
        /// yields [A, B, C, D]. Every entry in Items must be a TreeViewItem, or the foreach cast
        /// throws.
        /// </summary>
        private List<TreeViewItem> BuildTreeList(TreeViewItem TreeItem)
        {
            List<TreeViewItem> L = new List<TreeViewItem>();
            L.Add(TreeItem);
            if (TreeItem.HasItems)
            {
                foreach (TreeViewItem InnerItem in TreeItem.Items)
                {
                    L.AddRange(BuildTreeList(InnerItem));
                }
            }
            return L;
        }

        /// <summary>
        /// Rebuilds TreeList1 from the rendered page's Tree, syncs the other side's colors, and
        /// reapplies whichever filter mode is checked. The current content is read as dynamic, so
        /// any page type with a Tree property whose Items are TreeViewItems works here.
        /// </summary>
        private void FirstReportContentRendered(object sender, EventArgs e)
        {
            dynamic list = FirstReport.Content;
            TreeList1 = new List<TreeViewItem>();
            if (list != null)
            {
                foreach (TreeViewItem Item in (IEnumerable)list.Tree.Items)
                {
                    TreeList1.AddRange(BuildTreeList(Item));
                }
                // If no left row carries a color, including when the list is empty, the left page
                // is unpainted. Right-side colors are then cleared to Transparent, so one pane is
                // not left showing marks from a comparison the other pane lacks.
                if (!TreeList1.Any(c => c.Background != Brushes.Transparent))
                {
                    TreeList2?.ForEach(c => c.Background = Brushes.Transparent);
                }
                // Null is passed for the routed args; the filter handlers never read them.
                // Reapplying here keeps the checked mode in force on content that was just swapped
                // in.
                if (UniqueMenu.IsChecked)
                {
                    ShowUniqueExecuted(sender, null);
                }
                else if (IdenticalMenu.IsChecked)
                {
                    ShowIdenticalExecuted(sender, null);
                }
                else if (RestoreMenu.IsChecked)
                {
                    RestoreExecuted(sender, null);
                }
            }
        }

        /// <summary>
        /// Mirror of FirstReportContentRendered for the right frame. It fills TreeList2 and clears
        /// TreeList1's colors when the right page is unpainted.
        /// </summary>
        private void SecondReportContentRendered(object sender, EventArgs e)
        {
            dynamic list = SecondReport.Content;
            TreeList2 = new List<TreeViewItem>();
            if (list != null)
            {
                foreach (TreeViewItem Item in (IEnumerable)list.Tree.Items)
                {
                    TreeList2.AddRange(BuildTreeList(Item));
                }
                if (!TreeList2.Any(c => c.Background != Brushes.Transparent))
                {
                    TreeList1?.ForEach(c => c.Background = Brushes.Transparent);
                }
                if (UniqueMenu.IsChecked)
                {
                    ShowUniqueExecuted(sender, null);
                }
                else if (IdenticalMenu.IsChecked)
                {
                    ShowIdenticalExecuted(sender, null);
                }
                else if (RestoreMenu.IsChecked)
                {
                    RestoreExecuted(sender, null);
                }
            }
        }

        #endregion

        #region MenuChecker

        /// <summary>
        /// Restores every left row first, then collapses the YellowGreen (equal) rows. Rows that
        /// differ (Yellow) or are missing (Crimson) stay visible.
        /// </summary>
        private void ShowUniqueLeftExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            RestoreLeftExecuted(sender, e);
            // The match is by reference to the shared Brushes.YellowGreen instance that
            // PaintTreeViewItem assigns. A separately created brush of the same color would not be
            // hidden.
            TreeList1?.Where(c => c.Background == Brushes.YellowGreen).ToList().ForEach(c => c.Visibility = Visibility.Collapsed);
        }

        private void ShowUniqueRightExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            RestoreRightExecuted(sender, e);
            TreeList2?.Where(c => c.Background == Brushes.YellowGreen).ToList().ForEach(c => c.Visibility = Visibility.Collapsed);
        }

        private void ShowIdenticalLeftExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            RestoreLeftExecuted(sender, e);
            // Collapses the Yellow (differing) rows, leaving YellowGreen and Crimson rows visible.
            TreeList1?.Where(c => c.Background == Brushes.Yellow).ToList().ForEach(c => c.Visibility = Visibility.Collapsed);
        }

        private void ShowIdenticalRightExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            RestoreRightExecuted(sender, e);
            TreeList2?.Where(c => c.Background == Brushes.Yellow).ToList().ForEach(c => c.Visibility = Visibility.Collapsed);
        }

        /// <summary>
        /// Makes every left row visible again; it does nothing before the first render, while
        /// TreeList1 is null.
        /// </summary>
        private void RestoreLeftExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            TreeList1?.ForEach(c => c.Visibility = Visibility.Visible);
        }

        private void RestoreRightExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            TreeList2?.ForEach(c => c.Visibility = Visibility.Visible);
        }

        /// <summary>
        /// Clears any earlier filter before applying the new one, so rows hidden by a previous
        /// Identical filter come back first. It then sets the three mode items so that only Unique
        /// is checked. Only sides whose Left/Right menu item is checked are filtered; an unchecked
        /// side keeps whatever visibility it had.
        /// </summary>
        private void ShowUniqueExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            RestoreExecuted(sender, e);
            RestoreMenu.IsChecked = false;
            IdenticalMenu.IsChecked = false;
            UniqueMenu.IsChecked = true;
            if (LeftItemMenu.IsChecked) ShowUniqueLeftExecuted(sender, e);
            if (RightItemMenu.IsChecked) ShowUniqueRightExecuted(sender, e);
        }

        /// <summary>
        /// Same sequence as ShowUniqueExecuted, but it leaves only Identical checked and hides
        /// Yellow rows on the checked sides.
        /// </summary>
        private void ShowIdenticalExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            RestoreExecuted(sender, e);
            RestoreMenu.IsChecked = false;
            IdenticalMenu.IsChecked = true;
            UniqueMenu.IsChecked = false;
            if (LeftItemMenu.IsChecked) ShowIdenticalLeftExecuted(sender, e);
            if (RightItemMenu.IsChecked) ShowIdenticalRightExecuted(sender, e);
        }

        /// <summary>
        /// Marks Restore as the only checked mode and unhides rows on the checked sides. The other
        /// two modes call this first as their reset step.
        /// </summary>
        private void RestoreExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            RestoreMenu.IsChecked = true;
            IdenticalMenu.IsChecked = false;
            UniqueMenu.IsChecked = false;
            if (LeftItemMenu.IsChecked) RestoreLeftExecuted(sender, e);
            if (RightItemMenu.IsChecked) RestoreRightExecuted(sender, e);
        }

        #endregion

        #region HierarchyPainter

        /// <summary>
        /// Sets the node background to one of three brushes. Crimson means one side is null or the
        /// two collections differ in count; Yellow means a value or an element at some index
        /// differs; YellowGreen means equal. The comparisons use whatever == and != the runtime
        /// types define.
        /// </summary>
        private void PaintTreeViewItem(dynamic o1, dynamic o2, TreeViewItem t)
        {
            if ((o1 == null) || (o2 == null))
            {
                t.Background = Brushes.Crimson;
            }
            else
            {
                if ((o1 is IEnumerable) && (o2 is IEnumerable))
                {
                    // A count mismatch wins over element differences: lists of 3 and 4 items are
                    // Crimson even if the first 3 match.
                    if (o1.Count != o2.Count)
                    {
                        t.Background = Brushes.Crimson;
                        return;
                    }

                    // Stops at the first differing index. [a, b] against [a, c] turns Yellow at
                    // index 1, and only a full pass with no difference reaches YellowGreen.
                    for (int i = 0; i < o1.Count; i++)
                    {
                        if (o1[i] != o2[i])
                        {
                            t.Background = Brushes.Yellow;
                            return;
                        }
                    }
                    t.Background = Brushes.YellowGreen;
                }
                else if (o1 == o2)
                {
                    t.Background = Brushes.YellowGreen;
                }
                else
                {
                    t.Background = Brushes.Yellow;
                }
            }
        }

        #endregion

        #region Selector

        /// <summary>
        /// Each selector shows the page pair stored statically on App for its node, with the first
        /// report on the left and the second on the right. Only after CompareReports has run does
        /// it repaint the pair via the left page's CompareAndPaint.
        /// </summary>
        private void IDItemSelected(object sender, RoutedEventArgs e)
        {
            FirstReport.Content = App.ID1;
            SecondReport.Content = App.ID2;
            // The check reads the instance flag on the running App, while the pages themselves are
            // static members.
            if (((App)Application.Current).IsCompared) App.ID1.CompareAndPaint(App.ID1, App.ID2);
        }

        private void OSItemSelected(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// The same pattern applies for the operating system's common information pages.
        /// </summary>
        private void CommonItemSelected(object sender, RoutedEventArgs e)
        {
            FirstReport.Content = App.OS_Com1;
            SecondReport.Content = App.OS_Com2;
            if (((App)Application.Current).IsCompared) App.OS_Com1.CompareAndPaint(App.OS_Com1, App.OS_Com2);
        }

        private void NetFXItemSelected(object sender, RoutedEventArgs e)
        {
            FirstReport.Content = App.OS_Net1;
            SecondReport.Content = App.OS_Net2;
            if (((App)Application.Current).IsCompared) App.OS_Net1.CompareAndPaint(App.OS_Net1, App.OS_Net2);
        }

        private void UpdatesItemSelected(object sender, RoutedEventArgs e)
        {
            FirstReport.Content = App.OS_Upd1;
            SecondReport.Content = App.OS_Upd2;
            if (((App)Application.Current).IsCompared) App.OS_Upd1.CompareAndPaint(App.OS_Upd1, App.OS_Upd2);
        }

        private void ENVItemSelected(object sender, RoutedEventArgs e)
        {

        }

        private void VarItemSelected(object sender, RoutedEventArgs e)
        {
            FirstReport.Content = App.Env_Var1;
            SecondReport.Content = App.Env_Var2;
            if (((App)Application.Current).IsCompared) App.Env_Var1.CompareAndPaint(App.Env_Var1, App.Env_Var2);
        }

        private void ProcessesItemSelected(object sender, RoutedEventArgs e)
        {
            FirstReport.Content = App.Env_Proc1;
            SecondReport.Content = App.Env_Proc2;
            if (((App)Application.Current).IsCompared) App.Env_Proc1.CompareAndPaint(App.Env_Proc1, App.Env_Proc2);
        }

        private void ServicesItemSelected(object sender, RoutedEventArgs e)
        {
            FirstReport.Content = App.Env_Serv1;
            SecondReport.Content = App.Env_Serv2;
            if (((App)Application.Current).IsCompared) App.Env_Serv1.CompareAndPaint(App.Env_Serv1, App.Env_Serv2);
        }

        private void ProductsItemSelected(object sender, RoutedEventArgs e)
        {
            FirstReport.Content = App.Env_Prod1;
            SecondReport.Content = App.Env_Prod2;
            if (((App)Application.Current).IsCompared) App.Env_Prod1.CompareAndPaint(App.Env_Prod1, App.Env_Prod2);
        }

        /// <summary>
        /// The same pattern applies for the network pages; the handlers from here to the end differ
        /// only in the App page pair they show.
        /// </summary>
        private void NetworksItemSelected(object sender, RoutedEventArgs e)
        {
            FirstReport.Content = App.Env_Net1;
            SecondReport.Content = App.Env_Net2;
            if (((App)Application.Current).IsCompared) App.Env_Net1.CompareAndPaint(App.Env_Net1, App.Env_Net2);
        }

        private void KOMPAS64ItemSelected(object sender, RoutedEventArgs e)
        {
            FirstReport.Content = App.Env_K641;
            SecondReport.Content = App.Env_K642;
            if (((App)Application.Current).IsCompared) App.Env_K641.CompareAndPaint(App.Env_K641, App.Env_K642);
        }

        private void KOMPAS86ItemSelected(object sender, RoutedEventArgs e)
        {
            FirstReport.Content = App.Env_K861;
            SecondReport.Content = App.Env_K862;
            if (((App)Application.Current).IsCompared) App.Env_K861.CompareAndPaint(App.Env_K861, App.Env_K862);
        }

        private void RegistryItemSelected(object sender, RoutedEventArgs e)
        {
            FirstReport.Content = App.Env_Reg1;
            SecondReport.Content = App.Env_Reg2;
            if (((App)Application.Current).IsCompared) App.Env_Reg1.CompareAndPaint(App.Env_Reg1, App.Env_Reg2);
        }

        private void BaseBoardItemSelected(object sender, RoutedEventArgs e)
        {
            FirstReport.Content = App.Hard_Base1;
            SecondReport.Content = App.Hard_Base2;
            if (((App)Application.Current).IsCompared) App.Hard_Base1.CompareAndPaint(App.Hard_Base1, App.Hard_Base2);
        }

        private void BIOSItemSelected(object sender, RoutedEventArgs e)
        {
            FirstReport.Content = App.Hard_BIOS1;
            SecondReport.Content = App.Hard_BIOS2;
            if (((App)Application.Current).IsCompared) App.Hard_BIOS1.CompareAndPaint(App.Hard_BIOS1, App.Hard_BIOS2);
        }

        private void ProcessorsItemSelected(object sender, RoutedEventArgs e)
        {
            FirstReport.Content = App.Hard_Proc1;
            SecondReport.Content = App.Hard_Proc2;
            if (((App)Application.Current).IsCompared) App.Hard_Proc1.CompareAndPaint(App.Hard_Proc1, App.Hard_Proc2);
        }

        private void MemoryItemSelected(object sender, RoutedEventArgs e)
        {
            FirstReport.Content = App.Hard_Mem1;
            SecondReport.Content = App.Hard_Mem2;
            if (((App)Application.Current).IsCompared) App.Hard_Mem1.CompareAndPaint(App.Hard_Mem1, App.Hard_Mem2);
        }

        private void VideoItemSelected(object sender, RoutedEventArgs e)
        {
            FirstReport.Content = App.Hard_Vid1;
            SecondReport.Content = App.Hard_Vid2;
            if (((App)Application.Current).IsCompared) App.Hard_Vid1.CompareAndPaint(App.Hard_Vid1, App.Hard_Vid2);
        }

        private void PrinterItemSelected(object sender, RoutedEventArgs e)
        {
            FirstReport.Content = App.Hard_Print1;
            SecondReport.Content = App.Hard_Print2;
            if (((App)Application.Current).IsCompared) App.Hard_Print1.CompareAndPaint(App.Hard_Print1, App.Hard_Print2);
        }

        private void DriveItemSelected(object sender, RoutedEventArgs e)
        {
            FirstReport.Content = App.Hard_Drive1;
            SecondReport.Content = App.Hard_Drive2;
            if (((App)Application.Current).IsCompared) App.Hard_Drive1.CompareAndPaint(App.Hard_Drive1, App.Hard_Drive2);
        }

        private void DxDItemSelected(object sender, RoutedEventArgs e)
        {
            FirstReport.Content = App.Hard_DxD1;
            SecondReport.Content = App.Hard_DxD2;
            if (((App)Application.Current).IsCompared) App.Hard_DxD1.CompareAndPaint(App.Hard_DxD1, App.Hard_DxD2);
        }

        private void UserItemSelected(object sender, RoutedEventArgs e)
        {
            FirstReport.Content = App.User1;
            SecondReport.Content = App.User2;
            if (((App)Application.Current).IsCompared) App.User1.CompareAndPaint(App.User1, App.User2);
        }

        private void FileItemSelected(object sender, RoutedEventArgs e)
        {
            FirstReport.Content = App.File_File1;
            SecondReport.Content = App.File_File2;
            if (((App)Application.Current).IsCompared) App.File_File1.CompareAndPaint(App.File_File1, App.File_File2);
        }

        private void SystemItemSelected(object sender, RoutedEventArgs e)
        {
            FirstReport.Content = App.File_Sys1;
            SecondReport.Content = App.File_Sys2;
            if (((App)Application.Current).IsCompared) App.File_Sys1.CompareAndPaint(App.File_Sys1, App.File_Sys2);
        }

        /// <summary>
        /// The same pattern applies for the monitor pages, using App.Hard_Mon1 and App.Hard_Mon2.
        /// </summary>
        private void MonitorItemSelected(object sender, RoutedEventArgs e)
        {
            FirstReport.Content = App.Hard_Mon1;
            SecondReport.Content = App.Hard_Mon2;
            if (((App)Application.Current).IsCompared) App.Hard_Mon1.CompareAndPaint(App.Hard_Mon1, App.Hard_Mon2);
        }

        #endregion
    }
}
