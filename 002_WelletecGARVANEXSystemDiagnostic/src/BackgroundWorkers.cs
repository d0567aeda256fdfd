/*
 * Builds and runs named background jobs for a WPF diagnostics window. One job collects the whole
 * system report in parallel, one saves it to an XML file, one loads a report from a file, and one
 * job per report section either collects that section or only rebuilds its tab. Each job is a
 * BackgroundWorkerContainer stored in a list under a fixed name, and StartWorker finds it through
 * the string indexer and starts its worker, optionally with an argument such as a file path. Work
 * handlers change the warning list only through Dispatcher.Invoke, while progress and completion
 * handlers update the window's progress bar, tabs and views. The report held by ReportVM is the
 * state every job reads or writes, and after a full report the section jobs switch to view-only
 * mode through their ShowMessages flag.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    /// <summary>
    /// Owns every named worker container and wires up its work, progress and completion handlers in
    /// the constructor. Nothing is added or removed after that, so the set of names a caller can
    /// start is fixed once the object exists.
    /// </summary>
    public class BackgroundWorkers
    {
        /// <summary>
        /// Holds the containers that the indexer searches by Name. The constructor adds each name
        /// once, and the indexer returns the first match.
        /// </summary>
        private List<BackgroundWorkerContainer> backgroundWorkers { get; set; }

        /// <summary>
        /// Main window whose pause event, status text, progress bar and tab controls the handlers
        /// use. A second reference, window, taken later from App.Current.MainWindow, is used by the
        /// open job and by several work handlers.
        /// </summary>
        public MainWindow Window { get; private set; }

        /// <summary>
        /// Creates all containers in a fixed order and registers each one right after setting its
        /// handlers. The handlers run only later, when StartWorker launches a worker, so the
        /// constructor itself collects no data.
        /// </summary>
        public BackgroundWorkers(MainWindow Window)
        {
            this.Window = Window;
            // RVM is resolved once here and captured by the report and save handlers. The open and
            // section handlers call GetService for ReportVM again on each use.
            ReportVM RVM = App.Current.Services.GetService<ReportVM>();
            // warningVM is captured by the handlers that change warnings, and each change to it
            // goes through Dispatcher.Invoke on the window.
            var warningVM = App.Current.Services.GetService<WarningVM>();

            // The list is created before any container, so each Add below has a list to go into.
            this.backgroundWorkers = new List<BackgroundWorkerContainer>();
            // Full collection job. Its name, Report, is also the one the completion handler
            // excludes when it turns off messages on all other containers.
            BackgroundWorkerContainer reportContainer = new BackgroundWorkerContainer(
              "Report",
              $"Начинается сбор информации о системе",
              $"Идет сбор информации о системе...",
              $"Сбор информации о системе завершен");
            // Work handler: it stamps the version and start time, runs the six section branches in
            // parallel, and always stamps the end time in finally, even when the setup throws.
            reportContainer.SetHandlers((sender, e) =>
            {
#region СБОР ИНФОРМАЦИИ - report
                // Указываем версию
                RVM.Report.Version = App.Current.Services.GetService<MainVM>().GetVersion();
                // Указываем время начала
                RVM.Report.StartTime = DateTime.Now;
                // The outer try catches anything thrown outside the branch bodies, such as the
                // pause wait or the warning clear, and logs it. The finally block still sets
                // EndTime, so the elapsed time shown on completion has both ends.
                try
                {
                    /// выставление приостановки процесса
                    Window.PauseEvent.WaitOne();

                    // Warnings from an earlier run are cleared on the UI thread before collection
                    // starts, so they do not mix with the ones the completion handler adds from
                    // ValidateAll.
                    Window.Dispatcher.Invoke(() => { warningVM.Clear(null); });
                    /*
                     * ПАРАМЕТРЫ
                     * 0) Identification - Идентификация
                     * 1) OS  - Операционная система
                     * 2) ENV - Окружение
                     * 3) HARD - Оборудование
                     */
                    int progress = 0;
                    /// ПОТОКИ
                    /// 
                    /// ЭТАП 1 - Идентификация + Пользователь
                    Parallel.Invoke(
                    () =>
                    {
                        // First branch of the outer Parallel.Invoke: identification plus user.
                        // Parallel.Invoke returns only after all six branches have finished, so
                        // the code after it and the finally block run only once every section is
                        // done or has failed.
                        try
                        {
                            /// выставление приостановки процесса
                            Window.PauseEvent.WaitOne();
                            // (0) Идентификация + Пользователь
                            if (RVM.GetID)
                            {
                                /// выставление приостановки процесса
                                Window.PauseEvent.WaitOne();

                                // p1 and p2 receive the progress shares that the two collectors
                                // return through out parameters. The two messages are received but
                                // never shown.
                                int p1 = 0;
                                int p2 = 0;
                                string message1 = "";
                                string message2 = "";

                                /// выставление приостановки процесса
                                Window.PauseEvent.WaitOne();

                                // User is gathered before identification.
                                RVM.Report.GetUser(out p1, out message1);
                                // Its share p2 is added together with p1 below, so this branch
                                // reports progress once for both sections.
                                RVM.Report.GetIdentificationInfo(out p2, out message2);

                                /// выставление приостановки процесса
                                Window.PauseEvent.WaitOne();

                                // Both end times are stamped only after both collectors have
                                // returned. This branch does not set a StartTime for
                                // Identification or User itself.
                                RVM.Report.Identification.EndTime = DateTime.Now;
                                RVM.Report.User.EndTime = DateTime.Now;
                                /// выставление приостановки процесса
                                Window.PauseEvent.WaitOne();

                                //статус - собрана информация 
                                this.Window.StatusMessage = "Собрана идентификационная информация...";
                                //прогресс
                                Interlocked.Add(ref progress, p1 + p2);
                                // progress is shared by all branches, and each branch adds its
                                // share atomically and reports the running total. The progress
                                // handler shows it unless the window already shows more.
                                reportContainer.Worker.ReportProgress(progress);
                                /// выставление приостановки процесса
                                Window.PauseEvent.WaitOne();

                                // Logged only when the ID section was requested and collected
                                // without throwing.
                                ReportLogger.SendLogMessage($"{GetType().Name}: " + "СОБРАНА Identification\r\n");
                            }
                        }
                        catch (Exception ex)
                        {
                            // Each branch catches its own exceptions, so a failing section is
                            // logged and the other branches carry on. An exception here also skips
                            // this section's progress share, so the running total stays lower.
                            ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                        }
                    },
                    // (1) Операционная система
                    () =>
                    {
                        try
                        {
                            // OS branch: it runs five OS collectors in a nested Parallel.Invoke
                            // between StartTime and EndTime, then adds a fixed 10 to the shared
                            // progress, whatever the collectors found.
                            if (RVM.GetOS)
                            {
                                /// выставление приостановки процесса
                                Window.PauseEvent.WaitOne();

                                // StartTime is set before the nested fork, so the recorded span of
                                // the section covers all five collectors.
                                RVM.Report.OperatingSystem.StartTime = DateTime.Now;

                                // The nested Parallel.Invoke blocks this branch until all five
                                // collectors return. If any of them throws, it throws an
                                // AggregateException after the others finish; that skips EndTime
                                // and the progress add, and the catch below logs it.
                                Parallel.Invoke(
                                () =>
                                {
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                    // Each sub-collector sits between two pause waits, so a pause
                                    // takes effect between collectors but not inside one.
                                    RVM.Report.OperatingSystem.GetCommonInformation();
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                },
                                () =>
                                {

                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                    RVM.Report.OperatingSystem.GetNetFX();
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                },
                                () =>
                                {
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                    RVM.Report.OperatingSystem.GetUpdates();
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                },
                                () =>
                                {
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                    RVM.Report.OperatingSystem.GetServerComponents();
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                },
                                () =>
                                {
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                    RVM.Report.OperatingSystem.GetFireWallInfo();
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                });
                                // Reached only when the nested fork finished without an exception.
                                RVM.Report.OperatingSystem.EndTime = DateTime.Now;
                                /// выставление приостановки процесса
                                Window.PauseEvent.WaitOne();

                                //статус - собрана информация 
                                this.Window.StatusMessage = "Собрана информация об операционной системе...";
                                //прогресс
                                Interlocked.Add(ref progress, 10);
                                // Example: if the ID branch has already added shares totalling 30,
                                // this add of 10 makes progress 40, and 40 is reported. The order
                                // in which branches finish changes the values in between, but not
                                // the final sum.
                                reportContainer.Worker.ReportProgress(progress);
                                /// выставление приостановки процесса
                                Window.PauseEvent.WaitOne();
                            }
                        }
                        catch (Exception ex)
                        {
                            ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                        }
                    },
                    // (2) Окружение
                    () =>
                    {
                        try
                        {
                            // Environment branch: nine collectors run in a nested fork, and on
                            // success the branch adds a fixed 20.
                            if (RVM.GetENV)
                            {
                                /// выставление приостановки процесса
                                Window.PauseEvent.WaitOne();
                                // Marks the start of the environment section before any of its
                                // collectors begin.
                                RVM.Report.Environment.StartTime = DateTime.Now;
                                // The nine collectors cover installed products, two
                                // architecture-specific product checks, networks, processes,
                                // registry, license system, services and variables. The branch
                                // waits for all of them.
                                Parallel.Invoke(
                                () =>
                                {
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                    RVM.Report.Environment.GetInstalledProducts();
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                },
                                () =>
                                {
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                    RVM.Report.Environment.GetKOMPAS3DX64();
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                },
                                () =>
                                {
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                    RVM.Report.Environment.GetKOMPAS3DX86();
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                },
                                () =>
                                {
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                    RVM.Report.Environment.GetNetworks();
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                },
                                () =>
                                {
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                    RVM.Report.Environment.GetProcesses();
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                },
                                () =>
                                {
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                    RVM.Report.Environment.GetRegistry();
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                },
                                () =>
                                {
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                    RVM.Report.Environment.GetLicenseSystem();
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                },
                                () =>
                                {
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                    RVM.Report.Environment.GetServices();
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                },
                                () =>
                                {
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                    RVM.Report.Environment.GetVariables();
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                }
                                );
                                // EndTime is skipped when any of the nine collectors throws,
                                // because the AggregateException leaves the branch at the nested
                                // fork.
                                RVM.Report.Environment.EndTime = DateTime.Now;
                                /// выставление приостановки процесса
                                Window.PauseEvent.WaitOne();

                                //статус - собрана информация 
                                this.Window.StatusMessage = "Собрана информация об окружении...";
                                //прогресс
                                Interlocked.Add(ref progress, 20);
                                // Adds 20. With all three fixed-share branches selected, OS,
                                // environment and hardware give 10 + 20 + 20 = 50, and the rest of
                                // the total comes from the shares returned by the identification,
                                // file system and log collectors.
                                reportContainer.Worker.ReportProgress(progress);
                                /// выставление приостановки процесса
                                Window.PauseEvent.WaitOne();
                            }
                        }
                        catch (Exception ex)
                        {
                            ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                        }
                    },
                    // (3) Оборудование
                    () =>
                    {
                        try
                        {
                            // Hardware branch: eight sub-tasks run in a nested fork, and one of
                            // them runs DxDiag and monitors one after the other.
                            if (RVM.GetHARD)
                            {
                                /// выставление приостановки процесса
                                Window.PauseEvent.WaitOne();
                                // Marks the start of the hardware section before its sub-tasks
                                // start.
                                RVM.Report.Hardware.StartTime = DateTime.Now;
                                Parallel.Invoke(
                                () =>
                                {
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                    RVM.Report.Hardware.GetBaseBoard();
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                },
                                () =>
                                {
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                    RVM.Report.Hardware.GetBIOS();
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                },
                                () =>
                                {
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                    RVM.Report.Hardware.GetProcessors();
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                },
                                () =>
                                {
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                    RVM.Report.Hardware.GetMemory();
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                },
                                () =>
                                {
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                    RVM.Report.Hardware.GetHardDrives();
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                },
                                () =>
                                {
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                    RVM.Report.Hardware.GetPrinters();
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                },
                                () =>
                                {
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                    // GetDxDiag runs before GetMonitors inside the same sub-task,
                                    // so monitor collection starts only after DxDiag returns.
                                    RVM.Report.Hardware.GetDxDiag();
                                    RVM.Report.Hardware.GetMonitors();
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                },
                                () =>
                                {
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                    RVM.Report.Hardware.GetVideoConrollers();
                                    /// выставление приостановки процесса
                                    Window.PauseEvent.WaitOne();
                                });
                                // Set only after all eight hardware sub-tasks have succeeded.
                                RVM.Report.Hardware.EndTime = DateTime.Now;
                                /// выставление приостановки процесса
                                Window.PauseEvent.WaitOne();

                                //статус - собрана информация 
                                this.Window.StatusMessage = "Собрана информация об оборудовании...";
                                //прогресс
                                Interlocked.Add(ref progress, 20);
                                // Adds the fixed hardware share of 20 and reports the new running
                                // total.
                                reportContainer.Worker.ReportProgress(progress);
                                /// выставление приостановки процесса
                                Window.PauseEvent.WaitOne();
                            }
                        }
                        catch (Exception ex)
                        {
                            ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                        }
                    },
                    // (4) Файловая система
                    () =>
                    {
                        try
                        {
                            // File system branch: its collector returns its own progress share and
                            // status message through out parameters, and both are used as given.
                            if (RVM.GetFILE)
                            {
                                /// выставление приостановки процесса
                                Window.PauseEvent.WaitOne();
                                // Whatever message the collector returns replaces the window
                                // status text, so it is what the progress handler shows next.
                                RVM.Report.GetFileSystem(out int p, out string message);
                                /// выставление приостановки процесса
                                Window.PauseEvent.WaitOne();

                                //статус - собрана информация 
                                this.Window.StatusMessage = message;
                                //прогресс
                                Interlocked.Add(ref progress, p);
                                // Reports the total after adding the share the collector chose. A
                                // share of 0 still triggers a report with an unchanged value.
                                reportContainer.Worker.ReportProgress(progress);
                                /// выставление приостановки процесса
                                Window.PauseEvent.WaitOne();
                            }
                        }
                        catch (Exception ex)
                        {
                            ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                        }
                    },
                    // (5) Журналы
                    () =>
                    {
                        try
                        {
                            // System logs branch, controlled by GetSYSTEM. It follows the file
                            // system pattern but calls GetFileSystemSystemLogs.
                            if (RVM.GetSYSTEM)
                            {
                                /// выставление приостановки процесса
                                Window.PauseEvent.WaitOne();
                                // Both p and message come from the collector, as in the file
                                // system branch.
                                RVM.Report.GetFileSystemSystemLogs(out int p, out string message);
                                /// выставление приостановки процесса
                                Window.PauseEvent.WaitOne();

                                //статус - собрана информация 
                                this.Window.StatusMessage = message;
                                //прогресс
                                Interlocked.Add(ref progress, p);
                                // Reports the running total after the log share is added.
                                reportContainer.Worker.ReportProgress(progress);
                                /// выставление приостановки процесса
                                Window.PauseEvent.WaitOne();
                            }
                        }
                        catch (Exception ex)
                        {
                            ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                        }
                    });
                    /// выставление приостановки процесса
                    Window.PauseEvent.WaitOne();
                }
                catch (Exception ex)
                {
                    // Logs failures that happen outside the branches. The run still reaches
                    // finally and then the completion handler.
                    ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                }
                finally
                {
                    // Указываем время окончания
                    RVM.Report.EndTime = DateTime.Now;
                }

#endregion
            },
            (sender, e) =>
            {
                // e.ProgressPercentage is the cumulative total from the collector; the percent
                // already shown (DisplayVM.Percent, written by SetProgress) keeps the bar from
                // going back when reports arrive out of order.
                int percent = Math.Max(this.Window.ViewModel.DisplayVM.Percent, e.ProgressPercentage);
                // The value 100 is kept for the completion handler, so the bar never shows full
                // while branches are still running. For example, a running total of 104 is shown
                // as 99.
                if (percent >= 100) percent = 99;
                // Uses the StatusMessage the branches set on the window, so the text shows
                // whichever section last finished.
                Window.SetProgress(this.Window.StatusMessage, percent, true);
            },
            (sender, e) =>
            {
                // Completion handler: it validates the whole report on the UI thread and adds the
                // results to the warnings before the report is marked ready.
                Window.Dispatcher.Invoke(() => { warningVM.AddRange(App.Current.Services.GetService<ReportVM>().Report.ValidateAll()); });
                // Ready is set and FilePath cleared here, so the newly collected report counts as
                // unsaved until the save completion handler sets FilePath.
                App.Current.Services.GetService<ReportVM>().Report.Ready = true;
                // An empty FilePath tells later code that this report has no file behind it yet.
                App.Current.Services.GetService<ReportVM>().Report.FilePath = "";
                // Elapsed time is the whole-second part of EndTime minus StartTime. A run from
                // 10:00:00 to 10:00:47.8 gives TotalSeconds 47.8, which is shown as 47 sec.
                Window.SetProgress(reportContainer.EndMessage + $", затраченное время: {(int)(RVM.Report.EndTime - RVM.Report.StartTime).TotalSeconds} сек.", 100, false);
                // Enables the report tabs through the window once results exist.
                Window.SetEnabledTab(true);

                // The pause button only affects a running collection, so it is disabled once the
                // job ends.
                this.Window.PauseReport.IsEnabled = false;
                // MonTab is enabled here, and also by the DxDiag and open completion handlers.
                Window.MonTab.IsEnabled = true;
                //Выключаем сообщения для этой группы
                foreach (var n in this.backgroundWorkers.Where(n => n.Name != "Report"))
                {
                    // After a full report, every other container has ShowMessages false. Their
                    // work handlers then skip collection, and their completion handlers only
                    // rebuild their tab view from data already in the report, without progress
                    // messages.
                    n.SetShowMessages(false);
                }
                //Переключаемся на первую доступную вкладку
                TabItem tab = Window.TabReport.Items.Cast<TabItem>().FirstOrDefault(c => c.IsEnabled && c.Visibility == Visibility.Visible && c != Window.StartTab && c != Window.WarningTab);
                // Chooses the first enabled, visible top-level tab other than the start and
                // warning tabs. If none qualifies, the tab control falls back to index 0.
                if (tab != null)
                {
                    // Selecting the top-level tab first makes its page visible before the
                    // selected-event is raised below.
                    Window.TabReport.SelectedItem = tab;
                    // For a tab that holds a nested TabControl, the selected-event goes to that
                    // inner control's first enabled, visible tab, so the handler for the actual
                    // section page runs.
                    if (tab.Content is TabControl)
                    {
                        tab = (tab.Content as TabControl).Items.Cast<TabItem>().FirstOrDefault(c => c.IsEnabled && c.Visibility == Visibility.Visible);
                    }
                    // Raising Selector.SelectedEvent by hand runs the Selected handlers of the
                    // chosen tab even when its IsSelected value did not change.
                    RoutedEventArgs routedEventArgs = new RoutedEventArgs(Selector.SelectedEvent);
                    tab.RaiseEvent(routedEventArgs);
                }

                else { Window.TabReport.SelectedIndex = 0; }
                // Offers to open the new report in the comparison window. Yes is the default
                // button.
                if (System.Windows.MessageBox.Show("Открыть полученный отчет в утилите сравнения отчетов?", "Сравнение отчетов", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes) == MessageBoxResult.Yes)
                {
                    // Opened only when the user answers Yes. Otherwise the handler ends with the
                    // tabs already selected.
                    Window.ShowCompareWindow();
                }
            });
            // Registered under Report, so StartWorker with that name runs the full collection.
            this.backgroundWorkers.Add(reportContainer);
            /////////////////////////////////////////
            Exception saveException = null;
            // fileName is shared by the save and open handlers. Save stores the written path in
            // it, and open resets and reuses it, so its value comes from whichever job set it
            // last.
            string fileName = "";
            // saveCancel tells the completion handler whether a cancellation came from a missing
            // file path rather than from a failed write. It is reset at the start of each save.
            bool saveCancel = false;
            // Save job: it expects the target file path as the worker argument and writes the
            // current report to that file as XML.
            BackgroundWorkerContainer saveContainer = new BackgroundWorkerContainer(
              "SaveReport",
              $"Начинается сохранение отчета",
              $"Идет сохранение отчета...",
              $"Отчет успешно сохранен");
            // The worker allows cancellation. The work handler reports its outcome by setting
            // e.Cancel itself.
            saveContainer.Worker.WorkerSupportsCancellation = true;
            // Work, progress and completion handlers for saving, in that order.
            saveContainer.SetHandlers(
              (sender, e) =>
              {
                  // stop is shared by the two branches below: the writer sets it when it finishes
                  // or fails, and the progress branch checks it after each step.
                  bool stop = false;
                  // Reset on every run, so a cancel from an earlier save is not carried into this
                  // one.
                  saveCancel = false;
                  // A null or non-string argument makes filePath null, which ends the run as a
                  // cancelled save, for example when StartWorker is called without a path.
                  string filePath = e.Argument as string;
                  if (filePath != null)
                  {
                      // The path is recorded before writing, and the completion handler copies it
                      // into Report.FilePath only on success.
                      App.CurrentReportFilePath = filePath;
                      // Two branches run side by side: the writer, and a timed progress ticker
                      // that does not measure the real work.
                      Parallel.Invoke(
                      () =>
                      {
                          try
                          {
                              // With GetAll set, every section is written regardless of the
                              // individual flags.
                              if (RVM.GetAll)
                              {
                                  // Named arguments make the section order explicit for the
                                  // all-sections case.
                                  XmlReport.CreateReport(RVM.Report, filePath, Identification: true, OperatingSystem: true, Environment: true, Hardware: true, User: true, FileSystem: true, SystemLogs: true);
                              }
                              else
                              {
                                  // The positional flags follow the same order as the named call
                                  // above: identification, OS, environment, hardware, user, file
                                  // system, system logs. Reordering them would write the wrong
                                  // sections.
                                  XmlReport.CreateReport(RVM.Report, filePath, RVM.GetID, RVM.GetOS, RVM.GetENV, RVM.GetHARD, RVM.GetUSER, RVM.GetFILE, RVM.GetSYSTEM);
                              }
                              // fileName is set only after a successful write, and the completion
                              // message reads it.
                              fileName = filePath;
                              // Lets the ticker jump to 99 and stop on its next check.
                              stop = true;
                          }
                          catch (Exception ex)
                          {
                              // On failure, the exception is kept for the completion handler, and
                              // stop is set, so the progress branch ends early on failure too.
                              e.Cancel = true;
                              // saveException is read by the completion handler only when
                              // Cancelled is true and saveCancel is false, which happens only on
                              // this path.
                              saveException = ex;
                              stop = true;
                          }
                      },
                      () => 
                      {
                          // Ticker: one step every 100 ms from 1 to 99, so it covers about 9.9 s.
                          // A write that takes longer leaves the bar at 99 until the completion
                          // handler sets 100.
                          for (int i = 1; i < 100; i++)
                          {
                              // The sleep sets the pace of the fake progress, not the time the
                              // write takes.
                              System.Threading.Thread.Sleep(100);
                              saveContainer.Worker.ReportProgress(i);
                              if (stop)
                              {
                                  // Jumps to 99 as soon as the writer finishes, leaving 100 for
                                  // the completion handler.
                                  saveContainer.Worker.ReportProgress(99);
                                  break;
                              }
                          }
                      });
                  }
                  else
                  {
                      // No path given: the run is flagged as a user cancellation, so the
                      // completion handler shows the cancel message instead of an exception.
                      saveCancel = true;
                      e.Cancel = true;
                  }
              },
              (sender, e) =>
              {
                  // Shows the container's in-progress message with the ticker's percent.
                  Window.SetProgress(saveContainer.StatusMessage, e.ProgressPercentage, true);
              },
              (sender, e) =>
              {
                  // Cancelled covers both a missing path and a failed write, and saveCancel tells
                  // the two apart.
                  if (e.Cancelled)
                  {
                      if (saveCancel)
                      {
                          // This job passes -1 as the percent for both cancellation and failure.
                          Window.SetProgress($"Сохранение отчета отменено", -1, false);
                      }
                      else
                      {
                          // The failure is logged, then shown to the user with its stack trace.
                          ReportLogger.SendLogMessage($"{GetType().Name}: " + saveException.Message + "\r\n" + saveException.StackTrace + "\r\n");
                          Window.SetProgress($"{saveException.Message}\r\n{saveException.StackTrace}", -1, false);
                      }
                  }
                  else
                  {
                      // On success, the report's FilePath takes the path recorded at the start of
                      // the work handler.
                      App.Current.Services.GetService<ReportVM>().Report.FilePath = App.CurrentReportFilePath;
                      // Appends fileName, the path the writer just used, to the end message.
                      Window.SetProgress(saveContainer.EndMessage + $" в файле {fileName}", 100, false);
                  }
                  // Runs for every outcome, so the tabs are enabled again after success,
                  // cancellation or failure.
                  Window.SetEnabledTab(true);
              });
            // Registered under SaveReport, and normally started with the chosen path as its
            // argument.
            this.backgroundWorkers.Add(saveContainer);
            /////////////////////////////////////////           
            var window = App.Current.MainWindow as MainWindow;
            // openException carries a load failure from the work handler to the completion
            // handler, which resets it to null after reporting it.
            Exception openException = null;
            // dialogCancelled marks a run that had no file name, so the completion handler shows a
            // cancel message instead of an error.
            bool dialogCancelled = false;
            // Open job: it loads a report from an XML file and rebuilds every tab whose section
            // the file contains.
            BackgroundWorkerContainer openContainer = new BackgroundWorkerContainer(
              "OpenReport",
              $"Начинается загрузка отчета",
              $"Идет загрузка отчета...",
              $"Отчет успешно загружен");
            // Cancellation is allowed on the worker, and the work handler sets e.Cancel for both a
            // missing name and a load failure.
            openContainer.Worker.WorkerSupportsCancellation = true;
            openContainer.SetHandlers(
           (sender, e) =>
           {
               // The worker argument is the path chosen by the caller. A startup file name, when
               // present, takes precedence over it.
               string filePath = e.Argument as string;
               // fileName is reset here, so a path left over from a save or an earlier open is not
               // reused.
               fileName = "";
               var stop = false;
               dialogCancelled = false;
               // The startup file name is used here and then cleared, so only the first open after
               // launch uses it and later opens use the argument.
               if (App.StartupFileName != null && App.StartupFileName != "")
               {
                   fileName = App.StartupFileName;
                   App.StartupFileName = "";
               }
               else
               {
                   if (filePath != null)
                       fileName = filePath;
               }
               // An empty name, meaning no startup file and a null argument, ends the run as a
               // cancelled dialog.
               if (fileName != "")
               {
                   App.CurrentReportFilePath = fileName;
                   // Loader and ticker run side by side. The ticker steps every 50 ms and covers
                   // about 4.95 s before it stops at 99 on its own.
                   Parallel.Invoke(
                   () =>
                   {

                       // GetTime is turned off on the view model for every run that has a file
                       // name, even if the load then fails.
                       App.Current.Services.GetService<ReportVM>().GetTime = false;
                       try
                       {
                           // Warnings from the previous report are cleared on the UI thread before
                           // loading. The completion handler adds the new report's warnings.
                           window.Dispatcher.Invoke(() => { warningVM.Clear(null); });

                           // Replaces Report on the ReportVM returned by the service provider with
                           // the one read from the file.
                           App.Current.Services.GetService<ReportVM>().Report = XmlReport.GetReportFromFile(fileName);
                       }
                       catch (Exception ex)
                       {
                           // On failure, stop is set first so the ticker ends. e.Cancel and
                           // openException then tell the completion handler to show the error.
                           stop = true;
                           e.Cancel = true;
                           openException = ex;
                           return;
                       }
                       // Reached only when loading succeeded.
                       stop = true;
                   },
                   () =>
                   {
                       // Steps of 1 at 50 ms. Once stop is seen, it reports 99 and exits.
                       for (int i = 1; i < 100; i++)
                       {
                           System.Threading.Thread.Sleep(50);
                           openContainer.Worker.ReportProgress(i);
                           if (stop)
                           {
                               openContainer.Worker.ReportProgress(99);
                               break;
                           }
                       }
                   });
               }
               else
               {
                   dialogCancelled = true;
                   e.Cancel = true;
               }
           },
           (sender, e) =>
           {
               Window.SetProgress(openContainer.StatusMessage, e.ProgressPercentage, true);
           },
           (sender, e) =>
           {
               // Three outcomes are handled: a load error, no file name, or success.
               if (e.Cancelled)
               {
                   if (!dialogCancelled)
                   {
                       // Load errors are logged and shown with percent 100, while the save job
                       // uses -1 for its errors.
                       ReportLogger.SendLogMessage($"{GetType().Name}: " + openException.Message + "\r\n" + openException.StackTrace + "\r\n");
                       Window.SetProgress(
                       $"{openException.Message}\r\n{openException.StackTrace}",
                       100, false);

                       // Cleared so a later run does not start with an old exception.
                       openException = null;
                   }
                   else
                   {
                       // No file was chosen, so only a cancel message is shown.
                       Window.SetProgress(
                       $"Загрузка отчета отменена",
                       -1, false);
                   }
               }
               else
               {
                   // The loaded report is validated on the UI thread and its warnings are added.
                   Window.Dispatcher.Invoke(() => { warningVM.AddRange(App.Current.Services.GetService<ReportVM>().Report.ValidateAll()); });
                   Window.SetProgress($"{openContainer.EndMessage} из файла  '{fileName}'", 100, false);
                   // Stored again on success. The work handler had already set it before loading.
                   App.CurrentReportFilePath = fileName;
                   // обнуляем все закладки 
                   foreach (TabItem tab1 in window.TabReport.Items)
                   {
                        // Every visible tab except the start tab loses its content. For a tab that
                        // holds a nested TabControl, only the inner tabs are cleared, so the
                        // nested control itself stays in place.
                        if (tab1.Visibility == Visibility.Visible && tab1 != window.StartTab)
                        {
                            if (tab1.Content is TabControl)
                            {
                                foreach (TabItem tab2 in (tab1.Content as TabControl).Items)
                                {
                                    tab2.Content = null;
                                }
                            }
                            else
                            {
                                tab1.Content = null;
                            }
                        }
                   }
                    // Saving and XML export become available once a report is loaded.
                    window.SaveItem.IsEnabled = true;
                    window.GetXmlReport.IsEnabled = true;

                   // The report's FilePath points at the file it came from, so it counts as
                   // already saved.
                   App.Current.Services.GetService<ReportVM>().Report.FilePath = App.CurrentReportFilePath;

                   // Each Get flag is recomputed from the loaded data. A section counts as present
                   // only when a particular child object is non-null; identification, for example,
                   // needs IdentificationCommonInformation.
                   App.Current.Services.GetService<ReportVM>().GetID = App.Current.Services.GetService<ReportVM>().Report.Identification != null && App.Current.Services.GetService<ReportVM>().Report.Identification.IdentificationCommonInformation != null;

                   // GetUSER is updated only inside this block, so when identification is absent
                   // it keeps its previous value.
                   if (App.Current.Services.GetService<ReportVM>().GetID)
                    {
                        App.Current.Services.GetService<ReportVM>().GetUSER = App.Current.Services.GetService<ReportVM>().Report.User != null;

                        // Views are created anew after the old content was cleared. Sections that
                        // are absent keep the null content set above.
                        window.IDComTab.Content = new Views.Id_CommonInformation();
                        window.QUserTab.Content = new Views.Id_QUsers();
                   }
                   // OS counts as present only with CommonInformation.
                   App.Current.Services.GetService<ReportVM>().GetOS = App.Current.Services.GetService<ReportVM>().Report.OperatingSystem != null && App.Current.Services.GetService<ReportVM>().Report.OperatingSystem.CommonInformation != null;
                   // OS views are built only when CommonInformation was present in the file.
                   if (App.Current.Services.GetService<ReportVM>().GetOS)
                   {
                        window.ComTab.Content = new Views.OS_CommonInformation();
                        window.NetFXTab.Content = new Views.OS_NetFX();
                        window.UpdTab.Content = new Views.OS_Updates();
                        window.ServCompTab.Content = new Views.OS_ServerComponents();
                        window.FireWallCompTab.Content = new Views.OS_FireWall();
                   }
                   // Environment counts as present only when InstalledProducts is non-null, even
                   // if other environment data exists.
                   App.Current.Services.GetService<ReportVM>().GetENV = App.Current.Services.GetService<ReportVM>().Report.Environment != null && App.Current.Services.GetService<ReportVM>().Report.Environment.InstalledProducts != null;
                   if (App.Current.Services.GetService<ReportVM>().GetENV)
                   {
                        // Ten views are built, including the two registry-based tabs that the
                        // Registry job also builds.
                        window.VarTab.Content = new Views.Env_Variables();
                        window.ProcTab.Content = new Views.Env_Processes();
                        window.ServTab.Content = new Views.Env_Services();
                        window.ProdTab.Content = new Views.Env_InstalledProducts();
                        window.NetTab.Content = new Views.Env_Networks();
                        window.KOMPAS3DX86Tab.Content = new Views.Env_KOMPAS3DX86();
                        window.KOMPAS3DX64Tab.Content = new Views.Env_KOMPAS3DX64();
                        window.LicTab.Content = new Views.Env_LicenseSystem();
                        window.WelletecRegTab.Content = new Views.Env_WelletecRegistry();
                        window.LoodsmanTab.Content = new Views.Env_LOODSMAN();
                   }
                   // Hardware counts as present only when BaseBoard is non-null.
                   App.Current.Services.GetService<ReportVM>().GetHARD = App.Current.Services.GetService<ReportVM>().Report.Hardware != null && App.Current.Services.GetService<ReportVM>().Report.Hardware.BaseBoard != null;
                   if (App.Current.Services.GetService<ReportVM>().GetHARD)
                   {
                        window.BaseTab.Content = new Views.Hard_BaseBoard();
                        window.BiosTab.Content = new Views.Hard_BIOS();
                        window.ProTab.Content = new Views.Hard_Processors();
                        window.MemTab.Content = new Views.Hard_Memory();
                        window.VidTab.Content = new Views.Hard_VideoControllers();
                        window.PrintTab.Content = new Views.Hard_Printers();
                        window.HardDTab.Content = new Views.Hard_Drives();
                        window.DxDTab.Content = new Views.Hard_DxDiag();
                        window.MonTab.Content = new Views.Hard_Monitors();
                        // MonTab is enabled explicitly, as the report and DxDiag completion
                        // handlers also do.
                        window.MonTab.IsEnabled = true;
                   }
                   // File system and system logs need only their top-level object to count as
                   // present.
                   App.Current.Services.GetService<ReportVM>().GetFILE = App.Current.Services.GetService<ReportVM>().Report.FileSystem != null;
                   if (App.Current.Services.GetService<ReportVM>().GetFILE)
                   {
                        window.FileTab.Content = new Views.FileSystem();
                   }
                   App.Current.Services.GetService<ReportVM>().GetSYSTEM = App.Current.Services.GetService<ReportVM>().Report.FileSystemSystemLogs != null;
                   if (App.Current.Services.GetService<ReportVM>().GetSYSTEM)
                   {
                        window.SystemLogTab.Content = new Views.FileSystemEventLogs();
                   }
                   // The warning view is always rebuilt, whichever sections were loaded.
                   window.WarningTab.Content = new WarningView();
                    // Tabs are enabled first, so that the selection below finds enabled tabs.
                    Window.SetEnabledTab(true);
                    // Selection is cleared first, so setting IsSelected on the chosen tab is a
                    // real change.
                    window.TabReport.SelectedIndex = -1;
                    // Selects the first enabled top-level tab other than the start tab and, if it
                    // holds a nested TabControl, its first enabled inner tab. Unlike the search
                    // below, this loop does not check visibility.
                    foreach (TabItem tab0 in window.TabReport.Items)
                   {
                        if (tab0.IsEnabled && tab0 != window.StartTab)
                        {
                            tab0.IsSelected = true;
                            if (tab0.Content is TabControl)
                            {
                                (tab0.Content as TabControl).SelectedIndex = -1;
                                foreach (TabItem tab1 in (tab0.Content as TabControl).Items)
                                {
                                    if (tab1.IsEnabled)
                                    {
                                        tab1.IsSelected = true;
                                        break;
                                    }
                                }
                            }
                            break;
                        }
                   }
                    //Переключаемся на первую доступную вкладку
                    TabItem tab = Window.TabReport.Items.Cast<TabItem>().FirstOrDefault(c => c.IsEnabled && c.Visibility == Visibility.Visible && c != Window.StartTab);
                    // Second pass: finds the first enabled, visible tab other than the start tab;
                    // the warning tab is not excluded here, unlike in the report completion. It
                    // then raises the selected-event on that tab or on its first enabled, visible
                    // inner tab so the tab's handlers run.
                    if (tab != null)
                    {
                        Window.TabReport.SelectedItem = tab;
                        if (tab.Content is TabControl)
                        {
                            tab = (tab.Content as TabControl).Items.Cast<TabItem>().FirstOrDefault(c => c.IsEnabled && c.Visibility == Visibility.Visible);
                        }
                        RoutedEventArgs routedEventArgs = new RoutedEventArgs(Selector.SelectedEvent);
                        tab.RaiseEvent(routedEventArgs);
                    }

                    else { Window.TabReport.SelectedIndex = 0; }
                }
                // Runs for every outcome, so tabs are enabled after an error or cancel too. On
                // success it repeats the earlier call.
                Window.SetEnabledTab(true);
           });
            // Registered under OpenReport. The argument is the path to load, or null when the
            // startup file should be used.
            this.backgroundWorkers.Add(openContainer);
            /////////////////////////////////////////
            /////////////////////////////////////////
            BackgroundWorkerContainer identificationContainer = new BackgroundWorkerContainer(
              "IdentificationCommon",
              $"Начало сбора идентификационной информации",
              $"Идет сбор идентификационной информации...",
              $"Сбор идентификационной информации завершен");
            // Every section job below follows this pattern. With ShowMessages true, the work
            // handler collects one section while a ticker fakes progress; with it false, the work
            // handler does nothing and only the completion handler runs, rebuilding the tab view
            // from the report as it stands.
            identificationContainer.SetHandlers(
              (sender, e) =>
              {
                  // ShowMessages controls collection as well as messages. The full report job sets
                  // it to false on every other container when it completes.
                  if (identificationContainer.ShowMessages)
                  {
                      // stop is written by the collector branch and read by the ticker branch
                      // while both run.
                      bool stop = false;
                      Parallel.Invoke(
                      () =>
                      {
                          // Collects identification, then validates it, then collects the user and
                          // validates that, adding each warning on the UI thread. After that it
                          // calls GetCommonInformation and GetUser again.
                          App.Current.Services.GetService<ReportVM>().Report.GetIdentificationInfo();
                          window.Dispatcher.Invoke(() => { warningVM.Add(App.Current.Services.GetService<ReportVM>().Report.Identification.Validate()); });
                          App.Current.Services.GetService<ReportVM>().Report.GetUser();
                          window.Dispatcher.Invoke(() => { warningVM.Add(App.Current.Services.GetService<ReportVM>().Report.User.Validate()); });

                          App.Current.Services.GetService<ReportVM>().Report.Identification.GetCommonInformation();
                          App.Current.Services.GetService<ReportVM>().Report.GetUser();
                          // Set after all four calls, so the ticker runs until the last GetUser
                          // returns.
                          stop = true;
                      },
                      () =>
                      {
                          // Ticker steps by 10 every 50 ms: 1, 11, …, 91, which is ten reports in
                          // about 0.5 s. After that the bar stays at 91 until the collector
                          // finishes.
                          for (int i = 1; i < 100; i += 10)
                          {
                              System.Threading.Thread.Sleep(50);
                              identificationContainer.Worker.ReportProgress(i);
                              if (stop)
                              {
                                  identificationContainer.Worker.ReportProgress(99);
                                  break;
                              }
                          }
                      });
                  }
              },
              (sender, e) =>
              {
                  // Shows the status message with the ticker's value. The section jobs do not
                  // apply the report job's rule that keeps the bar from going back.
                  Window.SetProgress(identificationContainer.StatusMessage, e.ProgressPercentage, true);
              },
              (sender, e) =>
              {
                  // The end message is shown only when the job actually collected. In view-only
                  // mode the progress bar is left as it is.
                  if (identificationContainer.ShowMessages)
                  {
                      Window.SetProgress(identificationContainer.EndMessage, 100, false);
                  }
                  try
                  {
                      // The view is built in both modes. A failure while constructing it is logged
                      // and shown with percent -1.
                      Window.IDComTab.Content = new Views.Id_CommonInformation();
                  }
                  catch (Exception ex)
                  {
                      ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                      Window.SetProgress(ex.Message + "\r\n" + ex.StackTrace, -1, false);
                  }
              }
            );
            // Registered under IdentificationCommon.
            this.backgroundWorkers.Add(identificationContainer);
            /////////////////////////////////////////
            BackgroundWorkerContainer quserContainer = new BackgroundWorkerContainer(
              "IdentificationQUser",
              $"Начало сбора информации о пользовательских сеансах",
              $"Идет сбор информации о пользовательских сеансах...",
              $"Сбор информации о пользовательских сеансах завершен");
            // User-session job: it collects sessions only and adds no validation warning for them.
            quserContainer.SetHandlers(
              (sender, e) =>
              {
                  if (quserContainer.ShowMessages)
                  {
                      bool stop = false;
                      Parallel.Invoke(
                      () =>
                      {
                          // Fills the session data on the existing Identification object, so
                          // identification must already be present in the report.
                          App.Current.Services.GetService<ReportVM>().Report.Identification.GetQUsers();
                          stop = true;
                      },
                      () =>
                      {
                          // Steps of 10 at 50 ms, ten ticks in about 0.5 s, as in the
                          // identification job.
                          for (int i = 1; i < 100; i += 10)
                          {
                              System.Threading.Thread.Sleep(50);
                              quserContainer.Worker.ReportProgress(i);
                              if (stop)
                              {
                                  quserContainer.Worker.ReportProgress(99);
                                  break;
                              }
                          }
                      });
                  }
              },
              (sender, e) =>
              {
                  Window.SetProgress(quserContainer.StatusMessage, e.ProgressPercentage, true);
              },
              (sender, e) =>
              {
                  if (quserContainer.ShowMessages)
                  {
                      Window.SetProgress(quserContainer.EndMessage, 100, false);
                  }
                  try
                  {
                      // Rebuilds the sessions tab from the current report.
                      Window.QUserTab.Content = new Views.Id_QUsers();
                  }
                  catch (Exception ex)
                  {
                      ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                      Window.SetProgress(ex.Message + "\r\n" + ex.StackTrace, -1, false);
                  }
              }
            );
            // Registered under IdentificationQUser.
            this.backgroundWorkers.Add(quserContainer);
            /////////////////////////////////////////
            /////////////////////////////////////////
            /////////////////////////////////////////
            /////////////////////////////////////////
            BackgroundWorkerContainer commoninformationContainer = new BackgroundWorkerContainer(
              "CommonInformation",
              $"Начало сбора информации об операционной системе",
              $"Идет сбор информации об операционной системе...",
              $"Сбор информации об операционной системе завершен");
            // OS common information job: it collects the section and adds its single validation
            // result.
            commoninformationContainer.SetHandlers(
              (sender, e) =>
              {
                  if (commoninformationContainer.ShowMessages)
                  {
                      bool stop = false;
                      Parallel.Invoke(
                      () =>
                      {
                          // Fills CommonInformation on the existing OperatingSystem object, which
                          // the validation on the next line then reads.
                          App.Current.Services.GetService<ReportVM>().Report.OperatingSystem.GetCommonInformation();
                          window.Dispatcher.Invoke(() => { warningVM.Add(App.Current.Services.GetService<ReportVM>().Report.OperatingSystem.CommonInformation.Validate()); });
                          stop = true;
                      },
                      () =>
                      {
                          // Steps of 19: 1, 20, 39, 58, 77, 96, which is six ticks in about 0.3 s.
                          for (int i = 1; i < 100; i += 19)
                          {
                              System.Threading.Thread.Sleep(50);
                              commoninformationContainer.Worker.ReportProgress(i);
                              if (stop)
                              {
                                  commoninformationContainer.Worker.ReportProgress(99);
                                  break;
                              }
                          }
                      });
                  }
              },
              (sender, e) =>
              {
                  Window.SetProgress(commoninformationContainer.StatusMessage, e.ProgressPercentage, true);
              },
              (sender, e) =>
              {
                  if (commoninformationContainer.ShowMessages)
                  {
                      Window.SetProgress(commoninformationContainer.EndMessage, 100, false);
                  }
                  try
                  {
                      // Rebuilds the OS common information tab.
                      Window.ComTab.Content = new Views.OS_CommonInformation();
                  }
                  catch (Exception ex)
                  {
                      ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                      Window.SetProgress(ex.Message + "\r\n" + ex.StackTrace, -1, false);
                  }
              }
            );
            // Registered under CommonInformation.
            this.backgroundWorkers.Add(commoninformationContainer);
            /////////////////////////////////////////
            /////////////////////////////////////////
            BackgroundWorkerContainer netfxContainer = new BackgroundWorkerContainer(
              "NetFX",
              $"Начало сбора информации о пакетах Microsoft.NET",
              $"Идет сбор информации о пакетах Microsoft.NET...",
              $"Сбор информации о пакетах Microsoft.NET завершен");
            // .NET packages job: it validates each MicrosoftNet entry on its own and adds all
            // results with AddRange.
            netfxContainer.SetHandlers(
              (sender, e) =>
              {
                  if (netfxContainer.ShowMessages)
                  {
                      bool stop = false;
                      Parallel.Invoke(
                      () =>
                      {
                          App.Current.Services.GetService<ReportVM>().Report.OperatingSystem.GetNetFX();
                          // Select runs its validation inside the dispatcher call, so each entry
                          // is validated on the UI thread.
                          window.Dispatcher.Invoke(() => { warningVM.AddRange(App.Current.Services.GetService<ReportVM>().Report.OperatingSystem.MicrosoftNet.Select(c => c.Validate())); });
                          stop = true;
                      },
                      () =>
                      {
                          // Steps of 19 at 50 ms, six ticks in about 0.3 s.
                          for (int i = 1; i < 100; i += 19)
                          {
                              System.Threading.Thread.Sleep(50);
                              netfxContainer.Worker.ReportProgress(i);
                              if (stop)
                              {
                                  netfxContainer.Worker.ReportProgress(99);
                                  break;
                              }
                          }
                      }
                      );
                  }
              },
              (sender, e) =>
              {
                  Window.SetProgress(netfxContainer.StatusMessage, e.ProgressPercentage, true);
              },
              (sender, e) =>
              {
                  if (netfxContainer.ShowMessages)
                  {
                      Window.SetProgress(netfxContainer.EndMessage, 100, false);
                  }
                  try
                  {
                      // Rebuilds the .NET tab.
                      Window.NetFXTab.Content = new Views.OS_NetFX();
                  }
                  catch (Exception ex)
                  {
                      ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                      Window.SetProgress($"{ex.Message}\r\n{ex.StackTrace}", -1, false);
                  }
              });
            // Registered under NetFX.
            this.backgroundWorkers.Add(netfxContainer);
            /////////////////////////////////////////
            BackgroundWorkerContainer fireWallContainer = new BackgroundWorkerContainer(
              "FireWall",
              $"Начало сбора информации о брандмауэре",
              $"Идет сбор информации о брандмауэре...",
              $"Сбор информации о брандмауэре завершен");
            // Firewall job: it collects firewall data and adds no warnings.
            fireWallContainer.SetHandlers(
              (sender, e) =>
              {
                  if (fireWallContainer.ShowMessages)
                  {
                      bool stop = false;
                      Parallel.Invoke(
                      () =>
                      {
                          App.Current.Services.GetService<ReportVM>().Report.OperatingSystem.GetFireWallInfo();
                          stop = true;
                      },
                      () =>
                      {
                          // Steps of 19, six ticks in about 0.3 s.
                          for (int i = 1; i < 100; i += 19)
                          {
                              System.Threading.Thread.Sleep(50);
                              fireWallContainer.Worker.ReportProgress(i);
                              if (stop)
                              {
                                  fireWallContainer.Worker.ReportProgress(99);
                                  break;
                              }
                          }
                      });
                  }
              },
              (sender, e) =>
              {
                  Window.SetProgress(fireWallContainer.StatusMessage, e.ProgressPercentage, true);
              },
              (sender, e) =>
              {
                  if (fireWallContainer.ShowMessages)
                  {
                      Window.SetProgress(fireWallContainer.EndMessage, 100, false);
                  }
                  try
                  {
                      // Rebuilds the firewall tab.
                      Window.FireWallCompTab.Content = new Views.OS_FireWall();
                  }
                  catch (Exception ex)
                  {
                      ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                      Window.SetProgress($"{ex.Message}\r\n{ex.StackTrace}", -1, false);
                  }
              });
            // Registered under FireWall.
            this.backgroundWorkers.Add(fireWallContainer);
            /////////////////////////////////////////
            BackgroundWorkerContainer updateContainer = new BackgroundWorkerContainer(
              "Updates",
              $"Начало сбора информации об обновлениях Windows",
              $"Идет сбор информации об обновлениях Windows...",
              $"Сбор информации об обновлениях Windows завершен");
            // Windows updates job: it validates each update entry and adds the results together.
            updateContainer.SetHandlers(
              (sender, e) =>
              {
                  if (updateContainer.ShowMessages)
                  {
                      bool stop = false;
                      Parallel.Invoke(
                      () =>
                      {
                          App.Current.Services.GetService<ReportVM>().Report.OperatingSystem.GetUpdates();
                          window.Dispatcher.Invoke(() => { warningVM.AddRange(App.Current.Services.GetService<ReportVM>().Report.OperatingSystem.WindowsUpdates.Select(c => c.Validate())); });
                          stop = true;
                      },
                      () =>
                      {
                          // Steps of 19 at 50 ms, six ticks in about 0.3 s.
                          for (int i = 1; i < 100; i += 19)
                          {
                              System.Threading.Thread.Sleep(50);
                              updateContainer.Worker.ReportProgress(i);
                              if (stop)
                              {
                                  updateContainer.Worker.ReportProgress(99);
                                  break;
                              }
                          }
                      });
                  }
              },
              (sender, e) =>
              {
                  Window.SetProgress(updateContainer.StatusMessage, e.ProgressPercentage, true);
              },
              (sender, e) =>
              {
                  if (updateContainer.ShowMessages)
                  {
                      Window.SetProgress(updateContainer.EndMessage, 100, false);
                  }
                  try
                  {
                      // Rebuilds the updates tab.
                      Window.UpdTab.Content = new Views.OS_Updates();
                  }
                  catch (Exception ex)
                  {
                      ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                      Window.SetProgress(ex.Message + "\r\n" + ex.StackTrace, -1, false);
                  }
              }
            );
            // Registered under Updates.
            this.backgroundWorkers.Add(updateContainer);
            /////////////////////////////////////////
            BackgroundWorkerContainer serverComponentContainer = new BackgroundWorkerContainer(
              "ServerComponents",
              $"Начало сбора информации о компонентах сервера",
              $"Идет сбор информации о компонентах сервера...",
              $"Сбор информации о компонентах сервера завершен");
            // Server components job: each component is validated and the results are added with
            // AddRange.
            serverComponentContainer.SetHandlers(
              (sender, e) =>
              {
                  if (serverComponentContainer.ShowMessages)
                  {
                      bool stop = false;
                      Parallel.Invoke(
                      () =>
                      {
                          App.Current.Services.GetService<ReportVM>().Report.OperatingSystem.GetServerComponents();
                          window.Dispatcher.Invoke(() => { warningVM.AddRange(App.Current.Services.GetService<ReportVM>().Report.OperatingSystem.ServerComponents.Select(c => c.Validate())); });
                          stop = true;

                      },
                      () =>
                      {
                          // Steps of 19, six ticks in about 0.3 s.
                          for (int i = 1; i < 100; i += 19)
                          {
                              System.Threading.Thread.Sleep(50);
                              serverComponentContainer.Worker.ReportProgress(i);
                              if (stop)
                              {
                                  serverComponentContainer.Worker.ReportProgress(99);
                                  break;
                              }
                          }
                      });
                  }
              },
              (sender, e) =>
              {
                  Window.SetProgress(serverComponentContainer.StatusMessage, e.ProgressPercentage, true);
              },
              (sender, e) =>
              {
                  if (serverComponentContainer.ShowMessages)
                  {
                      Window.SetProgress(serverComponentContainer.EndMessage, 100, false);
                  }
                  try
                  {
                      // Rebuilds the server components tab.
                      Window.ServCompTab.Content = new Views.OS_ServerComponents();
                  }
                  catch (Exception ex)
                  {
                      ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                      Window.SetProgress(ex.Message + "\r\n" + ex.StackTrace, -1, false);
                  }
              }
            );
            // Registered under ServerComponents.
            this.backgroundWorkers.Add(serverComponentContainer);
            /////////////////////////////////////////

            BackgroundWorkerContainer variableContainer = new BackgroundWorkerContainer(
              "Variables",
              $"Начало сбора информации о переменных среды",
              $"Идет сбор информации о переменных среды...",
              $"Сбор информации о переменных среды завершен");
            // Environment variables job: each variable is validated and the results are added
            // together.
            variableContainer.SetHandlers(
              (sender, e) =>
              {
                  if (variableContainer.ShowMessages)
                  {
                      bool stop = false;
                      Parallel.Invoke(
                      () =>
                      {
                          App.Current.Services.GetService<ReportVM>().Report.Environment.GetVariables();
                          window.Dispatcher.Invoke(() => { warningVM.AddRange(App.Current.Services.GetService<ReportVM>().Report.Environment.Variables.Select(c => c.Validate())); });
                          stop = true;
                      },
                      () =>
                      {
                          // Steps of 1 every 50 ms, so the ticker can run for about 4.95 s before
                          // stopping on its own.
                          for (int i = 1; i < 100; i++)
                          {
                              System.Threading.Thread.Sleep(50);
                              variableContainer.Worker.ReportProgress(i);
                              if (stop)
                              {
                                  variableContainer.Worker.ReportProgress(99);
                                  break;
                              }
                          }
                      });
                  }
              },
              (sender, e) =>
              {
                  Window.SetProgress(variableContainer.StatusMessage, e.ProgressPercentage, true);
              },
              (sender, e) =>
              {
                  if (variableContainer.ShowMessages)
                  {
                      Window.SetProgress(variableContainer.EndMessage, 100, false);
                  }
                  try
                  {
                      // Rebuilds the variables tab.
                      Window.VarTab.Content = new Views.Env_Variables();
                  }
                  catch (Exception ex)
                  {
                      ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                      Window.SetProgress(ex.Message + "\r\n" + ex.StackTrace, -1, false);
                  }
              }
            );
            // Registered under Variables.
            this.backgroundWorkers.Add(variableContainer);
            /////////////////////////////////////////
            BackgroundWorkerContainer processContainer = new BackgroundWorkerContainer(
              "Processes",
              $"Начало сбора информации о процессах",
              $"Идет сбор информации о процессах...",
              $"Сбор информации о процессах завершен");
            // Processes job: each process entry is validated and the results are added together.
            processContainer.SetHandlers(
              (sender, e) =>
              {
                  if (processContainer.ShowMessages)
                  {
                      bool stop = false;
                      Parallel.Invoke(
                      () =>
                      {
                          App.Current.Services.GetService<ReportVM>().Report.Environment.GetProcesses();
                          window.Dispatcher.Invoke(() => { warningVM.AddRange(App.Current.Services.GetService<ReportVM>().Report.Environment.Processes.Select(c => c.Validate())); });
                          stop = true;
                      },
                      () =>
                      {
                          // Steps of 19, six ticks in about 0.3 s.
                          for (int i = 1; i < 100; i += 19)
                          {
                              System.Threading.Thread.Sleep(50);
                              processContainer.Worker.ReportProgress(i);
                              if (stop)
                              {
                                  processContainer.Worker.ReportProgress(99);
                                  break;
                              }
                          }
                      });
                  }
              },
              (sender, e) =>
              {
                  Window.SetProgress(processContainer.StatusMessage, e.ProgressPercentage, true);
              },
              (sender, e) =>
              {
                  if (processContainer.ShowMessages)
                  {
                      Window.SetProgress(processContainer.EndMessage, 100, false);
                  }
                  try
                  {
                      // Rebuilds the processes tab.
                      Window.ProcTab.Content = new Views.Env_Processes();
                  }
                  catch (Exception ex)
                  {
                      ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                      Window.SetProgress(ex.Message + "\r\n" + ex.StackTrace, -1, false);
                  }
              }
            );
            // Registered under Processes.
            this.backgroundWorkers.Add(processContainer);
            /////////////////////////////////////////
            BackgroundWorkerContainer serviceContainer = new BackgroundWorkerContainer(
              "Services",
              $"Начало сбора информации о службах",
              $"Идет сбор информации о службах...",
              $"Сбор информации о службах завершен");
            // Services job: each service entry is validated and the results are added together.
            serviceContainer.SetHandlers(
              (sender, e) =>
              {
                  if (serviceContainer.ShowMessages)
                  {
                      bool stop = false;
                      Parallel.Invoke(
                      () =>
                      {
                          App.Current.Services.GetService<ReportVM>().Report.Environment.GetServices();
                          window.Dispatcher.Invoke(() => { warningVM.AddRange(App.Current.Services.GetService<ReportVM>().Report.Environment.Services.Select(c => c.Validate())); });
                          stop = true;

                      },
                      () =>
                      {
                          // Steps of 19 at 50 ms, six ticks in about 0.3 s.
                          for (int i = 1; i < 100; i += 19)
                          {
                              System.Threading.Thread.Sleep(50);
                              serviceContainer.Worker.ReportProgress(i);
                              if (stop)
                              {
                                  serviceContainer.Worker.ReportProgress(99);
                                  break;
                              }
                          }
                      });
                  }
              },
              (sender, e) =>
              {
                  Window.SetProgress(serviceContainer.StatusMessage, e.ProgressPercentage, true);
              },
              (sender, e) =>
              {
                  if (serviceContainer.ShowMessages)
                  {
                      Window.SetProgress(serviceContainer.EndMessage, 100, false);
                  }
                  try
                  {
                      // Rebuilds the services tab.
                      Window.ServTab.Content = new Views.Env_Services();
                  }
                  catch (Exception ex)
                  {
                      ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                      Window.SetProgress(ex.Message + "\r\n" + ex.StackTrace, -1, false);
                  }
              }
            );
            // Registered under Services.
            this.backgroundWorkers.Add(serviceContainer);
            /////////////////////////////////////////
            BackgroundWorkerContainer installedproductsContainer = new BackgroundWorkerContainer(
              "InstalledProducts",
              $"Начало сбора информации о установленных программах",
              $"Идет сбор информации об установленных программах...",
              $"Сбор информации об установленных программах завершен");
            // Installed products job: InstalledProducts is validated as one object, not entry by
            // entry.
            installedproductsContainer.SetHandlers(
              (sender, e) =>
              {
                  if (installedproductsContainer.ShowMessages)
                  {
                      bool stop = false;
                      Parallel.Invoke(
                      () =>
                      {
                          App.Current.Services.GetService<ReportVM>().Report.Environment.GetInstalledProducts();
                          window.Dispatcher.Invoke(() => { warningVM.Add(App.Current.Services.GetService<ReportVM>().Report.Environment.InstalledProducts.Validate()); });
                          stop = true;

                      },
                      () =>
                      {
                          // Steps of 9: 1, 10, …, 91, which is eleven ticks in about 0.55 s.
                          for (int i = 1; i < 100; i += 9)
                          {
                              System.Threading.Thread.Sleep(50);
                              installedproductsContainer.Worker.ReportProgress(i);
                              if (stop)
                              {
                                  installedproductsContainer.Worker.ReportProgress(99);
                                  break;
                              }
                          }
                      });
                  }
              },
              (sender, e) =>
              {
                  Window.SetProgress(installedproductsContainer.StatusMessage, e.ProgressPercentage, true);
              },
              (sender, e) =>
              {
                  if (installedproductsContainer.ShowMessages)
                  {
                      Window.SetProgress(installedproductsContainer.EndMessage, 100, false);
                  }
                  try
                  {
                      // Rebuilds the installed products tab.
                      Window.ProdTab.Content = new Views.Env_InstalledProducts();
                  }
                  catch (Exception ex)
                  {
                      ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                      Window.SetProgress(ex.Message + "\r\n" + ex.StackTrace, -1, false);
                  }
              }
            );
            // Registered under InstalledProducts.
            this.backgroundWorkers.Add(installedproductsContainer);
            /////////////////////////////////////////
            BackgroundWorkerContainer networkContainer = new BackgroundWorkerContainer(
              "Networks",
              $"Начало сбора информации о сетевой конфигурации",
              $"Идет сбор информации о сетевой конфигурации...",
              $"Сбор информации о сетевой конфигурации завершен");
            // Networks job: each network entry is validated and the results are added together.
            networkContainer.SetHandlers(
              (sender, e) =>
              {
                  if (networkContainer.ShowMessages)
                  {
                      bool stop = false;
                      Parallel.Invoke(
                      () =>
                      {
                          App.Current.Services.GetService<ReportVM>().Report.Environment.GetNetworks();
                          window.Dispatcher.Invoke(() => { warningVM.AddRange(App.Current.Services.GetService<ReportVM>().Report.Environment.Networks.Select(c => c.Validate())); });
                          stop = true;
                      },
                      () =>
                      {
                          // Steps of 1 every 50 ms, about 4.95 s at most.
                          for (int i = 1; i < 100; i++)
                          {
                              System.Threading.Thread.Sleep(50);
                              networkContainer.Worker.ReportProgress(i);
                              if (stop)
                              {
                                  networkContainer.Worker.ReportProgress(99);
                                  break;
                              }
                          }
                      });
                  }
              },
              (sender, e) =>
              {
                  Window.SetProgress(networkContainer.StatusMessage, e.ProgressPercentage, true);
              },
              (sender, e) =>
              {
                  if (networkContainer.ShowMessages)
                  {
                      Window.SetProgress(networkContainer.EndMessage, 100, false);
                  }
                  try
                  {
                      // Rebuilds the networks tab.
                      Window.NetTab.Content = new Views.Env_Networks();
                  }
                  catch (Exception ex)
                  {
                      ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                      Window.SetProgress(ex.Message + "\r\n" + ex.StackTrace, -1, false);

                  }
              }
            );
            // Registered under Networks.
            this.backgroundWorkers.Add(networkContainer);
            /////////////////////////////////////////
            BackgroundWorkerContainer kompas64Container = new BackgroundWorkerContainer(
              "KOMPAS3DX64",
              $"Начало сбора информации о 64-разрядной версии KOMPAS-3D",
              $"Идет сбор информации о 64-разрядной версии KOMPAS-3D...",
              $"Сбор информации о 64-разрядной версии KOMPAS-3D завершен");
            // 64-bit variant job: it calls GetKOMPAS3DX64 and adds the single validation result of
            // the object it fills.
            kompas64Container.SetHandlers(
              (sender, e) =>
              {
                  if (kompas64Container.ShowMessages)
                  {
                      bool stop = false;
                      Parallel.Invoke(
                      () =>
                      {
                          App.Current.Services.GetService<ReportVM>().Report.Environment.GetKOMPAS3DX64();
                          window.Dispatcher.Invoke(() => { warningVM.Add(App.Current.Services.GetService<ReportVM>().Report.Environment.KOMPAS3DX64.Validate()); });
                          stop = true;
                      },
                      () =>
                      {
                          // Steps of 1 every 50 ms, about 4.95 s at most.
                          for (int i = 1; i < 100; i++)
                          {
                              System.Threading.Thread.Sleep(50);
                              kompas64Container.Worker.ReportProgress(i);
                              if (stop)
                              {
                                  kompas64Container.Worker.ReportProgress(99);
                                  break;
                              }
                          }
                      });
                  }
              },
              (sender, e) =>
              {
                  Window.SetProgress(kompas64Container.StatusMessage, e.ProgressPercentage, true);
              },
              (sender, e) =>
              {
                  if (kompas64Container.ShowMessages)
                  {
                      Window.SetProgress(kompas64Container.EndMessage, 100, false);
                  }
                  try
                  {
                      // Rebuilds the 64-bit variant tab.
                      Window.KOMPAS3DX64Tab.Content = new Views.Env_KOMPAS3DX64();
                  }
                  catch (Exception ex)
                  {
                      ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                      Window.SetProgress(ex.Message + "\r\n" + ex.StackTrace, -1, false);
                  }
              }
            );
            // Registered under KOMPAS3DX64.
            this.backgroundWorkers.Add(kompas64Container);
            /////////////////////////////////////////
            BackgroundWorkerContainer kompas86Container = new BackgroundWorkerContainer(
              "KOMPAS3DX86",
              $"Начало сбора информации о 32-разрядной версии KOMPAS-3D",
              $"Идет сбор информации о 32-разрядной версии KOMPAS-3D...",
              $"Сбор информации о 32-разрядной версии KOMPAS-3D завершен");
            // 32-bit variant job: it calls GetKOMPAS3DX86 and adds its single validation result.
            kompas86Container.SetHandlers(
              (sender, e) =>
              {
                  if (kompas86Container.ShowMessages)
                  {
                      bool stop = false;
                      Parallel.Invoke(
                      () =>
                      {
                          App.Current.Services.GetService<ReportVM>().Report.Environment.GetKOMPAS3DX86();
                          window.Dispatcher.Invoke(() => { warningVM.Add(App.Current.Services.GetService<ReportVM>().Report.Environment.KOMPAS3DX86.Validate()); });
                          stop = true;
                      },
                      () =>
                      {
                          // Steps of 1 every 50 ms, about 4.95 s at most.
                          for (int i = 1; i < 100; i++)
                          {
                              System.Threading.Thread.Sleep(50);
                              kompas86Container.Worker.ReportProgress(i);
                              if (stop)
                              {
                                  kompas86Container.Worker.ReportProgress(99);
                                  break;
                              }
                          }
                      });
                  }
              },
              (sender, e) =>
              {
                  Window.SetProgress(kompas86Container.StatusMessage, e.ProgressPercentage, true);
              },
              (sender, e) =>
              {
                  if (kompas86Container.ShowMessages)
                  { 
                      Window.SetProgress(kompas86Container.EndMessage, 100, false);
                  }
                  try
                  {
                      // Rebuilds the 32-bit variant tab.
                      Window.KOMPAS3DX86Tab.Content = new Views.Env_KOMPAS3DX86();
                  }
                  catch (Exception ex)
                  {
                      ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                      Window.SetProgress(ex.Message + "\r\n" + ex.StackTrace, -1, false);
                  }
              }
            );
            // Registered under KOMPAS3DX86.
            this.backgroundWorkers.Add(kompas86Container);
            /////////////////////////////////////////
            /////////////////////////////////////////
            /////////////////////////////////////////
            BackgroundWorkerContainer baseboardContainer = new BackgroundWorkerContainer(
              "BaseBoard",
              $"Начало сбора информации о материнской плате",
              $"Идет сбор информации о материнской плате...",
              $"Сбор информации о материнской плате завершен");
            // Motherboard job: it collects BaseBoard and adds its single validation result.
            // BaseBoard is also the object the open job checks to decide whether hardware is
            // present.
            baseboardContainer.SetHandlers(
              (sender, e) =>
              {
                  if (baseboardContainer.ShowMessages)
                  {
                      bool stop = false;
                      Parallel.Invoke(
                      () =>
                      {
                          App.Current.Services.GetService<ReportVM>().Report.Hardware.GetBaseBoard();
                          window.Dispatcher.Invoke(() => { warningVM.Add(App.Current.Services.GetService<ReportVM>().Report.Hardware.BaseBoard.Validate()); });
                          stop = true;
                      },
                      () =>
                      {
                          // Steps of 1 every 50 ms, about 4.95 s at most.
                          for (int i = 1; i < 100; i++)
                          {
                              System.Threading.Thread.Sleep(50);
                              baseboardContainer.Worker.ReportProgress(i);
                              if (stop)
                              {
                                  baseboardContainer.Worker.ReportProgress(99);
                                  break;
                              }
                          }
                      });
                  }
              },
              (sender, e) =>
              {
                  Window.SetProgress(baseboardContainer.StatusMessage, e.ProgressPercentage, true);
              },
              (sender, e) =>
              {
                  if (baseboardContainer.ShowMessages)
                  { 
                      Window.SetProgress(baseboardContainer.EndMessage, 100, false);
                  }
                  try
                  {
                      // Rebuilds the motherboard tab.
                      Window.BaseTab.Content = new Views.Hard_BaseBoard();
                  }
                  catch (Exception ex)
                  {
                      ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                      Window.SetProgress(ex.Message + "\r\n" + ex.StackTrace, -1, false);
                  }
              }
            );
            // Registered under BaseBoard.
            this.backgroundWorkers.Add(baseboardContainer);
            /////////////////////////////////////////
            BackgroundWorkerContainer biosContainer = new BackgroundWorkerContainer(
              "BIOS",
              $"Начало сбора информации о BIOS",
              $"Идет сбор информации о BIOS...",
              $"Сбор информации о BIOS завершен");
            // BIOS job: it collects BIOS data and adds its single validation result.
            biosContainer.SetHandlers(
              (sender, e) =>
              {
                  if (biosContainer.ShowMessages)
                  {
                      bool stop = false;
                      Parallel.Invoke(
                      () =>
                      {
                          App.Current.Services.GetService<ReportVM>().Report.Hardware.GetBIOS();
                          window.Dispatcher.Invoke(() => { warningVM.Add(App.Current.Services.GetService<ReportVM>().Report.Hardware.BIOS.Validate()); });
                          stop = true;
                      },
                      () =>
                      {
                          // Steps of 1 every 50 ms, about 4.95 s at most.
                          for (int i = 1; i < 100; i++)
                          {
                              System.Threading.Thread.Sleep(50);
                              biosContainer.Worker.ReportProgress(i);
                              if (stop)
                              {
                                  biosContainer.Worker.ReportProgress(99);
                                  break;
                              }
                          }
                      });
                  }
              },
              (sender, e) =>
              {
                  Window.SetProgress(biosContainer.StatusMessage, e.ProgressPercentage, true);
              },
              (sender, e) =>
              {
                  if (biosContainer.ShowMessages)
                  {
                      Window.SetProgress(biosContainer.EndMessage, 100, false);
                  }
                  try
                  {
                      // Rebuilds the BIOS tab.
                      Window.BiosTab.Content = new Views.Hard_BIOS();
                  }
                  catch (Exception ex)
                  {
                      ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                      Window.SetProgress(ex.Message + "\r\n" + ex.StackTrace, -1, false);
                  }
              }
            );
            // Registered under BIOS.
            this.backgroundWorkers.Add(biosContainer);
            /////////////////////////////////////////
            BackgroundWorkerContainer processorContainer = new BackgroundWorkerContainer(
              "Processors",
              $"Начало сбора информации о процессорах",
              $"Идет сбор информации о процессорах...",
              $"Сбор информации о процессорах завершен");
            // Processors job: each processor is validated and the results are added together.
            processorContainer.SetHandlers(
              (sender, e) =>
              {
                  if (processorContainer.ShowMessages)
                  {
                      bool stop = false;
                      Parallel.Invoke(
                      () =>
                      {
                          App.Current.Services.GetService<ReportVM>().Report.Hardware.GetProcessors();
                          window.Dispatcher.Invoke(() => { warningVM.AddRange(App.Current.Services.GetService<ReportVM>().Report.Hardware.Processors.Select(c => c.Validate())); });
                          stop = true;

                      },
                      () =>
                      {
                          // Steps of 8: 1, 9, …, 97, which is thirteen ticks in about 0.65 s.
                          for (int i = 1; i < 100; i += 8)
                          {
                              System.Threading.Thread.Sleep(50);                              
                              processorContainer.Worker.ReportProgress(i);
                              if (stop)
                              {
                                  processorContainer.Worker.ReportProgress(99);
                                  break;
                              }
                          }
                      });
                  }
              },
              (sender, e) =>
              {
                  Window.SetProgress(processorContainer.StatusMessage, e.ProgressPercentage, true);
              },
              (sender, e) =>
              {
                  if (processorContainer.ShowMessages)
                  {
                      Window.SetProgress(processorContainer.EndMessage, 100, false);
                  }
                  try
                  {
                      // Rebuilds the processors tab.
                      Window.ProTab.Content = new Views.Hard_Processors();
                  }
                  catch (Exception ex)
                  {
                      ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                      Window.SetProgress(ex.Message + "\r\n" + ex.StackTrace, -1, false);
                  }
              }
            );
            // Registered under Processors.
            this.backgroundWorkers.Add(processorContainer);
            /////////////////////////////////////////
            BackgroundWorkerContainer memoryContainer = new BackgroundWorkerContainer(
              "Memory",
              $"Начало сбора информации о памяти",
              $"Идет сбор информации о памяти...",
              $"Сбор информации о памяти завершен");
            // Memory job: Memory is validated as one object.
            memoryContainer.SetHandlers(
              (sender, e) =>
              {
                  if (memoryContainer.ShowMessages)
                  {
                      bool stop = false;
                      Parallel.Invoke(
                      () =>
                      {
                          App.Current.Services.GetService<ReportVM>().Report.Hardware.GetMemory();
                          window.Dispatcher.Invoke(() => { warningVM.Add(App.Current.Services.GetService<ReportVM>().Report.Hardware.Memory.Validate()); });
                          stop = true;
                      },
                      () =>
                      {
                          // Steps of 1 every 50 ms, about 4.95 s at most.
                          for (int i = 1; i < 100; i++)
                          {
                              System.Threading.Thread.Sleep(50);
                              memoryContainer.Worker.ReportProgress(i);
                              if (stop)
                              {
                                  memoryContainer.Worker.ReportProgress(99);
                                  break;
                              }
                          }
                      });
                  }
              },
              (sender, e) =>
              {
                  Window.SetProgress(memoryContainer.StatusMessage, e.ProgressPercentage, true);
              },
              (sender, e) =>
              {
                  if (memoryContainer.ShowMessages)
                  {
                      Window.SetProgress(memoryContainer.EndMessage, 100, false);
                  }
                  try
                  {
                      // Rebuilds the memory tab.
                      Window.MemTab.Content = new Views.Hard_Memory();
                  }
                  catch (Exception ex)
                  {
                      ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                      Window.SetProgress(ex.Message + "\r\n" + ex.StackTrace, -1, false);
                  }
              }
            );
            // Registered under Memory.
            this.backgroundWorkers.Add(memoryContainer);
            /////////////////////////////////////////
            BackgroundWorkerContainer videoContainer = new BackgroundWorkerContainer(
              "VideoControllers",
              $"Начало сбора информации о видеоконтроллерах",
              $"Идет сбор информации о видеоконтроллерах...",
              $"Сбор информации о видеоконтроллерах завершен");
            // Video controllers job: each controller is validated and the results are added
            // together.
            videoContainer.SetHandlers(
              (sender, e) =>
              {
                  if (videoContainer.ShowMessages)
                  {
                      bool stop = false;
                      Parallel.Invoke(
                      () =>
                      {
                          App.Current.Services.GetService<ReportVM>().Report.Hardware.GetVideoConrollers();
                          window.Dispatcher.Invoke(() => { warningVM.AddRange(App.Current.Services.GetService<ReportVM>().Report.Hardware.VideoControllers.Select(c => c.Validate())); });
                          stop = true;
                      },
                      () =>
                      {
                          // Steps of 1 every 50 ms, about 4.95 s at most.
                          for (int i = 1; i < 100; i++)
                          {
                              System.Threading.Thread.Sleep(50);
                              videoContainer.Worker.ReportProgress(i);
                              if (stop)
                              {
                                  videoContainer.Worker.ReportProgress(99);
                                  break;
                              }
                          }
                      });
                  }
              },
              (sender, e) =>
              {
                  Window.SetProgress(videoContainer.StatusMessage, e.ProgressPercentage, true);
              },
              (sender, e) =>
              {
                  if (videoContainer.ShowMessages)
                  {
                      Window.SetProgress(videoContainer.EndMessage, 100, false);
                  }
                  try
                  {
                      // Rebuilds the video controllers tab.
                      Window.VidTab.Content = new Views.Hard_VideoControllers();
                  }
                  catch (Exception ex)
                  {
                      ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                      Window.SetProgress(ex.Message + "\r\n" + ex.StackTrace, -1, false);
                  }
              }
            );
            // Registered under VideoControllers.
            this.backgroundWorkers.Add(videoContainer);

            // Monitors job. The full report collects monitors only after DxDiag, while this job
            // calls GetMonitors on its own.
            BackgroundWorkerContainer monitorContainer = new BackgroundWorkerContainer(
              "Monitors",
              $"Начало сбора информации о мониторах",
              $"Идет сбор информации о мониторах...",
              $"Сбор информации о мониторах завершен");
            monitorContainer.SetHandlers(
              (sender, e) =>
              {
                  if (monitorContainer.ShowMessages)
                  {
                      bool stop = false;
                      Parallel.Invoke(
                      () =>
                      {
                          App.Current.Services.GetService<ReportVM>().Report.Hardware.GetMonitors();
                          // Each monitor is validated and the results are added together on the UI
                          // thread.
                          window.Dispatcher.Invoke(() => { warningVM.AddRange(App.Current.Services.GetService<ReportVM>().Report.Hardware.Monitors.Select(c => c.Validate())); });
                          stop = true;
                      },
                      () =>
                      {
                          // Steps of 1 every 50 ms, about 4.95 s at most.
                          for (int i = 1; i < 100; i++)
                          {
                              System.Threading.Thread.Sleep(50);
                              monitorContainer.Worker.ReportProgress(i);
                              if (stop)
                              {
                                  monitorContainer.Worker.ReportProgress(99);
                                  break;
                              }
                          }
                      });
                  }
              },
              (sender, e) =>
              {
                  Window.SetProgress(monitorContainer.StatusMessage, e.ProgressPercentage, true);
              },
              (sender, e) =>
              {
                  if (monitorContainer.ShowMessages)
                  {
                      Window.SetProgress(monitorContainer.EndMessage, 100, false);
                  }
                  try
                  {
                      // Rebuilds the monitors tab but, unlike the DxDiag completion handler, does
                      // not change whether MonTab is enabled.
                      Window.MonTab.Content = new Views.Hard_Monitors();
                  }
                  catch (Exception ex)
                  {
                      ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                      Window.SetProgress(ex.Message + "\r\n" + ex.StackTrace, -1, false);
                  }
              }
            );
            // Registered under Monitors.
            this.backgroundWorkers.Add(monitorContainer);
            /////////////////////////////////////////
            BackgroundWorkerContainer printerContainer = new BackgroundWorkerContainer(
              "Printers",
              $"Начало сбора информации о принтерах",
              $"Идет сбор информации о принтерах...",
              $"Сбор информации о принтерах завершен");
            // Printers job: each printer is validated and the results are added together.
            printerContainer.SetHandlers(
              (sender, e) =>
              {
                  if (printerContainer.ShowMessages)
                  {
                      bool stop = false;
                      Parallel.Invoke(
                      () =>
                      {
                          App.Current.Services.GetService<ReportVM>().Report.Hardware.GetPrinters();
                          window.Dispatcher.Invoke(() => { warningVM.AddRange(App.Current.Services.GetService<ReportVM>().Report.Hardware.Printers.Select(c => c.Validate())); });
                          stop = true;
                      },
                      () =>
                      {
                          // Steps of 1 every 50 ms, about 4.95 s at most.
                          for (int i = 1; i < 100; i++)
                          {
                              System.Threading.Thread.Sleep(50);
                              printerContainer.Worker.ReportProgress(i);
                              if (stop)
                              {
                                  printerContainer.Worker.ReportProgress(99);
                                  break;
                              }
                          }
                      });
                  }
              },
              (sender, e) =>
              {
                  Window.SetProgress(printerContainer.StatusMessage, e.ProgressPercentage, true);
              },
              (sender, e) =>
              {
                  if (printerContainer.ShowMessages)
                  {
                      Window.SetProgress(printerContainer.EndMessage, 100, false);
                  }
                  try
                  {
                      // Rebuilds the printers tab.
                      Window.PrintTab.Content = new Views.Hard_Printers();
                  }
                  catch (Exception ex)
                  {
                      ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                      Window.SetProgress(ex.Message + "\r\n" + ex.StackTrace, -1, false);
                  }
              }
            );
            // Registered under Printers.
            this.backgroundWorkers.Add(printerContainer);
            /////////////////////////////////////////
            BackgroundWorkerContainer harddriveContainer = new BackgroundWorkerContainer(
              "HardDrives",
              $"Начало сбора информации о жестких дисках",
              $"Идет сбор информации о жестких дисках...",
              $"Сбор информации о жестких дисках завершен");
            // Hard drives job: each drive is validated and the results are added together.
            harddriveContainer.SetHandlers(
              (sender, e) =>
              {
                  if (harddriveContainer.ShowMessages)
                  {
                      bool stop = false;
                      Parallel.Invoke(
                      () =>
                      {
                          App.Current.Services.GetService<ReportVM>().Report.Hardware.GetHardDrives();
                          window.Dispatcher.Invoke(() => { warningVM.AddRange(App.Current.Services.GetService<ReportVM>().Report.Hardware.HardDrives.Select(c => c.Validate())); });
                          stop = true;
                      },
                      () =>
                      {
                          // Steps of 1 every 50 ms, about 4.95 s at most.
                          for (int i = 1; i < 100; i++)
                          {
                              System.Threading.Thread.Sleep(50);
                              harddriveContainer.Worker.ReportProgress(i);
                              if (stop)
                              {
                                  harddriveContainer.Worker.ReportProgress(99);
                                  break;
                              }
                          }
                      });
                  }
              },
              (sender, e) =>
              {
                  Window.SetProgress(harddriveContainer.StatusMessage, e.ProgressPercentage, true);
              },
              (sender, e) =>
              {
                  if (harddriveContainer.ShowMessages)
                  {
                      Window.SetProgress(harddriveContainer.EndMessage, 100, false);
                  }
                  try
                  {
                      // Rebuilds the hard drives tab.
                      Window.HardDTab.Content = new Views.Hard_Drives();
                  }
                  catch (Exception ex)
                  {
                      ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                      Window.SetProgress(ex.Message + "\r\n" + ex.StackTrace, -1, false);
                  }
              }
            );
            // Registered under HardDrives.
            this.backgroundWorkers.Add(harddriveContainer);
            /////////////////////////////////////////
            BackgroundWorkerContainer dxdiagContainer = new BackgroundWorkerContainer(
              "DxDiag",
              $"Начало сбора информации о DxDiag",
              $"Идет сбор информации о DxDiag...",
              $"Сбор информации о DxDiag завершен");
            // DxDiag job: collection runs in its own Task inside the collector branch.
            dxdiagContainer.SetHandlers(
              (sender, e) =>
              {
                  if (dxdiagContainer.ShowMessages)
                  {
                      bool stop = false;
                      Parallel.Invoke(
                      () =>
                      {
                          // GetDxDiag is wrapped in a new Task, started, and waited on, so it runs
                          // on a thread-pool thread while this branch blocks until it returns.
                          var dxDiagTask = new Task(App.Current.Services.GetService<ReportVM>().Report.Hardware.GetDxDiag);
                          dxDiagTask.Start();
                          dxDiagTask.Wait(); 
                          // Validation starts only after Wait returns, so it reads the finished
                          // DxDiag data.
                          window.Dispatcher.Invoke(() => { warningVM.Add(App.Current.Services.GetService<ReportVM>().Report.Hardware.DxDiag.Validate()); });
                          stop = true;
                      },
                      () =>
                      {
                          // Steps of 1 every 50 ms, about 4.95 s at most.
                          for (int i = 1; i < 100; i++)
                          {
                              System.Threading.Thread.Sleep(50);
                              dxdiagContainer.Worker.ReportProgress(i);
                              if (stop)
                              {
                                  dxdiagContainer.Worker.ReportProgress(99);
                                  break;
                              }
                          }
                      });
                  }
              },
              (sender, e) =>
              {
                  Window.SetProgress(dxdiagContainer.StatusMessage, e.ProgressPercentage, true);
              },
              (sender, e) =>
              {
                  if (dxdiagContainer.ShowMessages)
                  {
                      Window.SetProgress(dxdiagContainer.EndMessage, 100, false);
                  }
                  try
                  {
                      Window.DxDTab.Content = new Views.Hard_DxDiag();
                      // Enables MonTab after the DxDiag view is built. An exception from the view
                      // constructor skips this line.
                      Window.MonTab.IsEnabled = true;
                  }
                  catch (Exception ex)
                  {
                      ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                      Window.SetProgress(ex.Message + "\r\n" + ex.StackTrace, -1, false);
                  }
              }
            );
            // Registered under DxDiag.
            this.backgroundWorkers.Add(dxdiagContainer);
            /////////////////////////////////////////
            BackgroundWorkerContainer fileContainer = new BackgroundWorkerContainer(
              "File",
              $"Начало сбора информации о файловой системе",
              $"Идет сбор информации о файловой системе...",
              $"Сбор информации о файловой системе завершен");
            // The container named File collects the file system section. The one named FileSystem
            // collects the Windows logs.
            fileContainer.SetHandlers(
              (sender, e) =>
              {
                  if (fileContainer.ShowMessages)
                  {
                      bool stop = false;
                      Parallel.Invoke(() =>
                      {
                          // Uses the parameterless GetFileSystem, while the full report uses the
                          // overload that returns a progress share and a message.
                          App.Current.Services.GetService<ReportVM>().Report.GetFileSystem();
                          window.Dispatcher.Invoke(() => { warningVM.Add(App.Current.Services.GetService<ReportVM>().Report.FileSystem.Validate()); });
                          stop = true;
                      },
                      () =>
                      {
                          // Steps of 1 every 10 ms, so the ticker covers about 0.99 s.
                          for (int i = 1; i < 100; i++)
                          {
                              System.Threading.Thread.Sleep(10);
                              fileContainer.Worker.ReportProgress(i);
                              if (stop)
                              {
                                  fileContainer.Worker.ReportProgress(99);
                                  break;
                              }
                          }
                      });
                  }
              },
              (sender, e) =>
              {
                  Window.SetProgress(fileContainer.StatusMessage, e.ProgressPercentage, true);
              },
              (sender, e) =>
              {
                  if (fileContainer.ShowMessages)
                  {
                      Window.SetProgress(fileContainer.EndMessage, 100, false);
                  }
                  try
                  {
                      // Rebuilds the file system tab.
                      Window.FileTab.Content = new Views.FileSystem();
                  }
                  catch (Exception ex)
                  {
                      ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                      Window.SetProgress(ex.Message + "\r\n" + ex.StackTrace, -1, false);
                  }
              }
            );
            // Registered under File.
            this.backgroundWorkers.Add(fileContainer);
            /////////////////////////////////////////
            BackgroundWorkerContainer fileSystemContainer = new BackgroundWorkerContainer(
              "FileSystem",
              $"Начало сбора информации о журналах Windows",
              $"Идет сбор информации о журналах Windows...",
              $"Сбор информации о журналах Windows завершен");
            // Windows logs job, registered as FileSystem. It calls GetFileSystemLogs and validates
            // FileSystemSystemLogs.
            fileSystemContainer.SetHandlers(
              (sender, e) =>
              {
                  if (fileSystemContainer.ShowMessages)
                  {
                      bool stop = false;
                      Parallel.Invoke(() =>
                      {
                          // The full report fills the same section through GetFileSystemSystemLogs
                          // with out parameters, while this job calls the parameterless
                          // GetFileSystemLogs.
                          App.Current.Services.GetService<ReportVM>().Report.GetFileSystemLogs();
                          window.Dispatcher.Invoke(() => { warningVM.Add(App.Current.Services.GetService<ReportVM>().Report.FileSystemSystemLogs.Validate()); });
                          stop = true;
                      },
                      () =>
                      {
                          // Steps of 1 every 10 ms, about 0.99 s at most.
                          for (int i = 1; i < 100; i++)
                          {
                              System.Threading.Thread.Sleep(10);
                              fileSystemContainer.Worker.ReportProgress(i);
                              if (stop)
                              {
                                  fileSystemContainer.Worker.ReportProgress(99);
                                  break;
                              }
                          }
                      });
                  }
              },
              (sender, e) =>
              {
                  Window.SetProgress(fileSystemContainer.StatusMessage, e.ProgressPercentage, true);
              },
              (sender, e) =>
              {
                  if (fileSystemContainer.ShowMessages)
                  {
                      Window.SetProgress(fileSystemContainer.EndMessage, 100, false);
                  }
                  try
                  {
                      // Rebuilds the system logs tab.
                      Window.SystemLogTab.Content = new Views.FileSystemEventLogs();
                  }
                  catch (Exception ex)
                  {
                      ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                      Window.SetProgress(ex.Message + "\r\n" + ex.StackTrace, -1, false);
                  }
                  // Debug output only. It is written after the view was attempted, whether or not
                  // that succeeded.
                  Debug.WriteLine("Вкладка построена: Журналы");
              }
            );
            // Registered under FileSystem.
            this.backgroundWorkers.Add(fileSystemContainer);
            /////////////////////////////////////////
            BackgroundWorkerContainer regContainer = new BackgroundWorkerContainer(
              "Registry",
              $"Начало сбора информации о реестре",
              $"Идет сбор информации о реестре...",
              $"Сбор информации о реестре завершен");
            // Registry job: completion builds two tabs from the registry data.
            regContainer.SetHandlers(
              (sender, e) =>
              {
                  if (regContainer.ShowMessages)
                  {
                      bool stop = false;
                      Parallel.Invoke(
                      () =>
                      {
                          // Fills Registry on the existing Environment object, which the
                          // validation that follows reads.
                          App.Current.Services.GetService<ReportVM>().Report.Environment.GetRegistry();
                          window.Dispatcher.Invoke(() => { warningVM.Add(App.Current.Services.GetService<ReportVM>().Report.Environment.Registry.Validate()); });
                          stop = true;
                      },
                      () =>
                      {
                          // Steps of 1 every 10 ms, about 0.99 s at most.
                          for (int i = 1; i < 100; i++)
                          {
                              System.Threading.Thread.Sleep(10);
                              regContainer.Worker.ReportProgress(i);
                              if (stop)
                              {
                                  regContainer.Worker.ReportProgress(99);
                                  break;
                              }
                          }
                      });
                  }
              },
              (sender, e) =>
              {
                  Window.SetProgress(regContainer.StatusMessage, e.ProgressPercentage, true);
              },
              (sender, e) =>
              {
                  if (regContainer.ShowMessages)
                  {
                      Window.SetProgress(regContainer.EndMessage, 100, false);
                  }
                  try
                  {
                      Window.WelletecRegTab.Content = new Views.Env_WelletecRegistry();
                      // This tab is set through the window field rather than Window. If the first
                      // view throws, the second one is not built.
                      window.LoodsmanTab.Content = new Views.Env_LOODSMAN();
                  }
                  catch (Exception ex)
                  {
                      ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                      Window.SetProgress($"{ex.Message}\r\n{ex.StackTrace}", -1, false);
                  }
              }
            );
            // Registered under Registry.
            this.backgroundWorkers.Add(regContainer);
            /////////////////////////////////////////
            BackgroundWorkerContainer licenseContainer = new BackgroundWorkerContainer(
              "LicenseSystem",
              $"Начало сбора информации о системе защиты",
              $"Идет сбор информации о системе защиты...",
              $"Сбор информации о системе защиты завершен");
            // License system job: it collects the section and adds its single validation result.
            licenseContainer.SetHandlers(
              (sender, e) =>
              {
                  if (licenseContainer.ShowMessages)
                  {
                      bool stop = false;
                      Parallel.Invoke(
                      () =>
                      {
                          App.Current.Services.GetService<ReportVM>().Report.Environment.GetLicenseSystem();
                          window.Dispatcher.Invoke(() => { warningVM.Add(App.Current.Services.GetService<ReportVM>().Report.Environment.LicenseSystem.Validate()); });
                          stop = true;
                      },
                      () =>
                      {
                          // Steps of 1 every 10 ms, about 0.99 s at most.
                          for (int i = 1; i < 100; i++)
                          {
                              System.Threading.Thread.Sleep(10);
                              licenseContainer.Worker.ReportProgress(i);
                              if (stop)
                              {
                                  licenseContainer.Worker.ReportProgress(99);
                                  break;
                              }
                          }
                      });
                  }
              },
              (sender, e) =>
              {
                  Window.SetProgress(licenseContainer.StatusMessage, e.ProgressPercentage, true);
              },
              (sender, e) =>
              {
                  if (licenseContainer.ShowMessages)
                  {
                      Window.SetProgress(licenseContainer.EndMessage, 100, false);
                  }
                  try
                  {
                      // Rebuilds the license system tab.
                      Window.LicTab.Content = new Views.Env_LicenseSystem();
                  }
                  catch (Exception ex)
                  {
                      ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                      Window.SetProgress($"{ex.Message}\r\n{ex.StackTrace}", -1, false);
                  }
              }
            );
            // Registered under LicenseSystem, the last container. The list now holds one entry per
            // name used above.
            this.backgroundWorkers.Add(licenseContainer);
        }

        /// <summary>
        /// Looks up the container by name, shows its start message at 0% when it collects and is
        /// idle, then launches the worker with or without an argument.
        /// </summary>
        public void StartWorker(string Name, object parametrs = null)
        {
            // Skipped when the worker is busy, so a repeated start request does not reset the bar
            // of a run already in progress. In view-only mode no start message is shown either.
            if (this[Name].ShowMessages && !this[Name].Worker.IsBusy)
            {
                // Percent 0 with true marks the start of a run. The ticker or the report branches
                // then push the value up.
                Window.SetProgress(this[Name].StartMessage, 0, true);
            }

            // Any exception from starting the worker is logged and not passed on to the caller.
            try
            {
                // A null argument starts the worker without one, so the work handler sees a null
                // Argument, which the save and open jobs treat as having no file.
                if (parametrs == null)
                    this[Name].Worker.RunWorkerAsync();
                else
                    this[Name].Worker.RunWorkerAsync(parametrs);
            }
            catch (Exception ex)
            {
                // Logged with the class name, the message and the stack trace.
                ReportLogger.SendLogMessage($"{GetType().Name}: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
            }
        }

        /// <summary>
        /// Returns the first container with the given name, or null when none matches.
        /// </summary>
        public BackgroundWorkerContainer this[string Name]
        {
            get
            {
                try
                {
                    // First throws when nothing matches, and the empty catch below turns that into
                    // a null result.
                    return backgroundWorkers.Where(c => c.Name == Name).First();
                }
                catch { }
                // Reached only when no container has the requested name.
                return null;
            }
        }
    }
}
