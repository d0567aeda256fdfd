/*
 * Builds TreeView nodes in code, each headed by a horizontal panel with an optional image and a
 * text block. BuildPropertyItem adds a two-level header/body pair. BuildPropertyItemEquasion adds
 * one flat "Header = Content" node. Both methods append to any parent that exposes Items.
 */
using System;
using System.Windows.Controls;
using Label = System.Windows.Controls.Label;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public static class BuildTreeView
    {
        /// <summary>
        /// Строит пару body-header
        /// </summary>
        /// <param name="ParentTree">parent tree - продолжение tree</param>
        /// <param name="Header">Заголовок</param>
        /// <param name="Content">Тело</param>
        public static void BuildPropertyItem(dynamic ParentTree, string Header,
                string Content, bool IsExpanded, string HeaderImageSource, string ContentImageSource)
        {
            StackPanel stackPanelHeader = new StackPanel() { Orientation = Orientation.Horizontal };
            if (HeaderImageSource != null)
                stackPanelHeader.Children.Add(new Image() { Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(HeaderImageSource, UriKind.Relative)) });
            // A null header is shown as empty text and not as the word null.
            stackPanelHeader.Children.Add(new TextBlock { Name = "Header", Text = Header ?? "" });

            var itemHeader = new TreeViewItem()
            {
                Header = stackPanelHeader,
                IsExpanded = IsExpanded
            };

            StackPanel stackPanelBody = new StackPanel() { Orientation = Orientation.Horizontal };
            if (ContentImageSource != null)
                stackPanelBody.Children.Add(new Image() { Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(ContentImageSource, UriKind.Relative)) });
            stackPanelBody.Children.Add(new TextBlock { Name = "Header", Text = Content ?? "" });

            // The body holds the raw Content string as its DataContext, so handlers can read the
            // value without digging into the header panel.
            var itemBody = new TreeViewItem()
            {
                DataContext = Content,
                Header = stackPanelBody,
                IsExpanded = IsExpanded
            };

            // The body is attached as the only child of the header node, and only then is the
            // header added to the parent. Expanding the header reveals the value.
            itemHeader.Items.Add(itemBody);
            ParentTree.Items.Add(itemHeader);
        }

        /// <summary>
        /// Строит одну строку TreeView вида header = body
        /// </summary>
        /// <param name="ParentTree">parent tree - продолжение tree</param>
        /// <param name="Header">Заголовок</param>
        /// <param name="Content">Тело</param>
        public static void BuildPropertyItemEquasion(dynamic ParentTree, string Header,
                    string Content, bool IsExpanded, string ImageSource = null)
        {
            StackPanel stackPanel = new StackPanel() { Orientation = Orientation.Horizontal };
            if (ImageSource != null)
                stackPanel.Children.Add(new Image() { Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(ImageSource, UriKind.Relative)) });
            // Null strings concatenate as empty here. For example, Header "CPU" with a null
            // Content displays "CPU = ".
            stackPanel.Children.Add(new TextBlock { Name = "Header", Text = Header + " = " + Content });

            var item = new TreeViewItem()
            {
                DataContext = Content,
                Header = stackPanel,
                IsExpanded = IsExpanded
            };
            ParentTree.Items.Add(item);
        }
    }
}
