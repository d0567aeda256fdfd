/*
 * Builds and runs two named background workers, "File1" and "File2". Each loads an XML report from
 * a file path into the first or second report slot of the compare control's comparer, sends
 * progress to the control's status line and, when done, shows the loaded report or the error or
 * cancellation. StartWorker finds a container by name through the indexer and starts its
 * BackgroundWorker with the path as argument. Inside DoWork one action loads the report while a
 * second polls the comparer's informator and reports progress until the first sets a shared stop
 * flag. Closure variables for the file name and the cancel state, and the two exception
 * properties, carry state from DoWork to the completion handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    public class BackgroundWorkers
    {
        /// <summary>
        /// Compare control whose comparer receives the loaded reports and whose status line, wait
        /// cursor and selection tree the handlers drive.
        /// </summary>
        public UserControlCompareWindow userControl;

        /// <summary>
        /// Registered worker containers, searched by Name in the indexer; the constructor adds
        /// exactly two, "File1" and "File2".
        /// </summary>
        List<BackgroundWorkerContainer> backgroundWorkers { get; set; }

        public Window mainWindow { get; private set; }

        /// <summary>
        /// Turns the control's wait cursor on or off. It is called inside DoWork, on a pool thread,
        /// when loading starts, fails or gets no path, and again at the end of every completion
        /// handler.
        /// </summary>
        public async void LongProcessCursor(bool start)
        {
            userControl.WaitCursor(start);
        }

        /// <summary>
        /// Exception caught while loading the first report. DoWork writes it, and the completion
        /// handler reads it and resets it to null when a run ends cancelled without a user cancel.
        /// </summary>
        System.Exception exception1 { get; set; } = null;
        /// <summary>
        /// Counterpart of exception1 for the second report, handled the same way by the second
        /// worker.
        /// </summary>
        System.Exception exception2 { get; set; } = null;

        /// <summary>
        /// Creates both workers. Each worker's handlers close over their own local cancel flag and
        /// file name, so the two runs share only the control, its comparer and this object.
        /// </summary>
        public BackgroundWorkers (Window window, UserControlCompareWindow uCtrl)
        {
            mainWindow = window;
            userControl = uCtrl;

            backgroundWorkers = new List<BackgroundWorkerContainer>();

            //////////////////////////////////////////////////////////////////////////////////////////////////////
            /// Worker загрузки первого отчета
            //////////////////////////////////////////////////////////////////////////////////////////////////////
            bool dialog1Cancelled = false;
            // Path of the latest run, read by the completion handler for the status text and
            // Name1. dialog1Cancelled, declared just above, is true when the run got no string
            // argument, and the completion handler then treats the run as a user cancel instead of
            // an error.
            string file1Name = "";
            BackgroundWorkerContainer file1Container = new BackgroundWorkerContainer("File1", 
                                                                                     "Начинается загрузка первого отчета", 
                                                                                     "Идет загрузка первого отчета...", 
                                                                                     "Первый отчет успешно загружен");
            // Cancellation support is turned on, but the handlers mark cancellation themselves
            // through e.Cancel and never check CancellationPending.
            file1Container.Worker.WorkerSupportsCancellation = true;

            file1Container.SetHandlers(
                //DoWork
                (object sender, DoWorkEventArgs e) =>
                {
                    // Set by the loader action when it finishes or fails; the polling action
                    // checks it after each report to end its loop.
                    bool stop = false;

                    // The argument is the report path. A null or non-string argument takes the
                    // cancelled branch below; StartWorker passes no argument at all when given
                    // null.
                    string parametr = e.Argument as string;

                    if (parametr is string)
                    {
                        dialog1Cancelled = false;
                        // Parallel.Invoke runs the loader and the progress poller side by side and
                        // returns only when both have finished, so DoWork ends only after the
                        // poller has seen the stop flag or run out of rounds.
                        Parallel.Invoke(() =>
                        {
                            try
                            {
                                // Shows the wait cursor, then clears informator1 so the poller
                                // does not pick up a percent or text left from an earlier load.
                                LongProcessCursor(true);
                                //мой код начало
                                uCtrl.comparer.informator1.Clear();
                                file1Name = parametr;
                                //загружаю файл
                                userControl.comparer.Report1 = XmlReport.GetReportFromFile(file1Name);
                                // Report1 is replaced only if GetReportFromFile returns. If it
                                // throws, the previous report stays in place and the catch below
                                // records the error.
                                userControl.comparer.Report1.SetInformator(uCtrl.comparer.informator1);
                                //мой код конец
                            }
                            catch (Exception exc)
                            {
                                // On failure, stop ends the poller, the exception is kept for the
                                // completion handler, and e.Cancel makes RunWorkerCompleted see
                                // Cancelled instead of an Error.
                                stop = true;
                                exception1 = exc;
                                e.Cancel = true;
                                LongProcessCursor(false);
                                return;
                            }
                            stop = true;
                        },
                        () =>
                        {
                            // Polls every 300 ms for at most 999 rounds, about 300 seconds. After
                            // that no more progress is sent, even if the load is still running,
                            // and Parallel.Invoke keeps waiting for it.
                            for (int i = 1; i < 1000; i++)
                            {
                                System.Threading.Thread.Sleep(300);
                                int percent;
                                string _Message;

                                percent = uCtrl.comparer.informator1.Percent;
                                _Message = uCtrl.comparer.informator1.Message;
                                // Percent is capped at 99, leaving 100 for the completion handler.
                                // For example, an informator at 100 is reported as 99, which the
                                // progress handler treats as the preprocessing stage.
                                if (percent > 99) percent = 99;
                                // An empty informator message leaves just the status text; any
                                // other message is appended after a colon and a space.
                                if (_Message == "") _Message = file1Container.StatusMessage;
                                else _Message = file1Container.StatusMessage + ": " + _Message;

                                file1Container.Worker.ReportProgress(percent, _Message);
                                // The stop check comes after the report, so at least one progress
                                // report is sent even when loading ends within the first 300 ms.
                                if (stop) return;
                            }
                        });
                    }
                    else
                    {
                        // No path was given: the flag tells the completion handler to show the
                        // cancel message instead of reading exception1.
                        dialog1Cancelled = true;
                        e.Cancel = true;
                        LongProcessCursor(false);
                    }

                },
                //ProgressChanged
                (object sender, ProgressChangedEventArgs e) =>
                {
                    // Starts from the status text and adds the preprocessing suffix at 99 or more.
                    // A string UserState then replaces the whole text, and DoWork always sends
                    // one.
                    string info = file1Container.StatusMessage;
                    if (e.ProgressPercentage >= 99) info += " (выполняется предварительная обработка данных...." + ")";
                    if (e.UserState != null)
                        if (e.UserState is string)
                        {
                            info = e.UserState as string;
                        }

                    userControl.StatusReportText(info, e.ProgressPercentage);

                },
                //Completed
                (object sender, RunWorkerCompletedEventArgs e) =>
                {
                    // Cancelled covers both a failed load and a missing path; dialog1Cancelled
                    // tells the two apart.
                    if (e.Cancelled)
                    {
                        if (!dialog1Cancelled)
                        {
                            // Logs the failure with the class name, message and stack trace as an
                            // error, then shows the message and stack trace in the status line at
                            // 100.
                            ReportLogger.SendLogMessage(GetType().Name + ": " +
                                                        exception1.Message + "\r\n" +
                                                        exception1.StackTrace + "\r\n",
                                                        MessageTypes.ERROR);

                            userControl.StatusReportText(exception1.Message + "\r\n" + exception1.StackTrace, 100);
                            exception1 = null;
                        }
                        else
                        {
                            userControl.StatusReportText("Загрузка отчета отменена", -1);
                        }

                        //обновляю вид, как будто ничего нового не произошло
                        if (userControl.SelectionTree.SelectedItem != null)
                        {
                            // Re-raises the Selected routed event on the item that is already
                            // selected, so whatever listens to selection runs again for the same
                            // item.
                            TreeViewItem selectedTreeViewItem = userControl.SelectionTree.SelectedItem as TreeViewItem;
                            selectedTreeViewItem.RaiseEvent(new RoutedEventArgs(TreeViewItem.SelectedEvent, selectedTreeViewItem));

                        }
                    }
                    else
                    {
                        // On success the control is notified first. The status then shows
                        // EndMessage with the file path, and Name1 becomes the path followed by "
                        // <v." + the report's Version + ">".
                        userControl.OnReportLoad1();
                        userControl.StatusReportText(file1Container.EndMessage + " из файла  '" + file1Name + "'", 100);
                        userControl.comparer.Name1 = file1Name + " <v." + uCtrl.comparer.Report1.Version + ">";
                    }

                    // Runs on every outcome, so the cursor is restored even when DoWork has
                    // already reset it.
                    LongProcessCursor(false);
                });

            // Registered under "File1", the name StartWorker and the indexer look up.
            backgroundWorkers.Add(file1Container);



            //////////////////////////////////////////////////////////////////////////////////////////////////////
            /// Worker загрузки второго отчета
            //////////////////////////////////////////////////////////////////////////////////////////////////////
            bool dialog2Cancelled = false;
            // Mirrors the first worker, but also resets the right side on success.
            string file2Name = "";
            BackgroundWorkerContainer file2Container = new BackgroundWorkerContainer("File2",
                                                                                     "Начинается загрузка второго отчета",
                                                                                     "Идет загрузка второго отчета...",
                                                                                     "Второй отчет успешно загружен");
            file2Container.Worker.WorkerSupportsCancellation = true;



            file2Container.SetHandlers(
                //DoWork
                (object sender, DoWorkEventArgs e) =>
                {
                    bool stop = false;
                    string parametr = e.Argument as string;

                    if (parametr is string)
                    {
                        dialog2Cancelled = false;

                        Parallel.Invoke(() =>
                        {
                            try
                            {
                                LongProcessCursor(true);

                                //мой код начало
                                uCtrl.comparer.informator2.Clear();
                                file2Name = parametr;
                                //загружаю файл
                                userControl.comparer.Report2 = XmlReport.GetReportFromFile(file2Name);
                                // Attached only after GetReportFromFile returns, so informator2
                                // gets no progress from the load itself.
                                userControl.comparer.Report2.SetInformator(uCtrl.comparer.informator2);
                                //мой код конец
                            }
                            catch (Exception exc)
                            {
                                stop = true;
                                exception2 = exc;
                                e.Cancel = true;
                                LongProcessCursor(false);
                                return;
                            }
                            stop = true;
                        },
                        () =>
                        {
                            for (int i = 1; i < 1000; i++)
                            {
                                System.Threading.Thread.Sleep(300);
                                int percent;
                                string _Message;

                                percent = uCtrl.comparer.informator2.Percent;
                                _Message = uCtrl.comparer.informator2.Message;
                                if (percent > 99) percent = 99;
                                if (_Message == "") _Message = file2Container.StatusMessage;
                                else _Message = file2Container.StatusMessage + ": " + _Message;
                                file2Container.Worker.ReportProgress(percent, _Message);

                                if (stop) return;
                            }
                        });

                    }
                    else
                    {
                        dialog2Cancelled = true;
                        e.Cancel = true;
                        LongProcessCursor(false);
                    }

                },
                //ProgressChanged
                (object sender, ProgressChangedEventArgs e) =>
                {
                    string info = file2Container.StatusMessage;
                    if (e.ProgressPercentage >= 99) info += " (выполняется предварительная обработка данных...." + ")";
                    if (e.UserState != null)
                        if (e.UserState is string)
                        {
                            info = e.UserState as string;
                        }


                    userControl.StatusReportText(info, e.ProgressPercentage);

                },
                //Completed
                (object sender, RunWorkerCompletedEventArgs e) =>
                {
                    // As for File1, a failed load is logged and shown with its stack trace, a
                    // missing path shows the cancel message, and the current selection is
                    // re-raised in both cases.
                    if (e.Cancelled)
                    {
                        if (!dialog2Cancelled)
                        {
                            ReportLogger.SendLogMessage(GetType().Name + ": " +
                                                        exception2.Message + "\r\n" +
                                                        exception2.StackTrace + "\r\n",
                                                        MessageTypes.ERROR);


                            userControl.StatusReportText(exception2.Message + "\r\n" + exception2.StackTrace, 100);
                            exception2 = null;
                        }
                        else
                        {
                            userControl.StatusReportText("Загрузка отчета отменена", -1);
                        }

                        //обновляю вид, как будто ничего нового не произошло
                        if (userControl.SelectionTree.SelectedItem != null)
                        {
                            TreeViewItem selectedTreeViewItem = userControl.SelectionTree.SelectedItem as TreeViewItem;
                            selectedTreeViewItem.RaiseEvent(new RoutedEventArgs(TreeViewItem.SelectedEvent, selectedTreeViewItem));

                        }
                    }
                    else
                    {
                        userControl.ResetRight();
                        userControl.OnReportLoad2();
                        userControl.StatusReportText(file2Container.EndMessage + " из файла  '" + file2Name + "'", 100);
                        userControl.comparer.Name2 = file2Name + " <v." + uCtrl.comparer.Report2.Version + ">";
                    }

                    LongProcessCursor(false);
                });

            backgroundWorkers.Add(file2Container);



        }
        /// <summary>
        /// Shows the container's StartMessage at 0 only when messages are on and the worker is
        /// idle, then starts the worker. A null argument starts it with no argument, which DoWork
        /// treats as a dismissed dialog.
        /// </summary>
        public void StartWorker(string Name, object argument = null)
        {
            if (this[Name].ShowMessages &&
                !this[Name].Worker.IsBusy)
            {
                userControl.StatusReportText(this[Name].StartMessage, 0);
            }

            // RunWorkerAsync throws InvalidOperationException when the worker is already busy, and
            // the empty catch drops such a second start, leaving the running load alone.
            try
            {
                if (argument == null) this[Name].Worker.RunWorkerAsync();
                else this[Name].Worker.RunWorkerAsync(argument);
            }
            catch
            {

            }

        }
        /// <summary>
        /// Returns the first container whose Name matches exactly, or null when none does: First
        /// throws on an empty result, and the catch turns that into null.
        /// </summary>
        public BackgroundWorkerContainer this[string Name]
        {
            get
            {
                BackgroundWorkerContainer res;
                try
                {
                    res = (from c in backgroundWorkers where c.Name == Name select c).First();
                }
                catch
                {
                    res = null;
                }

                return res;

            }
        }
    }

    /// <summary>
    /// Pairs a BackgroundWorker with a lookup name and the start, progress and end texts that its
    /// handlers show.
    /// </summary>
    public class BackgroundWorkerContainer
    {
        public BackgroundWorker Worker { get; private set; }
        public string Name { get; private set; }
        public string StartMessage { get; private set; }
        public string StatusMessage { get; private set; }
        public string EndMessage { get; private set; }

        /// <summary>
        /// Decides whether StartWorker shows the start message. Both constructors set it to true,
        /// and only SetShowMessages changes it.
        /// </summary>
        public bool ShowMessages { get; private set; }


        /// <summary>
        /// Wires the handlers at construction and uses fixed start and end texts; only the progress
        /// text comes from the caller.
        /// </summary>
        public BackgroundWorkerContainer(string Name, string StatusMessage, DoWorkEventHandler DoWorkEventHandler, ProgressChangedEventHandler ProgressChangedEventHandler, RunWorkerCompletedEventHandler CompletedEventHandler)
        {
            this.Name = Name;
            this.StatusMessage = StatusMessage;
            this.StartMessage = "Начало сбора информации";
            this.EndMessage = "Сбор информации завершен";
            this.ShowMessages = true;
            // WorkerReportsProgress must be true, or ReportProgress throws
            // InvalidOperationException.
            Worker = new BackgroundWorker()
            {
                WorkerReportsProgress = true
            };

            Worker.DoWork += DoWorkEventHandler;
            Worker.ProgressChanged += ProgressChangedEventHandler;
            Worker.RunWorkerCompleted += CompletedEventHandler;
        }
        /// <summary>
        /// Takes all three texts but no handlers. SetHandlers must be called before the worker
        /// runs, or a run completes without doing any work.
        /// </summary>
        public BackgroundWorkerContainer(string Name, string StartMessage, string StatusMessage, string EndMessage)
        {
            this.Name = Name;
            this.StartMessage = StartMessage;
            this.StatusMessage = StatusMessage;
            this.EndMessage = EndMessage;
            this.ShowMessages = true;
            Worker = new BackgroundWorker()
            {
                WorkerReportsProgress = true
            };

        }
        /// <summary>
        /// Handlers are added with +=, so calling this twice attaches each handler twice.
        /// </summary>
        public void SetHandlers(DoWorkEventHandler DoWorkEventHandler, ProgressChangedEventHandler ProgressChangedEventHandler, RunWorkerCompletedEventHandler CompletedEventHandler)
        {
            Worker.DoWork += DoWorkEventHandler;
            Worker.ProgressChanged += ProgressChangedEventHandler;
            Worker.RunWorkerCompleted += CompletedEventHandler;
        }
        public void SetShowMessages(bool Key)
        {
            ShowMessages = Key;
        }

    }


}
