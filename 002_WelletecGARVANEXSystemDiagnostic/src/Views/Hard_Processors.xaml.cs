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
    /// Логика взаимодействия для Hard_Processors.xaml
    /// </summary>
    public partial class Hard_Processors : UserControl, ISearched
    {
        /// <summary>
        /// Модель представления для процессоров.
        /// </summary>
        public ProcessorsVM ViewModel => (ProcessorsVM)this.DataContext;

        /// <summary>
        /// Конструктор класса страницы процессоров.
        /// </summary>
        public Hard_Processors()
        {
            // The bindings in the XAML (Processors, ShowText) resolve against the view model set
            // next. GetService returns null when ProcessorsVM is not registered, and ViewModel is
            // then null too.
            InitializeComponent();
            DataContext = App.Current.Services.GetService<ProcessorsVM>();
        }

        /// <summary>
        /// Обработчик события нажатия мыши на элементе списка процессоров.
        /// </summary>
        private void ProTextItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                ProcessorInfo old_item = (e.OriginalSource as FrameworkElement).DataContext as ProcessorInfo;
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage(GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace + "\r\n", MessageTypes.Error);
            }
        }
       
        /// <summary>
        /// Обработчик события изменения выделения в списке процессоров.
        /// </summary>
        private void ProListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // AddedItems is empty when the selection is cleared. The index then throws, the
                // catch logs it, and ShowText keeps its previous text.
                ProcessorInfo new_item = e.AddedItems[0] as ProcessorInfo;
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
            foreach (var el in ViewModel.Processors)
            {
                // проверяем наличие поиска в самом элементе
                string strItem = el.ToString();
                // The item's ToString text is the gate, so a matching property whose text does not
                // appear in ToString is never reported. An empty text matches every processor, and
                // then the first property of each.
                if (strItem.ToUpper().Contains(text))
                {
                    //проверка в свойствах объекта
                    bool fnd = false;
                    PropertyList item = new PropertyList(el, "Информация о процессоре");
                    foreach (var el1 in item.Data)
                    {
                        // The loop stops at the first matching property, so each processor yields
                        // at most one row.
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
                            result.Data.Add(new SearchResultRow(el, el.Name, "", "", "ProInfo", "Информация о процессоре", strItem));
                        }
                    }
                }
            }
            result.Renumeric();
            result.Data1Show = true;
            result.Header1 = "Процессор";
            // Only the first data column and the property header and value columns are shown, in
            // line with the single Name column of the list. Every flag is set here, so none
            // depends on the container's defaults.
            result.Data2Show = false;
            result.Data3Show = false;
            result.PropHeaderShow = true;
            result.PropValueShow = true;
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
                ProcessorInfo item = row.TableRowContext as ProcessorInfo;
                // Setting SelectedItem raises SelectionChanged, and its handler refreshes the
                // details pane. Reselecting the current item raises nothing. A context that is not
                // a ProcessorInfo casts to null, which clears the selection.
                this.ProList.SelectedItem = item;
                this.ProList.ScrollIntoView(item);
            }
            catch
            {
                MessageBox.Show("Не удалось перейти к найденому элементу");
            }
        }
    }
}
