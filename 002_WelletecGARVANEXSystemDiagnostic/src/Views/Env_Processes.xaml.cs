/*
 * Code-behind for a process list. A ProcessesVM from the service container is the DataContext, and
 * pressing or selecting a ProcessInfo shows its ToString text through ViewModel.ShowText. The
 * ISearched members return one row for each matching process, and Reflect later selects that
 * process in ProcList. When no property matches, the search also checks the working set size as
 * formatted by Translation.ByteToKB before falling back to the whole ToString text.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Welletec.GARVANEX.SystemDiagnostic;
using Welletec.GARVANEX.SystemDiagnosticDesktop;
using Welletec.GARVANEX.SystemDiagnosticDesktop.ViewModels;
using System.Windows.Threading;
using Microsoft.Extensions.DependencyInjection;
using System.Windows.Controls.Primitives;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Views
{
    /// <summary>
    /// Interaction logic for Env_Processes.xaml
    /// </summary>
    public partial class Env_Processes : UserControl,ISearched
    {
        public Env_Processes()
        {
            InitializeComponent();
            DataContext = App.Current.Services.GetService<ProcessesVM>();
        }

        public ProcessesVM ViewModel => (ProcessesVM)DataContext;

        private void ProcTextItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                ProcessInfo pt = ((FrameworkElement)e.OriginalSource).DataContext as ProcessInfo;
                ViewModel.ShowText = pt.ToString();
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage(this.GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace + "\r\n", MessageTypes.ERROR);
            }
        }

        private void ProcListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // If the selection is only cleared, AddedItems is empty and index 0 throws; the
                // exception is only logged.
                ProcessInfo pt = e.AddedItems[0] as ProcessInfo;
                ViewModel.ShowText = pt.ToString();
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage(this.GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace + "\r\n", MessageTypes.ERROR);
            }
        }

        #region ISearched
        public SearchResultContainer GetSearchResultData(string text)
        {
            // The match is case-insensitive because both sides are upper-cased. A null text throws
            // here, outside any catch.
            text = text.ToUpper();
            ViewModel.SearchPattern = text;
            SearchResultContainer r = new SearchResultContainer();

            foreach (ProcessInfo pr in ViewModel.Processes)
            {
                string str = pr.ToString();
                // Each process whose ToString holds the pattern gets exactly one row: the first
                // matching property in pl.Data order, else the formatted working set, else the
                // whole ToString text. An empty pattern matches every process.
                if (str.ToUpper().Contains(text))
                {
                    bool is_found = false;
                    PropertyList pl = new PropertyList(pr, "Информация о процессе");
                    foreach (PropertyData prop in pl.Data)
                    {
                        if (prop.Header.ToUpper().Contains(text) || prop.StrValue.ToUpper().Contains(text))
                        {
                            is_found = true;
                            r.Data.Add(new SearchResultRow(pr, pr.ProcessId, pr.Name, "", prop.PropertyName, prop.Header, prop.StrValue));
                            break;
                        }
                    }

                    if (!is_found)
                    {
                        // The raw string is the fallback. If double.Parse fails, for example on
                        // text that is not a number, the exception is swallowed and sws keeps the
                        // raw value; a null ByteToKB result becomes an empty string.
                        string sws = pr.WorkingSetSize;
                        try
                        {
                            sws = Translation.ByteToKB(double.Parse(pr.WorkingSetSize)) ?? "";
                        }
                        catch
                        {

                        }
                        // размер рабочей области
                        if (sws.ToUpper().Contains(text))
                        {
                            // Once parsing succeeds, the pattern must match the ByteToKB text
                            // rather than the raw byte count.
                            is_found = true;
                            r.Data.Add(new SearchResultRow(pr, pr.ProcessId, pr.Name, "", "WorkingSetSize", "Размер рабочей области", sws));
                        }

                        // ToString held the pattern, but neither a property nor the working set
                        // did, so the whole ToString text is used.
                        if (!is_found)
                        {
                            r.Data.Add(new SearchResultRow(pr, pr.ProcessId, pr.Name, "", "ProcessInfo", "Информация о процессе", str));
                        }
                    }

                }
            }

            r.Renumeric();

            r.SetHeader("ID Процесса", "Наименование процесса", "");

            return r;
        }
        #endregion ISearched

        #region Reflect
        public void Reflect(SearchResultRow row, string text = "")
        {
            if (row == null) return;
            if (row.TableRowContext == null)
            {
                MessageBox.Show("Строка потеряна");
                return;
            }

            try
            {
                // No property is re-checked here: the stored ProcessInfo is selected directly, and
                // any exception while selecting or scrolling is replaced by a failure message.
                ProcessInfo pr = row.TableRowContext as ProcessInfo;

                ProcList.SelectedItem = pr;
                ProcList.ScrollIntoView(pr);

            }
            catch
            {
                MessageBox.Show("Не удалось перейти к найденному элементу");
            }
        }
        #endregion Reflect

    }
}
