using NLog;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    /// <summary>
    /// This class converts expandable tree items into linear tree structure, so that search algoritm was much easier
    /// </summary>
    public class TreeSearchItem
    {
        /// <summary>
        /// The full path to reqch the item
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Item value, the content
        /// </summary>

        public string Value { get; set; }
        /// <summary>
        /// Flag to mark it was found or not
        /// </summary>
        public bool Suit { get; set; }


        /// <summary>
        /// Flag to show it has possible children what match the search conditions
        ///  </summary>
        public bool SuitAncestor { get; set; }

        /// <summary>
        /// Tree item level from the top tree position 
        /// </summary>
        public int Level { get; set; }
        /// <summary>
        /// Parent tree item
        /// </summary>
        public TreeSearchItem Parent { get; set; } = null;
        /// <summary>
        /// Link to the tree items
        /// </summary>
        public TreeViewItem tvItem { get; set; }

        /// <summary>
        /// Searches the ancestor wityh the maximum level
        /// </summary>
        /// <param name="maxlevel">Maximum level</param>
        /// <returns></returns>
        public TreeSearchItem GetAncestor(int maxlevel = 0)
        {
            // Climbs until the parent's level is at or below maxlevel. An item at level 3 with
            // maxlevel 1 returns its level-1 ancestor; a root item returns itself.
            if (Parent != null)
            {
                if (Parent.Level > maxlevel)
                    return Parent.GetAncestor(maxlevel);
                else
                    return Parent;
            }
            else
                return this;
        }

        /// <summary>
        /// This routine marks all ancestors that are not suitable themselves as having suitable children
        /// </summary>
        public void DefineAncestorSuit()
        {
            if (Parent != null)
            {
                // Ancestors that match themselves keep their SuitAncestor value, but the walk
                // still continues past them up to the root.
                if (!Parent.Suit)
                    Parent.SuitAncestor = true;
                Parent.DefineAncestorSuit();
            }
        }





        /// <summary>
        /// This routine converts tree objects into 1-level object list. It is much easy to find items inside of 1 level list, rather then through 
        /// each tree leaves with real hierarchical expandable tree
        /// </summary>
        /// <param name="tvItems">Tree items</param>
        /// <param name="parent">Parent item for tree items</param>
        /// <param name="path">Path to the items</param>
        /// <param name="level"> TRee level</param>
        /// <returns></returns>
        public static List<TreeSearchItem> BuildTreeTable(ItemCollection tvItems, TreeSearchItem parent, string path, int level)
        {
            // Items are listed depth first, each one directly followed by its descendants, so a
            // subtree is always one contiguous run. An empty collection gives an empty list.
            List<TreeSearchItem> tList = new List<TreeSearchItem>();
            if (tvItems.Count > 0)
            {
                foreach (TreeViewItem tvItem in tvItems)
                {
                    // A hidden item is skipped together with its whole subtree.
                    if (tvItem.Visibility == Visibility.Visible)
                    {
                        TreeSearchItem tsItem = new TreeSearchItem();
                        tsItem.Path = path;
                        string header = "";
                        // One can take a different variants for a header. So there are some variants for headers:
                        //1. If header is a panel with text, that panel childrens contains 2 items: Border and TextBlock.
                        //2. Header is just text
                        if (tvItem.Header.GetType() == typeof(StackPanel))
                        {
                            var stackheader = (StackPanel)tvItem.Header;
                            foreach (UIElement uiElem in stackheader.Children)
                            {
                                if (uiElem is TextBlock)
                                {
                                    if (((TextBlock)uiElem).Name == "Header")
                                    {
                                        header = ((TextBlock)uiElem).Text;
                                        break;
                                    }
                                }
                            }
                        }
                        // Also reached when the "Header" TextBlock is empty or the panel has none;
                        // a panel header then yields its ToString() result.
                        if (header == "")
                            header = tvItem.Header.ToString();

                        tsItem.Value = header;
                        tsItem.Parent = parent;
                        tsItem.Level = level;
                        tsItem.Suit = false;
                        tsItem.tvItem = tvItem;
                        tList.Add(tsItem);
                        if (tvItem.HasItems)
                            tList.AddRange(BuildTreeTable(tvItem.Items, tsItem, path + "\\" + header, level + 1));
                    }
                }
            }
            return tList;
        }

        /// <summary>
        /// Expands parental tree items
        /// </summary>
        /// <param name="tvItem">Tree item</param>
        public static void ExpandParent(TreeViewItem tvItem)
        {
            // Follows logical parents and expands from the nearest one upward, stopping at the
            // first parent that is not exactly a TreeViewItem.
            if (tvItem.Parent == null)
                return;
            if (tvItem.Parent.GetType() == typeof(TreeViewItem))
            {
                ((TreeViewItem)tvItem.Parent).IsExpanded = true;
                ExpandParent((TreeViewItem)tvItem.Parent);
            }
            else
                return;
        }
    }
}
