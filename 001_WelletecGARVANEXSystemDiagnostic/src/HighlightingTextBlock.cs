using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;

namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    /// <summary>
    /// Текстовый блок с подсветкой искомой строки
    /// </summary>
    public class HighlightingTextBlock : TextBlock
    {
        public int myInstance;
        /// <summary>
        /// Зарегистрированное зависимое свойство ищущей строки
        /// </summary>
        public static readonly DependencyProperty SearchStringDependencyProperty =
            DependencyProperty.Register("SearchString",
                typeof(string),
                typeof(HighlightingTextBlock),
                new FrameworkPropertyMetadata(string.Empty)
                {
                    DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    PropertyChangedCallback = PropertyChangedCallback
                });

        /// <summary>
        /// Зарегистрированное зависимое свойство соответствия
        /// </summary>
        public static readonly DependencyProperty SuitDependencyProperty =
            DependencyProperty.Register("Suit",
                typeof(bool),
                typeof(HighlightingTextBlock),
                new FrameworkPropertyMetadata(false)
                {
                    DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    PropertyChangedCallback = PropertyChangedCallback
                });


        /// <summary>
        /// Зарегистрированное зависимое свойство контента
        /// </summary>
        public static readonly DependencyProperty TextDependencyProperty =
            DependencyProperty.Register("Text",
                typeof(string),
                typeof(HighlightingTextBlock),
                new FrameworkPropertyMetadata(string.Empty)
                {
                    DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    PropertyChangedCallback = PropertyChangedCallback
                });

        /// <summary>
        /// Коллбэк
        /// </summary>
        /// <param name="_dependencyObject">DO</param>
        /// <param name="_dependencyPropertyChangedEventArgs">DO</param>
        private static void PropertyChangedCallback(DependencyObject _dependencyObject, DependencyPropertyChangedEventArgs _dependencyPropertyChangedEventArgs)
        {
            // All three properties share this callback, so a change to the text, the match flag or
            // the search string triggers a redraw.
            if (_dependencyObject is HighlightingTextBlock)
                ((HighlightingTextBlock)_dependencyObject).RedrawControl();
        }

        /// <summary>
        /// CLR-обертка для удобства
        /// </summary>
        public string Text
        {
            // This property hides TextBlock.Text with its own property. The content is drawn only
            // through the Inlines that RedrawControl builds.
            get { return (string)GetValue(TextDependencyProperty); }
            set { SetValue(TextDependencyProperty, value); }
        }

        /// <summary>
        /// CLR-обертка для удобства
        /// </summary>
        public bool Suit
        {
            get { return (bool)GetValue(SuitDependencyProperty); }
            set { SetValue(SuitDependencyProperty, value); }
        }

        /// <summary>
        /// CLR-обертка для удобства
        /// </summary>
        public string SearchString
        {
            // Upper-cased on read, so the Contains check and the item comparison below both work
            // case-insensitively. The stored value keeps its original case.
            get { return ((string)GetValue(SearchStringDependencyProperty))?.ToUpper(); }
            set { SetValue(SearchStringDependencyProperty, value); }
        }

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public HighlightingTextBlock()
        {
            redrawCounter = 0;
            emptyCounter = 0;
           
            
            highlight = false;

            
        }

        /// <summary>
        /// Counts only the renders that actually built highlighted runs.
        /// </summary>
        public int redrawCounter;
        public int emptyCounter;

        /// <summary>
        /// True while Inlines hold the split runs with highlighted matches. ReturnEmpty uses it to
        /// decide whether the plain text must be rebuilt.
        /// </summary>
        private bool highlight;

        /// <summary>
        /// The text that the plain content was last built from.
        /// </summary>
        private string plainText;

        /// <summary>
        /// Перерисовывает контрол
        /// </summary>
        private void RedrawControl()
        {
            // если не соответствует, возвращаем пустоту

            if (!Suit)
            {
                ReturnEmpty();
            }
            else
            {
                // если не пустоты на входе
                if (!string.IsNullOrWhiteSpace(Text) && !string.IsNullOrEmpty(SearchString))
                {
                    // если входной текст не содержит строку поиска, возвращаем пустоту
                    if (!Text.ToUpper().Contains(SearchString))
                    {
                        ReturnEmpty();
                    }
                    // если содержит, то работаем
                    else
                    {
                        // разбиваем строку через регекс
                        var _splittedStrings = Regex.Split(Text, string.Format("({0})", Regex.Escape(SearchString)), RegexOptions.IgnoreCase);

                        // если результат разбивания не пуст
                        if (_splittedStrings.Any())
                        {
                            // The pattern is a capture group, so Split keeps each match as its own
                            // element in its original case. For Text "abcABc" and search "bc" it
                            // gives "a", "bc", "A", "Bc", "".
                            redrawCounter += 1;
                            // очищаем инлайн
                            Inlines.Clear();


                            // для каждой строки
                            foreach (var item in _splittedStrings)
                            {
                                // если строка равна ищущей
                                if (item.ToUpper() == SearchString)
                                {
                                    // инлайн
                                    Inlines.Add(new Run(item)
                                    {
                                        // цвет фона
                                        Background = new SolidColorBrush(Colors.Aqua)
                                    });

                                }
                                // если ничего нету, просто обычный инлайн
                                else
                                    Inlines.Add(new Run(item));
                            }

                            // отмечаем, что подсветка выполнена
                            highlight = true;
                        }
                        // иначе возвращаем пустоту
                        else
                        {
                            ReturnEmpty();
                        }
                    }

                }
                // иначе возвращаем пустоту
                else
                {
                    // A blank text or an empty search string gets no highlighting, only the plain
                    // text.
                    ReturnEmpty();

                }
            }
        }

        private void ReturnEmpty()
        {
                 // Counted on every call, including those that leave the content unchanged.
                 emptyCounter += 1;
            
            // If no highlight is shown and inlines of the same text already exist, the current
            // content is left untouched.
            if (!highlight)
                if (Inlines.Count() > 0 && plainText == Text)
                    return;

            // Whitespace-only or empty text becomes a single empty run, so no highlighted runs
            // from the previous render remain.
            if (!string.IsNullOrWhiteSpace(Text))
            {

                Inlines.Clear();
                Inlines.Add(new Span(new Run(Text)));
            }
            else
            {
                Inlines.Clear();
                Inlines.Add(new Span(new Run(string.Empty)));

            }

            // Resetting the flag lets later calls keep this plain content instead of rebuilding
            // it.
            highlight = false;
            plainText = Text;


        }
    }
}
