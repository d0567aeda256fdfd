/*
 * Collects several NewTreeView instances into one vertically stacked, scrollable panel. Each
 * view's own ScrollViewer is appended in the order the views are added.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeView
{
    class NewTreeViewConteiner
    {
        private StackPanel _conteiner;
        private ScrollViewer _scrollViewer;
        /// <summary>
        /// Remembers which views have already been placed.
        /// </summary>
        private List<NewTreeView> _treeModelsList;


        public NewTreeViewConteiner()
        {
            _treeModelsList = new List<NewTreeView>();

            _conteiner = new StackPanel();
            _conteiner.Orientation = Orientation.Vertical;
            _conteiner.CanVerticallyScroll = true;
            _conteiner.Visibility = Visibility.Visible;

            _scrollViewer = new ScrollViewer();
            _scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;

            _scrollViewer.Content = _conteiner;
        }

        public void AddContent(NewTreeView newTree)
        {
            // List.Contains uses Equals, and NewTreeView shows no override, so only a repeated add
            // of the same instance is skipped. Placing its ScrollViewer twice would give that
            // element a second parent, which WPF rejects.
            if (!_treeModelsList.Contains(newTree))
            {
                _treeModelsList.Add(newTree);
                _conteiner.Children.Add(newTree.GetViewItem());
            }
        }

        /// <summary>
        /// Callers receive the scroll viewer built around the inner StackPanel, which is already
        /// its content.
        /// </summary>
        public ScrollViewer GetConteiner()
        {
            return _scrollViewer;
        }
    }
}
