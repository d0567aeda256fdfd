/*
 * Connects the registry text box InfoShow to the shared search through ISearched.
 * GetSearchResultData turns each match in InfoShow's text into a SearchResultRow. Reflect later
 * takes such a row and selects the match in InfoShow again, using the StringContainer found in the
 * row's TableRowContext.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Views
{
    /// <summary>
    /// Логика взаимодействия для RegistryTab.xaml
    /// </summary>
    public partial class RegistryTab : ISearched
    {
        public RegistryTab()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Получить результаты поиска
        /// </summary>
        /// <param name="text">текст поиска</param>
        public SearchResultContainer GetSearchResultData(string text)
        {
            SearchResultContainer result = new SearchResultContainer(InfoShow);
            // If the text is empty, no rows are added, but the container is still renumbered and
            // given headers.
            if (InfoShow.Text != String.Empty && InfoShow.Text != "")
            {
                List<StringContainer> resultSearch = StringContainer.SearchResults(InfoShow, text);
                if (resultSearch.Count > 0)
                {
                    foreach (StringContainer item in resultSearch)
                    {
                        // The line number and position are formatted as strings for display, and
                        // the StringContainer itself goes in first as the row's item.
                        result.Data.Add(new SearchResultRow(item, string.Format("{0}", item.StringNumber), item.StringText, string.Format("{0}", item.Pos), "REGISTRY", "", ""));
                    }
                }

            }
            result.Renumeric();

            // Тут указать заголовки
            result.SetHeader("№ Строки", "Текст", "Позиция в строке");
            // Only the three columns named above are meant to show.
            result.PropHeaderShow = false;
            result.PropValueShow = false;
            return result;

        }

        /// <summary>
        /// Сфокусировать элемент найденный поиском, на UI
        /// </summary>
        /// <param name="row">элеменент поиска</param>
        public void Reflect(SearchResultRow row, string text)
        {
            if (row == null) return;
            if (row.TableRowContext == null)
            {
                MessageBox.Show("Строка потеряна");
                return;
            }
            try
            {
                // If the context is not a StringContainer, temp is null and reading its fields
                // throws, which the catch reports as a failed jump.
                StringContainer temp = row.TableRowContext as StringContainer;

                if (InfoShow.Text != string.Empty)
                {
                    StringContainer.SelectTextBoxLineText(InfoShow, temp.StringNumber, temp.Pos, text);
                }
            }
            catch
            {
                MessageBox.Show("Не удалось перейти к найденому элементу");
                return;
            }

        }
    }
}
