/*
 * A read-only RichTextBox that displays the string in Text and paints every case-insensitive
 * occurrence of SearchString with an aqua background. Both dependency properties share one change
 * callback, so changing either one rebuilds the whole document through RedrawControl.
 * RedrawControl splits Text around the matches and builds a single paragraph of runs. When there
 * is nothing to highlight, ReturnEmpty rebuilds the same paragraph as plain text. The document is
 * never edited in place; it is always cleared and replaced.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Views
{
    /// <summary>
    /// Хай-лайтинг текста в RichTextBox
    /// </summary>
    public class HighlightingSearchTextBox : RichTextBox
    {

        #region Поля
        public int myInstance;
        private Boolean highlight;  //Флаг для определения наличия подсветки
        #endregion

        #region Свойства
        /// <summary>
        /// SearchString and Text are registered with the same PropertyChangedCallback, so a binding
        /// update to either one immediately re-renders the content.
        /// </summary>
        public static readonly DependencyProperty SearchStringDependencyProperty =
            DependencyProperty.Register(nameof(SearchString),
                                        typeof(string),
                                        typeof(HighlightingSearchTextBox),
                                        new FrameworkPropertyMetadata(string.Empty)
                                        {
                                            DefaultUpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
                                            PropertyChangedCallback = PropertyChangedCallback
                                        }
                                        );
        public static readonly DependencyProperty TextDependencyProperty =
           DependencyProperty.Register(nameof(Text),
                                       typeof(string),
                                       typeof(HighlightingSearchTextBox),
                                       new FrameworkPropertyMetadata(string.Empty)
                                       {
                                           DefaultUpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
                                           PropertyChangedCallback = PropertyChangedCallback
                                       }
                                       );

        /// <summary>
        /// Counts highlighted rebuilds; emptyCounter counts plain rebuilds done by ReturnEmpty.
        /// Both are only incremented here.
        /// </summary>
        public int redrawCounter;
        public int emptyCounter;


        private static void PropertyChangedCallback(DependencyObject _dependencyObject, DependencyPropertyChangedEventArgs _dependencyPropertyChangedEventArgs)
        {
            if (_dependencyObject is HighlightingSearchTextBox)
            {
                ((HighlightingSearchTextBox)_dependencyObject).RedrawControl();
            }
        }
        public string Text
        {
            get
            {
                return (string)GetValue(TextDependencyProperty);
            }
            set
            {
                SetValue(TextDependencyProperty, value);
            }
        }

        public string SearchString
        {
            get
            {
                // The getter always returns the value upper-cased, and the comparisons in
                // RedrawControl rely on this when they check each split piece.
                return ((string)GetValue(SearchStringDependencyProperty)).ToUpper();
            }
            set
            {
                SetValue(SearchStringDependencyProperty, value);
            }
        }
        #endregion

        public HighlightingSearchTextBox()
        {
            redrawCounter = 0;
            emptyCounter = 0;
            highlight = false;
            // Read-only, because every change to Text or SearchString throws away the document and
            // regenerates it, which would erase any edits made by the user.
            IsReadOnly = true;
        }

        /// <summary>
        /// Перерисовка контрола
        /// </summary>
        private void RedrawControl()
        {
            // Whitespace-only or empty Text, or an empty search string, falls back to showing the
            // plain text with no highlight.
            if (!String.IsNullOrWhiteSpace(Text) && !String.IsNullOrEmpty(SearchString))
            {
                if (!Text.ToUpper().Contains(SearchString))
                {
                    ReturnEmpty();
                }
                else
                {
                    // The capture group makes Split keep the matched pieces; for example, Text
                    // "Alpha beta ALPHA" with SearchString "ALPHA" gives "", "Alpha", " beta ",
                    // "ALPHA", "". Escape lets characters such as "." or "(" in the query match
                    // literally.
                    var words = System.Text.RegularExpressions.Regex.Split(Text, string.Format("({0})", System.Text.RegularExpressions.Regex.Escape(SearchString)), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    var isTextContainsSearchString = words.Any();
                    if (isTextContainsSearchString)
                    {
                        redrawCounter++;
                        var _document = Document;
                        var _textRange = new TextRange(_document.ContentStart, _document.ContentEnd);
                        var _paragraph = new Paragraph();
                        // Clears the formatting on the old content before the document's blocks
                        // are replaced below.
                        _textRange.ClearAllProperties();
                        foreach (string word in words)
                        {
                            // Captured pieces matched ignoring case, so after upper-casing they
                            // equal the upper-cased SearchString and get the highlight; the pieces
                            // between matches, including empty ones, become ordinary runs.
                            if (word.ToUpper() == SearchString) // если нашли совпадение с искомой строкой
                            {
                                _paragraph.Inlines.Add(new Run(word) { Background = new SolidColorBrush(Colors.Aqua) });
                            }
                            else
                            {
                                _paragraph.Inlines.Add(new Run(word));
                            }
                        }
                        _document.Blocks.Clear(); // чтоб не дублировались записи - чистим документ
                        _document.Blocks.Add(_paragraph); // добавляем новый контент с подсвеченным текстом
                        highlight = true;
                    }
                    else
                    {
                        ReturnEmpty();
                    }
                }
            }
            else
            {
                ReturnEmpty();
            }
        }

        /// <summary>
        /// Rebuilds the document as a single unhighlighted paragraph that holds the full Text, or
        /// an empty run when Text is null or whitespace, and resets the highlight flag.
        /// </summary>
        private void ReturnEmpty()
        {
            emptyCounter++;
            var _document = Document;
            var _textRange = new TextRange(_document.ContentStart, _document.ContentEnd);
            var _paragraph = new Paragraph();

            if (!string.IsNullOrWhiteSpace(Text))
            {
                _paragraph.Inlines.Clear();
                _paragraph.Inlines.Add(new Span(new Run(Text)));
            }
            else
            {
                _paragraph.Inlines.Clear();
                _paragraph.Inlines.Add(new Span(new Run(string.Empty)));
            }
            _document.Blocks.Clear();
            _document.Blocks.Add(_paragraph);
            highlight = false;
        }
    }
}
