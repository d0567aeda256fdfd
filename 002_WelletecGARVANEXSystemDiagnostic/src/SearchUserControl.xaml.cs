/*
 * Provides a search panel that takes typed text, asks the main window which tab is the current
 * search context, and asks that tab's content, through ISearched, for matches to show in a results
 * grid. The shared result container drives column visibility and headers, so replacing it
 * re-raises change notices for every property derived from it. The tab items and names found at
 * search time are kept, so a later click on a result row can bring those tabs back into focus and
 * have their content reflect the row. Clear resets this state, and closing the panel asks the main
 * window to deactivate search.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    /// <summary>
    /// Логика взаимодействия для SearchUserControl.xaml
    /// </summary>
    public partial class SearchUserControl : UserControl, INotifyPropertyChanged
    {
        private SearchResultContainer result;
        public SearchResultContainer Result // контейнер результатов
        {
            get { return result; }
            set
            {
                // The derived Visibility and header properties read from the container, so each is
                // re-raised here or its bindings would keep stale values; SearchInfo is not raised
                // here and callers raise it themselves.
                result = value;
                OnPropertyChanged();
                OnPropertyChanged("Data1Show");
                OnPropertyChanged("Data2Show");
                OnPropertyChanged("Data3Show");
                OnPropertyChanged("PropHeaderShow");
                OnPropertyChanged("PropValueShow");

                OnPropertyChanged("Header1");
                OnPropertyChanged("Header2");
                OnPropertyChanged("Header3");
            }
        }
        private string searchPattern;
        public string SearchPattern
        {
            get { return searchPattern; }
            set
            {
                // Notifies only on an actual change; SearchButton_Click writes the field directly
                // and raises nothing.
                if (searchPattern != value)
                {
                    searchPattern = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// These names are filled only after a successful search and reset to empty by Clear.
        /// </summary>
        private string MainTabName = "";
        private string TabName = "";
        private string Caption = ""; // имя вкладки, в которой ищем
        
        public string SearchInfo
        {
            // An empty Caption means no active search, so nothing is shown; with a caption and
            // three rows this yields "<caption>   Найдено: 3".
            get { if(Caption != "") return $"<{Caption}>   Найдено: {result.Data.Count()}"; else return ""; }
        }

        /// <summary>
        /// Collapsed rather than Hidden, so a switched-off column takes no space.
        /// </summary>
        public Visibility Data1Show => result.Data1Show ? Visibility.Visible : Visibility.Collapsed;
        public Visibility Data2Show => result.Data2Show ? Visibility.Visible : Visibility.Collapsed;
        public Visibility Data3Show => result.Data3Show ? Visibility.Visible : Visibility.Collapsed;
        public Visibility PropHeaderShow => result.PropHeaderShow ? Visibility.Visible : Visibility.Collapsed;
        public Visibility PropValueShow => result.PropValueShow ? Visibility.Visible : Visibility.Collapsed;

        public string Header1 => result.Header1;
        public string Header2 => result.Header2;
        public string Header3 => result.Header3;

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string prop = "")
        {
            // Without subscribers the event is null and nothing is raised.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        public SearchUserControl()
        {
            InitializeComponent();
            // The container exists from construction, so the derived properties have something to
            // read before the first search.
            result = new SearchResultContainer();
        }
        /// <summary>
        /// Tab items of the last search, compared by name with the current context when a result
        /// row is clicked.
        /// </summary>
        TabItem Tab = null, MainTab = null;      

        public static readonly RoutedCommand SearchDeactivateCommand = new RoutedCommand("SearchDeactivateCommand", typeof(MainWindow));


        //очищает результат
        public void Clear(bool clearSearchText = false)       
        {
            // The container is emptied in place, so the same instance stays bound.
            Result.Clear();
            // The setter re-raises the column flags and headers that Clear has reset.
            Result = result;
            // Detaches the grid from the old data.
            searchResult.ItemsSource = null;            

            Tab = null; MainTab = null;
            TabName = ""; MainTabName = ""; Caption = "";

            // The typed text survives unless the caller asks to wipe it.
            if (clearSearchText) searchText.Text = "";
            OnPropertyChanged("SearchInfo");
        }

        private void ClearButton_Click(object sender, RoutedEventArgs e)
        {
            Clear(true);         
            searchText.Focus();
        }

        
        private void SearchTextKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {                
                // Enter reuses the search handler; passing null is harmless because that handler
                // never reads its event args.
                SearchButton_Click(sender, null);              
            }
        }

        
        //стартует поиск
        private void SearchButton_Click(object sender, RoutedEventArgs e)
        {
            // Empty input leaves the previous results in place.
            if (String.IsNullOrEmpty(searchText.Text)) return;

            // The same upper-cased pattern is later passed to Reflect when a row is clicked.
            searchPattern = searchText.Text.ToUpper();
            if (Window.GetWindow(this) is MainWindow main)
            {
                main.GetSearchTabItem(out TabItem tab, out TabItem mainTab, out string caption, out bool success);

                if (success)
                {
                    // Old results are cleared only once a context was obtained, so a failure below
                    // leaves an empty panel.
                    Clear(false);

                    if (tab.Content == null)
                    {
                        MessageBox.Show("Контекст поиска не задан");
                        return;
                    }

                    Tab = tab; MainTab = mainTab;

                    if (Tab.Content is ISearched)
                    {
                        Result = (Tab.Content as ISearched).GetSearchResultData(searchPattern);
                        // Names and caption are stored only when the content supports search,
                        // which is what later row clicks check against.
                        TabName = tab.Name; MainTabName = MainTab.Name; Caption = caption;

                        searchResult.ItemsSource = Result.Data;
                        OnPropertyChanged("SearchInfo");
                    }
                    else MessageBox.Show("Контекст поиска не реализует интерфейс поиска");
                }
                else MessageBox.Show("Не удалось получить контекст поиска");
            }
        }


        //деактивирует поиск
        private void CloseSearchButton_Click(object sender, RoutedEventArgs e)
        {       
            // Together with the next line this matches Clear(true), before the main window hides
            // search.
            Clear(false);
            searchText.Text = "";

            if (Window.GetWindow(this) is MainWindow main) main.SearchDeactivate(sender, null);
        }


        //установка фокуса при выборе ячейки с найденным
        static int LostFocusCounter = 0;
        private void SearchResultCellMouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Focus goes to whatever control the container marks, if any; failures are logged
                // instead of thrown.
                if (Result.FocusedControl != null)
                    Result.FocusedControl.Focus();
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage(this.GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace + "\r\n", MessageTypes.Error);
            }          
        }
               

        //позиционирование на выбранной ячейке с результатом поиска (делается выбор строки в соответствующем блоке инф-и)
        private void SearchResultCellMouseDown(object sender, MouseButtonEventArgs e)
        {            
            // The clicked row comes from the DataContext of the element under the pointer.
            SearchResultRow res = (e.OriginalSource as FrameworkElement).DataContext as SearchResultRow;
         
            if (Window.GetWindow(this) is MainWindow main)
            {
                main.GetSearchTabItem(out TabItem tab, out TabItem mainTab, out string caption, out bool success);

                // If the user has moved to another tab, the stored main tab (when it differs) and
                // then the stored tab are focused, and the context is queried again so the name
                // check below can match.
                if (tab != null) //меняем вкладку, на которой будем отображать результат поиска 
                    if (tab.Name != TabName && Tab != null)
                    {
                        if (mainTab.Name != MainTabName && MainTab != null) MainTab.Focus();
                        Tab.Focus();

                        main.GetSearchTabItem(out tab, out mainTab, out caption, out success);
                    }

                if (success)
                {
                    // When the context still differs from the searched tab, the click does
                    // nothing.
                    if (tab.Name == TabName && Tab != null)
                    {
                        if (Tab.Content == null)
                        {
                            MessageBox.Show("Контекст поиска не задан");
                        }
                        else if (Tab.Content is ISearched)
                        {
                            (Tab.Content as ISearched).Reflect(res, searchPattern);                       
                        }
                        else MessageBox.Show("Здесь поиск не поддерживается");
                    }
                }
                else MessageBox.Show("Не удалось получить область поиска");
            }
            else MessageBox.Show("Не удается получить Главное окно");
        }
    }
}
