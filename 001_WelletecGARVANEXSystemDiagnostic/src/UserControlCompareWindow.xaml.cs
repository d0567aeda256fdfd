/*
 * Hosts a side-by-side comparison of two diagnostic reports, with the left side numbered 1 and the
 * right side numbered 2. A Comparer instance is the DataContext, and each side keeps its own index
 * list and section list. Loading a report file goes through a routed command: any active search is
 * stopped, a dialog is shown, and then the shared BackgroundWorkers object is started with a side
 * key. Resetting one side puts the other side's sections back to visible, unpainted and
 * uncompared. Status text changes are copied with a time stamp into a log box that can be
 * collapsed.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Welletec.GARVANEX.SystemDiagnostic;
using Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeModel;
using Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeModel.Env;
using Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeModel.File;
using Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeModel.Hard;
using Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeModel.OS;
using Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeModel.User;
using Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeView;

namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    /// <summary>
    /// Interaction logic for UserControlCompareWindow.xaml
    /// </summary>
    public partial class UserControlCompareWindow : UserControl
    {
        /// <summary>
        /// Bound as the DataContext in the constructor and in Clear, so XAML bindings read this
        /// object; replacing it without resetting DataContext would leave the bindings on the old
        /// instance.
        /// </summary>
        public Comparer comparer;

        public System.Windows.Window mainWindow;
        /// <summary>
        /// Shared by all instances and increased once per construction, so the first control built
        /// gets myInstance 1, the second gets 2, and so on.
        /// </summary>
        private static int counter = 0;
        public int myInstance;

        #region NEW_DESIGN_TREE

        /// <summary>
        /// Tree models for the first report; the fields ending in 2 below hold the same set of
        /// models for the second report.
        /// </summary>
        private NewTreeModelID _treeModelID;
        private NewTreeModelUser _treeModelUser;
        private NewTreeModelOS _treeModelOS;
        private NewTreeModelEnviront _treeModelEnv;
        private NewTreeModelHard _treeModelHard;
        private NewTreeModelFileSystem _treeModelFile;
        private NewTreeModelEventLog _treeModelLog;
        
        private NewTreeView _treeView;


        private NewTreeModelID _treeModelID2;
        private NewTreeModelUser _treeModelUser2;
        private NewTreeModelOS _treeModelOS2;
        private NewTreeModelEnviront _treeModelEnv2;
        private NewTreeModelHard _treeModelHard2;
        private NewTreeModelFileSystem _treeModelFile2;
        private NewTreeModelEventLog _treeModelLog2;
        
        private NewTreeView _treeView2;    

        #endregion

        #region NEW_DESIGN_COMMANDS

        /// <summary>
        /// The commands are static, so XAML command bindings can refer to them without an instance;
        /// the Executed handlers for the two load commands appear at the end of the class.
        /// </summary>
        public static readonly RoutedCommand LoadFromFile1Command = new RoutedCommand();
        public static readonly RoutedCommand LoadFromFile2Command = new RoutedCommand();

        public static readonly RoutedCommand SearchCommand = new RoutedCommand();
        public static readonly RoutedCommand CompareFilesCommand = new RoutedCommand();
        public static readonly RoutedCommand ShowUniqueLeftCommand = new RoutedCommand();
        public static readonly RoutedCommand ShowIdenticalLeftCommand = new RoutedCommand();
        public static readonly RoutedCommand RestoreLeftCommand = new RoutedCommand();

        public static readonly RoutedCommand ShowUniqueRightCommand = new RoutedCommand();
        public static readonly RoutedCommand ShowIdenticalRightCommand = new RoutedCommand();
        public static readonly RoutedCommand RestoreRightCommand = new RoutedCommand();

        public static readonly RoutedCommand ShowUniqueCommand = new RoutedCommand();
        public static readonly RoutedCommand ShowIdenticalCommand = new RoutedCommand();
        public static readonly RoutedCommand RestoreCommand = new RoutedCommand();

        public static readonly RoutedCommand StopSearchCommand = new RoutedCommand();

        #endregion

        #region SYNCHRONIZATION

        /// <summary>
        /// Created in the constructor with the window and this control, and used by the load
        /// handlers to start file loading by key.
        /// </summary>
        public BackgroundWorkers Workers { get; set; }

        public List<TreeViewItemAdvanced> TreeList1 { get; private set; }
        public List<TreeViewItemAdvanced> TreeList2 { get; private set; }

        public List<IndexItem> IndexList1 { get; private set; }
        public List<IndexItem> IndexList2 { get; private set; }

        public List<IndexSection> Sections1 { get; private set; }
        public List<IndexSection> Sections2 { get; private set; }

        /// <summary>
        /// Passed as the path argument of each load worker; it starts out empty.
        /// </summary>
        private string _patch = "";
        
        // Окно с информацией
        private Twister busyWindow = null;
        private object busyWindowSync = new object();

        #endregion

        public UserControlCompareWindow()
        {
            // Created before InitializeComponent, so the comparer already exists when the
            // XAML-built parts are set up.
            comparer = new Comparer();

            // Инициализация данных компонентов из xaml-файла
            InitializeComponent();

            counter++;
            myInstance = counter;

            // Привязка окна
            // начало работы
            mainWindow = Window.GetWindow(this);
            // Window.GetWindow can return null for a control that is not yet inside a window, so
            // the title is set only when a window is found.
            if (mainWindow != null) mainWindow.Title = "Сравнение отчетов диагностической информации";

            // BackgroundWorker
            Workers = new BackgroundWorkers(mainWindow, this);

            // All four lists start empty rather than null, so Clear, ResetLeft and GetSection1 can
            // count or clear them right after construction.
            IndexList1 = new List<IndexItem>();
            IndexList2 = new List<IndexItem>();
            Sections1 = new List<IndexSection>();
            Sections2 = new List<IndexSection>();

            DataContext = comparer;
        }

        /// <summary>
        /// Полная очистка
        /// </summary>
        public void Clear()
        {
            // New list objects are assigned instead of clearing the old ones, so any code still
            // holding the old lists keeps their contents; TreeList1 and TreeList2 are left as they
            // are.
            IndexList1 = new List<IndexItem>();
            IndexList2 = new List<IndexItem>();

            Sections1 = new List<IndexSection>();
            Sections2 = new List<IndexSection>();

            comparer = new Comparer();
            DataContext = comparer;
        }

        public UserControlCompareWindow(string filePath) : this()
        {
            // ComparerStartup runs first, then OnReportLoad1 builds the left side.
            comparer.ComparerStartup(filePath);
            // The report from the path goes through the same build as a report handed in:
            // sections, index list and tree.
            OnReportLoad1();
        }

        public UserControlCompareWindow(Report startReport) : this()
        {
            // A null report leaves the control empty, with no status text and no Name1.
            if (startReport != null)
            {
                comparer.Report1 = startReport;
                OnReportLoad1();
                // An empty FilePath marks a report that was collected in memory and not saved. For
                // example, a report with FilePath "report.xml" and Version 3 gets Name1
                // "report.xml <v.3>".
                if (startReport.FilePath == "")
                {
                    StatusReportText("Собранная информация (Файл не сохранен)", 100);
                    comparer.Name1 = "Собранная информация <v." + comparer.Report1.Version + ">";
                }
                else
                {
                    StatusReportText("Первый отчет загружен из файла '" + startReport.FilePath + "'", 100);
                    comparer.Name1 = startReport.FilePath + " <v." + comparer.Report1.Version + ">";
                }
            }
        }

        /// <summary>
        /// Сброс данных левого отчета отчета
        /// </summary>
        public void ResetLeft()
        {
            // Only the left data is dropped. The right side's colouring came from a comparison
            // with the left, so each right section is shown again, marked unpainted, and every
            // item tint goes back to noCompared.
            IndexList1.Clear();
            Sections1.Clear();
            
            Sections2.ForEach(c =>
            {
                c.tvItem.Visibility = Visibility.Visible;
                c.IsPainted = false;
                c.tvaList.ForEach(t => t.item.Tint = compareResult.noCompared);
            });
            ReportLogger.SendLogMessage(this.GetType().Name + ": RESET LEFT");
        }

        /// <summary>
        /// Сброс данных правого отчета
        /// </summary>
        public void ResetRight()
        {
            // Mirror of ResetLeft for the right report: left sections lose their comparison
            // colouring. Unlike ResetLeft, no log message is sent.
            IndexList2.Clear();
            Sections2.Clear();

            Sections1.ForEach(c =>
            {
                c.tvItem.Visibility = Visibility.Visible;
                c.IsPainted = false;
                c.tvaList.ForEach(t => t.item.Tint = compareResult.noCompared);
            });
        }

        #region ReportStatus events

        // При изменении строки вывести также данные по дате и времени изменения строки.
        private void StatusReportTextChanged(object sender, TextChangedEventArgs e)
        {
            // Each status change adds one line of the form "text - [HH:mm:ss]", so the log keeps a
            // timed history while StatusReport shows only the latest message.
            EventLogBox.Text += string.Format("{0} - [{1:HH:mm:ss}]\n", StatusReport.Text, DateTime.Now);
            EventLogBox.ScrollToEnd();
        }

        // При нажатии на стрелку отображать-сворачивать нижнюю панель со всеми событиями программа
        private void EventPointerPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only Collapsed and Visible are handled; if the box is Hidden, neither branch runs
            // and a click changes nothing.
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

        #region SelectionTree manipulations

        /// <summary>
        /// Выводит все ТекущиеСекции (ВыбранныеСекции) TreeView в обычном тоне, 
        /// которые были обведены красным цветом
        /// </summary>
        /// <param name="items">Коллекция TreeViewItem</param>
        public void TransparentSelectionTree(ItemCollection items = null)
        {
            // A null argument means the whole SelectionTree, and the recursion passes each child
            // collection down. The foreach cast needs every item to be a TreeViewItem, so a plain
            // data item would throw InvalidCastException.
            if (items == null) items = SelectionTree.Items;
            foreach (TreeViewItem item in items)
            {
                item.Background = Brushes.Transparent;
                if (item.HasItems) TransparentSelectionTree(item.Items);
            }
        }
        
        /// <summary>
        /// Найти TreeViewItem по имени
        /// </summary>
        /// <param name="items">Искомая ветвь или null для поиска всего TreeView</param>
        /// <param name="name">Имя искомого TreeViewItem</param>
        /// <returns></returns>
        public TreeViewItem GetSelectionTreeViewItem(ItemCollection items, string name)
        {
            if (items == null) items = SelectionTree.Items;
            
            // Depth-first search in document order: a node is checked before its children, and the
            // first match found anywhere is returned at once.
            foreach (TreeViewItem item in items)
            {
                if (item.Name == name) return item;
                
                if (item.HasItems)
                {
                    TreeViewItem subToSearch = GetSelectionTreeViewItem(item.Items, name);
                    if (subToSearch != null) return subToSearch;
                }
            }
            // Reached only when no item in this branch or below it has the name.
            return null;
        }

        #endregion

        #region IndexSection functions

        /// <summary>
        /// Поиск IndexSection по имени
        /// </summary>
        /// <param name="name">Имя искомой секции</param>
        /// <returns></returns>
        public IndexSection GetSection1(string name)
        {
            // An empty list returns null with a warning, so callers must check for null before
            // using the section.
            if (Sections1.Count() == 0)
            {
                ReportLogger.SendLogMessage(this.GetType().Name +
                    ": GetSection1(" + name + "): Sections1.COUNT() = 0!!!", MessageTypes.Warning);
                return null;
            }
            try
            {
                // When no section has the name, First throws; the catch below logs the message and
                // returns null. With duplicate names, the first section in list order wins.
                var section = Sections1?.Where(c => c.Name == name).First();
                if (section == null)
                {
                    ReportLogger.SendLogMessage(this.GetType().Name +
                        ": GetSection1(" + name + ") не нашла секцию", MessageTypes.Warning);
                }
                return section;
            }
            catch (Exception e)
            {
                ReportLogger.SendLogMessage(this.GetType().Name +
                    ": GetSection1(" + name + ") ошибка: " + e.Message, MessageTypes.Warning);
                return null;
            }
        }

        /// <summary>
        /// Поиск IndexSection по имени
        /// </summary>
        /// <param name="name">Имя искомой секции</param>
        /// <returns></returns>
        public IndexSection GetSection2(string name)
        {
            // Same lookup as GetSection1, applied to the right report's sections.
            if (Sections2.Count() == 0)
            {
                ReportLogger.SendLogMessage(this.GetType().Name +
                    ": GetSection2(" + name + "): Sections2.COUNT() = 0!!!", MessageTypes.Warning);
                return null;
            }
            try
            {
                var section = Sections2?.Where(c => c.Name == name).First();
                if (section == null)
                {
                    ReportLogger.SendLogMessage(this.GetType().Name +
                        ": GetSection2(" + name + ") не нашла секцию", MessageTypes.Warning);
                }
                return section;
            }
            catch (Exception e)
            {
                ReportLogger.SendLogMessage(this.GetType().Name +
                    ": GetSection2(" + name + ") ошибка: " + e.Message, MessageTypes.Warning);
                return null;
            }
        }

        #endregion


        private void LoadFromFile1Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // A running search is stopped before the dialog opens, so the search does not keep
            // working on data that the new load will replace.
            if (comparer.SearchIsActive) StopActiveSearch();
            
            if (OpenLoadDialog())
            {
                // The key "File1" sets this load apart from the "File2" load; the worker starts
                // only when OpenLoadDialog returns true.
                Workers.StartWorker("File1", _patch);
            }
        }

        private void LoadFromFile2Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Same order as the left load: stop the search, then ask for a file, then start the
            // worker with the key "File2".
            if (comparer.SearchIsActive) StopActiveSearch();
            
            if (OpenLoadDialog())
            {
                Workers.StartWorker("File2", _patch);
            }
        }
    }
}
