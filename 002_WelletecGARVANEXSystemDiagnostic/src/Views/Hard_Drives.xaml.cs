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
    /// Логика взаимодействия для Hard_Drives.xaml
    /// </summary>
    public partial class Hard_Drives : UserControl, ISearched
    {
        /// <summary>
        /// Модель представления для жёстких дисков.
        /// </summary>
        public HardDriveVM ViewModel => (HardDriveVM)this.DataContext;

        /// <summary>
        /// Конструктор класса страницы жёстких дисков.
        /// </summary>
        public Hard_Drives()
        {
            // The bindings in the XAML (HardDrives, ShowText) resolve against the view model set
            // next. GetService returns null when HardDriveVM is not registered, and ViewModel is
            // then null too.
            InitializeComponent();
            DataContext = App.Current.Services.GetService<HardDriveVM>();
        }

        /// <summary>
        /// Обработчик события нажатия мыши на элементе списка дисков.
        /// </summary>
        private void HardDTextItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // This handler is wired to PreviewMouseDown on every row, so it runs on any button
                // press before the grid changes selection. Pressing a row that is already selected
                // raises no SelectionChanged, so this handler is what refreshes the pane in that
                // case. If the source is not a FrameworkElement, or its DataContext is not a
                // HardDriveInfo, the null dereference lands in the catch and is only logged.
                HardDriveInfo old_item = (e.OriginalSource as FrameworkElement).DataContext as HardDriveInfo;
                ViewModel.ShowText = old_item.ToString();
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage(GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace + "\r\n", MessageTypes.Error);
            }
        }
                
        /// <summary>
        /// Обработчик события изменения выделения в списке дисков.
        /// </summary>
        private void HardDListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // AddedItems is empty when the selection is cleared. The index then throws, the
                // catch logs it, and ShowText keeps its previous text.
                HardDriveInfo new_item = e.AddedItems[0] as HardDriveInfo;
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
            // пробегаем по всем дискам
            foreach (var hdd in ViewModel.HardDrives)
            {
                // проверяем наличие поиска в самом элементе
                string strItem = hdd.ToString();
                // The item's ToString text is the gate, so a matching property whose text does not
                // appear in ToString is never reported. An empty text matches every drive, and
                // then the first property of each.
                if (strItem.ToUpper().Contains(text))
                {
                    //проверка в свойствах объекта
                    bool fnd = false;
                    PropertyList item = new PropertyList(hdd, "Информация о жестком диске");
                    foreach (var el in item.Data)
                    {
                        // The loop stops at the first matching property, so each drive yields at
                        // most one row.
                        if (el.Header.ToUpper().Contains(text) || el.StrValue.ToUpper().Contains(text))
                        {
                            fnd = true;
                            result.Data.Add(new SearchResultRow(hdd, hdd.VolumeName, hdd.DeviceID, "", el.PropertyName, el.Header, el.StrValue));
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
                            result.Data.Add(new SearchResultRow(hdd, hdd.VolumeName, hdd.DeviceID, "", "HardDriveInfo", "Информация о жестком диске", strItem));
                        }
                    }
                }
            }
            result.Renumeric();
            result.Data1Show = true;
            // These headers repeat the column headers of the list in the XAML.
            result.Header1 = "Устройство";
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
                HardDriveInfo item = row.TableRowContext as HardDriveInfo;
                // Setting SelectedItem raises SelectionChanged, and its handler refreshes the
                // details pane. Reselecting the current item raises nothing. A context that is not
                // a HardDriveInfo casts to null, which clears the selection.
                this.HardDList.SelectedItem = item;
                this.HardDList.ScrollIntoView(item);
            }
            catch
            {
                MessageBox.Show("Не удалось перейти к найденому элементу");
            }
        }
    }
}
