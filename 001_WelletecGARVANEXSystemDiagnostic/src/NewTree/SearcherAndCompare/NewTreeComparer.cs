/*
 * Builds a difference tree from two model trees. Starting at the roots, the comparison walks down
 * only through children whose names match. It keeps nodes whose values differ, and children of the
 * first tree with no same-named counterpart. Branches where everything matches are dropped.
 * Children that exist only in the second tree are not reported.
 */
using Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeModel;
using System.Collections.Generic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.SearcherAndCompare
{
    public static class NewTreeComparer
    {
        /// <summary>
        /// Overwritten by every CompareTree call and shared by all callers.
        /// </summary>
        private static NewTreeModelBase resultCompare;

        public static NewTreeModelBase CompareTree<T>(T tree1, T tree2) where T : NewTreeModelBase
        {
            // The result root is named after the first tree, and the comparison of the two roots
            // becomes its only child.
            resultCompare = new NewTreeModelBase(tree1.Name, "", tree1.Section, false, true);
            resultCompare.AddChild(CompareChild(tree1, tree2));
            return resultCompare;
        }

        private static NewTreeModelBase CompareChild(NewTreeModelBase child1, NewTreeModelBase child2)
        {
            // The result node carries the first tree's name and value, not the second's.
            var res = new NewTreeModelBase(child1.Name, child1.Value, child1.Section, false, true);
            // For nodes with different names, an empty node is returned rather than null, so it
            // still appears in the result.
            if (child1.Name != child2.Name)
            {
                return res;
            }
            // The cast requires Children to really be a List<NewTreeModelBase>; otherwise
            // tempChild2List is null and FindAll throws.
            List<NewTreeModelBase> tempChild2List = child2.Children as List<NewTreeModelBase>;
            foreach (NewTreeModelBase child in child1.Children)
            {
                // Every same-named child on the right is compared, so duplicate names produce one
                // comparison per pair.
                List<NewTreeModelBase> tempFind = tempChild2List.FindAll((c) => c.Name == child.Name);
                if (tempFind.Count > 0)
                {
                    foreach (NewTreeModelBase tempChild in tempFind)
                    {
                        NewTreeModelBase tempRes = CompareChild(child, tempChild);
                        if (tempRes != null)
                            res.AddChild(tempRes);
                    }
                }
                else
                {
                    // A child with no counterpart is added as it is, including its whole subtree.
                    res.AddChild(child);
                }
            }

            // A value difference keeps the node even when it has no differing children.
            if (child1.Value != child2.Value)
            {
                res.HasDifferece = true;
                return res;
            }

            // For example, rows Модель "X"/"X" return null and vanish, while Версия "10"/"11"
            // returns a node Версия with value 10 flagged HasDifferece.
            return (res.Count > 0) ? res : null;
        }
    }
}
