/*
 * Runs the main diagnostic window: it starts, pauses and resumes a full report collection, opens
 * and saves report files, and fills each report page only when that page is selected. Data
 * gathering and file work are handed to the Workers collection by string key, and the filePath
 * field carries the path chosen in the open or save dialog into StartWorker. The report itself
 * lives in ViewModel.ReportVM.Report. A page whose Content is null counts as not yet shown, so
 * ClearReport and UpdateReportClick empty Content and the page's Selected handler then starts its
 * worker again. PauseEvent gates a running collection between GetReportClick and PauseReportClick,
 * and SetEnabledTab(false) locks the controls before a worker is started. The remaining handlers
 * open dialogs, help, search and the compare window, and save and restore the window geometry.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using Welletec.GARVANEX.Common;
using Welletec.GARVANEX.SystemDiagnostic;
using Welletec.GARVANEX.SystemDiagnosticComparer;
using Welletec.GARVANEX.SystemDiagnosticDesktop.Views;
using Microsoft.Extensions.DependencyInjection;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    /// <summary>
    /// Логика взаимодействия для MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, System.ComponentModel.INotifyPropertyChanged
    {
        public ProgressInfo progress;
        /// <summary>
        /// Static, so other code can read them without a window reference. LoadFromFileExecuted
        /// sets both just before a file is opened. selectedTabIndex holds the outer tab index.
        /// selectedSubTabIndex holds the inner index when that tab hosts a nested TabControl, and
        /// -1 when there is no selection or no nested control.
        /// </summary>
        public static int selectedTabIndex;
        public static int selectedSubTabIndex;
        /// <summary>
        /// One help viewer shared by ReferenceClick and the F1 handler, so both open references
        /// through the same instance.
        /// </summary>
        private ReferenceViewer referenceViewer;

        /// <summary>
        /// Shared routed command objects. The handlers below with matching names (OpenExecuted,
        /// SaveExecuted, CloseExecuted and so on) do the work when a command runs.
        /// </summary>
        public static readonly RoutedCommand OpenCommand = new RoutedCommand();
        public static readonly RoutedCommand SearchActivateCommand = new RoutedCommand();
        public static readonly RoutedCommand SearchDeactivateCommand = new RoutedCommand();
        public static readonly RoutedCommand LoadFromFileCommand = new RoutedCommand();
        public static readonly RoutedCommand SaveCommand = new RoutedCommand();
        public static readonly RoutedCommand CloseCommand = new RoutedCommand();
        public static readonly RoutedCommand AboutCommand = new RoutedCommand();
        public static readonly RoutedCommand OptionsCommand = new RoutedCommand();
        public static readonly RoutedCommand DataBaseCommand = new RoutedCommand();
        public static readonly RoutedCommand LoginCommand = new RoutedCommand();
        public static readonly RoutedCommand RuleCommand = new RoutedCommand();

        /// <summary>
        /// Created non-signaled in the constructor. The private setter lets only this class replace
        /// the instance, while any code holding the window can still wait on it or signal it.
        /// </summary>
        public AutoResetEvent ResetEvent { get; private set; }
        /// <summary>
        /// Pause gate for collection. As a ManualResetEvent it stays signaled after Set, so every
        /// WaitOne returns at once until Reset is called. GetReportClick sets it and
        /// PauseReportClick resets it.
        /// </summary>
        public ManualResetEvent PauseEvent { get; private set; }
        /// <summary>
        /// Named background workers looked up by string key, such as "Report", "OpenReport",
        /// "SaveReport" or a per-page key like "Memory". Each page handler below uses its own key.
        /// </summary>
        private BackgroundWorkers Workers { get; set; }
        public string StatusMessage { get; set; }

        private OptionsWindow optionsWindow { get; set; }
        private AboutWindow aboutWindow { get; set; }

        /// <summary>
        /// Path last confirmed in OpenLoadDialog or OpenSaveDialog. A cancelled dialog leaves it
        /// unchanged, so it can still hold a path from an earlier call. It is passed to StartWorker
        /// for OpenReport and SaveReport.
        /// </summary>
        private string filePath = "";

        public MainWindow()
        {
            {
                // Must run first: the named XAML controls used below, such as AdminPanel and
                // GetXmlReport, are only created by InitializeComponent.
                InitializeComponent();
                DataContext = App.Current.Services.GetService<MainVM>(); // Это для контекстного поиска
                progress = new ProgressInfo();
                referenceViewer = new ReferenceViewer();
                WindowsIdentity user = WindowsIdentity.GetCurrent();
                SecurityIdentifier localAdminGroupSid = new SecurityIdentifier(
                WellKnownSidType.BuiltinAdministratorsSid, null);
                // Each group SID in the current Windows token is translated to a
                // SecurityIdentifier and compared with the built-in Administrators SID. The ==
                // operator on SecurityIdentifier compares values, not references. On a match the
                // admin hint panel is hidden, because AdminAboutClick only asks the user to
                // restart with administrator rights.
                bool isElevated = user.Groups.Select(g => g.Translate(typeof(SecurityIdentifier)))
                    .Any(s => s == localAdminGroupSid);
                if (isElevated)
                {
                    AdminPanel.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            ResetEvent = new AutoResetEvent(false);
            Workers = new BackgroundWorkers(this);
            // PauseEvent starts non-signaled, so anything that waits on it blocks until
            // GetReportClick calls Set.
            PauseEvent = new ManualResetEvent(false);

            // These stay disabled until SetEnabledTab(true) or GetReportClick turns them on.
            GetXmlReport.IsEnabled = false;
            PauseReport.IsEnabled = false;
            SaveItem.IsEnabled = false;
        }

        /// <summary>
        /// Typed view of DataContext. If MainVM was not registered, GetService returned null and
        /// this property returns null, so every ViewModel access in this class would then throw.
        /// </summary>
        public MainVM ViewModel => (MainVM)DataContext;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills prop with the calling member's name, so a property setter can
        /// call OnPropertyChanged() with no argument.
        /// </summary>
        public void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string prop = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        /// <summary>
        /// async void, so callers can neither await it nor catch its exceptions. The update is
        /// posted through the application dispatcher, which makes it callable from worker threads.
        /// Percent, StatusText and ProgressShow on the display view model are set on every call.
        /// Only the percentage text box depends on the value of percento.
        /// </summary>
        public async void SetProgress(string text, int percento = -1, bool progressBarShow = false)
        {

            await Application.Current.Dispatcher.BeginInvoke(
                new Action(() =>
               {
                   ViewModel.DisplayVM.Percent = percento;
                   ViewModel.DisplayVM.StatusText = text;
                   ViewModel.DisplayVM.ProgressShow = progressBarShow;

                   // Three cases for percento. Below -1 clears the percentage text. Exactly -1,
                   // the default, leaves the text as it was. Zero or more shows the value, so 42
                   // gives "42%".
                   if (percento < -1) PercentageReport.Text = "";
                   else if (percento >= 0) PercentageReport.Text = $"{percento}%";
               }));
        }

        /// <summary>
        /// In this file it is called only from GetReportClick, before a new collection starts.
        /// </summary>
        private void ClearReport()
        {
            // The warnings view and the start page are kept. For tabs holding a nested TabControl,
            // only the inner pages are emptied, so the nested control stays and each inner page
            // reloads on its next selection. Every other tab has its content set to null.
            foreach (TabItem tab in TabReport.Items)
            {
                // The warnings page therefore keeps its view. Only UpdateReportClick's WarningTab
                // case replaces that view.
                if (tab.Content is WarningView || tab == StartTab) continue;
                if (tab.Content is TabControl)
                {
                    foreach (TabItem t in (tab.Content as TabControl).Items)
                    {
                        t.Content = null;
                    }
                }
                else tab.Content = null;
            }
            // The Report object is cleared in place and not reassigned, so any code holding a
            // reference to Report keeps the same instance.
            ViewModel.ReportVM.Report.Clear();
        }

        /// <summary>
        /// Starts or resumes a full collection. PauseEvent is set first, so a paused collection can
        /// continue at once.
        /// </summary>
        private void GetReportClick(object sender, RoutedEventArgs e)
        {
            PauseEvent.Set();

            // A busy Report worker means a run is still in progress. Only the status text changes
            // here, and it keeps the current percentage.
            if (Workers["Report"].Worker.IsBusy)
            {
                SetProgress("Сбор данных возобновлен", ViewModel.DisplayVM.Percent, true);
            }
            else
            {
                // Order matters. Settings are reread first, then the old pages and report are
                // cleared, and the controls are locked before the worker starts, so no other
                // operation can be launched during the run.
                App.Current.Services.GetService<MainVM>().ReadOrCreateSettings(true);
                ClearReport();
                SetEnabledTab(false);
                Workers.StartWorker("Report");
            }
            // Set in both branches, because a collection is now running or resumed.
            PauseReport.IsEnabled = true;
        }

        /// <summary>
        /// Public. It toggles the controls that could start another operation or change the view:
        /// collection, file open and save, options, compare, search, refresh and the tab control
        /// itself. PauseReport is not touched here; GetReportClick and PauseReportClick manage it.
        /// </summary>
        public void SetEnabledTab(bool isEnabled)
        {
            GetReport.IsEnabled = isEnabled;
            StartTab.IsEnabled = isEnabled;
            GetXmlReport.IsEnabled = isEnabled;
            SaveItem.IsEnabled = isEnabled;
            OpenItem.IsEnabled = isEnabled;
            OpenXmlReport.IsEnabled = isEnabled;
            TabReport.IsEnabled = isEnabled;
            Options.IsEnabled = isEnabled;
            CompareReports.IsEnabled = isEnabled;
            ActivatedSearch.IsEnabled = isEnabled;
            UpdateReport.IsEnabled = isEnabled;
        }

        /// <summary>
        /// After Reset, any WaitOne on PauseEvent blocks until GetReportClick sets it again. Only
        /// GetReport and StartTab are re-enabled. The other controls stay locked, so the user can
        /// resume but cannot save or open a file in the middle of a run.
        /// </summary>
        private void PauseReportClick(object sender, RoutedEventArgs e)
        {
            PauseEvent.Reset();
            SetProgress("Сбор данных приостановлен", ViewModel.DisplayVM.Percent, true);
            PauseReport.IsEnabled = false;
            GetReport.IsEnabled = true;
            StartTab.IsEnabled = true;
        }

        private void SaveXmlReportClick(object sender, RoutedEventArgs e)
        {
            // SaveReport starts only when the dialog is confirmed. OpenSaveDialog has then stored
            // the chosen path in filePath, which the worker receives.
            if (OpenSaveDialog())
            {
                SetEnabledTab(false);
                Workers.StartWorker("SaveReport", filePath);
            }
        }

        private void OpenXmlReportClick(object sender, RoutedEventArgs e)
        {
            // Shares the LoadFromFile command path. Passing null is fine because
            // LoadFromFileExecuted never reads its event arguments.
            LoadFromFileExecuted(sender, null);
        }

        private void LoadFromFileClick(object sender, RoutedEventArgs e)
        {
            LoadFromFileExecuted(sender, null);
        }

        private void OptionsClick(object sender, RoutedEventArgs e)
        {
            // OptionsExecuted ignores its event arguments, so null is passed.
            OptionsExecuted(sender, null);
        }

        private void DataBaseClick(object sender, RoutedEventArgs e)
        {
            // Opens an external support page through the shell, which normally uses the default
            // browser.
            Process.Start("https://support-desk.example/otrs/public.pl");
        }

        private void LoginClick(object sender, RoutedEventArgs e)
        {
            Process.Start("https://support-desk.example/otrs/customer.pl");
        }

        private void ReferenceClick(object sender, RoutedEventArgs e)
        {
            // Passes a fixed reference number. KeyEvents instead chooses the reference from the
            // name of the control that received the key.
            referenceViewer.ShowReference(1);
        }

        private void KeyEvents(object sender, KeyEventArgs e)
        {
            // Only F1 is handled; every other key returns here.
            if (e.Key.ToString() != "F1") return;
            Control control = sender as Control;;
            // The sender's Name is parsed as a ReferencePoints member. A control named like a
            // member opens that topic, and any other name does nothing.
            if (Enum.TryParse(control.Name.ToString(), out ReferencePoints rp))
            {
                referenceViewer.ShowReference(rp);
            }
        }

        /// <summary>
        /// Left empty. Page loading is driven by each TabItem's own Selected handler, not by this
        /// event.
        /// </summary>
        private void TabReport_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Tells the search which page to target. tab is the innermost selected page, mainTab the
        /// outer one, and caption the page title. result is true only when the report section
        /// behind that page is non-null. Example: HardTab with MemTab selected and Hardware.Memory
        /// filled gives tab = MemTab, mainTab = HardTab, result true. Pages not listed here, such
        /// as StartTab, leave result false.
        /// </summary>
        public void GetSearchTabItem(out TabItem tab, out TabItem mainTab, out string caption, out bool result)
        {
            tab = null;
            mainTab = null;
            caption = "";
            result = false;
            // With no outer selection, every output keeps the default set above.
            if(TabReport.SelectedIndex == -1) return;

            mainTab = TabReport.SelectedItem as TabItem;
            // tab first points at the outer page. If an early return happens before the inner page
            // is read, it still points there.
            tab = mainTab;
            if (tab.Name == "IDTab")
            {
                // The nested selection is checked first, then the section, and only then is the
                // inner page read. A missing Identification section therefore returns with tab
                // still set to IDTab.
                if (SubIDTab.SelectedIndex == -1) return;
                if (ViewModel.ReportVM.Report.Identification == null) return;
                tab = SubIDTab.SelectedItem as TabItem;
                if (tab.Name == "IDComTab")
                {
                    if (ViewModel.ReportVM.Report.Identification.IdentificationCommonInformation == null) return;
                    else
                    {
                        caption = "Идентификация";
                        result = true;
                        return;
                    }
                }
                else if (tab.Name == "QUserTab")
                {
                    if (ViewModel.ReportVM.Report.Identification.QUsers == null) return;
                    else
                    {
                        caption = "Пользовательские сеансы";
                        result = true;
                        return;
                    }
                }
            }
            else if (tab.Name == "OSTab")
            {
                // Same order as the identification branch: nested selection, then the
                // OperatingSystem section, then the inner page.
                if (SubOSTab.SelectedIndex == -1) return;
                if (ViewModel.ReportVM.Report.OperatingSystem == null) return;
                tab = SubOSTab.SelectedItem as TabItem;
                if (tab.Name == "ComTab")
                {
                    if (ViewModel.ReportVM.Report.OperatingSystem.CommonInformation == null) return;
                    else
                    {
                        caption = "ОС. Общая информация";
                        result = true;
                        return;
                    }
                }
                else if (tab.Name == "NetFXTab")
                {
                    if (ViewModel.ReportVM.Report.OperatingSystem.MicrosoftNet == null) return;
                    else
                    {
                        caption = "Microsoft .NET";
                        result = true;
                        return;
                    }
                }
                else if (tab.Name == "UpdTab")
                {
                    if (ViewModel.ReportVM.Report.OperatingSystem.WindowsUpdates == null) return;
                    else
                    {
                        caption = "ОС. Обновления";
                        result = true;
                        return;
                    }
                }
                else if (tab.Name == "ServCompTab")
                {
                    if (ViewModel.ReportVM.Report.OperatingSystem.ServerComponents == null) return;
                    else
                    {
                        caption = "ОС. Компоненты сервера";
                        result = true;
                        return;
                    }
                }
            }
            else if (tab.Name == "EnvTab")
            {
                // Same order again. Registry, the shared section, backs two of the pages here.
                if (SubEnvTab.SelectedIndex == -1) return;
                if (ViewModel.ReportVM.Report.Environment == null) return;
                tab = SubEnvTab.SelectedItem as TabItem;
                if (tab.Name == "ProcTab")
                {
                    if (ViewModel.ReportVM.Report.Environment.Processes == null) return;
                    else
                    {
                        caption = "Процессы";
                        result = true;
                        return;
                    }
                }
                else if (tab.Name == "ServTab")
                {
                    if (ViewModel.ReportVM.Report.Environment.Services == null) return;
                    else
                    {
                        caption = "Службы";
                        result = true;
                        return;
                    }
                }
                else if (tab.Name == "VarTab")
                {
                    if (ViewModel.ReportVM.Report.Environment.Variables == null) return;
                    else
                    {
                        caption = "Переменные среды";
                        result = true;
                        return;
                    }
                }
                else if (tab.Name == "ProdTab")
                {
                    if (ViewModel.ReportVM.Report.Environment.InstalledProducts == null) return;
                    else
                    {
                        caption = "Программы";
                        result = true;
                        return;
                    }
                }
                else if (tab.Name == "NetTab")
                {
                    if (ViewModel.ReportVM.Report.Environment.Networks == null) return;
                    else
                    {
                        caption = "Сетевая конфигурация";
                        result = true;
                        return;
                    }
                }
                else if (tab.Name == "LoodsmanTab")
                {
                    // This page is backed by the shared Registry section, the same as
                    // WelletecRegTab below.
                    if (ViewModel.ReportVM.Report.Environment.Registry == null) return;
                    else
                    {
                        caption = "ЛОЦМАН:PLM";
                        result = true;
                        return;
                    }
                }
                else if (tab.Name == "KOMPAS3DX86Tab")
                {
                    if (ViewModel.ReportVM.Report.Environment.KOMPAS3DX86 == null) return;
                    else
                    {
                        caption = "KOMPAS-3D (32-разрядная версия)";
                        result = true;
                        return;
                    }
                }
                else if (tab.Name == "KOMPAS3DX64Tab")
                {
                    if (ViewModel.ReportVM.Report.Environment.KOMPAS3DX64 == null) return;
                    else
                    {
                        caption = "KOMPAS-3D (64-разрядная версия)";
                        result = true;
                        return;
                    }
                }
                else if (tab.Name == "WelletecRegTab")
                {
                    if (ViewModel.ReportVM.Report.Environment.Registry == null) return;
                    else
                    {
                        caption = "Реестр";
                        result = true;
                        return;
                    }
                }
                else if (tab.Name == "LicTab")
                {
                    if (ViewModel.ReportVM.Report.Environment.LicenseSystem == null) return;
                    else
                    {
                        caption = "Система защиты";
                        result = true;
                        return;
                    }
                }
            }
            else if (tab.Name == "HardTab")
            {
                // Same order for the hardware pages. Each page maps to one Hardware property.
                if (SubHardTab.SelectedIndex == -1) return;
                if (ViewModel.ReportVM.Report.Hardware == null) return;
                tab = SubHardTab.SelectedItem as TabItem;
                if (tab.Name == "BaseTab")
                {
                    if (ViewModel.ReportVM.Report.Hardware.BaseBoard == null) return;
                    else
                    {
                        caption = "Материнская плата";
                        result = true;
                        return;
                    }
                }
                else if (tab.Name == "BiosTab")
                {
                    if (ViewModel.ReportVM.Report.Hardware.BIOS == null) return;
                    else
                    {
                        caption = "BIOS";
                        result = true;
                        return;
                    }
                }
                else if (tab.Name == "ProTab")
                {
                    if (ViewModel.ReportVM.Report.Hardware.Processors == null) return;
                    else
                    {
                        caption = "Процессоры";
                        result = true;
                        return;
                    }
                }
                else if (tab.Name == "MemTab")
                {
                    if (ViewModel.ReportVM.Report.Hardware.Memory == null) return;
                    else
                    {
                        caption = "Память";
                        result = true;
                        return;
                    }
                }
                else if (tab.Name == "VidTab")
                {
                    if (ViewModel.ReportVM.Report.Hardware.VideoControllers == null) return;
                    else
                    {
                        caption = "Видео-контроллеры";
                        result = true;
                        return;
                    }
                }
                else if (tab.Name == "PrintTab")
                {
                    if (ViewModel.ReportVM.Report.Hardware.Printers == null) return;
                    else
                    {
                        caption = "Принтеры";
                        result = true;
                        return;
                    }
                }
                else if (tab.Name == "HardDTab")
                {
                    if (ViewModel.ReportVM.Report.Hardware.HardDrives == null) return;
                    else
                    {
                        caption = "Жесткие диски";
                        result = true;
                        return;
                    }
                }
                else if (tab.Name == "DxDTab")
                {
                    if (ViewModel.ReportVM.Report.Hardware.DxDiag == null) return;
                    else
                    {
                        caption = "Информация из DxDiag";
                        result = true;
                        return;
                    }
                }
                else if (tab.Name == "MonTab")
                {
                    if (ViewModel.ReportVM.Report.Hardware.Monitors == null) return;
                    else
                    {
                        caption = "Мониторы";
                        result = true;
                        return;
                    }
                }
            }
            else if (tab.Name == "FileTab")
            {
                // FileTab and SystemLogTab have no nested control, so the outer page is itself the
                // search target.
                if (ViewModel.ReportVM.Report.FileSystem == null) return;
                else
                {
                    caption = "Файловая система";
                    result = true;
                    return;
                }
            }
            else if (tab.Name == "SystemLogTab")
            {
                if (ViewModel.ReportVM.Report.FileSystemSystemLogs == null) return;
                else
                {
                    caption = "Журналы Windows";
                    result = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Refreshes one page. Its Content is emptied, its report section is set to null, and its
        /// Selected event is raised again. The page's Selected handler then sees null Content and a
        /// null section, turns on worker messages and starts the worker. Example: Hardware with
        /// MemTab selected clears Hardware.Memory, and MemTabSelected then restarts the "Memory"
        /// worker.
        /// </summary>
        private void UpdateReportClick(object sender, RoutedEventArgs e)
        {
            // Nothing to refresh when no tab is selected or when the start page is selected.
            if (TabReport.SelectedIndex == -1 || TabReport.SelectedItem == StartTab) return;
            TabItem tab;
            // For an outer tab that hosts a nested TabControl, the inner selected page is
            // refreshed rather than the outer one.
            if ((TabReport.SelectedItem as TabItem).Content is TabControl)
            {
                tab = ((TabReport.SelectedItem as TabItem).Content as TabControl).SelectedItem as TabItem;
            }
            else
            {
                tab = TabReport.SelectedItem as TabItem;
            }
            // Emptied before the switch, so every page, including unlisted ones, loses its view
            // before the event is raised.
            tab.Content = null;
            switch (tab.Name)
            {
                case "IDComTab":
                    // Also clears Report.User, so refreshing this page drops the user data as
                    // well.
                    ViewModel.ReportVM.Report.Identification.IdentificationCommonInformation = null;
                    ViewModel.ReportVM.Report.User = null;
                    break;
                case "QUserTab":
                    ViewModel.ReportVM.Report.Identification.QUsers = null;
                    break;
                case "NetFXTab":
                    ViewModel.ReportVM.Report.OperatingSystem.MicrosoftNet = null;
                    break;
                case "UpdTab":
                    ViewModel.ReportVM.Report.OperatingSystem.WindowsUpdates = null;
                    break;
                case "ComTab":
                    ViewModel.ReportVM.Report.OperatingSystem.CommonInformation = null;
                    break;
                case "ProcTab":
                    ViewModel.ReportVM.Report.Environment.Processes = null;
                    break;
                case "ServTab":
                    ViewModel.ReportVM.Report.Environment.Services = null;
                    break;
                case "VarTab":
                    ViewModel.ReportVM.Report.Environment.Variables = null;
                    break;
                case "ProdTab":
                    ViewModel.ReportVM.Report.Environment.InstalledProducts = null;
                    break;
                case "NetTab":
                    ViewModel.ReportVM.Report.Environment.Networks = null;
                    break;
                case "LicTab":
                    ViewModel.ReportVM.Report.Environment.LicenseSystem = null;
                    break;
                case "KOMPAS3DX86Tab":
                    ViewModel.ReportVM.Report.Environment.KOMPAS3DX86 = null;
                    break;
                case "KOMPAS3DX64Tab":
                    ViewModel.ReportVM.Report.Environment.KOMPAS3DX64 = null;
                    break;
                case "LoodsmanTab":
                    // This tab and WelletecRegTab clear the same Registry section, so refreshing
                    // either one discards the data shown by both.
                    ViewModel.ReportVM.Report.Environment.Registry = null;
                    break;
                case "WelletecRegTab":
                    ViewModel.ReportVM.Report.Environment.Registry = null;
                    break;
                case "BaseTab":
                    ViewModel.ReportVM.Report.Hardware.BaseBoard = null;
                    break;
                case "BiosTab":
                    ViewModel.ReportVM.Report.Hardware.BIOS = null;
                    break;
                case "ProTab":
                    ViewModel.ReportVM.Report.Hardware.Processors = null;
                    break;
                case "MemTab":
                    ViewModel.ReportVM.Report.Hardware.Memory = null;
                    break;
                case "VidTab":
                    ViewModel.ReportVM.Report.Hardware.VideoControllers = null;
                    break;
                case "PrintTab":
                    ViewModel.ReportVM.Report.Hardware.Printers = null;
                    break;
                case "HardDTab":
                    ViewModel.ReportVM.Report.Hardware.HardDrives = null;
                    break;
                case "DxDTab":
                    ViewModel.ReportVM.Report.Hardware.DxDiag = null;
                    break;
                case "MonTab":
                    ViewModel.ReportVM.Report.Hardware.Monitors = null;
                    break;
                case "FileTab":
                    ViewModel.ReportVM.Report.FileSystem = null;
                    break;
                case "SystemLogTab":
                    ViewModel.ReportVM.Report.FileSystemSystemLogs = null;
                    break;
                case "ServCompTab":
                    ViewModel.ReportVM.Report.OperatingSystem.ServerComponents = null;
                    break;
                case "FireWallCompTab":
                    // FireWallCompTab clears FireWallInfoProfiles. GetSearchTabItem has no case
                    // for this page, so search always reports result false for it.
                    ViewModel.ReportVM.Report.OperatingSystem.FireWallInfoProfiles = null;
                    break;
                case "WarningTab":
                    // The warnings page is given a fresh WarningView instead of having a section
                    // cleared.
                    tab.Content = new WarningView();
                    break;
                default:
                    // Unlisted pages keep their report data; only their Content was emptied above.
                    break;
            }
            // Raising Selector.SelectedEvent on the page runs the same Selected handler that a
            // real selection would, without changing the current selection.
            tab.RaiseEvent(new RoutedEventArgs(Selector.SelectedEvent));
        }

        private void CompareReportsClick(object sender, RoutedEventArgs e)
        {
            ShowCompareWindow();
        }

        /// <summary>
        /// Shows the report comparison modally inside a generic host window owned by this one.
        /// </summary>
        public void ShowCompareWindow()
        {
            try
            {
                var userControlWindow = new UserControlWindow();
                userControlWindow.Owner = this;
                userControlWindow.Title = "Сравнение диагностических отчетов";
                // Minimum size comes from this window's minimums. For example, MinWidth 900 and
                // MinHeight 600 give a host of at least 1620 by 420.
                userControlWindow.MinWidth = this.MinWidth * 1.8;
                userControlWindow.MinHeight = this.MinHeight * 0.7;

                // No report, or a report that is not Ready, opens an empty compare control. A
                // Ready report is passed in as the first side of the comparison.
                if (ViewModel.ReportVM.Report == null ||
                    (ViewModel.ReportVM.Report != null && !ViewModel.ReportVM.Report.Ready))
                {
                    var userControlCompareWindow = new UserControlCompareWindow();
                    userControlWindow.userContentControl.Content = userControlCompareWindow;
                    userControlWindow.ShowDialog();
                }
                else if (ViewModel.ReportVM.Report.Ready)
                {
                    var userControlCompareWindow = new UserControlCompareWindow(ViewModel.ReportVM.Report);
                    userControlWindow.userContentControl.Content = userControlCompareWindow;
                    userControlWindow.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                // Any failure while building or showing the dialog is written to the status line
                // with its stack trace and logged as an error, so the exception does not leave
                // this method.
                SetProgress(ex.Message + "\r\n" + ex.StackTrace, -1);
                ReportLogger.SendLogMessage($"{GetType().Name}: {ex.Message}\r\n{ex.StackTrace}\r\n", MessageTypes.Error);
            }
        }

        private void StatusReportTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Each change of the status text appends one timestamped line to the event log, for
            // example "text - [14:05:09]", and scrolls to it.
            EventLogBox.Text += $"{StatusReport.Text} - [{DateTime.Now:HH:mm:ss}]\n";
            EventLogBox.ScrollToEnd();
        }

        private void EventPointerPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Toggles the event log. The label's arrow shows the current state, and opening the
            // log scrolls it to the newest entry.
            if (EventLogBox.Visibility == System.Windows.Visibility.Collapsed)
            {
                EventLogBox.Visibility = System.Windows.Visibility.Visible;
                EventLogBox.ScrollToEnd();
                EventPointer.Text = "События < ";
            }
            else if (EventLogBox.Visibility == System.Windows.Visibility.Visible)
            {
                EventLogBox.Visibility = System.Windows.Visibility.Collapsed;
                EventPointer.Text = "События > ";
            }
        }

        /// <summary>
        /// Shows the raw handle values of the monitor nearest this window and of the primary
        /// monitor in a message box.
        /// </summary>
        public void ShowMonitor()
        {
            // EnsureHandle creates the window handle if it does not exist yet, so this also works
            // before the window is shown. A null window handle with the "default to primary" flag
            // returns the primary monitor, which is shown next to the nearest one.
            IntPtr hwnd = new WindowInteropHelper(this).EnsureHandle();
            IntPtr monitor = NativeMethods.MonitorFromWindow(hwnd, NativeMethods.MONITOR_DEFAULTTONEAREST);
            IntPtr primaryMonitor = NativeMethods.MonitorFromWindow(IntPtr.Zero, NativeMethods.MONITOR_DEFAULTTOPRIMARY);
            MessageBox.Show("Монитор: " + monitor.ToString() + "  Primary " + primaryMonitor.ToString());
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            ReportLogger.SendLogMessage($"{GetType().Name}: Window_Closing begin", MessageTypes.Debug);

            // Search is closed first, so its panel and state are reset before the window goes
            // away.
            if (ViewModel.DisplayVM.SearchIsActive)
            {
                SearchDeactivate(sender, null);
            }

            // Position and size are always copied into the settings object. Whether they are
            // written to disk depends on the command-line check below. DiagWindowLoaded reads
            // these values on the next start.
            Properties.Settings.Default.Left = this.Left;
            Properties.Settings.Default.Top = this.Top;
            Properties.Settings.Default.Width = this.Width;
            Properties.Settings.Default.Height = this.Height;
            // A silent export (two or more arguments) only flashes the window and keeps the saved
            // geometry.
            if (System.Environment.GetCommandLineArgs().Length < 3) Properties.Settings.Default.Save();
            ReportLogger.SendLogMessage($"{GetType().Name}: Window_Closing end", MessageTypes.Debug);
        }

        /// <summary>
        /// Runs after the first layout, so the ActualWidth and ActualHeight values read here are
        /// measured. Saved geometry is restored first. The size is then raised to fit the buttons
        /// and tab headers, and a startup file, if given, is opened last. Each step has its own try
        /// block, so a failure skips only that step.
        /// </summary>
        private void DiagWindowLoaded(object sender, RoutedEventArgs e)
        {
            // Положение и размер окна
            try
            {
                this.Left = Properties.Settings.Default.Left;
                // Left is restored as saved. Top is restored only when it is positive, and Width
                // and Height only above 200, so a zero or tiny saved value leaves the XAML size in
                // place.
                if (Properties.Settings.Default.Top > 0) this.Top = Properties.Settings.Default.Top;
                if (Properties.Settings.Default.Width > 200) this.Width = Properties.Settings.Default.Width;
                if (Properties.Settings.Default.Height > 200) this.Height = Properties.Settings.Default.Height;
            }
            catch { }

            // Изменять ширину
            try
            {
                // Minimum width is the button panel's measured width plus 20%. For example, a
                // 750-pixel panel gives 900, and a restored width below that is raised to 900.
                double w = ButtonPanel.ActualWidth * 1.2;
                if (this.Width < w)
                {
                    this.Width = w;
                }
                this.MinWidth = w;
            }
            catch { }
            // Изменять высоту
            try
            {
                // Minimum height sums the menu, the button and progress panel, six outer tab
                // headers and Subway, plus a 60-pixel margin. Each header is cast with "as Grid".
                // A header of another type gives null, which throws here and leaves Height and
                // MinHeight unchanged.
                double h =
        MainMenu.ActualHeight +
        ButtonAndProgressPanel.ActualHeight +
        (IDTab.Header as Grid).ActualHeight +
        (OSTab.Header as Grid).ActualHeight +
        (EnvTab.Header as Grid).ActualHeight +
        (HardTab.Header as Grid).ActualHeight +
        (FileTab.Header as Grid).ActualHeight +
        (SystemLogTab.Header as Grid).ActualHeight +
        Subway.ActualHeight + 60;
                if (this.Height < h) this.Height = h;
                this.MinHeight = h;
            }
            catch { }

            // A file named at startup is opened through the OpenReport worker. filePath is not
            // passed on this path.
            if (App.StartupFileName != null && App.StartupFileName != "")
            {
                Workers.StartWorker("OpenReport");
            }

        }


        /// <summary>
        /// Unlike the page handlers below, this one first returns when no report exists, so
        /// selecting the outer identification tab before any collection does nothing.
        /// </summary>
        private void IDTabSelected(object sender, RoutedEventArgs e)
        {
            if ((sender as TabItem).Content == null)
            {
                if (ViewModel.ReportVM.Report == null)
                {
                    return;
                }
                try
                {
                    if (ViewModel.ReportVM.Report.Identification == null)
                    {
                        // Worker messages are switched on only when the whole Identification
                        // section is missing.
                        Workers["IdentificationCommon"].SetShowMessages(true);
                    }
                    Workers.StartWorker("IdentificationCommon");
                }
                catch (Exception ex)
                {
                    ReportLogger.SendLogMessage($"{GetType().Name}: {ex.Message}\r\n{ex.StackTrace}\r\n", MessageTypes.Error);
                }
            }
        }

        /// <summary>
        /// Runs on a real selection and when UpdateReportClick raises Selected. Null Content means
        /// the page has not been shown since the last clear; a page that already has content is
        /// left alone. SetShowMessages(true) is called only when the section is null, and the
        /// worker is started in both cases.
        /// </summary>
        private void IDComTab_Selected(object sender, RoutedEventArgs e)
        {
            if ((sender as TabItem).Content == null)
            {

                // Если отчет не получали, то надо его
                // запросить ограниченно
                if (ViewModel.ReportVM.Report.Identification.IdentificationCommonInformation == null)
                {
                    Workers["IdentificationCommon"].SetShowMessages(true);
                }
                // Запросить полный отчет
                Workers.StartWorker("IdentificationCommon");

            }
        }

        private void QUserTab_Selected(object sender, RoutedEventArgs e)
        {
            if ((sender as TabItem).Content == null)
            {

                // Если отчет не получали, то надо его
                // запросить ограниченно
                if (ViewModel.ReportVM.Report.Identification.QUsers == null)
                {
                    Workers["IdentificationQUser"].SetShowMessages(true);
                }
                // Запросить полный отчет
                Workers.StartWorker("IdentificationQUser");

            }
        }

        private void ComTabSelected(object sender, RoutedEventArgs e)
        {
            if ((sender as TabItem).Content == null)
            {

                // Если отчет не получали, то надо его
                // запросить ограниченно
                if (ViewModel.ReportVM.Report.OperatingSystem.CommonInformation == null)
                {
                    Workers["CommonInformation"].SetShowMessages(true);
                }
                // Запросить полный отчет
                Workers.StartWorker("CommonInformation");

            }
        }

        private void NetFXTabSelected(object sender, RoutedEventArgs e)
        {
            if ((sender as TabItem).Content == null)
            {

                // Если отчет не получали, то надо его
                // запросить ограниченно
                if (ViewModel.ReportVM.Report.OperatingSystem.MicrosoftNet == null)
                {
                    Workers["NetFX"].SetShowMessages(true);
                }
                // Запросить полный отчет
                Workers.StartWorker("NetFX");

            }
        }

        /// <summary>
        /// Same pattern for the firewall page. UpdateReportClick refreshes it under the name
        /// FireWallCompTab.
        /// </summary>
        private void FireWallTabSelected(object sender, RoutedEventArgs e)
        {
            if ((sender as TabItem).Content == null)
            {

                // Если отчет не получали, то надо его
                // запросить ограниченно
                if (ViewModel.ReportVM.Report.OperatingSystem.FireWallInfoProfiles == null)
                {
                    Workers["FireWall"].SetShowMessages(true);
                }
                // Запросить полный отчет
                Workers.StartWorker("FireWall");

            }
        }

        private void UpdTabSelected(object sender, RoutedEventArgs e)
        {
            if ((sender as TabItem).Content == null)
            {

                // Если отчет не получали, то надо его
                // запросить ограниченно
                if (ViewModel.ReportVM.Report.OperatingSystem.WindowsUpdates == null)
                {
                    Workers["Updates"].SetShowMessages(true);
                }
                // Запросить полный отчет
                Workers.StartWorker("Updates");

            }
        }

        private void ServCompTabSelected(object sender, RoutedEventArgs e)
        {
            if ((sender as TabItem).Content == null)
            {

                // Если отчет не получали, то надо его
                // запросить ограниченно
                if (ViewModel.ReportVM.Report.OperatingSystem.ServerComponents == null)
                {
                    Workers["ServerComponents"].SetShowMessages(true);
                }
                // Запросить полный отчет
                Workers.StartWorker("ServerComponents");

            }
        }

        private void VarTabSelected(object sender, RoutedEventArgs e)
        {
            if ((sender as TabItem).Content == null)
            {

                // Если отчет не получали, то надо его
                // запросить ограниченно
                if (ViewModel.ReportVM.Report.Environment.Variables == null)
                {
                    Workers["Variables"].SetShowMessages(true);
                }
                // Запросить полный отчет
                Workers.StartWorker("Variables");

            }
        }

        private void ProcTabSelected(object sender, RoutedEventArgs e)
        {
            if ((sender as TabItem).Content == null)
            {

                // Если отчет не получали, то надо его
                // запросить ограниченно
                if (ViewModel.ReportVM.Report.Environment.Processes == null)
                {
                    Workers["Processes"].SetShowMessages(true);
                }
                // Запросить полный отчет
                Workers.StartWorker("Processes");

            }
        }

        private void ServTabSelected(object sender, RoutedEventArgs e)
        {
            if ((sender as TabItem).Content == null)
            {

                // Если отчет не получали, то надо его
                // запросить ограниченно
                if (ViewModel.ReportVM.Report.Environment.Services == null)
                {
                    Workers["Services"].SetShowMessages(true);
                }
                // Запросить полный отчет
                Workers.StartWorker("Services");

            }
        }

        private void ProdTabSelected(object sender, RoutedEventArgs e)
        {
            if ((sender as TabItem).Content == null)
            {

                // Если отчет не получали, то надо его
                // запросить ограниченно
                if (ViewModel.ReportVM.Report.Environment.InstalledProducts == null)
                {
                    Workers["InstalledProducts"].SetShowMessages(true);
                }
                // Запросить полный отчет
                Workers.StartWorker("InstalledProducts");

            }
        }

        private void NetTabSelected(object sender, RoutedEventArgs e)
        {
            if ((sender as TabItem).Content == null)
            {

                // Если отчет не получали, то надо его
                // запросить ограниченно
                if (ViewModel.ReportVM.Report.Environment.Networks == null)
                {
                    Workers["Networks"].SetShowMessages(true);
                }
                // Запросить полный отчет
                Workers.StartWorker("Networks");

            }
        }

        /// <summary>
        /// The two architecture pages each have their own section and their own worker key, so they
        /// load independently.
        /// </summary>
        private void KOMPAS3DX64TabSelected(object sender, RoutedEventArgs e)
        {
            if ((sender as TabItem).Content == null)
            {

                // Если отчет не получали, то надо его
                // запросить ограниченно
                if (ViewModel.ReportVM.Report.Environment.KOMPAS3DX64 == null)
                {
                    Workers["KOMPAS3DX64"].SetShowMessages(true);
                }
                // Запросить полный отчет
                Workers.StartWorker("KOMPAS3DX64");
            }
        }

        private void KOMPAS3DX86TabSelected(object sender, RoutedEventArgs e)
        {
            if ((sender as TabItem).Content == null)
            {

                // Если отчет не получали, то надо его
                // запросить ограниченно
                if (ViewModel.ReportVM.Report.Environment.KOMPAS3DX86 == null)
                {
                    Workers["KOMPAS3DX86"].SetShowMessages(true);
                }
                // Запросить полный отчет
                Workers.StartWorker("KOMPAS3DX86");
            }
        }

        private void LicTabSelected(object sender, RoutedEventArgs e)
        {
            if ((sender as TabItem).Content == null)
            {

                // Если отчет не получали, то надо его
                // запросить ограниченно
                if (ViewModel.ReportVM.Report.Environment.LicenseSystem == null)
                {
                    Workers["LicenseSystem"].SetShowMessages(true);
                }
                // Запросить полный отчет
                Workers.StartWorker("LicenseSystem");

            }
        }

        private void BaseTabSelected(object sender, RoutedEventArgs e)
        {
            if ((sender as TabItem).Content == null)
            {

                // Если отчет не получали, то надо его
                // запросить ограниченно
                if (ViewModel.ReportVM.Report.Hardware.BaseBoard == null)
                {
                    Workers["BaseBoard"].SetShowMessages(true);
                }
                // Запросить полный отчет
                Workers.StartWorker("BaseBoard");

            }
        }

        private void BiosTabSelected(object sender, RoutedEventArgs e)
        {
            if ((sender as TabItem).Content == null)
            {

                // Если отчет не получали, то надо его
                // запросить ограниченно
                if (ViewModel.ReportVM.Report.Hardware.BIOS == null)
                {
                    Workers["BIOS"].SetShowMessages(true);
                }
                // Запросить полный отчет
                Workers.StartWorker("BIOS");

            }
        }

        private void ProTabSelected(object sender, RoutedEventArgs e)
        {
            if ((sender as TabItem).Content == null)
            {

                // Если отчет не получали, то надо его
                // запросить ограниченно
                if (ViewModel.ReportVM.Report.Hardware.Processors == null)
                {
                    Workers["Processors"].SetShowMessages(true);
                }
                // Запросить полный отчет
                Workers.StartWorker("Processors");

            }
        }

        private void MemTabSelected(object sender, RoutedEventArgs e)
        {
            if ((sender as TabItem).Content == null)
            {

                // Если отчет не получали, то надо его
                // запросить ограниченно
                if (ViewModel.ReportVM.Report.Hardware.Memory == null)
                {
                    Workers["Memory"].SetShowMessages(true);
                }
                // Запросить полный отчет
                Workers.StartWorker("Memory");

            }
        }

        private void VidTabSelected(object sender, RoutedEventArgs e)
        {
            if ((sender as TabItem).Content == null)
            {

                // Если отчет не получали, то надо его
                // запросить ограниченно
                if (ViewModel.ReportVM.Report.Hardware.VideoControllers == null)
                {
                    Workers["VideoControllers"].SetShowMessages(true);
                }
                // Запросить полный отчет
                Workers.StartWorker("VideoControllers");

            }
        }

        private void MonTabSelected(object sender, RoutedEventArgs e)
        {
            if ((sender as TabItem).Content == null)
            {

                // Если отчет не получали, то надо его
                // запросить ограниченно
                if (ViewModel.ReportVM.Report.Hardware.Monitors == null)
                {
                    Workers["Monitors"].SetShowMessages(true);
                }
                // Запросить полный отчет
                Workers.StartWorker("Monitors");

            }
        }

        private void PrintTabSelected(object sender, RoutedEventArgs e)
        {
            if ((sender as TabItem).Content == null)
            {

                // Если отчет не получали, то надо его
                // запросить ограниченно
                if (ViewModel.ReportVM.Report.Hardware.Printers == null)
                {
                    Workers["Printers"].SetShowMessages(true);
                }
                // Запросить полный отчет
                Workers.StartWorker("Printers");

            }
        }

        private void HardDTabSelected(object sender, RoutedEventArgs e)
        {
            if ((sender as TabItem).Content == null)
            {

                // Если отчет не получали, то надо его
                // запросить ограниченно
                if (ViewModel.ReportVM.Report.Hardware.HardDrives == null)
                {
                    Workers["HardDrives"].SetShowMessages(true);
                }
                // Запросить полный отчет
                Workers.StartWorker("HardDrives");

            }
        }

        /// <summary>
        /// Report.User is also cleared by UpdateReportClick when the identification page is
        /// refreshed.
        /// </summary>
        private void UserTabSelected(object sender, RoutedEventArgs e)
        {
            if ((sender as TabItem).Content == null)
            {

                // Если отчет не получали, то надо его
                // запросить ограниченно
                if (ViewModel.ReportVM.Report.User == null)
                {
                    Workers["User"].SetShowMessages(true);
                }
                // Запросить полный отчет
                Workers.StartWorker("User");

            }

        }



        /// <summary>
        /// The worker keys differ from the property names here: FileSystem uses the key "File",
        /// while FileSystemSystemLogs, below, uses "FileSystem".
        /// </summary>
        private void FileTabSelected(object sender, RoutedEventArgs e)
        {
            if ((sender as TabItem).Content == null)
            {

                // Если отчет не получали, то надо его
                // запросить ограниченно
                if (ViewModel.ReportVM.Report.FileSystem == null)
                {
                    Workers["File"].SetShowMessages(true);
                }
                // Запросить полный отчет
                Workers.StartWorker("File");

            }

        }


        private void SystemLogTabSelected(object sender, RoutedEventArgs e)
        {
            if ((sender as TabItem).Content == null)
            {

                // Если отчет не получали, то надо его
                // запросить ограниченно
                if (ViewModel.ReportVM.Report.FileSystemSystemLogs == null)
                {
                    Workers["FileSystem"].SetShowMessages(true);
                }
                // Запросить полный отчет
                Workers.StartWorker("FileSystem");

            }
        }
        /// <summary>
        /// RegTabSelected, WelletecRegTabSelected and LoodsmanTabSelected all check the same
        /// Registry section and start the same "Registry" worker.
        /// </summary>
        private void RegTabSelected(object sender, RoutedEventArgs e)
        {
            if ((sender as TabItem).Content == null)
            {

                // Если отчет не получали, то надо его
                // запросить ограниченно
                if (ViewModel.ReportVM.Report.Environment.Registry == null)
                {
                    Workers["Registry"].SetShowMessages(true);
                }
                // Запросить полный отчет
                Workers.StartWorker("Registry");

            }
        }
        private void WelletecRegTabSelected(object sender, RoutedEventArgs e)
        {
            if ((sender as TabItem).Content == null)
            {

                // Если отчет не получали, то надо его
                // запросить ограниченно
                if (ViewModel.ReportVM.Report.Environment.Registry == null)
                {
                    Workers["Registry"].SetShowMessages(true);
                }
                // Запросить полный отчет
                Workers.StartWorker("Registry");

            }
        }
        private void LoodsmanTabSelected(object sender, RoutedEventArgs e)
        {
            if ((sender as TabItem).Content == null)
            {

                // Если отчет не получали, то надо его
                // запросить ограниченно
                if (ViewModel.ReportVM.Report.Environment.Registry == null)
                {
                    Workers["Registry"].SetShowMessages(true);
                }
                // Запросить полный отчет
                Workers.StartWorker("Registry");

            }
        }
        private void DxDTabSelected(object sender, RoutedEventArgs e)
        {
            if ((sender as TabItem).Content == null)
            {

                // Если отчет не получали, то надо его
                // запросить ограниченно
                if (ViewModel.ReportVM.Report.Hardware.DxDiag == null)
                {
                    Workers["DxDiag"].SetShowMessages(true);
                }
                // Запросить полный отчет
                Workers.StartWorker("DxDiag");

            }
        }

        /// <summary>
        /// Unlike LoadFromFileExecuted, this path neither records the selected tab indices nor
        /// locks the controls before OpenReport starts.
        /// </summary>
        private void OpenExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (OpenLoadDialog()) Workers.StartWorker("OpenReport", filePath);
        }

        private void LoadFromFileExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The outer index is saved first. The inner index is recorded only when there is an
            // outer selection whose content is a nested TabControl; otherwise it stays -1.
            selectedTabIndex = TabReport.SelectedIndex;
            // Временная доработка
            selectedSubTabIndex = -1;
            if (selectedTabIndex >= 0)
            {
                TabItem item = TabReport.SelectedItem as TabItem;
                if (item.Content is TabControl)
                {
                    selectedSubTabIndex = (item.Content as TabControl).SelectedIndex;
                }
            }
            // Конец временной доработки

            if (OpenLoadDialog())
            {
                // Controls are locked before the worker starts, matching the save path in
                // SaveXmlReportClick.
                SetEnabledTab(false);
                Workers.StartWorker("OpenReport", filePath);
            }
        }

        private void SaveExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Forwards to the save click handler, which ignores its event arguments.
            SaveXmlReportClick(sender, e);
        }

        private void CloseExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            DiagWindow.Close();
        }

        private void AboutExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // A new About window is created on every call and shown modally over this one. The
            // field only keeps the last instance.
            aboutWindow = new AboutWindow();
            aboutWindow.ShowInTaskbar = false;
            aboutWindow.Owner = this;
            aboutWindow.ShowDialog();
        }

        private void OptionsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Same pattern as AboutExecuted: a fresh options window each time, modal and hidden
            // from the taskbar.
            optionsWindow = new OptionsWindow();
            optionsWindow.ShowInTaskbar = false;
            optionsWindow.Owner = this;
            optionsWindow.ShowDialog();
        }

        private void DataBaseExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            DataBaseClick(sender, null);
        }

        private void LoginExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            LoginClick(sender, null);
        }

        /// <summary>
        /// Acts as a toggle. When search is already active, a second invocation closes it.
        /// </summary>
        private void SearchActivate(object sender, ExecutedRoutedEventArgs e)
        {
            if (!ViewModel.DisplayVM.SearchIsActive)
            {
                ViewModel.DisplayVM.SearchIsActive = true;
                SearchControl.searchText.Focus();

                // Forces a layout pass after the search box gets focus and before the panel is
                // made visible.
                UpdateLayout();

                SearchPanel.Visibility = Visibility.Visible;
            }
            else SearchDeactivate(sender, e);
        }

        public void SearchDeactivate(object sender, ExecutedRoutedEventArgs e)
        {
            // Returns early when search is inactive, so calling it twice, or from Window_Closing,
            // has no further effect.
            if (!ViewModel.DisplayVM.SearchIsActive) return;
            ViewModel.DisplayVM.SearchIsActive = false;
            SearchControl.Clear(true);
            SearchPanel.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Debug-only size dump, triggered by right-clicking IDTab. MainGrid.RowDefinitions[5]
        /// needs at least six rows, or indexing throws.
        /// </summary>
        private void ShowSizes()
        {
            Debug.WriteLine($"This Height {Height} ActualHeight {ActualHeight}");
            Debug.WriteLine($" Subway Height {Subway.Height} ActualHeight {Subway.ActualHeight}  SearchPanel Height {SearchPanel.Height} ActualHeight {SearchPanel.ActualHeight}");
            Debug.WriteLine($"MainGrid.RowDefinitions[5] Height {MainGrid.RowDefinitions[5].Height} ActualHeight {MainGrid.RowDefinitions[5].ActualHeight}");
            Debug.WriteLine($"MainGrid Height {MainGrid.Height} ActualHeight {MainGrid.ActualHeight}");
            Debug.WriteLine($"TabReport Height {TabReport.Height} ActualHeight {TabReport.ActualHeight}");
            Debug.WriteLine($"SearchControl Height {SearchControl.Height} ActualHeight {SearchControl.ActualHeight}");
            Debug.WriteLine($"SearchDataGrid Height {SearchControl.searchResult.Height} ActualHeight {SearchControl.searchResult.ActualHeight}");
        }

        private void RuleExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Opens an external rules page through the shell.
            Process.Start("https://support-portal.example/request/rules/");
        }

        private void AdminAboutClick(object sender, RoutedEventArgs e)
        {
            // Reached from the admin panel, which the constructor hides when the process already
            // runs with an Administrators group SID.
            MessageBox.Show("Перезапустите программу с правами Администратора для сбора всей информации", @"Внимание!", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void WhatsAppClick(object sender, RoutedEventArgs e)
        {
            // Shows the monitor handles through ShowMonitor.
            ShowMonitor();
        }

        private void IDTab_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowSizes();
        }

        // Обработка открытия файлов
        private bool OpenLoadDialog()
        {
            // Listing .sd3 first in the filter makes it the initially selected file type, and
            // "SD_Info" prefills the name. ShowDialog returns bool?, and its Value is read
            // directly. Only a confirmed dialog updates filePath.
            OpenFileDialog loadDialog = new OpenFileDialog();
            loadDialog.Filter = "Файлы SD_Info3 (*.sd3)|*.sd3|Архивы ZIP (*.zip)|*.zip|Файлы Xml (*.xml)|*.xml";
            loadDialog.DefaultExt = "zip";
            loadDialog.FileName = "SD_Info";
            if (loadDialog.ShowDialog().Value)
            {
                filePath = loadDialog.FileName;
                return true;
            }
            return false;
        }
        private bool OpenSaveDialog()
        {
            // The file name's time precision depends on how long collection took. If EndTime minus
            // StartTime is over 10 minutes, seconds are dropped; for example, a 12-minute run
            // gives "HH-mm" and a 3-minute run gives "HH-mm-ss".
            string dateTimeFormat = (App.Current.Services.GetService<ReportVM>().Report.EndTime - App.Current.Services.GetService<ReportVM>().Report.StartTime).TotalMinutes > 10
                        ? "yyyy-MM-dd_HH-mm"
                        : "yyyy-MM-dd_HH-mm-ss";

            var saveDialog = new SaveFileDialog();
            // The filter offers .sd3 and .zip only; .xml, which the open dialog accepts, is not
            // offered for saving.
            saveDialog.Filter = "Файлы SD_info3 (*.sd3)|*.sd3|Архивы ZIP (*.zip)|*.zip";
            saveDialog.DefaultExt = "sd3";
            // When identification data exists, the name is built from the collected machine name,
            // user name and collection time, not from the local ones. The stored DateTime text
            // must match "dd.MM.yyyy HH:mm:ss" exactly, or ParseExact throws.
            // Without identification data (not collected, or absent from the loaded file), the
            // local machine, user and current time are used instead.
            saveDialog.FileName = App.Current.Services.GetService<ReportVM>().Report.Identification?.IdentificationCommonInformation != null
                        ? $"{App.Current.Services.GetService<ReportVM>().Report.Identification.IdentificationCommonInformation.MachineName}_{App.Current.Services.GetService<ReportVM>().Report.Identification.IdentificationCommonInformation.UserName}_{DateTime.ParseExact(App.Current.Services.GetService<ReportVM>().Report.Identification.IdentificationCommonInformation.DateTime, "dd.MM.yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture).ToString(dateTimeFormat)}"
                        : $"{System.Environment.MachineName}_{System.Environment.UserName}_{DateTime.Now.ToString(dateTimeFormat)}";
            // filePath changes only when the user confirms. SaveXmlReportClick starts SaveReport
            // only when this returns true.
            if (saveDialog.ShowDialog().Value)
            {
                filePath = saveDialog.FileName;
                return true;
            }
            return false;
        }

        /// <summary>
        /// P/Invoke declarations used by ShowMonitor. MonitorFromWindow returns a monitor handle
        /// for a window, and the flag decides which monitor is returned when the window lies on
        /// none. The constants 1 and 2 match the Win32 MONITOR_DEFAULTTOPRIMARY and
        /// MONITOR_DEFAULTTONEAREST values.
        /// </summary>
        internal static class NativeMethods
        {
            public const int MONITOR_DEFAULTTOPRIMARY = 1;
            public const int MONITOR_DEFAULTTONEAREST = 2;

            [DllImport("user32.dll")]
            public static extern IntPtr MonitorFromWindow(IntPtr handle, int flags);
        }

    }
}
