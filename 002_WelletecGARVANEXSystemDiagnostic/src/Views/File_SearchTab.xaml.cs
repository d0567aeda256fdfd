/*
 * Filters a list of file records by a text pattern and shows the matches in a data grid supplied
 * from outside. SearchItems and SearchDataGrid are public fields that must be assigned before the
 * buttons are used. The search button, or Enter in the pattern box, runs SearchMatch over every
 * item, and the clean button restores the full list.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Views
{
    /// <summary>
    /// Interaction logic for File_SearchTab.xaml
    /// </summary>
    public partial class File_SearchTab : UserControl
    {
        public List<FileItemInfo>? SearchItems;
        public DataGrid SearchDataGrid;
        public File_SearchTab()
        {
            InitializeComponent();
        }
        /// <summary>
        /// An item matches when any non-null field contains the pattern, ignoring case, so "dll"
        /// matches a name "Core.DLL"; an empty pattern matches any item with at least one non-null
        /// field.
        /// </summary>
        private bool SearchMatch(FileItemInfo FileItem, string Pattern)
        {
            bool NameMatch = false,
                 PathMatch = false,
                 ChangeDateMatch = false,
                 VersionMatch = false,
                 MD5Match = false;

            var Patt = Pattern.ToUpper();

            if (FileItem != null)
            {
                if (FileItem.Name is not null)
                    NameMatch = FileItem.Name.ToUpper().Contains(Patt);
                if (FileItem.Path is not null)
                    PathMatch = FileItem.Path.ToUpper().Contains(Patt);
                if (FileItem.Version is not null)
                    VersionMatch = FileItem.Version.ToUpper().Contains(Patt);

                // Unset dates are skipped so they never match. The unconverted pattern is used
                // because the date text comes from FileSystemVM.DateFormat.
                if (FileItem.ChangeDate != default)
                    ChangeDateMatch = FileItem.ChangeDate.ToString(FileSystemVM.DateFormat).Contains(Pattern);
                if (FileItem.MD5 is not null)
                    MD5Match = FileItem.MD5.ToUpper().Contains(Patt);

            }
            return NameMatch || PathMatch || ChangeDateMatch || VersionMatch || MD5Match;
        }
        private void SearchAllButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                string pattern = SearchPattern.Text;

                // The query is lazy: Count() runs it once, and the grid runs it again when it
                // reads the rows.
                var Rezult = SearchItems?.Where(c => SearchMatch(c, pattern));

                // A null list, no matches, or an exception in the try block all show the same
                // message and leave the grid unchanged.
                if (Rezult != null && Rezult.Count() > 0)
                    SearchDataGrid.ItemsSource = Rezult;
                else
                    MessageBox.Show(@"Поиск не дал результатов", System.Windows.Application.Current.MainWindow.Title, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
            }
            catch
            {
                MessageBox.Show(@"Поиск не дал результатов", System.Windows.Application.Current.MainWindow.Title, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
            }
        }
        private void CleanButtonClick(object sender, RoutedEventArgs e)
        {
            // If SearchItems is null, the grid becomes empty.
            SearchDataGrid.ItemsSource = SearchItems;
        }
        private void SearchPatternPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                SearchAllButtonClick(sender, null);
        }
    }
}
