/*
 * Holds the state of one named section tied to a WPF TreeViewItem: its index, a list of
 * TreeViewItemAdvanced entries, an integer index list, and painted, filtered and search-match
 * flags. Only SearchSuit raises PropertyChanged, and only when its value actually changes; the
 * other flags are plain properties.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;

namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    public class IndexSection : INotifyPropertyChanged
    {
        public string Name { get; set; }

        public TreeViewItem tvItem { get; private set; }
        public int SectionIndex { get; set; }             
        public List<TreeViewItemAdvanced> tvaList;
        /// <summary>
        /// The constructor does not create this list, so it stays null until a caller assigns one.
        /// </summary>
        public List<int> Indexes;
        public bool IsPainted { get; set; }
        public bool IsFiltered { get; set; }
        bool searchSuit;

        public bool SearchSuit
        {
            get { return searchSuit; }
            set
            {
                if (searchSuit == value) return;
                searchSuit = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SearchSuit"));
                }
            }
        }
        public IndexSection(string name, TreeViewItem _tvItem)
        {
            Name = name;
            SectionIndex = 0;
            tvItem = _tvItem;
            tvaList = new List<TreeViewItemAdvanced>();
            IsPainted = false;
            IsFiltered = false;
            SearchSuit = false;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged using the calling member's name when no name is passed.
        /// </summary>
        public void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string prop = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
    }
}
