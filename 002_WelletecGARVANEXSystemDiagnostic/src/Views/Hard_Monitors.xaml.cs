using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using Welletec.GARVANEX.SystemDiagnostic;
using Microsoft.Extensions.DependencyInjection;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Views
{
    /// <summary>
    /// Логика взаимодействия для Hard_Monitors.xaml
    /// </summary>
    public partial class Hard_Monitors : UserControl, ISearched
    {
        /// <summary>
        /// Модель представления для мониторов.
        /// </summary>
        public MonitorsVM ViewModel => (MonitorsVM)this.DataContext;

        /// <summary>
        /// Конструктор класса страницы мониторов.
        /// </summary>
        public Hard_Monitors()
        {
            // The bindings in the XAML (Monitors, ShowText) resolve against the view model set
            // next. GetService returns null when MonitorsVM is not registered, and ViewModel is
            // then null too.
            InitializeComponent();
            DataContext = App.Current.Services.GetService<MonitorsVM>();
        }

        /// <summary>
        /// Обработчик события нажатия мыши на элементе списка мониторов.
        /// </summary>
        private void MonTextItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // This handler is wired to PreviewMouseDown on every row, so it runs on any button
                // press before the grid changes selection. Pressing a row that is already selected
                // raises no SelectionChanged, so this handler is what refreshes the pane in that
                // case. If the source is not a FrameworkElement, or its DataContext is not a
                // MonitorInfo, the null dereference lands in the catch and is only logged.
                MonitorInfo old_item = (e.OriginalSource as FrameworkElement).DataContext as MonitorInfo;
                ViewModel.ShowText = old_item.ToString();
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage(GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace + "\r\n", MessageTypes.Error);
            }
        }
      
        /// <summary>
        /// Обработчик события изменения выделения в списке мониторов.
        /// </summary>
        private void MonListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // AddedItems is empty when the selection is cleared. The index then throws, the
                // catch logs it, and ShowText keeps its previous text.
                MonitorInfo new_item = e.AddedItems[0] as MonitorInfo;
                ViewModel.ShowText = new_item.ToString();
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage(GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace + "\r\n", MessageTypes.Error);
            }
        }
        
       
        
        /// <summary>
        /// Метод, выполняющий поиск заданных текстовых данных на данный странице.
        /// </summary>
        /// <param name="text">
        /// Искомая последовательность символов.
        /// </param>
        /// <returns>
        /// Объект, содержащий список найденных результатов.
        /// </returns>
        public SearchResultContainer GetSearchResultData(string text)
        {
            // Both the pattern and the candidates are uppercased with the current culture, so
            // matching ignores case. A null text throws here, outside any catch.
            text = text.ToUpper();
            //подсвечиваем элементы страницы
            ViewModel.SearchPattern = text;
            SearchResultContainer result = new SearchResultContainer();
            // пробегаем по всем мониторам
            foreach (var mon in ViewModel.Monitors)
            {
                // проверяем наличие поиска в самом элементе
                string strItem = mon.ToString();
                // The item's ToString text is the gate, so a matching property whose text does not
                // appear in ToString is never reported. An empty text matches every monitor, and
                // then the first property of each.
                if (strItem.ToUpper().Contains(text))
                {
                    //проверка в свойствах объекта
                    bool fnd = false;
                    PropertyList item = new PropertyList(mon, "Информация о мониторе");
                    foreach (var el in item.Data)
                    {
                        // The loop stops at the first matching property, so each monitor yields at
                        // most one row.
                        if (el.Header.ToUpper().Contains(text) || el.StrValue.ToUpper().Contains(text))
                        {
                            fnd = true;
                            result.Data.Add(new SearchResultRow(mon, mon.MonitorName, mon.MonitorId, "", el.PropertyName, el.Header, el.StrValue));
                            break;
                        }
                    }
                    // находим в самом элементе
                    if (!fnd)
                    {
                        if (!fnd)
                        {
                            // This runs when the match lies only in the ToString text. The row
                            // then carries the whole text, with the type name as the property
                            // name.
                            result.Data.Add(new SearchResultRow(mon, mon.MonitorName, mon.MonitorId, "", "MonitorInfo", "Информация о мониторе", strItem));
                        }
                    }
                }
            }
            result.Renumeric();
            result.Data1Show = true;
            // These headers repeat the column headers of the list in the XAML.
            result.Header1 = "Монитор";
            result.Data2Show = true;
            result.Header2 = "ID устройства";
            return result;
        }

        /// <summary>
        /// Метод установки выбранного элемента результата поиска.
        /// </summary>
        /// <param name="row"> 
        /// Строка с выбранным объектом
        /// </param>
        /// <param name="text">
        /// Линия поиска
        /// </param>
        public void Reflect(SearchResultRow row, string text = "")
        {
            // A null row is ignored silently. A row without a context shows a message instead.
            if (row == null) return;
            if (row.TableRowContext == null)
            {
                MessageBox.Show("Строка потеряна");
                return;
            }

            try
            {
                MonitorInfo item = row.TableRowContext as MonitorInfo;
                // Setting SelectedItem raises SelectionChanged, and its handler refreshes the
                // details pane. Reselecting the current item raises nothing. A context that is not
                // a MonitorInfo casts to null, which clears the selection.
                this.MonList.SelectedItem = item;
                this.MonList.ScrollIntoView(item);
            }
            catch
            {
                MessageBox.Show("Не удалось перейти к найденому элементу");
            }
        }
    }
}
