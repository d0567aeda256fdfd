/*
 * Holds one comparison-tree node in flat-list form, with its path, header and hash fields. The
 * second constructor reads the path and header from the node itself and also records the node's
 * position in the list.
 */
namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    /// <summary>
    /// Элемент плоского списка дерева сравнения: узел, его путь и хэши для поиска аналога
    /// </summary>
    public class SearchRef
    {
        public TreeViewModel tvItem { get; set; }
        public SearchRef Parent { get; set; }
        public SearchRef Element { get; set; }
        public int Index { get; set; }
        public int Hash { get; set; }
        public int TotalHash { get; set; }
        public int FundamentalHash { get; set; }
        public int PathHash { get; set; }
        public bool Found { get; set; }
        public compareResult Tint { get; set; }
        public string Path { get; set; }
        public string Header { get; set; }
        public string SearchInfo { get; set; }

        public SearchRef(TreeViewModel item, string path, string header)
        {
            tvItem = item;
            // A null path or header becomes an empty string, so the upper-casing below never runs
            // on null.
            Path = path ?? "";
            Header = header ?? "";
            // Хэш заголовка считается так же, как в TreeViewModel.GetTotalHash
            Hash = Header.ToUpper().GetHashCode();
            SearchInfo = "";
        }

        /// <summary>
        /// Index is set only after the chained constructor has filled in the path, header and hash.
        /// </summary>
        public SearchRef(TreeViewModel item, int index) : this(item, item.GetPath(), item.Header)
        {
            Index = index;
        }
    }
}
