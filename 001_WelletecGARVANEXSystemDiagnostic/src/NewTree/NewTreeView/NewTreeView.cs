/*
 * Renders a NewTreeModelBase tree as WPF TreeViewItem controls. The items are stacked vertically
 * in a StackPanel inside a ScrollViewer, which GetViewItem hands out. Model nodes map one to one
 * onto items, and a node's non-empty value becomes an extra leaf item.
 */
using Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeModel;
using System.Windows.Controls;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeView
{
    class NewTreeView
    {
        private TreeViewItem _treeViewItem;
        private StackPanel _conteiner;
        private ScrollViewer _scrollViewer;

        /// <summary>
        /// With useRoot false, the root model's own header is not shown. Each of its children
        /// becomes a top-level item in the panel instead.
        /// </summary>
        public NewTreeView(NewTreeModelBase newTreeModel, bool useRoot = true)
        {
            _conteiner = new StackPanel();
            _conteiner.Orientation = Orientation.Vertical;
            _conteiner.CanVerticallyScroll = true;

            _scrollViewer = new ScrollViewer();
            _scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;

            _treeViewItem = new TreeViewItem();
            _treeViewItem.IsExpanded = true;

            if (useRoot)
            {
                _treeViewItem = BuildTreeView(newTreeModel);
                _conteiner.Children.Add(_treeViewItem);
            }
            else
            {
                if (newTreeModel.Count > 0)
                {
                    foreach (var child in newTreeModel.Children)
                    {
                        _conteiner.Children.Add(BuildTreeView(child));
                    }
                }
            }

            _scrollViewer.Content = _conteiner;
        }

        /// <summary>
        /// Recursive. A non-empty Value is added as a leaf item before the child items. For
        /// example, a model Версия with value 10 gives an item Версия whose first sub-item is 10.
        /// </summary>
        private TreeViewItem BuildTreeView(NewTreeModelBase treeModelBase)
        {
            TreeViewItem tempTreeViewItem = new TreeViewItem();
            tempTreeViewItem.Header = treeModelBase.Name;
            // Each item takes its expanded state from the model rather than from the expanded
            // state set in the constructor.
            tempTreeViewItem.IsExpanded = treeModelBase.IsExpanded;
            if (treeModelBase.Value != "")
            {
                tempTreeViewItem.Items.Add(new TreeViewItem() { Header = treeModelBase.Value });
            }
            if (treeModelBase.Count > 0)
            {
                foreach (NewTreeModelBase item in treeModelBase.Children)
                {
                    tempTreeViewItem.Items.Add(BuildTreeView(item));
                }
            }
            return tempTreeViewItem;
        }

        /// <summary>
        /// Returns the same ScrollViewer on every call. A WPF element can have only one parent, so
        /// it can be placed in one container at a time.
        /// </summary>
        public ScrollViewer GetViewItem()
        {
            return _scrollViewer;
        }
    }
}
