/*
 * Handles the choice of a report section in the comparison tree, and also runs a busy indicator
 * and the file-open dialog for this control. Each per-section handler passes the clicked tree item
 * and the matching report objects to OnItemSelected: one object per report, plus a second pair in
 * some cases. OnItemSelected looks up the section and fills both tree lists on a worker thread. It
 * then compares and colours the differences once per section, shows the search results again if a
 * search is active, and puts the objects into the two report panes. ShowBusy and HideBusy share
 * busyWindow, busyWanted and the busyWindowSync lock with a separate STA thread, which owns the
 * busy window and runs its own message loop.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using Microsoft.Win32;
using System.Collections;
using System.Threading.Tasks;
using System.Threading;
using System.Windows.Threading;
using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    /// <summary> Компонент сравнения результатов диагностики системы
    /// Interaction logic for UserControlCompareWindow.xaml
    /// </summary>
    public partial class UserControlCompareWindow: UserControl
    {
        /// <summary>
        /// Loads and compares one section for both reports. o1 and o2 belong to the first and
        /// second report, and o11 and o22 are an optional second pair that is handled the same way.
        /// The parameters are dynamic, so FillTreeList and CompareAndPaint are bound at run time to
        /// the actual types of the objects. A binding failure shows up as an exception that the
        /// catch blocks log.
        /// </summary>
        private async void OnItemSelected(TreeViewItem treeViewItem, dynamic o1, dynamic o2, dynamic o11 = null, dynamic o22 = null)
        {
            // step records the last stage reached and goes into both error logs. The background
            // lambda captures this same variable, so the outer catch also sees the stages 4 to 6
            // that were set on the worker thread.
            string step = "0";
            // The header text serves as the section name in log messages until the lookup below
            // replaces it with the section's own Name.
            string sectionName = treeViewItem.Header.ToString();
            try
            {
                WaitCursor(true);
                step = "1";
                // Определяем секцию
                step = "2";

                // The first report's index is searched first. The second report's index is used
                // only when the first has no section with this header, for example a section that
                // exists only in the second report.
                IndexSection currentSection = GetSection1(treeViewItem.Header.ToString()) ?? GetSection2(treeViewItem.Header.ToString());
                sectionName = currentSection.Name;
                step = "3";
                
                StatusReportText("Выполняется загрузка секции " + currentSection.Name, -1);

                if (currentSection != null)
                {
                    // Загружаем данные для первого отчёта если это возможно
                    
                    await Task.Run(() => // запуск в отдельном потоке
                    {
                        // Exceptions inside the background work are logged here with the step
                        // reached and passed on, so the outer catch reports the failure instead
                        // of showing the section as loaded.
                        try 
                        {
                            step = "4";
                            // Each side is filled only when its object exists, so a section that
                            // is missing from one report can still load in the other.
                            if (o1 != null) FillTreeList1(currentSection.Name, o1, o11);
                            // Загружаем данные для второго отчёта
                            if (o2 != null) FillTreeList2(currentSection.Name, o2, o22);
                            step = "5";
                            // Если отчёты сравнились
                            if (comparer.IsCompared)
                            {
                                step = "6";
                                // Если секция еще не перерказана
                                if (!currentSection.IsPainted)
                                {
                                    // IsPainted is set only after both comparisons return. A
                                    // comparison that throws therefore leaves the section to be
                                    // compared again on the next selection, while a painted
                                    // section is not compared again when it is selected again.
                                    StatusReportText("Выполняется сравнение секций отчетов " + currentSection.Name + " ", -1);
                                    // Сравниваем и окрашиваем результаты различий
                                    ReportLogger.SendLogMessage(GetType().Name + ": OnItemSelected(" + sectionName + ") ПЕРЕД CompareAndPaint", MessageTypes.Information);
                                    o1.CompareAndPaint(o1, o2);
                                    // The second pair is compared only when both sides exist; the
                                    // ID section is the caller that passes the user data as this
                                    // pair.
                                    if ((o11 != null) && (o22 != null))
                                        o11.CompareAndPaint(o11, o22);
                                    currentSection.IsPainted = true;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            ReportLogger.SendLogMessage(GetType().Name + ": OnItemSelected.await(" + sectionName + ", step " + step + ") error: " + e.Message, MessageTypes.Error);

                            // The outer catch, which the rethrown error reaches, shows the error
                            // and resets the cursor; the code after the await does not run.
                            throw;
                        }
                    });
                    // The await resumes on the context of the UI thread that raised the event, so
                    // the search display and the pane assignments below run on the UI thread.
                    // Because && binds tighter than ||, results are shown when the search covers
                    // every section (SearchSectionOnly is empty), or when it is limited to this
                    // section and the section is not yet filtered.
                    if (comparer.SearchIsActive)
                        if (comparer.SearchSectionOnly == "" || comparer.SearchSectionOnly == sectionName && !currentSection.IsFiltered)
                        {
                            step = "7";
                            // Показываем все найденные результаты поиска.
                            ShowSearchedItems1(null, null);
                            ShowSearchedItems2(null, null);
                        }

                    // The panes receive their objects only after filling and comparing have
                    // finished, so they show the lists already coloured.
                    FirstReport.Content = o1;
                    SecondReport.Content = o2;
                    StatusReportText("Секция загружена " + currentSection.Name + "....", 100);
                    WaitCursor(false);
                }
            }
            catch (Exception ex)
            {
                // Catches failures before, inside or after the background task, including a section
                // lookup that yields null.
                ReportLogger.SendLogMessage(GetType().Name + ": OnItemSelected(" + sectionName + ", step " + step + ") error: " + ex.Message, MessageTypes.Error);
                StatusReportText("Ошибка при загрузке секции: " + ex.Message, -1);
                
                WaitCursor(false);
            }
        }
        /// <summary>
        /// Passes the user data of both reports as the second pair, so it is filled and compared
        /// together with the ID data.
        /// </summary>
        private void IDItemSelected(object sender, RoutedEventArgs e)
        {
            OnItemSelected(sender as TreeViewItem,
                Comparer.ID_Com1,
                Comparer.ID_Com2,
                Comparer.User1,
                Comparer.User2);
        }

        private void IDQUserItemSelected(object sender, RoutedEventArgs e)
        {
            OnItemSelected(sender as TreeViewItem,
                Comparer.ID_QUser1,
                Comparer.ID_QUser2,
                null,
                null);
        }

        /// <summary>
        /// Selecting this item loads nothing, because no report objects are passed to
        /// OnItemSelected.
        /// </summary>
        private void OSItemSelected(object sender, RoutedEventArgs e)
        {
        }

        private void CommonItemSelected(object sender, RoutedEventArgs e)
        {
            OnItemSelected(sender as TreeViewItem,
                Comparer.OS_Com1,
                Comparer.OS_Com2,
                null,
                null);
        }

        private void NetFXItemSelected(object sender, RoutedEventArgs e)
        {
            OnItemSelected(sender as TreeViewItem,
                Comparer.OS_Net1,
                Comparer.OS_Net2,
                null,
                null);
        }

        private void UpdatesItemSelected(object sender, RoutedEventArgs e)
        {
            OnItemSelected(sender as TreeViewItem,
                Comparer.OS_Upd1,
                Comparer.OS_Upd2,
                null,
                null);
        }

        private void FireWallInfoSelected(object sender, RoutedEventArgs e)
        {
            OnItemSelected(sender as TreeViewItem,
                Comparer.OS_FWall1,
                Comparer.OS_FWall2,
                null,
                null);
        }

        /// <summary>
        /// Selecting this item loads nothing, because no report objects are passed to
        /// OnItemSelected.
        /// </summary>
        private void ENVItemSelected(object sender, RoutedEventArgs e)
        {
        }

        private void VarItemSelected(object sender, RoutedEventArgs e)
        {
            OnItemSelected(sender as TreeViewItem,
                Comparer.Env_Var1,
                Comparer.Env_Var2,
                null,
                null);
        }

        private void ProcessesItemSelected(object sender, RoutedEventArgs e)
        {
            OnItemSelected(sender as TreeViewItem,
                Comparer.Env_Proc1,
                Comparer.Env_Proc2,
                null,
                null);
        }

        private void ServicesItemSelected(object sender, RoutedEventArgs e)
        {
            OnItemSelected(sender as TreeViewItem,
                Comparer.Env_Serv1,
                Comparer.Env_Serv2,
                null,
                null);
        }

        private void ProductsItemSelected(object sender, RoutedEventArgs e)
        {
            OnItemSelected(sender as TreeViewItem,
                Comparer.Env_Prod1,
                Comparer.Env_Prod2,
                null,
                null);
        }

        private void NetworksItemSelected(object sender, RoutedEventArgs e)
        {
            OnItemSelected(sender as TreeViewItem,
                Comparer.Env_Net1,
                Comparer.Env_Net2,
                null,
                null);
        }

        private void KOMPAS64ItemSelected(object sender, RoutedEventArgs e)
        {
            OnItemSelected(sender as TreeViewItem,
                Comparer.Env_K641,
                Comparer.Env_K642,
                null,
                null);
        }

        private void KOMPAS86ItemSelected(object sender, RoutedEventArgs e)
        {
            OnItemSelected(sender as TreeViewItem,
                Comparer.Env_K861,
                Comparer.Env_K862,
                null,
                null);
        }

        private void RegistryItemSelected(object sender, RoutedEventArgs e)
        {
            OnItemSelected(sender as TreeViewItem,
                Comparer.Env_Reg1,
                Comparer.Env_Reg2,
                null,
                null);
        }

        private void LicenseItemSelected(object sender, RoutedEventArgs e)
        {
            OnItemSelected(sender as TreeViewItem,
                Comparer.Env_Lic1,
                Comparer.Env_Lic2,
                null,
                null);
        }

        private void BaseBoardItemSelected(object sender, RoutedEventArgs e)
        {
            OnItemSelected(sender as TreeViewItem,
                Comparer.Hard_Base1,
                Comparer.Hard_Base2,
                null,
                null);
        }

        private void BIOSItemSelected(object sender, RoutedEventArgs e)
        {
            OnItemSelected(sender as TreeViewItem,
                Comparer.Hard_BIOS1,
                Comparer.Hard_BIOS2,
                null,
                null);
        }

        private void ProcessorsItemSelected(object sender, RoutedEventArgs e)
        {
            OnItemSelected(sender as TreeViewItem,
                Comparer.Hard_Proc1,
                Comparer.Hard_Proc2,
                null,
                null);
        }

        private void MemoryItemSelected(object sender, RoutedEventArgs e)
        {
            OnItemSelected(sender as TreeViewItem,
                Comparer.Hard_Mem1,
                Comparer.Hard_Mem2,
                null,
                null);
        }

        private void VideoItemSelected(object sender, RoutedEventArgs e)
        {
            OnItemSelected(sender as TreeViewItem,
                Comparer.Hard_Vid1,
                Comparer.Hard_Vid2,
                null,
                null);
        }

        private void PrinterItemSelected(object sender, RoutedEventArgs e)
        {
            OnItemSelected(sender as TreeViewItem,
                Comparer.Hard_Print1,
                Comparer.Hard_Print2,
                null,
                null);
        }

        private void DriveItemSelected(object sender, RoutedEventArgs e)
        {
            OnItemSelected(sender as TreeViewItem,
                Comparer.Hard_Drive1,
                Comparer.Hard_Drive2,
                null,
                null);
        }

        private void DxDItemSelected(object sender, RoutedEventArgs e)
        {
            OnItemSelected(sender as TreeViewItem,
                Comparer.Hard_DxD1,
                Comparer.Hard_DxD2,
                null,
                null);
        }

        private void MonitorItemSelected(object sender, RoutedEventArgs e)
        {
            OnItemSelected(sender as TreeViewItem,
                Comparer.Hard_Mon1,
                Comparer.Hard_Mon2,
                null,
                null);
        }

        /// <summary>
        /// The same user pair that the ID section passes as its second pair; here it is the main
        /// pair.
        /// </summary>
        private void UserItemSelected(object sender, RoutedEventArgs e)
        {
            OnItemSelected(sender as TreeViewItem,
                Comparer.User1,
                Comparer.User2,
                null,
                null);
        }

        private void FileItemSelected(object sender, RoutedEventArgs e)
        {
            OnItemSelected(sender as TreeViewItem,
                Comparer.File_File1,
                Comparer.File_File2,
                null,
                null);
        }

        private void SystemItemSelected(object sender, RoutedEventArgs e)
        {
            OnItemSelected(sender as TreeViewItem,
                Comparer.File_Sys1,
                Comparer.File_Sys2,
                null,
                null);
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // comparer may be null here, in which case the Clear call is skipped.
            comparer?.Clear();
            // Clears the cursor override in case a load was still in progress and left the wait
            // cursor on.
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Set by ShowBusy and cleared by HideBusy, so a busy window that the animation thread has
        /// not yet created when HideBusy runs is never shown.
        /// </summary>
        private bool busyWanted = false;

        /// <summary>
        /// Asks for the busy window to appear, centred on the main window. The window is created on
        /// its own thread so that it keeps animating while other threads are busy.
        /// </summary>
        private void ShowBusy()
        {
            lock (busyWindowSync)
            {
                busyWanted = true;
                // A thread is started only while no window exists. Calls that arrive before the
                // thread has created its window can start extra threads, and these exit at the
                // check in AnimationThreadStartingPoint.
                if (busyWindow == null)
                {
                    Window mainWindow = Window.GetWindow(this);

                    // Dispatcher.Invoke reads the window geometry on the UI thread. For example,
                    // Left 100 and Width 800 give X = 500, the horizontal centre of the main
                    // window, where the busy window's left edge is placed.
                    Double windowsLeftScreen = Dispatcher.Invoke(new Func<Double>(() => mainWindow.Left + mainWindow.Width / 2));
                    Double windowsTopScreen = Dispatcher.Invoke(new Func<Double>(() => mainWindow.Top + mainWindow.Height / 2));

                    // Запускаем в отдельном потоке выполнения, так как busy-window обязан исполняться вне текущего потока. 
                    // В противном случае потоки заблокируются и не заполняются треки. Необходимо обеспечить заполнение 
                    // всех трёх треков перед сравнением.
                    Thread animationThread = new Thread(AnimationThreadStartingPoint);
                    // WPF windows need a single-threaded apartment thread. The background flag
                    // keeps this thread from holding the process open at exit.
                    animationThread.SetApartmentState(ApartmentState.STA);
                    animationThread.IsBackground = true;
                    // The centre point is boxed into the object parameter that the thread start
                    // method receives.
                    animationThread.Start(new Point { X = windowsLeftScreen, Y = windowsTopScreen });
                }
            }
        }

        /// <summary>
        /// Body of the animation thread. It creates and shows the busy window only if one is still
        /// wanted, then keeps this thread alive in a message loop until the window closes.
        /// </summary>
        private void AnimationThreadStartingPoint(Object position)
        {
            // Checked again under the lock because another thread may have created the window
            // after ShowBusy started this thread, or HideBusy may already have been called.
            lock (busyWindowSync)
            {
                if (busyWindow == null && busyWanted)
                {
                    // The window is created on this thread, so it belongs to this thread's
                    // dispatcher and can only be used through that dispatcher.
                    busyWindow             = new Twister();
                    busyWindow.Left        = ((Point)position).X;
                    busyWindow.Top         = ((Point)position).Y;
                    // Закрытие окна завершает цикл сообщений этого потока
                    busyWindow.Closed     += (s, e) => ((Window)s).Dispatcher.BeginInvokeShutdown(DispatcherPriority.Background);
                    // The window is shown while the lock is held, so HideBusy cannot clear
                    // busyWindow between its creation and its display.
                    busyWindow.Show();
                }
                else
                    return;
            }
            // Runs the message loop of this thread so the busy window stays responsive while the
            // UI thread is occupied; the loop returns when the window closes.
            Dispatcher.Run();
        }

        /// <summary>
        /// Withdraws the request for the busy window and closes the window if it exists. Calling it
        /// when no window exists only clears busyWanted.
        /// </summary>
        private void HideBusy()
        {
            lock (busyWindowSync)
            {
                // busyWanted is cleared first, so an animation thread still waiting for the lock
                // will not create the window.
                busyWanted = false;
                if (busyWindow != null)
                {
                    // The window belongs to the animation thread, so Close is queued on that
                    // thread's dispatcher rather than called from the current thread. Closing then
                    // ends that thread's message loop through the Closed handler.
                    busyWindow.Dispatcher.BeginInvoke(new Action(busyWindow.Close));
                    // The reference is dropped at once, without waiting for the close, so a
                    // following ShowBusy can start a new window while the old one is still
                    // closing.
                    busyWindow = null;
                }
            }
        }


        /// <summary>
        /// Shows the file-open dialog with the sd3 filter first, so it is the default filter, and
        /// with the file name field prefilled. The method returns true and stores the chosen path
        /// in _patch only when the user confirms.
        /// </summary>
        private bool OpenLoadDialog()
        {
            // Класс OpenFileDialog находится в пространстве имен Microsoft.Win32
            OpenFileDialog ofdlg = new OpenFileDialog();
            // Расширение файлов по умолчанию 
            ofdlg.DefaultExt = "xml";
            // Фильтр для расширений файлов
            ofdlg.Filter = "Файлы SD_info3 (*.sd3)|*.sd3" +
                "|Файлы Xml (*.xml)|*.xml";
            // Выбранный по умолчанию фильтр расширений файлов
            ofdlg.FileName = "SD_Info";

            // Загружаем диалоговое окно
            bool? result = ofdlg.ShowDialog();
            // Проверяем загрузку окна 
            if (result == true)
            {
                // Указанный в диалоговом окне путь к файлу
                _patch = ofdlg.FileName;
                // _patch now holds the full path of the chosen file for later loading.
                return true;
            }
            // ShowDialog returns false or null when the dialog is cancelled or closed, and in that
            // case _patch keeps its previous value.
            return false;
        }
    }
}
