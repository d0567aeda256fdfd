/*
 * Searches a model tree for a text pattern, ignoring case. The walk is a depth-first pre-order
 * traversal. Each node's Name, Value and Section are tested separately, and every hit becomes one
 * result entry with the matched range. Results are gathered in a static list that each search
 * replaces.
 */
using Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeModel;
using System.Collections.Generic;
using System.Linq;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.SearcherAndCompare
{
    public class NewTreeFoundConteiner
    {
        /// <summary>
        /// The whole text the match was found in (the node's Name, Value or Section), not the
        /// pattern itself.
        /// </summary>
        public string foundString;
        public NewTreeModelBase foundItem;
        /// <summary>
        /// Start of the first match in the upper-cased text; endIndex is exclusive.
        /// </summary>
        public int startIndex;
        public int endIndex;
    }

    public static class NewTreeSearcher
    {
        /// <summary>
        /// Replaced by each FindInTree call and shared by all callers.
        /// </summary>
        private static List<NewTreeFoundConteiner> treeFoundConteinersList;

        static NewTreeSearcher() { }

        /// <summary>
        /// Name, Value and Section of every node must be non-null, since each is upper-cased. An
        /// empty pattern matches everything: each node yields three entries with both indices 0.
        /// </summary>
        public static List<NewTreeFoundConteiner> FindInTree(NewTreeModelBase newTreeModel, string pattern)
        {
            treeFoundConteinersList = new List<NewTreeFoundConteiner>();
            Find(newTreeModel, pattern.ToUpper());
            return treeFoundConteinersList;
        }

        private static void Find(NewTreeModelBase newTreeModel, string pattern)
        {
            // A node can yield up to three entries, one per field that contains the pattern.
            if (newTreeModel.Name.ToUpper().Contains(pattern.ToUpper()))
            {
                AddToResult(newTreeModel, newTreeModel.Name, pattern);
            }

            if (newTreeModel.Value.ToUpper().Contains(pattern.ToUpper()))
            {
                AddToResult(newTreeModel, newTreeModel.Value, pattern);
            }

            if (newTreeModel.Section.ToUpper().Contains(pattern.ToUpper()))
            {
                AddToResult(newTreeModel, newTreeModel.Section, pattern);
            }

            // Children are searched after their parent, so results follow tree order.
            foreach (var child in newTreeModel.Children)
            {
                Find(child, pattern);

            }
        }

        private static void AddToResult(NewTreeModelBase newTreeModel, string st, string pattern)
        {
            // For example, Name "Intel Core" with pattern "core" becomes "INTEL CORE" and "CORE",
            // so startIndex is 6 and endIndex is 10.
            int index = st.ToUpper().IndexOf(pattern);
            treeFoundConteinersList.Add(
                new NewTreeFoundConteiner()
                {
                    foundItem = newTreeModel,
                    foundString = st,
                    startIndex = index,
                    endIndex = index + pattern.Length,
                });
        }
    }
}
