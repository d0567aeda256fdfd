/*
 * Runs find-next and find-all searches over the text of an externally assigned SearchBox, using
 * the pattern in SearchPattern and comparing case-insensitively. Find-next keeps its place in
 * three properties: the line to resume from, the offset past the previous match in that line, and
 * the absolute start of that match, which drives Select. Find-all lists matching lines built by
 * StringContainer, and clicking a row selects its first match. A reset clears the positions, hides
 * the list and detaches the SearchBox edit handler, which each search attaches again.
 */
using Welletec.GARVANEX.SystemDiagnostic;

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Tabs
{
    public partial class SearchTab : UserControl
    {
        /// <summary>
        /// Set to true only when a find-all search returns nothing and the placeholder row is
        /// shown.
        /// </summary>
        public static bool IsMerged;

        /// <summary>
        /// Must be assigned before any handler runs, since each handler dereferences it.
        /// </summary>
        public TextBox SearchBox { get; set; }

        /// <summary>
        /// Line where the next find-next scan starts; -1 after a scan finds nothing more.
        /// </summary>
        private int LineIndex { get; set; }
        /// <summary>
        /// Offset in that line just past the last match, or 0 to scan the line from its start.
        /// </summary>
        private int CursorIndex { get; set; }
        /// <summary>
        /// Absolute index in SearchBox.Text of the last match start, built from GetLineText
        /// lengths, which include line breaks.
        /// </summary>
        private int GlobalIndex { get; set; }


        public SearchTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Any edit to the searched text invalidates the stored positions, so it resets them and
        /// hides the list.
        /// </summary>
        private void SearchBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            SearchPatternTextChanged(sender, e);

            ShowAllList.ItemsSource = null;
            ShowAllList.Visibility = Visibility.Collapsed;
        }

        private void GetLineIndex(string SearchPattern, TextBox Box)
        {
            for (int LineIndex = this.LineIndex; LineIndex < Box.LineCount; LineIndex++)
            {
                string LineText = Box.GetLineText(LineIndex);
                int TextIndex = LineText.IndexOf(SearchPattern, this.CursorIndex,
                    StringComparison.OrdinalIgnoreCase);
                if (TextIndex >= 0)
                {
                    this.LineIndex = LineIndex;
                    // From the previous match start, adding the pattern length reaches the old
                    // cursor, and TextIndex minus the cursor reaches the new match; on a fresh
                    // line the cursor is 0 and the step is just TextIndex.
                    this.GlobalIndex += (-this.CursorIndex + TextIndex + (this.CursorIndex != 0 ? SearchPattern.Length : 0));
                    this.CursorIndex = TextIndex + SearchPattern.Length;
                    return;
                }

                // A miss adds the rest of the line, measured from the previous match start when
                // resuming mid-line, so GlobalIndex lands on the next line's first character.
                this.GlobalIndex += (this.LineIndex == LineIndex ?
                    LineText.Length - this.CursorIndex + (this.CursorIndex != 0 ? SearchPattern.Length : 0) :
                    LineText.Length);
                if (this.GlobalIndex >= Box.Text.Length)
                {
                    this.LineIndex = 0;
                }
                this.CursorIndex = 0;
            }
            this.LineIndex = -1;
        }

        private void SearchButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // While a search is active, any edit of the searched text resets the search; the
                // handler is attached once, and the reset unsubscribes it again.
                SearchBox.TextChanged -= SearchBoxTextChanged;
                SearchBox.TextChanged += SearchBoxTextChanged;
                string SearchPattern = this.SearchPattern.Text;
                if (SearchBox.Text != "")
                {
                    GetLineIndex(SearchPattern, SearchBox);
                    SearchBox.Select(GlobalIndex, SearchPattern.Length);
                    // With LineIndex at -1 after a miss, ScrollToLine throws and the catch below
                    // reports that nothing was found.
                    SearchBox.ScrollToLine(LineIndex);
                    SearchBox.Focus();
                }
            }
            catch
            {
                // The reset afterwards makes the next search start again from the top of the text.
                MessageBox.Show("Указанный текст не найден:" + "\n\n" + SearchPattern.Text, App.AppTitle,
                    MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                SearchPatternTextChanged(sender, e as TextChangedEventArgs);
            }
        }

        private void SearchAllButtonClick(object sender, RoutedEventArgs e)
        {
            // Both texts must be non-empty; otherwise nothing changes, including the list's
            // visibility.
            if (SearchPattern.Text != "" && SearchBox.Text != "")
            {
                SearchBox.TextChanged -= SearchBoxTextChanged;
                SearchBox.TextChanged += SearchBoxTextChanged;
                List<StringContainer> ShowInfoList = StringContainer.SearchResults(SearchBox, SearchPattern.Text);
                ShowAllList.Visibility = Visibility.Visible;

                if (ShowInfoList.Count == 0)
                {
                    // No match still shows one row: a FileItemInfo with empty fields and the
                    // current time.
                    List<FileItemInfo> NotFound = new List<FileItemInfo>
                    {
                        new FileItemInfo().GetFileItemInfo("", "", "", false, null, null,
                            DateTime.Now.ToString())
                    };
                    ShowAllList.ItemsSource = NotFound;
                    IsMerged = true;
                }
                else
                {
                    ShowAllList.ItemsSource = ShowInfoList;
                }
            }
        }

        private void SearchPatternTextChanged(object sender, TextChangedEventArgs e)
        {
            // Zeroing the positions makes the next find-next start at the first character of the
            // text.
            LineIndex = 0;
            CursorIndex = 0;
            GlobalIndex = 0;

            // Edits made while no search is active then trigger nothing; both search buttons
            // attach it again.
            SearchBox.TextChanged -= SearchBoxTextChanged;

            ShowAllList.ItemsSource = null;
            ShowAllList.Visibility = Visibility.Collapsed;
        }

        private void ListViewItemPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Each row's DataContext is a StringContainer built by SearchResults.
                StringContainer StrList = (e.OriginalSource as FrameworkElement).DataContext as StringContainer;
                int FirstCharIndexOnLine = SearchBox.GetCharacterIndexFromLineIndex(StrList.StringNumber);
                // A negative line start puts the caret at the end of the text.
                if (FirstCharIndexOnLine < 0)
                {
                    SearchBox.Select(SearchBox.Text.Length, 0);
                }
                else
                {
                    // Selects the first occurrence in that line: a line starting at 40 with text
                    // "ab Foo" and pattern "foo" selects 3 characters from 43.
                    SearchBox.Select(FirstCharIndexOnLine + StrList.StringText.IndexOf(SearchPattern.Text,
                        StringComparison.OrdinalIgnoreCase), SearchPattern.Text.Length);
                }
                SearchBox.ScrollToLine(StrList.StringNumber);
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage(GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace + "\r\n",
                    MessageTypes.Error);
            }
        }

        private void ListViewItemPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Clears focus inside the clicked cell's focus scope, then gives it to SearchBox
                // so the selection made on mouse down shows.
                FocusManager.SetFocusedElement(FocusManager.GetFocusScope((DataGridCell)sender), null);
                SearchBox.Focus();
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage(GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace + "\r\n",
                    MessageTypes.Error);
            }
        }

        private void SearchPatternKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter acts as find-next; null arguments suffice because the reset that receives
                // them does not read them.
                SearchButtonClick(sender, null);
            }
        }
    }
    /// <summary>
    /// One find-all row: a zero-based SearchBox line index and that line's text.
    /// </summary>
    public class StringContainer
    {
        public int StringNumber { get; private set; }

        public string StringText { get; private set; }

        public static string TextPattern { get; private set; }

        public StringContainer(int Number, string Text)
        {
            StringNumber = Number;
            StringText = Text;
        }

        public static List<StringContainer> SearchResults(TextBox Box, string Text)
        {
            List<StringContainer> ShowInfoList = new List<StringContainer> { };
            TextPattern = Text;

            for (int LineIndex = 0; LineIndex < Box.LineCount; LineIndex++)
            {
                string LineText = Box.GetLineText(LineIndex);
                int TextIndex = LineText.IndexOf(Text, StringComparison.OrdinalIgnoreCase);
                if (TextIndex >= 0)
                {
                    // Each matching line is added once, however many matches it holds;
                    // Trim((char)10) removes line feeds at both ends only, so a carriage return
                    // before one stays.
                    ShowInfoList.Add(new StringContainer(LineIndex, LineText.Trim((char)10)));
                }
            }
            return ShowInfoList;
        }
    }
}
