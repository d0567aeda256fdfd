/*
 * Filters a list of file records by a typed substring and shows the matches in a data grid.
 * SearchItems and SearchDataGrid are public fields that the host must set before a search or a
 * clear runs. The search button and the Return key both run the same filter, and the clear button
 * puts the full list back.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Tabs
{
    /// <summary>
    /// Interaction logic for File_SearchTab.xaml
    /// </summary>
    public partial class File_SearchTab : UserControl
    {
        public List<FileItemInfo> SearchItems;
        public DataGrid SearchDataGrid;

        public File_SearchTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns true when the pattern occurs case-sensitively in the name, path, version, MD5,
        /// or the change date formatted with FileSystem.DateFormat. Null fields, a default change
        /// date and a null item never match. An empty pattern is contained in every string, so it
        /// matches any item with at least one such field set.
        /// </summary>
        bool SearchMatch(FileItemInfo FileItem, string Pattern)
        {
            bool NameFlag = false;
            bool PathFlag = false;
            bool ChangeDateFlag = false;
            bool VersionFlag = false;
            bool MD5Flag = false;

            if (FileItem != null)
            {
                if (FileItem.Name != null)
                {
                    NameFlag = FileItem.Name.Contains(Pattern);
                }

                if (FileItem.Path != null)
                {
                    PathFlag = FileItem.Path.Contains(Pattern);
                }

                if (FileItem.Version != null)
                {
                    VersionFlag = FileItem.Version.Contains(Pattern);
                }

                if (FileItem.ChangeDate != default(DateTime))
                {
                    ChangeDateFlag = FileItem.ChangeDate.ToString(FileSystem.DateFormat).Contains(Pattern);
                }

                if (FileItem.MD5 != null)
                {
                    MD5Flag = FileItem.MD5.Contains(Pattern);
                }
            }

            return NameFlag | PathFlag | ChangeDateFlag | VersionFlag | MD5Flag;
        }

        private void SearchAllButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                string Pattern = SearchPattern.Text;

                // If SearchItems is null, ?. leaves QueryResult null, which the next test treats
                // as no results. Where is lazy, so matching runs during Count and again each time
                // the grid enumerates the results.
                IEnumerable<FileItemInfo> QueryResult = SearchItems?.Where(c => SearchMatch(c, Pattern));

                if (QueryResult != null ? QueryResult.Count() > 0 : false)
                {
                    SearchDataGrid.ItemsSource = QueryResult;
                }
                else
                {
                    MessageBox.Show("Поиск не дал результатов", App.AppTitle, MessageBoxButton.OKCancel, MessageBoxImage.Warning);
                }
            }
            catch
            {
                // Any exception, for example from an unset SearchDataGrid, ends in the same
                // no-results message.
                MessageBox.Show("Поиск не дал результатов", App.AppTitle, MessageBoxButton.OKCancel, MessageBoxImage.Warning);
            }
        }

        private void CleanButtonClick(object sender, RoutedEventArgs e)
        {
            SearchDataGrid.ItemsSource = SearchItems;
        }

        private void SearchPatternPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                SearchAllButtonClick(sender, null);
            }
        }
    }
}
