/*
 * Node of the installed-products tree: each item has display text, an icon kind, optional links to
 * a product and a feature node, and a never-null child collection; only replacing Children raises
 * change notification, and the other properties do not.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class FeaturesTreeItem : ObservableObject
    {
        public InstallTreeIcon Icon { get; set; }

        public string Text { get; set; }

        public FeaturesTreeItem Product { get; set; }

        public FeaturesTreeItem Feature { get; set; }

        public string FeatureName { get; set; }

        private ObservableCollection<FeaturesTreeItem> children = new ObservableCollection<FeaturesTreeItem>();

        public ObservableCollection<FeaturesTreeItem> Children
        {
            get => children;
            set => SetProperty(ref children, value);
        }

        public bool Expanded { get; set; } = false;
    }
}
