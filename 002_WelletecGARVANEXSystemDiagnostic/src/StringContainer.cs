using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    /// <summary>
    /// This class contains information about search result. Beacause of daszboard found some text there, serach results stores
    /// number of line, where the text was found. Pos is a index for first char in the line, where the first text char was placed.
    /// It helps to calculate correct placement for test in the large texts.
    /// </summary>
    public class StringContainer
    {
        public int StringNumber { get; private set; }

        public int Pos { get; private set; }

        public string StringText { get; private set; }

        public static string TextPattern { get; private set; }

        /// <summary>
        /// Pos -1 marks a container with no known position in the line.
        /// </summary>
        public StringContainer(int Number, string Text)
        {
            StringNumber = Number;
            StringText = Text;
            Pos = -1;
        }

        public StringContainer(int number, string text, int pos)
        {
            StringNumber = number;
            StringText = text;
            Pos = pos;
        }
   
        /// <summary>
        ///  Text search handler, it looks  for any accipzance of the text in any line in a text, it works cross any string even
        ///  if draft consists several equal string in the text, there wolud be several matched strings
        /// </summary>
        /// <param name="tBox">
        /// The textbox where we are to find some text
        /// </param>
        /// <param name="text">
        /// The text patter
        /// </param>
        /// <returns>
        /// Return a collection of matched strings
        /// </returns>
        public static List<StringContainer> SearchResults(TextBox tBox, string text)
        {
            List<StringContainer> searchResults = new List<StringContainer>();
            // TextPattern is static, so it keeps only the most recent pattern for all containers.
            TextPattern = text;
            for (int i=0; i < tBox.LineCount; i++)
            {
                string line = tBox.GetLineText(i);
                // The ordinal case-insensitive comparison makes "err" match "ERR" and "Err" alike.
                int index = line.IndexOf(text, StringComparison.OrdinalIgnoreCase);
                while (index >= 0)
                {
                    // Pos is the index in the untrimmed line text, so it stays valid for
                    // selection.
                    StringContainer sContainer = new StringContainer(i, line.Trim('\n'), index);
                    searchResults.Add(sContainer);
                    // The search resumes after the whole match, so overlapping matches are not
                    // reported: "aa" in "aaa" gives only index 0.
                    index += text.Length;

                    if (index < line.Length)
                        index = line.IndexOf(text, index, StringComparison.OrdinalIgnoreCase);
                    else break;
                }

            }
            return searchResults;
        }

        /// <summary>
        /// This routine helps to find certain place for text we are to select. This helps to select correct text in the case of large number of lines
        /// and to avoid ambiguity.
        /// </summary>
        /// <param name="tBox">
        ///     The textbox where text pattern is to find
        /// </param>
        /// <param name="lineIndex">
        ///     Line number 
        /// </param>
        /// <param name="pos">
        ///     Position of the text chate on the left in the string numbered as lineindex
        /// </param>
        /// <param name="text">
        ///     Text patter string
        /// </param>
        /// <returns></returns>
        public static bool SelectTextBoxLineText(TextBox tBox, int lineIndex, int pos, string text)
        {
            bool rVal = false;
            // With an empty text box nothing is selected or scrolled.
            if (tBox.Text != "")
            {
                int newpos = 0, i = 0;
                while ( i < lineIndex)
                {
                    newpos += tBox.GetLineText(i).Length;
                    i++;
                }
                newpos += pos;
                tBox.Select(newpos, text.Length);
                tBox.ScrollToLine(lineIndex);

            }
           

            return rVal;
        }

        
    }
}
