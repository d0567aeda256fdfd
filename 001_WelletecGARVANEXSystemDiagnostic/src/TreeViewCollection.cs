/*
 * Holds one level of TreeViewModel nodes with a display name and flattens the tree below it into
 * SearchRef lists for searching. BuildSearchRefTree walks all levels recursively. It numbers the
 * entries, links each to its parent and its nearest element ancestor, and sums hashes upward. The
 * top-level call then sets each entry's path hash.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    public class TreeViewCollection : ObservableCollection<TreeViewModel>
    {
        public string Name { get; set; }

        public TreeViewCollection(string name)
        {
            Name = name;
        }

        public TreeViewCollection()
        {
            Name = "??";
        }

        //Properties
        public ObservableCollection<TreeViewModel> Items => new ObservableCollection<TreeViewModel>(base.Items);

        /// <summary>
        /// Items builds a new copy of the collection on each access, so this check makes two
        /// copies.
        /// </summary>
        public bool HasItems => Items != null && (Items.Count > 0);

        /// <summary>
        /// Построение плоского списка элементов дерева для последующего поиска
        /// </summary>
        public List<SearchRef> BuildSimpleSearchRefTree(SearchRef parent, int idx)
        {
            // Lists each node before its descendants. idx is passed by value, so children continue
            // numbering from their parent's index, and later siblings do not see those numbers.
            var search = new List<SearchRef>();
            foreach (TreeViewModel item in this)
            {
                SearchRef searchRef = new SearchRef(item, item.GetPath(), item.Header);
                idx++;
                searchRef.Index = idx;
                search.Add(searchRef);
                search.AddRange(item.Items.BuildSimpleSearchRefTree(searchRef, idx));

            }
            return search;
        }
        /// <summary>
        /// Entries are added after their descendants. idx is shared by ref and is taken before a
        /// node's children, so each number is used once within a call. totalHash returns the sum of
        /// Hash over all nodes at this level and below. fundamentalHash adds Hash only for
        /// Fundamental nodes, plus whatever the Fundamental nodes beneath contribute.
        /// </summary>
        public List<SearchRef> BuildSearchRefTree(SearchRef parent, SearchRef element, ref int idx, out int totalHash, out int fundamentalHash)
        {
            var search = new List<SearchRef>();
            totalHash = 0;
            fundamentalHash = 0;
            if (this.Count() > 0)
            {
                foreach (TreeViewModel item in this)
                {
                    idx++;
                    SearchRef searchRef = new SearchRef(item, idx)
                    {
                        Parent = parent,
                        Element = element
                    };
                    // TotalHash starts at the node's own Hash and later gains its subtree's sum;
                    // for example, Hash 3 with a subtree summing to 9 ends at 12.
                    searchRef.TotalHash = searchRef.Hash;
                    totalHash += searchRef.Hash;
                    if (item.Fundamental)
                    {
                        searchRef.FundamentalHash = searchRef.Hash;
                        fundamentalHash += searchRef.Hash;
                    }
                    searchRef.Found = false;
                    searchRef.Tint = compareResult.noCompared;
                    int hash = 0;
                    int fHash = 0;
                    if (item.HasItems)
                    {
                        // An element becomes the Element reference for everything beneath it; any
                        // other node passes down the element it inherited.
                        if (item.Destination == itemDestination.element)
                            search.AddRange(item.Items.BuildSearchRefTree(searchRef, searchRef, ref idx, out hash, out fHash));  //передаем родителя и предка
                        else
                            search.AddRange(item.Items.BuildSearchRefTree(searchRef, element, ref idx, out hash, out fHash));  //передаем родителя и предка

                        searchRef.TotalHash += hash;
                        totalHash += hash;
                        searchRef.FundamentalHash += fHash;
                        fundamentalHash += fHash;

                    }
                    search.Add(searchRef);
                }
            }
            // Only the outermost call, with a null parent, sets PathHash, once for the whole list,
            // from the case-sensitive path plus header.
            if (parent == null)
            {

                //Вычисляем хэш полного пути
                search.ForEach(p => p.PathHash = (p.Path + p.Header).GetHashCode());

            }
            return search;
        }


    }
}
