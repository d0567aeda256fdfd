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
    /// Логика взаимодействия для Hard_Printers.xaml
    /// </summary>
    public partial class Hard_Printers : UserControl, ISearched
    {
        /// <summary>
        /// Модель представления для принтера.
        /// </summary>
        public PrintersVM ViewModel => (PrintersVM)this.DataContext;

        /// <summary>
        /// Конструктор классов страницы принтеров.
        /// </summary>
        public Hard_Printers()
        {
            // The bindings in the XAML (Printers, ShowText) resolve against the view model set
            // next. GetService returns null when PrintersVM is not registered, and ViewModel is
            // then null too.
            InitializeComponent();
            DataContext = App.Current.Services.GetService<PrintersVM>();
        }

        /// <summary>
        /// Обработчик события нажатия мыши на элементе списка принтеров.
        /// </summary>
        private void PrintTextItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // This handler is wired to PreviewMouseDown on every row, so it runs on any button
                // press before the grid changes selection. Pressing a row that is already selected
                // raises no SelectionChanged, so this handler is what refreshes the pane in that
                // case. If the source is not a FrameworkElement, or its DataContext is not a
                // PrinterInfo, the null dereference lands in the catch and is only logged.
                PrinterInfo old_item = (e.OriginalSource as FrameworkElement).DataContext as PrinterInfo;
                ViewModel.ShowText = old_item.ToString();
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage(GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace + "\r\n", MessageTypes.Error);
            }
        }

        /// <summary>
        /// Обработчик события изменения выделения в списке принтеров.
        /// </summary>
        private void PrintListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // AddedItems is empty when the selection is cleared. The index then throws, the
                // catch logs it, and ShowText keeps its previous text.
                PrinterInfo new_item = e.AddedItems[0] as PrinterInfo;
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
            // пробегаем по всем
            foreach (var el in ViewModel.Printers)
            {
                // проверяем наличие поиска в самом элементе
                string strItem = el.ToString();
                // The item's ToString text is the gate, so a matching property whose text does not
                // appear in ToString is never reported. An empty text matches every printer, and
                // then the first property of each.
                if (strItem.ToUpper().Contains(text))
                {
                    //проверка в свойствах объекта
                    bool fnd = false;
                    PropertyList item = new PropertyList(el, "Информация о принтере");
                    foreach (var el1 in item.Data)
                    {
                        // The loop stops at the first matching property, so each printer yields at
                        // most one row.
                        if (el1.Header.ToUpper().Contains(text) || el1.StrValue.ToUpper().Contains(text))
                        {
                            fnd = true;
                            result.Data.Add(new SearchResultRow(el, el.Name, "", "", el1.PropertyName, el1.Header, el1.StrValue));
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
                            result.Data.Add(new SearchResultRow(el, el.Name, "", "", "PrinterInfo", "Информация о принтере", strItem));
                        }
                    }
                }
            }
            result.Renumeric();
            result.Data1Show = true;
            // Only the first column is turned on, to match the single Name column of the list. The
            // other display flags keep the container's defaults.
            result.Header1 = "Принтер";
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
                PrinterInfo item = row.TableRowContext as PrinterInfo;
                // Setting SelectedItem raises SelectionChanged, and its handler refreshes the
                // details pane. Reselecting the current item raises nothing. A context that is not
                // a PrinterInfo casts to null, which clears the selection.
                this.PrintList.SelectedItem = item;
                this.PrintList.ScrollIntoView(item);
            }
            catch
            {
                MessageBox.Show("Не удалось перейти к найденому элементу");
            }
        }
    }
}
