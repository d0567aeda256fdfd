/*
 * Event log browser. The constructor takes an EventLogVM from the service container and preselects
 * the "Application" log when one exists. Choosing a log in EventLogList loads that log's events
 * into EventList. GetSearchResultData scans the loaded events and records each hit with the log's
 * name. Reflect uses that name to switch back to the right log, then selects and scrolls to the
 * event.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using Microsoft.Extensions.DependencyInjection;
using System.Linq;
using System.Windows.Controls;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Views
{
    /// <summary>
    /// Interaction logic for FileSystemEventLogs.xaml
    /// </summary>
    public partial class FileSystemEventLogs : UserControl, ISearched
    {
        public FileSystemEventLogs()
        {
            InitializeComponent();
            this.DataContext = App.Current.Services.GetService<EventLogVM>();
            // Nothing is preselected when no log is named "Application", so EventList stays empty
            // until the user picks one.
            if (ViewModel.EventLogSystem.EventLogs.Any(c => c.EventLogName == "Application"))
            {
                EventLogList.SelectedValue = "Application";
            }
        }

        public EventLogVM ViewModel => (EventLogVM)this.DataContext;

        /// <summary>
        /// The chosen item's ToString is taken as the log name. First throws when no log has that
        /// name. A log whose Events is null leaves the previous ItemsSource shown.
        /// </summary>
        private void EventLogListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selectedLog = ((ComboBox)sender).SelectedItem.ToString();
            if (ViewModel.EventLogSystem.EventLogs.First(c => c.EventLogName == selectedLog) != null)
            {
                if (ViewModel.EventLogSystem.EventLogs.First(c => c.EventLogName == selectedLog).Events != null)
                {
                    EventList.ItemsSource = ViewModel.EventLogSystem.EventLogs.First(c => c.EventLogName == selectedLog).Events;
                }
            }
        }

        /// <summary>
        /// Only the events currently loaded are searched, uppercased for case-insensitive matching.
        /// Each matching field adds its own row, so one event can yield up to five rows. For
        /// example, the query "err" becomes "ERR" and matches a LevelDisplayName of "Error", adding
        /// a row with the property "Уровень". Only FormatDescription is guarded against null.
        /// </summary>
        public SearchResultContainer GetSearchResultData(string text)
        {
            text = text.ToUpper();
            SearchResultContainer data = new SearchResultContainer();
            string selectedLog = EventLogList.SelectedValue as string;
            foreach (EventInfo e in EventList.ItemsSource ?? Enumerable.Empty<EventInfo>())
            {
                if (e.ProviderName.ToUpper().Contains(text)) data.Data.Add(new(e, selectedLog, e.ProviderName, e.Id, e.FormatDescription, "EventInfo", "Источник", e.ProviderName));
                if (e.Id.ToUpper().Contains(text)) data.Data.Add(new(e, selectedLog, e.ProviderName, e.Id, e.FormatDescription, "EventInfo", "Код события", e.Id));
                if (e.TaskDisplayName.ToUpper().Contains(text)) data.Data.Add(new(e, selectedLog, e.ProviderName, e.Id, e.FormatDescription, "EventInfo", "Категория задачи", e.TaskDisplayName));
                if (e.FormatDescription?.ToUpper().Contains(text) ?? false) data.Data.Add(new(e, selectedLog, e.ProviderName, e.Id, e.FormatDescription, "EventInfo", "Подробности", e.FormatDescription));
                if (e.LevelDisplayName.ToUpper().Contains(text)) data.Data.Add(new(e, selectedLog, e.ProviderName, e.Id, e.FormatDescription, "EventInfo", "Уровень", e.LevelDisplayName));
            }
            data.Renumeric();
            data.Data1Show = true;
            data.Header1 = "Источник";
            data.Data2Show = true;
            data.Header2 = "Код события";
            return data;
        }

        /// <summary>
        /// The log name saved with the row is restored first, which reloads EventList, before the
        /// event is selected and scrolled into view.
        /// </summary>
        public void Reflect(SearchResultRow row, string text = "")
        {
            if (row == null) return;
            if (row.TableRowContext == null) System.Windows.MessageBox.Show("Строка потеряна");
            else
            {
                try
                {
                    var item = row.TableRowContext as EventInfo;
                    string log = row.TableRowContext2 as string;
                    string selectedLog = EventLogList.SelectedValue as string;
                    if (selectedLog != log)
                    {
                        EventLogList.SelectedValue = log;
                    }
                    EventList.SelectedItem = item;
                    EventList.ScrollIntoView(item);
                }
                catch
                {
                    System.Windows.MessageBox.Show("Не удалось перейти к найденому элементу");
                }
            }
        }

    }
}
