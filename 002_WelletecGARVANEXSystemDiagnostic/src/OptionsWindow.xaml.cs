/*
 * Runs a settings dialog where the user picks which report sections to collect, whether to compute
 * MD5, and a system time value. On load, it copies the shared ReportVM flags and the static
 * Report.SystemTime into the controls, then snapshots the checkbox states. The close button writes
 * the controls back, saves settings through MainVM and closes. Cancel restores the snapshot and
 * then closes. Both paths end in WindowClosing, which may start a fresh Report and then moves the
 * main window's tab selection onto an enabled tab.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Extensions.DependencyInjection;
using Welletec.GARVANEX.SystemDiagnostic;


namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    /// <summary>
    /// Логика взаимодействия для OptionsWindow.xaml
    /// </summary>
    public partial class OptionsWindow : Window
    {
        /// <summary>
        /// Checkbox states captured at the end of WindowLoaded; CancelButtonClick puts them back,
        /// and WindowClosing compares against them to find sections that were newly turned on.
        /// </summary>
        bool? prevGetID {  get; set; }
        bool? prevGetOS { get; set; }
        bool? prevGetENV { get; set; }
        bool? prevGetHARD { get; set; }
        bool? prevGetFILE { get; set; }
        bool? prevGetCONFIG { get; set; }
        bool? prevGetAPP { get; set; }
        bool? prevGetSYSTEM { get; set; }
        bool? prevGetHASP { get; set; }
        bool? prevGetAll { get; set; }
        bool? prevGetDebug { get; set; }
        bool? prevGetMD5 { get; set; }

        public ReportVM ViewModel => (ReportVM)DataContext;

        public OptionsWindow()
        {
            InitializeComponent();
            // ViewModel casts DataContext, so every handler relies on this assignment having run
            // first.
            DataContext = App.Current.Services.GetService<ReportVM>();
        }

        void CloseButtonClick(object sender, RoutedEventArgs e)
        {
            // Value requires each section box to hold true or false, which holds because they are
            // loaded from bool flags and GetAllCheckClick copies only a definite value.
            ViewModel.GetID = GetIDCheck.IsChecked.Value;
            ViewModel.GetOS = GetOSCheck.IsChecked.Value;
            ViewModel.GetENV = GetENVCheck.IsChecked.Value;
            ViewModel.GetHARD = GetHARDCheck.IsChecked.Value;
            ViewModel.GetFILE = GetFILECheck.IsChecked.Value;
            ViewModel.GetSYSTEM = GetSYSTEMCheck.IsChecked.Value;
            // GetAll is derived here rather than read from GetAllCheck; GetUSER has no checkbox in
            // this window, so its existing view-model value also decides the result.
            ViewModel.GetAll = ViewModel.GetID && ViewModel.GetOS && ViewModel.GetENV && ViewModel.GetHARD && ViewModel.GetUSER && ViewModel.GetFILE && ViewModel.GetSYSTEM;
            ViewModel.GetMD5 = GetMD5Check.IsChecked.Value;

            Report.GetMD5 = ViewModel.GetMD5;
            // The selected item's Tag holds the time as a decimal string, and WindowLoaded
            // guarantees that some item is selected.
            Report.SystemTime = Int64.Parse((SystemTimeComboBox.SelectedItem as ComboBoxItem).Tag.ToString());

            var vm = App.Current.Services.GetService<MainVM>();
            // Saving runs after the view model and the Report statics are updated, so the new
            // values are the ones persisted.
            vm.SaveSettings();
            Close();
        }

        void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            // Only the close button writes to the view model, so it stays untouched here.
            // Restoring the snapshot also means WindowClosing sees no newly checked section and
            // creates no new Report.
            GetIDCheck.IsChecked = prevGetID;
            GetOSCheck.IsChecked = prevGetOS;
            GetENVCheck.IsChecked = prevGetENV;
            GetHARDCheck.IsChecked = prevGetHARD;
            GetFILECheck.IsChecked = prevGetFILE;
            GetSYSTEMCheck.IsChecked = prevGetSYSTEM;

            GetAllCheck.IsChecked = prevGetAll;
            GetMD5Check.IsChecked = prevGetMD5;

            Close();
        }

        void WindowLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                GetIDCheck.IsChecked = ViewModel.GetID;
                GetOSCheck.IsChecked = ViewModel.GetOS;
                GetENVCheck.IsChecked = ViewModel.GetENV;
                GetHARDCheck.IsChecked = ViewModel.GetHARD;
                GetFILECheck.IsChecked = ViewModel.GetFILE;
                GetSYSTEMCheck.IsChecked = ViewModel.GetSYSTEM;
                GetMD5Check.IsChecked = ViewModel.GetMD5;

                // Every child of SettingsPanel must be a CheckBox or the cast throws and the catch
                // logs it. GetAll is tri-state: for example, three of six boxes checked gives
                // null, shown as indeterminate.
                var checks = SettingsPanel.Children.Cast<CheckBox>().ToList();
                if (checks.All(c => c.IsChecked == true))
                    GetAllCheck.IsChecked = true;
                else if (checks.All(c => c.IsChecked == false))
                    GetAllCheck.IsChecked = false;
                else GetAllCheck.IsChecked = null;

                foreach (var time in SystemTimeComboBox.Items)
                {
                    if (Report.SystemTime == Int64.Parse((time as ComboBoxItem).Tag.ToString()))
                        (time as ComboBoxItem).IsSelected = true;
                }

                // When no preset Tag equals the current value, a new selected item carrying that
                // value is appended, so closing keeps the time unchanged.
                if (SystemTimeComboBox.SelectedIndex == -1)
                    SystemTimeComboBox.Items.Add(new ComboBoxItem { Content = $"Другое время ({Translation.GetSystemTime(Report.SystemTime)})", Tag = Report.SystemTime.ToString(), IsSelected = true });

                // The snapshot is taken after GetAll is computed, so prevGetAll holds the derived
                // tri-state value.
                prevGetID = GetIDCheck.IsChecked;
                prevGetOS = GetOSCheck.IsChecked;
                prevGetENV = GetENVCheck.IsChecked;
                prevGetHARD = GetHARDCheck.IsChecked;
                prevGetFILE = GetFILECheck.IsChecked;
                prevGetSYSTEM = GetSYSTEMCheck.IsChecked;
                prevGetAll = GetAllCheck.IsChecked;
                prevGetMD5 = GetMD5Check.IsChecked;
            }
            catch (Exception ex)
            {
                // Load failures are logged and not rethrown; the window stays open with whatever
                // controls were filled before the error.
                ReportLogger.SendLogMessage($"{GetType().Name}: {ex.Message}" + "\r\n" + $"{ex.StackTrace}" + "\r\n", MessageTypes.Error);
            }
        }

        void CheckClick(object sender, RoutedEventArgs e)
        {
            var checks = SettingsPanel.Children.Cast<CheckBox>().ToList();
            if (checks.All(c => c.IsChecked == true))
                GetAllCheck.IsChecked = true;
            else if (checks.All(c => c.IsChecked == false))
                GetAllCheck.IsChecked = false;
            else GetAllCheck.IsChecked = null;
        }

        void GetFILECheckClick(object sender, RoutedEventArgs e)
        {
            CheckClick(sender, e);
        }

        /// <summary>
        /// A definite GetAll value is copied to every section. The indeterminate state changes
        /// nothing.
        /// </summary>
        void GetAllCheckClick(object sender, RoutedEventArgs e)
        {
            var checks = SettingsPanel.Children.Cast<CheckBox>().ToList();
            if (GetAllCheck.IsChecked.HasValue)
                checks.ForEach(c => c.IsChecked = GetAllCheck.IsChecked);
        }

        void WindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // A new Report replaces the old data when OS, ENV or HARD is now checked and was
                // not checked when the dialog opened.
                if (((GetOSCheck.IsChecked == true) && prevGetOS != true) || ((GetENVCheck.IsChecked == true) && prevGetENV != true) || ((GetHARDCheck.IsChecked == true) && prevGetHARD != true))
                {
                    ViewModel.Report = new Report();
                }

                // The application's main window must be a MainWindow; otherwise the cast throws
                // and the catch logs it.
                var tabReport = ((MainWindow)App.Current.MainWindow).TabReport;                
                if (tabReport.Items.Cast<TabItem>().All(c => c.IsEnabled == false))
                {
                    tabReport.SelectedIndex = -1;
                }
                else
                {
                    // An enabled current tab is kept; this return still runs the finally block
                    // that focuses the main window.
                    if (tabReport.SelectedIndex != -1 && (tabReport.SelectedItem as TabItem).IsEnabled)
                        return;

                    // Otherwise the first enabled top-level tab is selected. If its content is a
                    // nested TabControl, that inner selection is cleared and then moved to the
                    // first enabled inner tab. If no inner tab is enabled, the inner control is
                    // left with nothing selected.
                    foreach (var rep in tabReport.Items.Cast<TabItem>())
                    {
                        if (rep.IsEnabled)
                        {
                            rep.IsSelected = true;
                            if (rep.Content is TabControl)
                            {
                                (rep.Content as TabControl).SelectedIndex = -1;
                                foreach (var sett in (rep.Content as TabControl).Items.Cast<TabItem>())
                                {
                                    if (sett.IsEnabled)
                                    {
                                        sett.IsSelected = true;
                                        return;
                                    }
                                }
                            }
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage($"{GetType().Name}: {ex.Message}" + "\r\n" + $"{ex.StackTrace}" + "\r\n", MessageTypes.Error);
            }
            finally
            {
                (App.Current.MainWindow as MainWindow).Focus();
            }
        }
    }
}
