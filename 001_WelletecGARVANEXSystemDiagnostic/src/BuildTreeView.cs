/*
 * Adds a two-level property row to a tree and returns the header node. The header node goes under
 * the given parent, and a text node holding the value goes beneath it; both carry the same
 * expansion and fundamental flags.
 */
namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    public static class BuildTreeView
    {
        public static TreeViewModel BuildPropertyItem(object ParentTree, string Header, object context, bool IsExpanded = true, bool fundamental = false)
        {
            // base item
            TreeViewModel baseItem = new TreeViewModel(Header, itemDestination.CONTEXT_HEADER_BASE) { IsExpanded = IsExpanded, Fundamental = fundamental };
            ((dynamic)ParentTree).Add(baseItem);

            //sub item
            TreeViewModel subItem = new TreeViewModel(context?.ToString(), itemDestination.CONTEXT_TEXT);
            if (context == null)
            {
                System.Diagnostics.Debug.WriteLine("Conext = null Header = " + Header);
                // A null value gives the text node a null header but an empty-string DataContext.
                context = "";
            }
            subItem.DataContext = context;
            subItem.IsExpanded = IsExpanded;
            subItem.Fundamental = fundamental;
            baseItem.Add(subItem);

            return baseItem;
        }



    }
}
