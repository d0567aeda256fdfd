/*
 * Finds text in whatever TextBox the host assigns to SearchBox, one match at a time or all at
 * once. A single search resumes from a saved position, so each click moves to the next
 * case-insensitive match. Search-all lists every match in ShowAllList, and clicking a row selects
 * that match. Editing the pattern or the searched text resets the position and hides the list.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static Welletec.GARVANEX.SystemDiagnostic.ReportLogger;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Views
{
    /// <summary>
    /// Логика взаимодействия для SearchTab.xaml
    /// </summary>
    public partial class SearchTab
    {
        public TextBox SearchBox { get; set; }
        /// <summary>
        /// Static, so every SearchTab shares it; search-all sets it for the no-match placeholder,
        /// and nothing here clears it.
        /// </summary>
        public static bool IsMerged = false;
        /// <summary>
        /// Saved between clicks: the line to resume on (-1 after a full miss), the offset in it
        /// just past the last match (0 at a line start), and the absolute start of the last match,
        /// or of the current line while CursorIndex is 0.
        /// </summary>
        int LineIndex { get; set; }
        int CursorIndex { get; set; }
        int GlobalIndex { get; set; }
        public SearchTab()
        {
            InitializeComponent();
        }


        private void SearchBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            // The reset also unhooks this handler, so it fires at most once per search round.
            SearchPatternTextChanged(sender, e);
            ShowAllList.ItemsSource = null;
            ShowAllList.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Take pattern ab and a first line abc ab with a two-character break, so its length is 8.
        /// The first call finds offset 0, giving GlobalIndex 0 and CursorIndex 2. The second finds
        /// 4, giving 0-2+4+2=4 and CursorIndex 6. The third misses and adds 8-6+2, reaching 8, the
        /// next line's start.
        /// </summary>
        private void GetLineIndex(string SearchPattern, TextBox Box)
        {
            for (int line = LineIndex; line < Box.LineCount; line++)
            {
                string temp = Box.GetLineText(line);
                int offsetIndex = temp.IndexOf(SearchPattern, CursorIndex, StringComparison.OrdinalIgnoreCase);
                if (offsetIndex >= 0)
                {
                    LineIndex = line;
                    // Subtracting CursorIndex, and adding the pattern length back when resuming,
                    // turns the old match start into the line start.
                    GlobalIndex = GlobalIndex - CursorIndex + offsetIndex + ((CursorIndex == 0) ? 0 : SearchPattern.Length);
                    CursorIndex = offsetIndex + SearchPattern.Length;
                    return;
                }
                else
                {
                    // On a miss, the unread rest of the line is added, so GlobalIndex lands on the
                    // next line's start.
                    GlobalIndex = GlobalIndex + ((LineIndex == line) ? temp.Length - CursorIndex + ((CursorIndex == 0) ? 0 : SearchPattern.Length) : temp.Length);
                    if (GlobalIndex >= Box.Text.Length)
                    {
                        LineIndex = 0;
                    }

                    CursorIndex = 0;
                }
            }
            LineIndex = -1;
        }

        private void SearchButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Editing the searched text resets the search state, and the handler, attached
                // once, unhooks itself there.
                SearchBox.TextChanged -= SearchBoxTextChanged;
                SearchBox.TextChanged += SearchBoxTextChanged;
                string patternText = SearchPattern.Text;
                if (SearchBox.Text != "")
                {
                    GetLineIndex(patternText, SearchBox);
                    SearchBox.Select(GlobalIndex, patternText.Length);
                    SearchBox.ScrollToLine(LineIndex);
                    SearchBox.Focus();
                }
            }
            catch
            {
                // Any failure above is reported as not found, and the state is reset; the cast
                // yields null, which SearchPatternTextChanged ignores.
                MessageBox.Show("Указанный текст не найден:\n\n" + SearchPattern.Text, App.Current.MainWindow.Title, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                SearchPatternTextChanged(sender, e as TextChangedEventArgs);
            }
        }

        private void SearchAllButtonClick(object sender, RoutedEventArgs e)
        {
            if (SearchPattern.Text != "" && SearchBox.Text != "")
            {
                SearchBox.TextChanged -= SearchBoxTextChanged;
                SearchBox.TextChanged += SearchBoxTextChanged;
                List<StringContainer> SearchresultsList = StringContainer.SearchResults(SearchBox, SearchPattern.Text);
                ShowAllList.Visibility = Visibility.Visible;
                if (SearchresultsList.Count == 0)
                {
                    // With no matches, one placeholder row with empty fields and the current time
                    // is shown.
                    List<FileItemInfo> ResultSearch = new List<FileItemInfo>() { new FileItemInfo().GetFileItemInfo("", "", "", false, null, null, DateTime.Now.ToString()) };
                    ShowAllList.ItemsSource = ResultSearch;
                    IsMerged = true;
                }
                else
                {
                    ShowAllList.ItemsSource = SearchresultsList;
                }
            }
        }

        private void SearchPatternTextChanged(object sender, TextChangedEventArgs e)
        {
            LineIndex = 0;
            CursorIndex = 0;
            GlobalIndex = 0;
            SearchBox.TextChanged -= SearchBoxTextChanged;

            ShowAllList.ItemsSource = null;
            ShowAllList.Visibility = Visibility.Hidden;
        }

        private void ListViewItemPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                StringContainer temp = (e.OriginalSource as FrameworkElement).DataContext as StringContainer;

                // A negative line start puts the caret at the end of the text. Otherwise the first
                // occurrence of the pattern on that line is selected, not the clicked match's own
                // position.
                int selectLine = SearchBox.GetCharacterIndexFromLineIndex(temp.StringNumber);
                if (selectLine < 0)
                {
                    SearchBox.Select(SearchBox.Text.Length, 0);
                }
                else
                {
                    SearchBox.Select(selectLine + temp.StringText.IndexOf(SearchPattern.Text, StringComparison.OrdinalIgnoreCase), SearchPattern.Text.Length);
                }

                SearchBox.ScrollToLine(temp.StringNumber);
            }
            catch (Exception ee)
            {
                SendLogMessage(GetType().Name + ": " + ee.Message + "\r\n" + ee.StackTrace + "\r\n", MessageTypes.Error);
            }

        }

        private void ListViewItemPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // This handler expects a DataGridCell; clearing the cell's scoped focus lets
                // SearchBox take focus.
                DataGridCell dc = (DataGridCell)sender;
                FocusManager.SetFocusedElement(FocusManager.GetFocusScope(dc), null);
                SearchBox.Focus();
            }
            catch (Exception ee)
            {
                SendLogMessage(GetType().Name + ": " + ee.Message + "\r\n" + ee.StackTrace + "\r\n", MessageTypes.Error);
            }
        }

        private void SearchPatternKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter runs one single search.
                SearchButtonClick(sender, null);
            }
        }
    }
}
